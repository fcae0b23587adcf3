/*
 * Drives a two-tab shop panel that sells gems for money and stones for gems, each tab with six
 * fixed slots. On Awake it finds its child widgets by exact GameObject name and fills each slot's
 * amount and price text from the Registry tables. It also caches the parts of each slot's bonus
 * badge. FirstSetting picks the tab: it shows one panel, locks that tab's toggle and shows a "+N"
 * badge on each slot that has a matching Registry event entry. The chosen tab is kept in
 * _buyUI_Type, which the six buy-button handlers read to send the slot index to StageLobby's gem
 * or stone purchase.
 */
using UnityEngine;

public class UICashStone : MonoBehaviour 
{
    /// <summary>
    /// Root objects of the gem and stone slot panels; FirstSetting switches exactly one of them on.
    /// </summary>
    GameObject  _cash, _stone;
    /// <summary>
    /// Tab toggles; the selected tab's collider is disabled so that tab cannot be clicked again
    /// while it is showing.
    /// </summary>
    UIToggle toggleGem, toggleStone;
    GameObject _label_Title;
    /// <summary>
    /// Slot arrays are indexed 0–5 by slot. Every slot needs its named child in the hierarchy,
    /// because ValueSetting writes to each entry without a null check.
    /// </summary>
    private UILabel[] gemValueLabel = new UILabel[6];
    private UILabel[] stoneValueLabel = new UILabel[6];
    private UILabel[] gemTopLabel = new UILabel[6];
    private UILabel[] stoneTopLabel = new UILabel[6];
    /// <summary>
    /// Slot count used by the stone loop; the other loops spell out 6 and must stay in step with
    /// it.
    /// </summary>
    private const int MaxItemCount = 6;
    /// <summary>
    /// 0 means the gem tab and 1 the stone tab. FirstSetting sets it, closing resets it to 0, and
    /// every ClickBuyButton handler reads it.
    /// </summary>
    private int _buyUI_Type;
    /// <summary>
    /// Set once SettingObejct has finished, so repeated FirstSetting calls skip the child search
    /// and text fill.
    /// </summary>
    private bool bSetting = false;
    /// <summary>
    /// Per-slot badge parts for the gem panel: the badge root, its background sprite and its "+N"
    /// label, filled by SettingObejct_Event.
    /// </summary>
    private GameObject[] gem_Event = new GameObject[6];
    private GameObject[] gem_Event_spr = new GameObject[6];
    private GameObject[] gem_Event_label = new GameObject[6];

    /// <summary>
    /// Same three badge parts for the stone panel, also indexed by 0-based slot.
    /// </summary>
    private GameObject[] stone_Event = new GameObject[6];
    private GameObject[] stone_Event_spr = new GameObject[6];
    private GameObject[] stone_Event_label = new GameObject[6];

    void Awake()
    {
        // Both lookups must run before any FirstSetting call. FirstSetting uses the event arrays
        // without a null check and only re-runs SettingObejct, not SettingObejct_Event.
        SettingObejct();
        SettingObejct_Event();
    }

  
	// Use this for initialization
	void Start () 
    {
     
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Writes the fixed per-slot text, with row i of each Registry table feeding slot i, so the
    /// stone and cash tables both need at least six rows. The uitext entries are format strings
    /// with a {0} placeholder; if entry 21 were "x{0}" and stone row 0 gave 100, the first stone
    /// slot's top label would read "x100".
    /// </summary>
    void ValueSetting()
    { 
        for (int i = 0; i < MaxItemCount; i++)
        {
            stoneTopLabel[i].text = string.Format(Registry._uitext._uitext_info[21]._text, Registry._buyStoneTable._buy_stone_info[i].givestone);
            // Stone price is shown as a bare number of gems, with no format string.
            stoneValueLabel[i].text = Registry._buyStoneTable._buy_stone_info[i].costgem.ToString(); 
        }
            //cash
        for (int i = 0; i < 6; i++)
        { 
          // Gem slots show the amount received on top and the dollar price below, each through its
          // own format string.
          gemTopLabel[i].text = string.Format(Registry._uitext._uitext_info[22]._text, Registry._cashinfo._cash_info[i]._get_cash);
          gemValueLabel[i].text = string.Format(Registry._uitext._uitext_info[23]._text, Registry._cashinfo._cash_info[i]._price_dollar); 
        }
    }

    /// <summary>
    /// Finds the panel's widgets among the child Transforms by exact, case-sensitive name and then
    /// fills their text. GetComponentsInChildren without arguments skips inactive objects, and a
    /// renamed object leaves its field null. If two children share a name, the later one in the
    /// walk wins.
    /// </summary>
    public void SettingObejct()
    {
        // This guard makes the method run at most once per instance, whether it is called from
        // Awake or from FirstSetting.
        if (bSetting == true) return;

        // The result also holds this object's own Transform, which falls through every name test.
        Transform[] components = GetComponentsInChildren<Transform>();
        foreach (Transform component in components)
        {
            if (component.gameObject.name == "Gem")
            {
                _cash = component.gameObject;
            }
            else if (component.gameObject.name == "Stone")
            {
                _stone = component.gameObject;
            }
            else if (component.gameObject.name == "CashStoneTitle")
            {
                _label_Title = component.gameObject;
            }
            else if (component.gameObject.name == "Toggle_Gem")
            {
                // Only the UIToggle is kept; FirstSetting reaches its collider through it.
                toggleGem = component.GetComponent<UIToggle>();
            }
            else if (component.gameObject.name == "Toggle_Stone")
            {
                toggleStone = component.GetComponent<UIToggle>();
            }
              //Cash    
            else if (component.gameObject.name == "Gem1_Label")
            {
                // Gem1 to Gem6 map to indices 0 to 5, and the other numbered names follow the same
                // rule.
                gemValueLabel[0] = component.GetComponent<UILabel>();
            }
            else if(component.gameObject.name == "Gem2_Label")
            {
                gemValueLabel[1] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem3_Label")
            {
                gemValueLabel[2] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem4_Label")
            {
                gemValueLabel[3] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem5_Label")
            {
                gemValueLabel[4] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem6_Label")
            {
                gemValueLabel[5] = component.GetComponent<UILabel>();
            }

            else if (component.gameObject.name == "Gem1toptex_Label")
            {
                gemTopLabel[0] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem2toptex_Label")
            {
                gemTopLabel[1] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem3toptex_Label")
            {
                gemTopLabel[2] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem4toptex_Label")
            {
                gemTopLabel[3] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem5toptex_Label")
            {
                gemTopLabel[4] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Gem6toptex_Label")
            {
                gemTopLabel[5] = component.GetComponent<UILabel>();
            }
              //Stone
            else if (component.gameObject.name == "Stone1_Label")
            {
                stoneValueLabel[0] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone2_Label")
            {
                stoneValueLabel[1] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone3_Label")
            {
                stoneValueLabel[2] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone4_Label")
            {
                stoneValueLabel[3] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone5_Label")
            {
                stoneValueLabel[4] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone6_Label")
            {
                stoneValueLabel[5] = component.GetComponent<UILabel>();
            }


            else if (component.gameObject.name == "Stone1toptex_Label")
            {
                stoneTopLabel[0] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone2toptex_Label")
            {
                stoneTopLabel[1] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone3toptex_Label")
            {
                stoneTopLabel[2] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone4toptex_Label")
            {
                stoneTopLabel[3] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone5toptex_Label")
            {
                stoneTopLabel[4] = component.GetComponent<UILabel>();
            }
            else if (component.gameObject.name == "Stone6toptex_Label")
            {
                stoneTopLabel[5] = component.GetComponent<UILabel>();
            }
        }

        // Text is filled only after all labels are found. The flag is set last, so if ValueSetting
        // throws, the next call searches and fills again.
        ValueSetting();
        bSetting = true;
    }

    /// <summary>
    /// Hands the close back to the lobby stage and resets the tab to gems. The cast requires the
    /// current stage component to be a StageLobby.
    /// </summary>
    public void ClickCloseCashStone()
    {
        StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
        stageLobby.InfoClick_CashStoneClose();
        _buyUI_Type = 0;
    }

    /// <summary>
    /// Switches the panel to the gem tab (type 0) or the stone tab (type 1). It first makes sure
    /// the one-time lookup and text fill have run, then shows the chosen panel, sets the title,
    /// flips the toggles and rebuilds the badges for all six slots. Any other type is still stored
    /// in _buyUI_Type but changes nothing on screen, and the buy buttons then do nothing.
    /// </summary>
    public void FirstSetting(int type)
    { 
      SettingObejct();
      _buyUI_Type = type;
      // Cash
      if (type == 0)
      {
          _stone.SetActive(false);
          _cash.SetActive(true);
          // The title comes from uitext entry 20 for gems and entry 19 for stones.
          _label_Title.GetComponent<UILabel>().text = Registry._uitext._uitext_info[20]._text;

          // The current tab is ticked and made unclickable. The other tab stays clickable, and its
          // handler calls back into FirstSetting.
          toggleGem.value = true;
          toggleGem.collider.enabled = false;
          toggleStone.value = false;
          toggleStone.collider.enabled = true;

          for (int i = 0; i < 6; i++)
          {
                     //GEM
              bool eventBool = GetEvent(type, i);
              if (eventBool)
              {
                  gem_Event[i].SetActive(eventBool);
                  gem_Event_spr[i].SetActive(eventBool);
                  gem_Event_label[i].SetActive(eventBool);
                  int eventPrice = GetEventPrice(type, i);

                  gem_Event_label[i].GetComponent<UILabel>().text = string.Format("+{0}", eventPrice); 
              }
              else
              { 
                  gem_Event[i].SetActive(eventBool);
                  gem_Event_spr[i].SetActive(eventBool);
                  gem_Event_label[i].SetActive(eventBool);
                  // Clearing the text as well as hiding the label leaves no old "+N" on it.
                  gem_Event_label[i].GetComponent<UILabel>().text = string.Empty;
              }

              // The other tab's badges are all hidden, so none carry over after a tab switch.
              stone_Event[i].SetActive(false);
              stone_Event_spr[i].SetActive(false);
              stone_Event_label[i].SetActive(false);
          }
      }
      //Stone 
      else if (type == 1)
      {
          _cash.SetActive(false);
          _stone.SetActive(true);
          _label_Title.GetComponent<UILabel>().text = Registry._uitext._uitext_info[19]._text;

          toggleGem.value = false;
          toggleGem.collider.enabled = true;
          toggleStone.value = true;
          toggleStone.collider.enabled = false;

          for (int i = 0; i < 6; i++)
          {
               bool eventBool = GetEvent(type, i);
              if (eventBool)
              { 
                  stone_Event[i].SetActive(eventBool);
                  stone_Event_spr[i].SetActive(eventBool);
                  stone_Event_label[i].SetActive(eventBool);
                  int eventPrice = GetEventPrice(type, i);
                  stone_Event_label[i].GetComponent<UILabel>().text = string.Empty;
                  stone_Event_label[i].GetComponent<UILabel>().text = string.Format("+{0}", eventPrice); 
              }
              else
              {
                  // Same hide-and-clear as the gem branch, for a stone slot with no event.
                  stone_Event[i].SetActive(eventBool);
                  stone_Event_spr[i].SetActive(eventBool);
                  stone_Event_label[i].SetActive(eventBool);
                  stone_Event_label[i].GetComponent<UILabel>().text = string.Empty;
              }

              // Gem badges are all hidden while the stone tab is showing.
              gem_Event[i].SetActive(false);
              gem_Event_spr[i].SetActive(false);
              gem_Event_label[i].SetActive(false);
          }
      }  
    }

    /// <summary>
    /// Forwards a stone purchase for the 0-based slot to the lobby stage. The as-cast gives null
    /// when the current stage component is not a StageLobby.
    /// </summary>
    void BuyStone(short index)
    {
        StageLobby stageLobby = OutGame._stage.GetCurComponent() as StageLobby;
        stageLobby.BuyStone(index);   
    }

    /// <summary>
    /// Forwards a gem purchase for the 0-based slot, reached the same way as BuyStone.
    /// </summary>
    void BuyGem(short index)
    {
        StageLobby stageLobby = OutGame._stage.GetCurComponent() as StageLobby;
        stageLobby.BuyGem(index);   
    }

    /// <summary>
    /// Each of the six button handlers passes its fixed 0-based slot to the buy method of the open
    /// tab: button 1 is slot 0 and button 6 is slot 5.
    /// </summary>
    public void ClickBuyButton1()
    {
        if (_buyUI_Type == 0)
        { 
            BuyGem(0);
        }
        else if (_buyUI_Type == 1)
        { 
            BuyStone(0);
        }
    }
    public void ClickBuyButton2()
    {
        if (_buyUI_Type == 0)
        {
            BuyGem(1);
        }
        else if (_buyUI_Type == 1)
        {
            BuyStone(1);
        }
    }
    public void ClickBuyButton3()
    {
        if (_buyUI_Type == 0)
        {
            BuyGem(2);
        }
        else if (_buyUI_Type == 1)
        {
            BuyStone(2);
        }
    }
    public void ClickBuyButton4()
    {
        if (_buyUI_Type == 0)
        {
            BuyGem(3);
        }
        else if (_buyUI_Type == 1)
        {
            BuyStone(3);
        }
    }
    public void ClickBuyButton5()
    {
        if (_buyUI_Type == 0)
        {
            BuyGem(4);
        }
        else if (_buyUI_Type == 1)
        {
            BuyStone(4);
        }
    }
    public void ClickBuyButton6()
    {
        if (_buyUI_Type == 0)
        {
            BuyGem(5);
        }
        else if (_buyUI_Type == 1)
        {
            BuyStone(5);
        }
    }

    /// <summary>
    /// Each tab click redoes the whole FirstSetting pass, including the badge refresh.
    /// </summary>
    public void ClickGemTab()
    {
        FirstSetting(0);
    }

    public void ClickStoneTab()
    {
        FirstSetting(1);
    }

    /// <summary>
    /// Scans every Registry event entry without stopping early and reports whether any entry
    /// matches both the tab type (0 gem, 1 stone) and the 0-based slot index. With an event count
    /// of zero it returns false.
    /// </summary>
    public bool GetEvent(int type, int index)
    {
        bool eventBool = false;

        for (int i = 0; i < Registry._event_list_count; i++)
        {
            if (Registry._event_info[i].type == type && Registry._event_info[i].index == index)
            {
                eventBool = true;
            }
        }
        return eventBool;
    }

    /// <summary>
    /// Returns the apply_value of a matching event entry, or 0 when none matches. The loop does not
    /// break, so with duplicates the last match wins: entries (0,2,50) then (0,2,100) give 100.
    /// </summary>
    public int GetEventPrice(int type, int index)
    {
        int eventPrice = 0;

        for (int i = 0; i < Registry._event_list_count; i++)
        {
            if (Registry._event_info[i].type == type && Registry._event_info[i].index == index)
            {
                eventPrice = Registry._event_info[i].apply_value;
            }
        }
        return eventPrice;
    }

    /// <summary>
    /// Caches the badge parts for both tabs by exact child name. Unlike SettingObejct it has no
    /// guard and is called only from Awake. Gem parts are named Event, Spr_EventBG_ and
    /// AddGem_Label_, and stone parts S_Event, Spr_EventBG_S and AddStone_Label_, each numbered 1–6
    /// into indices 0–5.
    /// </summary>
    public void SettingObejct_Event()
    {
        // Inactive children are not returned here, so the badge objects must be active when Awake
        // runs or their slots stay null.
        Transform[] components = GetComponentsInChildren<Transform>();
        foreach (Transform component in components)
        {
            if (component.gameObject.name == "Event1") 
            {
                gem_Event[0] =  component.gameObject; 
            }
            else if (component.gameObject.name == "Event2")
            {
                gem_Event[1] =  component.gameObject; 
            }
            else if (component.gameObject.name == "Event3")
            {
                gem_Event[2] = component.gameObject; 
            }
            else if (component.gameObject.name == "Event4")
            {
                gem_Event[3] =  component.gameObject;
            }
            else if (component.gameObject.name == "Event5")
            {
                gem_Event[4] = component.gameObject;
            }
            else if (component.gameObject.name == "Event6")
            {
                gem_Event[5] = component.gameObject; 
            }

            //spr
            else if (component.gameObject.name == "Spr_EventBG_1")
            {
                gem_Event_spr[0] =  component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_2")
            {
                gem_Event_spr[1] =  component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_3")
            {
                gem_Event_spr[2] =  component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_4")
            {
                gem_Event_spr[3] =  component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_5")
            {
                gem_Event_spr[4] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_6")
            {
                gem_Event_spr[5] =  component.gameObject;
            }
            //Label
            else if (component.gameObject.name == "AddGem_Label_1")
            {
                gem_Event_label[0] =  component.gameObject;
            }
            else if (component.gameObject.name == "AddGem_Label_2")
            {
                gem_Event_label[1] =  component.gameObject;
            }
            else if (component.gameObject.name == "AddGem_Label_3")
            {
                gem_Event_label[2] =  component.gameObject;
            }
            else if (component.gameObject.name == "AddGem_Label_4")
            {
                gem_Event_label[3] = component.gameObject;
            }
            else if (component.gameObject.name == "AddGem_Label_5")
            {
                gem_Event_label[4] =  component.gameObject;
            }
            else if (component.gameObject.name == "AddGem_Label_6")
            {
                gem_Event_label[5] =  component.gameObject;
            }

	    //Stone     
            else if (component.gameObject.name == "S_Event1")
            {
                stone_Event[0] = component.gameObject;
            }
            else if (component.gameObject.name == "S_Event2")
            {
                stone_Event[1] =component.gameObject;
            }
            else if (component.gameObject.name == "S_Event3")
            {
                stone_Event[2] = component.gameObject;
            }
            else if (component.gameObject.name == "S_Event4")
            {
                stone_Event[3] = component.gameObject;
            }
            else if (component.gameObject.name == "S_Event5")
            {
                stone_Event[4] = component.gameObject;
            }
            else if (component.gameObject.name == "S_Event6")
            {
                stone_Event[5] = component.gameObject;
            }

            //spr
            else if (component.gameObject.name == "Spr_EventBG_S1")
            {
                stone_Event_spr[0] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_S2")
            {
                stone_Event_spr[1] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_S3")
            {
                stone_Event_spr[2] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_S4")
            {
                stone_Event_spr[3] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_S5")
            {
                stone_Event_spr[4] = component.gameObject;
            }
            else if (component.gameObject.name == "Spr_EventBG_S6")
            {
                stone_Event_spr[5] = component.gameObject;
            }
            //Label
            else if (component.gameObject.name == "AddStone_Label_1")
            {
                stone_Event_label[0] = component.gameObject;
            }
            else if (component.gameObject.name == "AddStone_Label_2")
            {
                stone_Event_label[1] = component.gameObject;
            }
            else if (component.gameObject.name == "AddStone_Label_3")
            {
                stone_Event_label[2] = component.gameObject;
            }
            else if (component.gameObject.name == "AddStone_Label_4")
            {
                stone_Event_label[3] = component.gameObject;
            }
            else if (component.gameObject.name == "AddStone_Label_5")
            {
                stone_Event_label[4] = component.gameObject;
            }
            else if (component.gameObject.name == "AddStone_Label_6")
            {
                stone_Event_label[5] = component.gameObject;
            }
        }
    }
}
