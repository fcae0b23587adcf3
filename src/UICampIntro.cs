/*
 * Plays a campaign's intro or outro dialogue. InitIntro or InitOutro loads the user and enemy
 * portraits and the scene background from Resources, shows the first line of the talk chosen by
 * the campaign table, and fades the panel in. Each later TouchTalk shows the next line. It uses
 * _touch_Count as the cursor into the talk and refetches the talk through _talk_Index, which the
 * Init call stored. Every method writes to child objects that SettingObject found by name in
 * Awake. A line whose name and content are both "0", or the skip button, hands control to the
 * current StageCampaign's ClickIntroSkip.
 */
using UnityEngine;

public class UICampIntro : MonoBehaviour {

    /// <summary>
    /// Child objects resolved once by name in SettingObject. Any name missing from the hierarchy
    /// leaves its field null.
    /// </summary>
    GameObject _tex_Back;
    GameObject _avatar1;
    GameObject _avatar2;
    GameObject _label_Name;
    GameObject _label_Content;

    /// <summary>
    /// Left and right name plates. Each speaker layout turns one on and the other off, so only the
    /// speaking side's plate shows.
    /// </summary>
    GameObject _spr_Name;
    GameObject _spr_Name_Right;
    GameObject _label_Name_Right;
    GameObject _label_Content_Right;

    int _touch_Count;
    /// <summary>
    /// Which CampaignTalk is playing. It is set by InitIntro or InitOutro and read again by
    /// TouchTalk on every tap.
    /// </summary>
    int _talk_Index;

    void Awake()
    {
        // Resolving the children when the component wakes means the references exist before the
        // Init methods write to them.
        SettingObject();
    }

	void Start () {

    }
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Ends the dialogue at once by handing over to the current stage. This is the same exit
    /// TouchTalk takes at the end marker. The cast expects the active stage component to be a
    /// StageCampaign.
    /// </summary>
    public void ClickSkip()
    {
        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickIntroSkip();
    }

    /// <summary>
    /// Sets up the intro of a campaign. Portrait file names come from the campaign table and are
    /// loaded under Textures/Scenario/. The avatar1 slot gets the user portrait and avatar2 the
    /// enemy one. The background name comes from the talk itself and is loaded under
    /// Textures/MapBackGround/.
    /// </summary>
    public void InitIntro(int campindex)
    {
        _touch_Count = 0;
        string _avatarPath = "Textures/Scenario/";

        string _UserFile = Registry._campTable.GetUserFile(campindex);
        string _EnemyFile = Registry._campTable.GetEnemyFile(campindex);
        _avatarPath += _UserFile;
        Texture _userTexture = Resources.Load(_avatarPath) as Texture;
        _avatar1.GetComponent<UITexture>().mainTexture = _userTexture;

        _avatarPath = "Textures/Scenario/";
        _avatarPath += _EnemyFile;
        Texture _enemyTexture = Resources.Load(_avatarPath) as Texture;
        _avatar2.GetComponent<UITexture>().mainTexture = _enemyTexture;



        // The talk index is kept in a field because TouchTalk looks the talk up again on each tap
        // rather than holding the CampaignTalk.
        _talk_Index = Registry._campTable.GetIntroIndex(campindex);
        CampaignTalk _talk = Registry._campTable.GetTalk(_talk_Index);

        string _bgPath = "Textures/MapBackGround/";
        _bgPath += _talk._bgfile;
        Texture _bgTexture = Resources.Load(_bgPath) as Texture;
        _tex_Back.GetComponent<UITexture>().mainTexture = _bgTexture;


        // Talker 1 speaks on the left (user portrait) and talker 2 on the right (enemy portrait).
        // The speaker's portrait gets z -0.5 and depth 3, the other gets z 0 and depth 1, so the
        // speaker draws in front. The line's name and text go into the speaker's labels, and the
        // other side's labels are cleared. Any other talker value changes nothing on screen, but
        // the cursor still advances below.
        if (_talk._talk[_touch_Count]._talker == 1)
        {
            Vector3 pos = _avatar1.transform.localPosition;
            pos.z = -0.5f;
            _avatar1.transform.localPosition = pos;
            _avatar1.GetComponent<UITexture>().depth = 3;

            Vector3 pos2 = _avatar2.transform.localPosition;
            pos2.z = 0f;
            _avatar2.transform.localPosition = pos2;
            _avatar2.GetComponent<UITexture>().depth = 1;

            _label_Name.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
            _label_Content.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

            _label_Name_Right.GetComponent<UILabel>().text = string.Empty;
            _label_Content_Right.GetComponent<UILabel>().text = string.Empty;

            _spr_Name_Right.SetActive(false);
            _spr_Name.SetActive(true);
        }
        else if (_talk._talk[_touch_Count]._talker == 2)
        {
            Vector3 pos = _avatar1.transform.localPosition;
            pos.z = 0f;
            _avatar1.transform.localPosition = pos;
            _avatar1.GetComponent<UITexture>().depth = 1;

            Vector3 pos2 = _avatar2.transform.localPosition;
            pos2.z = -0.5f;
            _avatar2.transform.localPosition = pos2;
            _avatar2.GetComponent<UITexture>().depth = 3;

            _label_Name.GetComponent<UILabel>().text = string.Empty;
            _label_Content.GetComponent<UILabel>().text = string.Empty;

            _label_Name_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
            _label_Content_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

            _spr_Name_Right.SetActive(true);
            _spr_Name.SetActive(false);
        }

        // After this the cursor is 1, pointing at the line the first TouchTalk will show.
        _touch_Count++;

        // Restarts the fade-in so each newly set-up dialogue appears from fully transparent.
        TweenReset();
    }


    /// <summary>
    /// Same setup as InitIntro, but picks the talk through GetOutroIndex, so the same panel serves
    /// the campaign's closing dialogue.
    /// </summary>
    public void InitOutro(int campindex)
    {
        _touch_Count = 0;
        string _avatarPath = "Textures/Scenario/";

        string _UserFile = Registry._campTable.GetUserFile(campindex);
        string _EnemyFile = Registry._campTable.GetEnemyFile(campindex);
        _avatarPath += _UserFile;
        Texture _userTexture = Resources.Load(_avatarPath) as Texture;
        _avatar1.GetComponent<UITexture>().mainTexture = _userTexture;

        _avatarPath = "Textures/Scenario/";
        _avatarPath += _EnemyFile;
        Texture _enemyTexture = Resources.Load(_avatarPath) as Texture;
        _avatar2.GetComponent<UITexture>().mainTexture = _enemyTexture;



        _talk_Index = Registry._campTable.GetOutroIndex(campindex);
        CampaignTalk _talk = Registry._campTable.GetTalk(_talk_Index);

        string _bgPath = "Textures/MapBackGround/";
        _bgPath += _talk._bgfile;
        Texture _bgTexture = Resources.Load(_bgPath) as Texture;
        _tex_Back.GetComponent<UITexture>().mainTexture = _bgTexture;


        // Same speaker layout as in InitIntro: talker 1 brings the left portrait forward, talker 2
        // the right.
        if (_talk._talk[_touch_Count]._talker == 1)
        {
            Vector3 pos = _avatar1.transform.localPosition;
            pos.z = -0.5f;
            _avatar1.transform.localPosition = pos;
            _avatar1.GetComponent<UITexture>().depth = 3;

            Vector3 pos2 = _avatar2.transform.localPosition;
            pos2.z = 0f;
            _avatar2.transform.localPosition = pos2;
            _avatar2.GetComponent<UITexture>().depth = 1;

            _label_Name.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
            _label_Content.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

            _label_Name_Right.GetComponent<UILabel>().text = string.Empty;
            _label_Content_Right.GetComponent<UILabel>().text = string.Empty;

            _spr_Name_Right.SetActive(false);
            _spr_Name.SetActive(true);
        }
        else if (_talk._talk[_touch_Count]._talker == 2)
        {
            Vector3 pos = _avatar1.transform.localPosition;
            pos.z = 0f;
            _avatar1.transform.localPosition = pos;
            _avatar1.GetComponent<UITexture>().depth = 1;

            Vector3 pos2 = _avatar2.transform.localPosition;
            pos2.z = -0.5f;
            _avatar2.transform.localPosition = pos2;
            _avatar2.GetComponent<UITexture>().depth = 3;

            _label_Name.GetComponent<UILabel>().text = string.Empty;
            _label_Content.GetComponent<UILabel>().text = string.Empty;

            _label_Name_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
            _label_Content_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

            _spr_Name_Right.SetActive(true);
            _spr_Name.SetActive(false);
        }

        _touch_Count++;

        TweenReset();
    }


    /// <summary>
    /// Fades this object's alpha from 0 to 1 over 0.7 seconds. An existing TweenAlpha is reused and
    /// rewound, so repeated calls do not stack extra tween components on the object.
    /// </summary>
    public void TweenReset()
    {
        TweenAlpha tween;

        if (this.transform.gameObject.GetComponent<TweenAlpha>() != null)
        {
            tween = this.transform.gameObject.GetComponent<TweenAlpha>();
        }
        else
        {
            tween = this.transform.gameObject.AddComponent<TweenAlpha>();
        }

        tween.from = 0f;
        tween.to = 1f;
        tween.duration = 0.7f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }


    /// <summary>
    /// Advances the dialogue by one line per call. The talk is looked up again through _talk_Index,
    /// so InitIntro or InitOutro must have run first.
    /// </summary>
    public void TouchTalk()
    {
        CampaignTalk _talk = Registry._campTable.GetTalk(_talk_Index);

        // A line whose name and content are both "0" marks the end of the talk. At that point the
        // cursor is reset and the stage is told to leave the dialogue, exactly as the skip button
        // does. The check reads the line at the cursor, so each talk needs this marker before its
        // lines run out.
        if (_talk._talk[_touch_Count]._talkname == "0" &&
            _talk._talk[_touch_Count]._talkcontent == "0")
        {
            _touch_Count = 0;
            StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
            _stage.ClickIntroSkip();
        }
        else
        {
            // Same speaker layout as in InitIntro. No fade is replayed here, so only the first
            // line fades in.
            if (_talk._talk[_touch_Count]._talker == 1)
            {
                Vector3 pos = _avatar1.transform.localPosition;
                pos.z = -0.5f;
                _avatar1.transform.localPosition = pos;
                _avatar1.GetComponent<UITexture>().depth = 3;

                Vector3 pos2 = _avatar2.transform.localPosition;
                pos2.z = 0f;
                _avatar2.transform.localPosition = pos2;
                _avatar2.GetComponent<UITexture>().depth = 1;

                _label_Name.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
                _label_Content.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

                _label_Name_Right.GetComponent<UILabel>().text = string.Empty;
                _label_Content_Right.GetComponent<UILabel>().text = string.Empty;

                _spr_Name_Right.SetActive(false);
                _spr_Name.SetActive(true);
            }
            else if (_talk._talk[_touch_Count]._talker == 2)
            {
                Vector3 pos = _avatar1.transform.localPosition;
                pos.z = 0f;
                _avatar1.transform.localPosition = pos;
                _avatar1.GetComponent<UITexture>().depth = 1;

                Vector3 pos2 = _avatar2.transform.localPosition;
                pos2.z = -0.5f;
                _avatar2.transform.localPosition = pos2;
                _avatar2.GetComponent<UITexture>().depth = 3;

                _label_Name.GetComponent<UILabel>().text = string.Empty;
                _label_Content.GetComponent<UILabel>().text = string.Empty;

                _label_Name_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkname;
                _label_Content_Right.GetComponent<UILabel>().text = _talk._talk[_touch_Count]._talkcontent;

                _spr_Name_Right.SetActive(true);
                _spr_Name.SetActive(false);
            }

            // Skipped on the end marker, which leaves the cursor at 0 instead.
            _touch_Count++;
        }
    }


    /// <summary>
    /// Walks this object and its children and keeps a reference for each known name. Names must
    /// match exactly. If a name occurs twice, the last match in traversal order is the one kept.
    /// </summary>
    public void SettingObject()
    {
        Transform[] arrTransform = GetComponentsInChildren<Transform>();

        foreach (Transform _trans in arrTransform)
        {
            if (_trans.gameObject.name == "Avatar1")
            {
                _avatar1 = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "Avatar2")
            {
                _avatar2 = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "BackTexture")
            {
                _tex_Back = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "SayName")
            {
                _label_Name = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "SayContentLabel")
            {
                _label_Content = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "RightSayName")
            {
                _label_Name_Right = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "RightSayContentLabel")
            {
                _label_Content_Right = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "LeftNameSpr")
            {
                _spr_Name = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "RightNameSpr")
            {
                _spr_Name_Right = _trans.gameObject;
            }
        }
    }
}
