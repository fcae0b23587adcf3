/*
 * Runs a message popup: it caches its content, title and button widgets by child name, fills them
 * one frame after a request, and reports the user's choice back. InitPopup pulls the text, title
 * and button count from Registry._popString by key, while ExFirstPopup takes them directly. Both
 * go through PopupDelaySetting, which stores the target, popup kind and cancel callback. ClickOK
 * sends PopupSubmit with the stored kind to the target, and ClickCancel either runs the callback
 * once or sends PopupCancel.
 */
using UnityEngine;
using System.Collections;

public class UIPopup : MonoBehaviour 
{
    GameObject _target;         // PopupKind를 송신받을 대상
	PopupKind _pk_Value;		// Popup에서 넘어온 Result PopupKind

	GameObject _contentLabel;    // 내용
    UILabel _titleLabel;        // 제목
	
	GameObject _revenge_group;	//복수. 문구랑 버튼이 다름
	
	GameObject _btn_OK;
	GameObject _btn_Cancel;


	/// <summary>
	/// A single button sits centred at x 0, while two buttons sit at x -60 and 60; all of them are
	/// at y -38.
	/// </summary>
	Vector3 oneBtnPos = new Vector3(0.0f, -38.0f, 0);
	Vector3[] twoBtnPos = new Vector3[2]{new Vector3(-60.0f, -38.0f, 0), new Vector3(60.0f, -38.0f, 0)};

    public delegate void OnCancleFun();
    OnCancleFun onCancleFun;
    
    void Awake()
    {
        _target = null;
        _pk_Value = PopupKind.PK_None;
        SettingObejct();
    }

	// Use this for initialization
	void Start () 
 	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public void SettingObejct()
    {
        Transform[] arr = this.GetComponentsInChildren<Transform>();
        foreach (Transform tr in arr)
        {
            if (tr.gameObject.name == "PopupLabel")
            {
                _contentLabel = tr.gameObject;
            }
			else if (tr.gameObject.name == "OKBtn")
			{
                _btn_OK = tr.gameObject;
			}
			else if (tr.gameObject.name == "CancelBtn")
			{
                _btn_Cancel = tr.gameObject;
			}
			else if (tr.gameObject.name == "PopUp_Label")
			{
				_titleLabel = tr.GetComponent<UILabel>();
			}
			else if (tr.gameObject.name == "Revenge")
			{
				_revenge_group = tr.gameObject;
				// The revenge group starts hidden as soon as it is found.
				_revenge_group.SetActive(false);
			}
        }
    }

    public void InitPopup(GameObject gb, PopupKind kind, POPUP_KEY key, OnCancleFun fun = null, params object[] args)
    {
        PopupString _popupstr = Registry._popString;
        StartCoroutine(PopupDelaySetting(gb, kind, _popupstr.GetPopupString(key)
            , _popupstr.GetUseBtnCount(key), _popupstr.GetPopupTitle(key), fun, args));
    }

    public void ExFirstPopup(GameObject gb, PopupKind kind, string cont, int btncount = 1, string title = "", OnCancleFun fun = null, params object[] args)
    {
        StartCoroutine(PopupDelaySetting(gb, kind, cont, btncount, title, fun, args));
    }

    IEnumerator PopupDelaySetting(GameObject gb, PopupKind kind, string cont, int BtnView=2, string title = "", OnCancleFun fun = null, params object[] args)
    {
        // Everything after this line runs one frame later. The target, kind and callback are
        // stored only then, so a click before that frame uses the previous values.
        yield return null;

        _target = gb;
        _pk_Value = kind;

        if (_contentLabel == null || _btn_OK == null || _btn_Cancel == null)
        {
            SettingObejct();
        }


        _titleLabel.text = title;
        // Formatting runs only when args are given: cont "Win {0}" with args {3} becomes "Win 3",
        // and with no args any braces stay literal.
        if (args.Length > 0)
        {
            _contentLabel.GetComponent<UILabel>().text = string.Format(cont, args);
        }
        else
        {
            _contentLabel.GetComponent<UILabel>().text = cont;
        }

        // A button count other than 1 or 2 leaves both buttons as they already were.
        if (BtnView == 1)
        {
            _btn_Cancel.SetActive(false);
            _btn_OK.transform.localPosition = oneBtnPos;
        }
        else if(BtnView == 2)
        {
            _btn_Cancel.SetActive(true);
            _btn_OK.transform.localPosition = twoBtnPos[0];
            _btn_Cancel.transform.localPosition = twoBtnPos[1];
        }
        onCancleFun = fun;
    }

    public void ClickOK()
    {
		// DontRequireReceiver avoids an error when no script on the target handles the message;
		// the kind is cleared after sending.
		_target.SendMessage("PopupSubmit", _pk_Value, SendMessageOptions.DontRequireReceiver);
        _pk_Value = PopupKind.PK_None;
    }

    public void ClickCancel()
    {
        _pk_Value = PopupKind.PK_None;
        // The callback runs once and is then cleared, so a later cancel falls back to the
        // PopupCancel message.
        if (onCancleFun != null)
        {
            onCancleFun();
            onCancleFun = null;
        }
        else
        {
    	    _target.SendMessage("PopupCancel", SendMessageOptions.DontRequireReceiver);
        }
    }
}
