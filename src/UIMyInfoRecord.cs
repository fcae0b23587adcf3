/*
 * Drives a player-record window. On wake it finds the list container among its own children and
 * the fifteen stat labels among its parent's children, matching them by object name. AddListTable
 * creates one item from a prefab per record, stacks it downward under the container and keys it by
 * record index. ClearDicTable destroys those items and rewinds the scroll view. InitMyInfoLabel
 * reads win, lose and draw counts from the player registry and writes rank, plunder and combined
 * totals and rates into the labels it found.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMyInfoRecord : MonoBehaviour
{
    /// <summary>
    /// Container the record items are parented to. InitListTable sets it, and AddListTable checks
    /// it again before each add.
    /// </summary>
    GameObject _recordList;
    /// <summary>
    /// Number of items added since the last clear. It picks each new item's vertical slot, so it
    /// must go back to zero whenever the dictionary is emptied.
    /// </summary>
    int _index_count;

    GameObject _rank_win_Label;
    GameObject _rank_lose_Label;
    GameObject _rank_draw_Label;
    GameObject _rank_total_Label;
    GameObject _rank_rate_Label;

    GameObject _plunder_win_Label;
    GameObject _plunder_lose_Label;
    GameObject _plunder_draw_Label;
    GameObject _plunder_total_Label;
    GameObject _plunder_rate_Label;

    GameObject _over_win_Label;
    GameObject _over_lose_Label;
    GameObject _over_draw_Label;
    GameObject _over_total_Label;
    GameObject _over_rate_Label;

    /// <summary>
    /// Spawned item objects keyed by record_index, which lets ClearDicTable destroy every entry.
    /// Adding a second record with the same index makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, GameObject> RecordItems = new Dictionary<int, GameObject>();
    // Use this for initialization
    void Awake()
    {
        // Both lookups run here so the container and labels are set before AddListTable or
        // InitMyInfoLabel use them.
        InitListTable();
        SettingWindowObject();
    }
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickMyinfoClose()
    {
        // The cast assumes the current stage component is the lobby; any other stage type throws
        // InvalidCastException.
        StageLobby stage = (StageLobby)OutGame._stage.GetCurComponent();
        stage.InfoClick_MyInfoClose();
    }

    public void AddListTable(RecordInfo record)
    {
        if (_recordList == null)
            InitListTable();

        string fileName = string.Empty;
            fileName = "UI/2/Prefabs/MyInfoItem";
        
        GameObject myItem = (GameObject)Resources.Load(fileName);
        if (myItem == null)
        {
            Debug.Log("prefeb load fail  : " + fileName);
        }
        // Instantiate runs the item's Awake at once when the prefab is active, so UIMyItem has
        // found its child objects before SetItemInfo is called below.
        GameObject myItemObj = Instantiate(myItem) as GameObject;
        // Setting parent directly keeps the world position, so localPosition and localScale are
        // set explicitly afterwards to place the item in list space.
        myItemObj.transform.parent = _recordList.transform;
        Vector3 pos;
        pos.x = 0;
        // Rows are 70 units apart going down, scaled by the UI height factor. With a height scale
        // of 1, the third item (_index_count 2) sits at y = -140.
        pos.y = -70 * _index_count * OutGame._ui._height_Scale;
        pos.z = 0;

        Vector3 posScale;
        posScale.x = 1.0f * OutGame._ui._width_Scale;
        posScale.y = 1.0f * OutGame._ui._height_Scale;
        posScale.z = 1.0f;
        myItemObj.transform.localScale = posScale;

        myItemObj.transform.localPosition = pos;
        myItemObj.GetComponent<UIMyItem>().SetItemInfo(record);

        // Incrementing after the Add means the next record takes the row below this one.
        RecordItems.Add(record.record_index, myItemObj);
        _index_count++;
    }

    public void ClearDicTable()
    {
        // Resetting the counter lets the next AddListTable place its item in the top row again.
        _index_count = 0;

        foreach (KeyValuePair<int, GameObject> record in RecordItems)
        {
            Destroy(record.Value);
        }
        RecordItems.Clear();


        Transform _tran = this.transform;
        UIScrollView _scrollView = _tran.GetComponent<UIScrollView>();
        // The UIScrollView must sit on this same object. Refreshing the panel and then
        // ResetPosition returns the view to its starting scroll position once the items are gone.
        _scrollView.panel.Refresh();
        _scrollView.ResetPosition();
    }

    public void InitMyInfoLabel()
    {
        //Rank
        int rank_win = Registry._playerInfo.GetPlayerWin();
        int rank_lose = Registry._playerInfo.GetPlayerLose();
        int rank_draw = Registry._playerInfo.GetPlayerDraw();
        int rank_total = rank_win + rank_lose + rank_draw;
        // Rates are whole percentages truncated toward zero: 3 wins out of 8 games gives 37.5,
        // shown as 37%. With no games or no wins the rate stays 0, which also avoids dividing by
        // zero.
        float rank_rate = 0;
        if (rank_total != 0 && rank_win != 0)
            rank_rate = (int)((rank_win / (float)rank_total) * 100);

        //Plunder
        int plunder_win = Registry._playerInfo.GetPlayerPveWin();
        int plunder_lose = Registry._playerInfo.GetPlayerPveLose();
        // No draw count is read for plunder, so draws are fixed at zero and the plunder draw label
        // always shows 0.
        int plunder_draw = 0;
        int plunder_total = plunder_win + plunder_lose + plunder_draw;
        int plunder_rate = 0;
        if (plunder_total != 0 && plunder_win != 0)
            plunder_rate = (int)((plunder_win / (float)plunder_total) * 100);

        //Over
        int over_win = rank_win + plunder_win;
        int over_lose = rank_lose + plunder_lose;
        int over_draw = rank_draw + plunder_draw;
        int over_total = over_win + over_lose + over_draw;
        float over_rate = 0;
        if (over_total != 0 && over_win != 0)
            over_rate = (int)((over_win / (float)over_total) * 100);

        // These writes need SettingWindowObject to have found every label; a name missing from the
        // hierarchy leaves its field null, and the write then throws.
        _rank_win_Label.GetComponent<UILabel>().text = rank_win.ToString();
        _rank_lose_Label.GetComponent<UILabel>().text = rank_lose.ToString();
        _rank_draw_Label.GetComponent<UILabel>().text = rank_draw.ToString();
        _rank_total_Label.GetComponent<UILabel>().text = rank_total.ToString();
        _rank_rate_Label.GetComponent<UILabel>().text = rank_rate.ToString() + "%";

        _plunder_win_Label.GetComponent<UILabel>().text = plunder_win.ToString();
        _plunder_lose_Label.GetComponent<UILabel>().text = plunder_lose.ToString();
        _plunder_draw_Label.GetComponent<UILabel>().text = plunder_draw.ToString();
        _plunder_total_Label.GetComponent<UILabel>().text = plunder_total.ToString();
        _plunder_rate_Label.GetComponent<UILabel>().text = plunder_rate.ToString() + "%";

        _over_win_Label.GetComponent<UILabel>().text = over_win.ToString();
        _over_lose_Label.GetComponent<UILabel>().text = over_lose.ToString();
        _over_draw_Label.GetComponent<UILabel>().text = over_draw.ToString();
        _over_total_Label.GetComponent<UILabel>().text = over_total.ToString();
        _over_rate_Label.GetComponent<UILabel>().text = over_rate.ToString() + "%";
    }
    public void InitListTable()
    {
        // The search includes this object itself and, by default, skips inactive children. If
        // several children share the name, the last one visited wins.
        Transform[] trs = GetComponentsInChildren<Transform>();
        foreach (Transform tr in trs)
        {
            if (tr.gameObject.name == "UIMyInfo_ListTable")
            {
                _recordList = tr.gameObject;
            }
        }
    }
    public void SettingWindowObject()
    {
        // Labels are searched under the parent, so they can sit in branches beside this list
        // object. A name that matches nothing leaves its field null.
        Transform[] trs = transform.parent.GetComponentsInChildren<Transform>();
        foreach (Transform tr in trs)
        {
            if (tr.gameObject.name == "Rank_Win_Label")
            {
                _rank_win_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Rank_Lose_Label")
            {
                _rank_lose_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Rank_Draw_Label")
            {
                _rank_draw_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Rank_Total_Label")
            {
                _rank_total_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Rank_Rates_Label")
            {
                _rank_rate_Label = tr.gameObject;
            }

            else if (tr.gameObject.name == "Plunder_Win_Label")
            {
                _plunder_win_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Plunder_Lose_Label")
            {
                _plunder_lose_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Plunder_Draw_Label")
            {
                _plunder_draw_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Plunder_Total_Label")
            {
                _plunder_total_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Plunder_Rates_Label")
            {
                _plunder_rate_Label = tr.gameObject;
            }

            else if (tr.gameObject.name == "Over_Win_Label")
            {
                _over_win_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Over_Lose_Label")
            {
                _over_lose_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Over_Draw_Label")
            {
                _over_draw_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Over_Total_Label")
            {
                _over_total_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Over_Rates_Label")
            {
                _over_rate_Label = tr.gameObject;
            }
        }
    }
}
