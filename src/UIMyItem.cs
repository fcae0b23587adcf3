/*
 * Fills one row of the record list from a RecordInfo. On wake it finds its button, icon, result
 * sprite and two labels by child name. SetItemInfo then picks the icon and result sprites from
 * match type and result, shows the plunder button only for a lost defense match, and writes the
 * opponent name and result value. The button's click handler hands the stored record index to the
 * lobby stage.
 */
using UnityEngine;

public class UIMyItem : MonoBehaviour
{
    /// <summary>
    /// Copied from the record in SetItemInfo and sent by ClickPlunderButton, so it stays 0 until
    /// SetItemInfo runs.
    /// </summary>
    int _record_index;
    GameObject _btn_plunder;
    GameObject _spr_infoIcon;
    GameObject _spr_texwin;
    GameObject _label_info;
    GameObject _label_value;
    // Use this for initialization
    void Awake()
    {
        SettingObject();
    }
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickPlunderButton()
    {
        // Same cast as in the record window: the current stage component must be StageLobby or the
        // cast throws.
        StageLobby stage = (StageLobby)OutGame._stage.GetCurComponent();
        stage.ClickPlunder(_record_index);
    }

    public void SetItemInfo(RecordInfo record)
    {
        _record_index = record.record_index;

        SetSprIcon(record.match_type);
        SetTexWinLose(record.match_result);
        ViewPluderButton(record.match_type, record.match_result);

        string name = string.Empty;
        // The nickname is held as a zero-terminated array: elements are appended until the first 0
        // or the end of the array, then surrounding whitespace is trimmed.
        for (int i = 0; i < record.opp_nickname.Length; i++)
        {
            if (record.opp_nickname[i] == 0)
                break;
            name += record.opp_nickname[i].ToString();
        }
        name = name.Trim();

        // The info label is cleared first. Each branch below then writes the same name, plus a
        // value string of text entry 19 followed by the result value in NGUI green color markup,
        // such as "<entry> : [00ff00]12[-]".
        _label_info.GetComponent<UILabel>().text = string.Empty;
        if (record.match_type == (int)PlayerMatchType.MATCH_TYPE_PVP)
        {
            _label_info.GetComponent<UILabel>().text = name;

            string trophyStr = string.Format("{0} : [00ff00]{1}[-]", Registry._uitext._uitext_info[19]._text, record.result_value.ToString());
            _label_value.GetComponent<UILabel>().text = trophyStr;
        }
        else if (record.result_value > 0)
        {
            _label_info.GetComponent<UILabel>().text = name;
            string trophyStr = string.Format("{0} : [00ff00]{1}[-]", Registry._uitext._uitext_info[19]._text, record.result_value.ToString());
            _label_value.GetComponent<UILabel>().text = trophyStr;
        }
        else if (record.result_value <= 0)
        {
            _label_info.GetComponent<UILabel>().text = name;
            string trophyStr = string.Format("{0} : [00ff00]{1}[-]", Registry._uitext._uitext_info[19]._text, record.result_value.ToString());
            _label_value.GetComponent<UILabel>().text = trophyStr;
        }
        
    }

    public void SetSprIcon(int type)
    {
        // Both PVE kinds and any unrecognised type get the plunder background; only PVP gets the
        // rank background.
        if (type == (int)PlayerMatchType.MATCH_TYPE_PVE || type == (int)PlayerMatchType.MATCH_TYPE_DEFENSE_PVE)
        {
		    _spr_infoIcon.GetComponent<UISprite>().spriteName = "bg_plunder";
        }
        else if (type == (int)PlayerMatchType.MATCH_TYPE_PVP)
        {
            _spr_infoIcon.GetComponent<UISprite>().spriteName = "bg_rankgame";
        }
        else
        {
		    _spr_infoIcon.GetComponent<UISprite>().spriteName = "bg_plunder";
        }
    }
    public void ViewPluderButton(int type, int result)
    {
        // The plunder button is shown only for a lost defense PVE match; every other combination
        // of type and result hides it.
        if (type == (int)PlayerMatchType.MATCH_TYPE_DEFENSE_PVE && result == (int)PlayerMatchResult.MATCH_RESULT_LOSE)
            _btn_plunder.SetActive(true);
        else
            _btn_plunder.SetActive(false);
    }

    public void SetTexWinLose(int result)
    {
        // Any result other than win, draw or lose falls back to the draw sprite.
        if (result == (int)PlayerMatchResult.MATCH_RESULT_WIN)
        {
            _spr_texwin.GetComponent<UISprite>().spriteName = "tex_win";
        }
        else if (result == (int)PlayerMatchResult.MATCH_RESULT_DRAW)
        {
            _spr_texwin.GetComponent<UISprite>().spriteName = "tex_draw";
        }
        else if (result == (int)PlayerMatchResult.MATCH_RESULT_LOSE)
        {
            _spr_texwin.GetComponent<UISprite>().spriteName = "tex_lose";
        }
        else
        {
            _spr_texwin.GetComponent<UISprite>().spriteName = "tex_draw";
        }
    }

    void SettingObject()
    {
        // Runs from Awake, so the fields are set before SetItemInfo. Children that share a name
        // leave the last one found, and a name that matches nothing leaves its field null.
        Transform[] trs = GetComponentsInChildren<Transform>();
        foreach (Transform tr in trs)
        {
            if (tr.gameObject.name == "BTN_Plunder")
            {
                _btn_plunder = tr.gameObject;
            }
            else if (tr.gameObject.name == "Spr_MyInfoIcon")
            {
                _spr_infoIcon = tr.gameObject;
            }
            else if (tr.gameObject.name == "Tex_Spr")
            {
                _spr_texwin = tr.gameObject;
            }
            else if (tr.gameObject.name == "MyInfoLabel")
            {
                _label_info = tr.gameObject;
            }
            else if (tr.gameObject.name == "ValueLabel")
            {
                _label_value = tr.gameObject;
            }
        }
    }
}
