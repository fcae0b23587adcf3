/*
 * Plays a scripted dialogue cutscene picked by an index into Registry.insertCutTable, with an
 * optional title card first. ShowInsertCut stores the index and callback. It then either shows the
 * title group, when a title background name is set, or goes straight to StartInsertCut, which
 * shows the background with the talk controls hidden. HideTitleText fades the title out, and its
 * tween finish calls EndTitleText and so StartInsertCut. EndInsertBg turns on touch and shows the
 * first line. Each TouchTalk shows the next row of insertCutDetailTable until the last one, then
 * EndInsertCut runs the caller's callback.
 */
using UnityEngine;

public class UIInsertCut : MonoBehaviour {

    public delegate void EndInsertCutMethod();

    /// <summary>
    /// HideTitleText sets this as the tween's finish callback, and the tween calls it by name, so
    /// it must match the EndTitleText method below.
    /// </summary>
    private const string endTitleTextMethodName = "EndTitleText";

    /// <summary>
    /// Set by ShowInsertCut and invoked by EndInsertCut, on skip or after the last line; null means
    /// nobody is notified.
    /// </summary>
    private EndInsertCutMethod _endMethod = null;

    GameObject insertGroup;
    UITexture avatar1;
    UITexture avatar2;
    TweenAlpha tween_avatar1;
    TweenAlpha tween_avatar2;
    UITexture insertBg;
    UILabel rightSay_label;
    UILabel rightName_label;
    UILabel leftSay_label;
    UILabel leftName_label;
    GameObject sprName;
    GameObject rightSprName;

    GameObject titleGroup;
    GameObject spr_Talk;
    GameObject skipBtn;
    UITexture titleBg;
    UILabel title_label;
    UILabel sub_title_label;
    GameObject spr_Next;
    TweenAlpha tween_title;
    TweenAlpha tween_sub_title;

    /// <summary>
    /// curOrder is the next detail row to show; when it reaches maxOrder, the next touch ends the
    /// cut.
    /// </summary>
    private int curOrder;
    private int maxOrder;

    /// <summary>
    /// -1 means no cut has been requested yet; Start replays a request stored before it ran.
    /// </summary>
    private int curCutIndex = -1;

    /// <summary>
    /// Gates TouchTalk: EndInsertBg sets it and EndInsertCut clears it.
    /// </summary>
    private bool touch = false;
    private float showTime;
    private float checkTime;
    /// <summary>
    /// Until Start runs, the child references from Init are still null, so ShowInsertCut only
    /// stores its arguments.
    /// </summary>
    private bool start = false;

    /// <summary>
    /// Image names last loaded on each side. ShowInsertCut does not reset them, so they carry
    /// across lines and across cuts, and a texture is reloaded only when the name changes.
    /// </summary>
    private string avatar1Name = string.Empty;
    private string avatar2Name = string.Empty;

    void Start() 
    {
        start = true;
        Init();

        // Replays a ShowInsertCut call made before Start, now that the children are found.
        if (curCutIndex != -1)
        {
            ShowInsertCut(curCutIndex, _endMethod);
        }
    }

    void Init()
    {
        // Without includeInactive, GetComponentsInChildren skips inactive objects, so both groups
        // must be active when Init runs; Init then hides them.
        Transform[] _panes = this.GetComponentsInChildren<Transform>();
        foreach (Transform _pane in _panes)
        {
            if(_pane.gameObject.name.Equals("InsertGroup"))
            {
                insertGroup = _pane.gameObject;
                // FindChild looks only among the group's direct children, so a renamed or moved
                // child makes the GetComponent call fail on null.
                insertBg = _pane.FindChild("BackTexture").GetComponent<UITexture>();
                avatar1 = _pane.FindChild("Avatar1").GetComponent<UITexture>();
                avatar2 = _pane.FindChild("Avatar2").GetComponent<UITexture>();
                tween_avatar1 = avatar1.GetComponent<TweenAlpha>();
                tween_avatar2 = avatar2.GetComponent<TweenAlpha>();

                rightSay_label = _pane.FindChild("RightSayContentLabel").GetComponent<UILabel>();
                rightName_label = _pane.FindChild("RightSayName").GetComponent<UILabel>();
                leftSay_label = _pane.FindChild("SayContentLabel").GetComponent<UILabel>();
                leftName_label = _pane.FindChild("SayName").GetComponent<UILabel>();

                spr_Next = _pane.FindChild("NextBtnGroup").gameObject;
                spr_Talk = _pane.FindChild("Spr_Talk").gameObject;
                skipBtn = _pane.FindChild("SkipButton").gameObject;
                sprName = _pane.FindChild("SprName").gameObject;
                rightSprName = _pane.FindChild("RightSprName").gameObject;

                sprName.SetActive(false);
                rightSprName.SetActive(false);
                
                insertGroup.SetActive(false);
            }
            else if (_pane.gameObject.name.Equals("TitleGroup"))
            {
                titleGroup = _pane.gameObject;
                titleBg = _pane.FindChild("BackTexture").GetComponent<UITexture>();
                title_label = _pane.FindChild("title_label").GetComponent<UILabel>();
                sub_title_label = _pane.FindChild("sub_title_label").GetComponent<UILabel>();
                tween_title = title_label.GetComponent<TweenAlpha>();
                tween_sub_title = sub_title_label.GetComponent<TweenAlpha>();
                titleGroup.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (touch && Time.time - checkTime >= showTime)
        {
        }
    }

    void ClickSkip()
    {
        EndInsertCut();
    }

    void TouchTalk()
    {
        // 이미 타이틀 보여주고 있을때, 일단은..
        if (!touch || titleGroup.activeSelf)
            return;

        ShowTalk();
    }

    void ShowTalk()
    {
        // With maxOrder 3, EndInsertBg shows order 0 and leaves curOrder at 1. Two touches show
        // orders 1 and 2, and the next touch finds curOrder 3 and ends the cut.
        if (maxOrder == curOrder)
            EndInsertCut();
        else
            ShowTalk(curOrder++);
    }

    void ShowTalk(int order)
    {
        checkTime = Time.time;

        spr_Talk.SetActive(true);
        spr_Next.SetActive(true);
        skipBtn.SetActive(true);

        // A CHARACTER_LOCATION of 0 puts the speaker on the left with avatar1; any other value
        // uses the right side with avatar2.
        int charLocation = Registry.insertCutDetailTable.GetIntValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_LOCATION, order);
        
        if(charLocation == 0)
        {
            avatar1.gameObject.SetActive(true);
            avatar2.gameObject.SetActive(false);

            // Enabling and resetting replays the avatar's alpha tween from its start on every
            // line, even when the image is unchanged.
            tween_avatar1.enabled = true;
            tween_avatar1.ResetToBeginning();

            leftName_label.gameObject.SetActive(true);
            leftSay_label.gameObject.SetActive(true);
            rightName_label.gameObject.SetActive(false);
            rightSay_label.gameObject.SetActive(false);

            rightSprName.SetActive(false);
            sprName.SetActive(true);

            string imgName = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_IMG, order);

            // The name label changes only together with the image, so lines that share an image
            // keep the earlier speaker name.
            if (imgName != avatar1Name)
            {
                avatar1Name = imgName;
                avatar1.mainTexture =  Resources.Load(string.Format("Textures/Scenario/{0}", avatar1Name)) as Texture;
                leftName_label.text = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_NAME, order);
            }

            leftSay_label.text = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CONVERSATION, order);
        }
        else
        {
            avatar1.gameObject.SetActive(false);
            avatar2.gameObject.SetActive(true);

            tween_avatar2.enabled = true;
            tween_avatar2.ResetToBeginning();

            leftName_label.gameObject.SetActive(false);
            leftSay_label.gameObject.SetActive(false);
            rightName_label.gameObject.SetActive(true);
            rightSay_label.gameObject.SetActive(true);

            rightSprName.SetActive(true);
            sprName.SetActive(false);

            string imgName = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_IMG, order);

            if (imgName != avatar2Name)
            {
                avatar2Name = imgName;
                avatar2.mainTexture = Resources.Load(string.Format("Textures/Scenario/{0}", avatar2Name)) as Texture;
                rightName_label.text = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_NAME, order);
            }

            rightSay_label.text = Registry.insertCutDetailTable.GetStrValue(curCutIndex, INSERT_CUT_DETAIL_COLUMN_INDEX.CONVERSATION, order);
        }
    }

    /// <summary>
    /// Begins the dialogue by enabling touch and showing order 0, which leaves curOrder at 1; it is
    /// public and not called within this class.
    /// </summary>
    public void EndInsertBg()
    {
        touch = true;
        ShowTalk(curOrder++);
    }

    void EndInsertCut()
    {
        // Clearing touch stops TouchTalk from advancing; neither group is hidden here.
        touch = false;

        if (_endMethod != null)
            _endMethod();
    }

    public void EndTitleText()
    {
        StartInsertCut();
    }

    public void HideTitleText()
    {
        // Fades the title from opaque to clear and routes its finish callback, by name, to
        // EndTitleText. Indexing onFinished[0] needs the tween to have at least one entry already;
        // the sub-title fades alongside without a callback.
        tween_title.from = 1;
        tween_title.to = 0;
        tween_title.onFinished[0].methodName = endTitleTextMethodName;
        
        tween_title.enabled = true;
        tween_title.ResetToBeginning();

        tween_sub_title.from = 1;
        tween_sub_title.to = 0;

        tween_sub_title.enabled = true;
        tween_sub_title.ResetToBeginning();
    }

    public bool ShowInsertCut(int index, EndInsertCutMethod endMethod)
    {
        // An unknown index is logged and rejected, leaving the current cut and callback as they
        // were.
        if (!Registry.insertCutTable.CheckIndex(index))
        {
            Debug.Log(string.Format("ShowInsertCut fail index : {0}", index));
            return false;
        }

        curCutIndex = index;
        _endMethod = endMethod;
        curOrder = 0;

        // maxOrder, showTime and the title are read only once start is true, which is either here
        // or in the replay from Start.
        if (!start)
            return true;

        maxOrder = Registry.insertCutDetailTable.GetMaxOrder(curCutIndex);
        showTime = Registry.insertCutTable.GetIntValue(curCutIndex, INSERT_CUT_COLUMN_INDEX.TITLE_SHOW_TIME);
        string titleBgName = Registry.insertCutTable.GetStrValue(curCutIndex, INSERT_CUT_COLUMN_INDEX.TITLE_BG_NAME);

        // An empty or null title background skips the title card and goes straight to the cut.
        if (!string.IsNullOrEmpty(titleBgName))
        {
            string titleText = Registry.insertCutTable.GetStrValue(curCutIndex, INSERT_CUT_COLUMN_INDEX.TITLE_TEXT);
            string subTitleText = Registry.insertCutTable.GetStrValue(curCutIndex, INSERT_CUT_COLUMN_INDEX.SUB_TITLE_TEXT);
            ShowTitle(titleBgName, titleText, subTitleText);
        }
        else
        {
            StartInsertCut();
        }

        return true;
    }

    private void StartInsertCut()
    {
        titleGroup.SetActive(false);
        insertGroup.SetActive(true);

        string insertBgName = Registry.insertCutTable.GetStrValue(
            curCutIndex, INSERT_CUT_COLUMN_INDEX.INSERT_CUT_BG_NAME);
        // Backgrounds load from Textures/Intro and avatars from Textures/Scenario; if nothing is
        // found there, the cast leaves mainTexture null.
        insertBg.mainTexture = Resources.Load(string.Format("Textures/Intro/{0}", insertBgName)) as Texture;

        // The talk controls stay hidden until ShowTalk shows them for the first line.
        spr_Next.SetActive(false);
        spr_Talk.SetActive(false);
        skipBtn.SetActive(false);
    }

    private void ShowTitle(string strBg, string strTitle, string strSubTitle)
    {
        titleBg.mainTexture = Resources.Load(string.Format("Textures/Intro/{0}", strBg)) as Texture;
        title_label.text = strTitle;
        sub_title_label.text = strSubTitle;
        insertGroup.SetActive(false);
        // The title stays up until HideTitleText is called; nothing in this method schedules that.
        titleGroup.SetActive(true);
    }
}
