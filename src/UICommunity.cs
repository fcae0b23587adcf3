/*
 * Slides a community panel in and out from the left with a half-second position tween and turns an
 * arrow button to match. Awake finds the panel and the button by name and marks the panel closed,
 * so the first click always opens it.
 */
using UnityEngine;

public class UICommunity : MonoBehaviour
{
    GameObject _community_Base, _back_ComBtn;
    /// <summary>
    /// True while the panel is open; each click flips it.
    /// </summary>
    bool _community_Open_Close;

    void Awake()
    {
        SettingObject();
        _community_Open_Close = false;
    }

    void Start()
    { 
    
    }

    void Update()
    { 
    

    }

    public void ClickOpenClose()
    {
        // Opening sets the arrow to 0 degrees and plays the tween forward, from x = -880 to 0 when
        // the tween is created here.
        if (_community_Open_Close == false)
        {
            Vector3 back_ComBtnAngles = _back_ComBtn.transform.localEulerAngles;
            back_ComBtnAngles.z = 0;
            _back_ComBtn.transform.localEulerAngles = back_ComBtnAngles;

            TweenPosition tween;
            // The tween is added on first use and reused afterwards. A TweenPosition that already
            // exists keeps whatever from and to values it already had.
            if (_community_Base.GetComponent<TweenPosition>() == null)
            {
                tween = _community_Base.AddComponent<TweenPosition>();
                tween.from = new Vector3(-880, 0, 0);
                tween.to = new Vector3(0, 0, 0);
                tween.duration = 0.5f;
            }
            else
                tween = _community_Base.GetComponent<TweenPosition>();

            _community_Base.GetComponent<TweenPosition>().PlayForward();
            _community_Open_Close = true;
        }
        else if (_community_Open_Close == true)
        {
            // Closing turns the arrow to 180 degrees and plays the same tween in reverse, back
            // toward its from position.
            Vector3 back_ComBtnAngles = _back_ComBtn.transform.localEulerAngles;
            back_ComBtnAngles.z = 180;
            _back_ComBtn.transform.localEulerAngles = back_ComBtnAngles;

            TweenPosition tween;
            if (_community_Base.GetComponent<TweenPosition>() == null)
            {
                tween = _community_Base.AddComponent<TweenPosition>();
                tween.from = new Vector3(0, 0, 0);
                tween.to = new Vector3(-880, 0, 0);
                tween.duration = 0.5f;
            }
            else
                tween = _community_Base.GetComponent<TweenPosition>();

            _community_Base.GetComponent<TweenPosition>().PlayReverse();
            _community_Open_Close = false;
        }
    
    }

    public void SettingObject()
    {
        Transform[] components = GetComponentsInChildren<Transform>();
        foreach (Transform component in components)
        {
            if (component.gameObject.name == "MainCommunity")
            {
                _community_Base = component.gameObject;
            }
            else if (component.gameObject.name == "OpenBack")
            {
                _back_ComBtn = component.gameObject;
            }
        }
    }
}
