/*
 * Fills one selectable avatar entry in a hero list. It finds its child widgets by GameObject name.
 * InitHeroItem then writes the selection frame, a locked or unlocked icon, the name, an event
 * marker, and either a level or an unlock-condition label, all from Registry data.
 * BackSelectUpdate later changes only the selection frame, and a click reports the stored index
 * and ownership flag to the lobby stage. SettingObject fills the cached child references; Awake
 * runs it first, and other methods rerun it when a reference they need is still null.
 */
using UnityEngine;

public class UIAvatarItem : MonoBehaviour
{
    /// <summary>
    /// Avatar table index set by InitHeroItem; the same value is sent back to the lobby stage on
    /// click.
    /// </summary>
    public int _item_Index;

    public bool _selected;
    /// <summary>
    /// True when InitHeroItem was called with open == 1, which the code treats as an owned avatar;
    /// it is sent with the index on click.
    /// </summary>
    public bool _have_dont;

    //BG
    public GameObject _spr_select = null;
    //Name
    public GameObject _label_name = null;
    //Open
    public GameObject _label_level_select = null;
    //icon
    public GameObject _spr_icon = null;

    //event
    private GameObject _spr_Event = null;

    /// <summary>
    /// Awake needs a descendant named Spr_Event, because the event marker is hidden right after the
    /// scan; without one, SetActive throws NullReferenceException.
    /// </summary>
    void Awake()
    {
        SettingObject();

        _spr_Event.SetActive(false);
    }

    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SettingObject()
    {
        //Setting Init
        Transform[] tp = this.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren without includeInactive returns the root and only active
        // descendants, so a child that is already inactive is not cached. Names must match
        // exactly, and a field keeps its previous value when no child matches.
        foreach (Transform child in tp)
        {
            if (child.gameObject.name == "HeroItemBG")
            {
                _spr_select = child.gameObject;
            }
            else if (child.gameObject.name == "ItemHeroNameLabel")
            {
                _label_name = child.gameObject;
            }
            else if (child.gameObject.name == "Level_Select_Label")
            {
                _label_level_select = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_HeroIcon")
            {
                _spr_icon = child.gameObject;
            }

            else if (child.gameObject.name == "Spr_Event")
            {
                _spr_Event = child.gameObject;
            }
        }
    }

    //아바타 초기화
    public void InitHeroItem(int index, int open, bool select = false, bool lockunlock = false)
    {
        _item_Index = index;
        
        //SettingObject
        if (_spr_select == null || _label_name == null || _label_level_select == null || _spr_icon == null)
        {
            // Rescans only when one of the four display references is missing, for example when
            // InitHeroItem is reached before Awake has run.
            SettingObject();
        }


        //selected
        _selected = select;
        if (select == true)
        {
            _spr_select.GetComponent<UISprite>().spriteName = "selected";
          
        }
        else
        {
            _spr_select.GetComponent<UISprite>().spriteName = "unselected";
        }

        //check event
        bool active = GetEvent(index);
        // GetEvent scans the whole event list, so the marker shows whenever any type-2 event
        // targets this index.
        _spr_Event.SetActive(active);

        //heroIcon
        string filename = Registry._avatarinfo.GetFileName(index);
        // A locked avatar uses the unlocked sprite name with a _locked suffix, so the atlas needs
        // both variants of each icon.
        if (lockunlock == true)
        {
            _spr_icon.GetComponent<UISprite>().spriteName = filename;
        }
        else
        {
            filename += "_locked";
            _spr_icon.GetComponent<UISprite>().spriteName = filename;
        }

        //heroName
        string heroName = Registry._avatarinfo.GetName(index);
        _label_name.GetComponent<UILabel>().text = heroName;


        //open
        string open_label = string.Empty;
        // open == 1 shows the stored hero level in NGUI colour markup, where [ffde00] starts the
        // colour and [-] ends it. Any other value marks the avatar as not owned and shows red
        // text: a purchasable notice when GetOpenValue returns "Yes", otherwise the table's
        // unlock-terms description.
        if (open == 1)
        {
            // Indexes _avatar_level with the same avatar index, so that array needs an entry for
            // every index shown as owned.
            int hlv = Registry._playerInfo._avatar_level[index].hero_level;
            _have_dont = true;
            open_label = "[ffde00]等级 " + hlv.ToString() + "[-]";
            _label_level_select.GetComponent<UILabel>().text = open_label;
        }
        else
        {
            _have_dont = false;
            if (Registry._avatarinfo.GetOpenValue(index) == "Yes")
            {
                open_label = "[ff0000]可以购买[-]";
            }
            else
            {
                open_label = string.Format("[ff0000]{0}[-]", Registry._avatarinfo.GetTermsDesc(index));
            }
            _label_level_select.GetComponent<UILabel>().text = open_label;
        }
    }
    
    //default 선택 바꾸기
    public void BackSelectUpdate(bool select)
    {
        // Only the selection frame is used here, so only that reference triggers a rescan.
        if (_spr_select == null)
        {
            SettingObject();
        }


        //selected
        _selected = select;
        if (select == true)
        {
            _spr_select.GetComponent<UISprite>().spriteName = "selected";

        }
        else
        {
            _spr_select.GetComponent<UISprite>().spriteName = "unselected";
        }

    }

    //버튼 누름
    public void OnClick()
    {
        // Casts the out-game stage's current component to StageLobby, which throws
        // InvalidCastException if another component is current.
        StageLobby st = (StageLobby)OutGame._stage.GetCurComponent();
        st.ClickByChangeAvatarBG(_item_Index, _have_dont);
    }

    void OnDestroy()
    {
        // Destroys the cached child objects explicitly and clears each field so no reference
        // outlives them.
        if (_spr_select != null)
        {
            Destroy(_spr_select);
            _spr_select = null;
        }

        if (_label_name != null)
        {
            Destroy(_label_name);
            _label_name = null;
        }

        if (_label_level_select != null)
        {
            Destroy(_label_level_select);
            _label_level_select = null;
        }

        if (_spr_icon != null)
        {
            Destroy(_spr_icon);
            _spr_icon = null;
        }
    }

    public bool GetEvent(int index)
    {
        bool result = false;
        // Only the first _event_list_count entries are checked, and the loop does not stop at a
        // match. For example, with type-2 events for indexes 3 and 7, GetEvent(7) is true and
        // GetEvent(5) is false.
        for (int i = 0; i < Registry._event_list_count; i++)
        {
            if (Registry._event_info[i].type == 2)
            {
                if (Registry._event_info[i].index == index)
                {
                    result = true;
                }
            }
        }
        return result;
    }
}
