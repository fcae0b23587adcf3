/*
 * Runs a deck-edit and enchant window built from NGUI widgets. Awake scans the child hierarchy by
 * GameObject name to cache tabs, labels, grade sprites and the three enchant slots, then paints
 * the default tab images and shows the edit group. Each click handler casts the current stage
 * component to StageLobby, forwards the action to it, and then repaints the tab sprites so that
 * only the chosen tab uses its "_activated" image. Start measures the enchant slots in the
 * drag-and-drop root's space, so that CheckAreaEnchant can match a dragged rectangle to the slot
 * it overlaps most. Most setters first re-run a child scan when a cached reference is still null.
 */
using UnityEngine;

public class UIDeckEdit_Window : MonoBehaviour {

	/// <summary>
	/// Title tab pairs. Each *_Btn carries a UIImageButton whose normal and hover sprites are kept
	/// in step with the UISprite on the matching *_Back object, so the highlight does not change
	/// under the pointer. SettingObject assigns them.
	/// </summary>
	GameObject _title_Edit_Btn = null;
	GameObject _title_Edit_Back = null;
	GameObject _title_Enchant_Btn = null;
	GameObject _title_Enchant_Back = null;

	GameObject _sort_All_Btn = null;
	GameObject _sort_All_Back = null;
	GameObject _sort_Creature_Btn = null;
	GameObject _sort_Creature_Back = null;
	GameObject _sort_Enchant_Btn = null;
	GameObject _sort_Enchant_Back = null;
	GameObject _sort_Equip_Btn = null;
	GameObject _sort_Equip_Back = null;
	GameObject _sort_Mana_Btn = null;
	GameObject _sort_Mana_Back = null;
	
	/// <summary>
	/// Deck tab pairs, plus a *_Grade object per deck that shows that deck's rank sprite.
	/// SettingObject assigns all nine.
	/// </summary>
	GameObject _deck_1_Btn = null;
	GameObject _deck_1_Back = null;
	GameObject _deck_1_Grade = null;
	GameObject _deck_2_Btn = null;
	GameObject _deck_2_Back = null;
	GameObject _deck_2_Grade = null;
	GameObject _deck_3_Btn = null;
	GameObject _deck_3_Back = null;
	GameObject _deck_3_Grade = null;
	
	/// <summary>
	/// Count labels. SettingObject_Label assigns these, not SettingObject, so their null checks
	/// call that scan instead.
	/// </summary>
	GameObject _label_Count_All = null;
	GameObject _label_Count_Creature = null;
	GameObject _label_Count_Enchant = null;
	GameObject _label_Count_Equip = null;
	GameObject _label_Count_Mana = null;
	
	GameObject _group_EditDeck = null;
	GameObject _group_Enchant = null;

	/// <summary>
	/// UILabel components taken from named children by SettingObjectEnchant.
	/// </summary>
	UILabel _label_grade = null;
	UILabel _label_grade_result = null;
	UILabel _label_stone = null;
	UILabel _label_stone_price = null;

	/// <summary>
	/// _label_Total is assigned by SettingObjectEnchant and _saveDeckBtn by SettingObject.
	/// </summary>
	GameObject _label_Total = null;
	GameObject _saveDeckBtn = null;

	/// <summary>
	/// The three scans must run before the paint calls below, because ViewGradeSpr dereferences the
	/// grade objects with no null check of its own. SwitchView(0) then repeats the same three tab
	/// paints and ViewGradeSpr, after showing the edit group.
	/// </summary>
	void Awake()
	{
		SettingObject();
		SettingObject_Label();
		SettingObjectEnchant();
		
		ChangeButtonImage_Title(0);
		ChangeButtonImage_Sort(0);
		ChangeButtonImage_Deck(0);
		ViewGradeSpr();
		
		SwitchView(0);
	}
	
	void Start()
	{
		// The root is looked up as a child of this window's grandparent. Its local space is the
		// one dragged rectangles are expected to use in CheckAreaEnchant.
		dragAndDropRoot = transform.parent.parent.FindChild("Drag and Drop Root");
		// Precondition: SettingObject must have filled all three _enchantSlot entries, since
		// GetComponent is called on each one without a check. _enchantRect[i] always describes
		// _enchantSlot[i].
		_enchantRect = new Rect[_enchantSlot.Length];
		for(int i=0;i<_enchantSlot.Length;i++)
		{
			UISprite sprite = _enchantSlot[i].GetComponent<UISprite>();
			Transform parent = sprite.transform.parent;
			// Assigning Transform.parent keeps the world position, so after this reparent
			// localPosition is expressed in the drag root's space. The original parent is put back
			// right after the rectangle is read.
			sprite.transform.parent = dragAndDropRoot;
			// x is the left edge and y is the top edge (centre plus half the height), with y
			// growing upward. For example, a 80x120 sprite centred at (100, 50) gives Rect(60,
			// 110, 80, 120): left 60, right 140, top 110, bottom -10. hit_test and breadth rely on
			// this top-edge convention.
			_enchantRect[i] = new Rect( sprite.transform.localPosition.x - (sprite.width * 0.5f) , sprite.transform.localPosition.y + (sprite.height * 0.5f) , sprite.width , sprite.height);
			sprite.transform.parent = parent;
			Debug.Log(_enchantRect[i]);
		}
	}

	/// <summary>
	/// World x of the first slot only. It needs _enchantSlot[0] to have been found.
	/// </summary>
	public float GetEnchantSlotPosX()
	{
		return _enchantSlot[0].transform.position.x;
	}

	/// <summary>
	/// Slot geometry cached by Start. _enchant_Step is the value ClickEnchantStart passes to
	/// SendEnchant.
	/// </summary>
	Transform dragAndDropRoot;
	Rect[] _enchantRect;
	int _enchant_Step;
	/// <summary>
	/// Index i holds the child named "EnchantSlot_{i+1}", so the slot indices run 0..2.
	/// </summary>
	GameObject[] _enchantSlot = new GameObject[3];
	
	/// <summary>
	/// Overlap test for rectangles whose y is the top edge. Horizontally it passes when either x
	/// edge of r2 lies within r1's x range. Vertically it passes when r1's top or bottom lies
	/// within r2's y range. Touching edges count as a hit. The test is not symmetric: an r2 wider
	/// than r1 on both sides fails the horizontal check, because neither of its edges falls inside
	/// r1. Example: r1 = (60, 110, 80, 120) and r2 = (100, 80, 80, 120). left2 = 100 lies in [60,
	/// 140], and bottom1 = -10 lies in [-40, 80], so the result is true.
	/// </summary>
	bool hit_test(Rect r1, Rect r2)
	{
		float left1 = r1.x;
		float right1 = r1.x + r1.width;
		float left2 = r2.x;
		float right2 = r2.x + r2.width;
		float top1 = r1.y;
		float bottom1 = r1.y - r1.height;
		float top2 = r2.y;
		float bottom2 = r2.y - r2.height;
	    
	    if( (left1 <= left2 && left2 <= right1)
		   || (left1 <= right2 && right2 <= right1) )
		{
	        if( (top2 >= top1 && top1 >= bottom2)
		   		|| (top2 >= bottom1 && bottom1 >= bottom2) )
	        {
	            return true;
	        }
	    }
	    return false;
	}
	
	/// <summary>
	/// Measures only the horizontal overlap width, not an area.
	/// </summary>
	float breadth( Rect r1, Rect r2 )
	{
		float area = 0.0f;
		float left1 = r1.x;
		float right1 = r1.x + r1.width;
		float left2 = r2.x;
		float right2 = r2.x + r2.width;
		
		if( left1 <= left2 && left2 <= right1 && right1 <= right2 )
		{
			area = Mathf.Abs( left2 - right1);
		}
		else if( left2 <= left1 && left1 <= right2 && right2 <= right1 )
		{
			area = Mathf.Abs( left1 - right2);
		}
		else if( left1 <= left2 && right2 <= right1)
		{
			area = Mathf.Abs( left2 - right2);
		}
		else
			area = Mathf.Abs( left1 - right1);
		
		return area;
	}
	
	/// <summary>
	/// Returns the index of the slot with the widest horizontal overlap among the slots that pass
	/// hit_test, or -1 when none does. The rect must be in the drag root's space, with y as the top
	/// edge. Start must have run first, since _enchantRect is null until then.
	/// </summary>
	public int CheckAreaEnchant( Rect rect )
	{
		// temp starts at 0 and the comparison is strict. So an overlap of exactly 0 (edges only
		// touching) never selects a slot, and on a tie the lower index is kept.
		float temp = 0.0f;
		int index = -1;
		for(int i=0;i<_enchantRect.Length;i++)
		{
			if( hit_test( _enchantRect[i], rect))
			{
				Debug.Log(string.Format("{0} , {1}",_enchantRect[i], rect));
				float area = breadth(_enchantRect[i], rect);
				
				Debug.Log(string.Format("{0} : {1}",i,area));
				if(temp < area)
				{
					temp = area;
					index = i;
				}
			}
		}
		return index;
	}
	
	/// <summary>
	/// Writes "count/possession" from the player info. There is no null re-scan here, so this
	/// depends on SettingObjectEnchant having found "Total_Label".
	/// </summary>
	public void SetTotalCardLabel()
	{
		_label_Total.GetComponent<UILabel>().text = string.Format("{0}/{1}",Registry._playerInfo._card_Count , Registry._playerInfo._card_possession);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// type 0 shows the edit group and type 1 shows the enchant group. Any other value only hides
	/// the save button at the end, which every call does.
	/// </summary>
	public void SwitchView( int type )
	{
		// Only the two group references trigger a rescan here. The paint methods called below do
		// their own checks.
		if( _group_EditDeck == null || _group_Enchant == null)
			SettingObject();

		if( type == 0)
		{
			if( OutGame._ui.GetDeck() != null)
				OutGame._ui.GetDeck().GetComponent<UIScrollView>().enabled = true;

			_group_EditDeck.SetActive(true);
			_group_Enchant.SetActive(false);

			ChangeButtonImage_Title(0);
			ChangeButtonImage_Sort(0);	
			ChangeButtonImage_Deck(0);

			ViewGradeSpr();
		}
		else if( type == 1 )
		{
			// In enchant mode the deck list's UIScrollView is disabled, so the card list stops
			// scrolling.
			if( OutGame._ui.GetDeck() != null)
				OutGame._ui.GetDeck().GetComponent<UIScrollView>().enabled = false;

			_group_EditDeck.SetActive(false);
			_group_Enchant.SetActive(true);
			
			SetLabelEnchant();
		}

		SetSaveViewOff();
	}

	/// <summary>
	/// Shows the save button, scanning first if it has not been found yet.
	/// </summary>
	public void SetSaveViewOn()
	{
		if( _saveDeckBtn == null )
			SettingObject();

		_saveDeckBtn.SetActive(true);
	}
	
	public void SetSaveViewOff()
	{
		if( _saveDeckBtn == null )
			SettingObject();

		_saveDeckBtn.SetActive(false);
	}
	

	public void ClickEditDeck()
	{
		// The explicit cast throws InvalidCastException if the current stage component is not a
		// StageLobby. Every click handler in this class relies on it being one.
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		// The lobby is told first, and the tabs are repainted afterwards. SwitchView(0) then
		// paints the same tabs again.
		lobby.ClickEditDeckButton();
		
		ChangeButtonImage_Title(0);
		ChangeButtonImage_Sort(0);
		ChangeButtonImage_Deck(0);
		ViewGradeSpr();
		
		SwitchView(0);
		
	}
	
	/// <summary>
	/// Leaves the deck tabs as they are. SetLabelEnchant runs inside SwitchView(1) and once more
	/// after it.
	/// </summary>
	public void ClickEnchant()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		lobby.ClickEnchantButton();
		
		ChangeButtonImage_Title(1);
		ChangeButtonImage_Sort(0);
		
		SwitchView(1);
		SetLabelEnchant();
	}
	
	public void ClickDeck1_Btn()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckButton_Select(0);
		ChangeButtonImage_Deck(0);
		
		ViewGradeSpr();
	}
	
	public void ClickDeck2_Btn()
	{
		// A locked deck 2 makes the click a silent no-op, with no lobby call and no repaint. Deck
		// 3 below works the same way.
		if( !Registry._playerInfo._deck_2_open) return;
		
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckButton_Select(1);
		ChangeButtonImage_Deck(1);
		
		ViewGradeSpr();
	}
	
	public void ClickDeck3_Btn()
	{
		if( !Registry._playerInfo._deck_3_open) return;
		
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckButton_Select(2);
		ChangeButtonImage_Deck(2);
		
		ViewGradeSpr();
	}
	
	/// <summary>
	/// The paint index (0 to 4 for All, Creature, Enchant, Equip, Mana) is separate from the
	/// SortKind value sent to the lobby. A new sort tab needs both of them kept in line.
	/// </summary>
	public void ClickSort_All()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckSortButton( (int)SortKind.SK_ALL );
		ChangeButtonImage_Sort(0);
	}
	
	public void ClickSort_Creature()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckSortButton( (int)SortKind.SK_CREATURE );
		ChangeButtonImage_Sort(1);
	}
	
	public void ClickSort_Enchant()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckSortButton( (int)SortKind.SK_ECHANTMENT );
		ChangeButtonImage_Sort(2);
	}
	
	public void ClickSort_Equip()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckSortButton( (int)SortKind.SK_EQUIP );
		ChangeButtonImage_Sort(3);
	}
	
	public void ClickSort_Mana()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.DeckSortButton( (int)SortKind.SK_MANA );
		ChangeButtonImage_Sort(4);
	}
	
	/// <summary>
	/// Saving is left entirely to the lobby. The save button's visibility is controlled by
	/// SetSaveViewOn and SetSaveViewOff.
	/// </summary>
	public void ClickSAVE()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		lobby.ClickEditDeckSave();
	}
	

	/// <summary>
	/// With fewer than three filled slots, this shows a popup keyed ER_ENCHANT_VALUE_LACK with the
	/// lobby as its owner, and returns without sending. Otherwise it sends _enchant_Step to the
	/// lobby.
	/// </summary>
	public void ClickEnchantStart()
	{
		StageLobby lobby = (StageLobby)OutGame._stage.GetCurComponent();
		
		if( lobby.GetEnchantSlotCount() < 3)
		{
			OutGame._ui.VisibleUI("UIPopup",false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(lobby.gameObject,
				                                                    PopupKind.PK_None,
				                                                    POPUP_KEY.ER_ENCHANT_VALUE_LACK,
				                                                    null);
			return;
		}

		lobby.SendEnchant(_enchant_Step);
	}
	
	/// <summary>
	/// Writes "cur/all". Example: (28, 30) shows "28/30".
	/// </summary>
	public void SetDeckCountAll(int curcount , int allcount)
	{
		if( _label_Count_All == null)
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = string.Format("{0}/{1}",curcount , allcount);
		
		_label_Count_All.GetComponent<UILabel>().text = msg;
	}
	
	public void SetCountCreature( int count )
	{
		if( _label_Count_Creature == null)
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = count.ToString();
		
		_label_Count_Creature.GetComponent<UILabel>().text = msg;
	}
	
	public void SetCountEnchant( int count )
	{
		if( _label_Count_Enchant == null)
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = count.ToString();
		
		_label_Count_Enchant.GetComponent<UILabel>().text = msg;
	}
	
	public void SetCountEquip( int count )
	{
		if( _label_Count_Equip == null)
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = count.ToString();
		
		_label_Count_Equip.GetComponent<UILabel>().text = msg;
	}
	
	public void SetCountMana( int count )
	{
		if( _label_Count_Mana == null)
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = count.ToString();
		
		_label_Count_Mana.GetComponent<UILabel>().text = msg;
	}
	
	/// <summary>
	/// Sets all four type counts in one call, rescanning if any one of the four labels is still
	/// null.
	/// </summary>
	public void CountLabelType( int creature , int enchant , int equip , int mana)
	{
		if( _label_Count_Creature == null ||
		   _label_Count_Enchant == null ||
		   _label_Count_Equip == null ||
		   _label_Count_Mana == null )
			SettingObject_Label();
		
		string msg = string.Empty;
		msg = creature .ToString();
		_label_Count_Creature.GetComponent<UILabel>().text = msg;
		
		msg = string.Empty;
		msg = enchant.ToString();
		_label_Count_Enchant.GetComponent<UILabel>().text = msg;
		
		msg = string.Empty;
		msg = equip.ToString();
		_label_Count_Equip.GetComponent<UILabel>().text = msg;
		
		msg = string.Empty;
		msg = mana.ToString();
		_label_Count_Mana.GetComponent<UILabel>().text = msg;
	}

	/// <summary>
	/// Fills the grade and stone headings from the UI text table and clears their value labels
	/// until a card is chosen. There is no null re-scan, so SettingObjectEnchant must have found
	/// all four labels.
	/// </summary>
	public void SetLabelEnchant()
	{
		_label_grade.text = Registry._uitext._uitext_info[(int)UITextKey.UT_Grade]._text;
		_label_stone.text = Registry._uitext._uitext_info[(int)UITextKey.UT_Stone]._text;
		_label_grade_result.text = string.Empty;
		_label_stone_price.text = string.Empty;
	}

	/// <summary>
	/// Only the exact string "None" maps to special index 0. Any other value, including null, maps
	/// to 1. The EnchantItem looked up by grade and that index supplies the result text and the
	/// stone cost.
	/// </summary>
	public void EndchantCardViewProb( int grade , string special )
	{
		int special_index = (special == "None") ? 0 : 1;
		EnchantItem item = Registry._cashinfo.GetEnchantItem( grade , special_index);
		_label_grade_result.text = item.text;
		_label_stone_price.text = item.cost.ToString();
	}

	/// <summary>
	/// 0 highlights the edit tab and 1 highlights the enchant tab. Other values change nothing. The
	/// background sprite and the button's normal and hover sprites are all set, so the highlight
	/// stays under the pointer.
	/// </summary>
	public void ChangeButtonImage_Title(int type)
	{
		if(_title_Edit_Btn == null || _title_Edit_Back == null || _title_Enchant_Btn == null || _title_Enchant_Back == null)
			SettingObject();
		
		switch(type)
		{
		case 0:
			_title_Edit_Back.GetComponent<UISprite>().spriteName = "btn_editdeck_activated";
			_title_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_enchant";
			
			_title_Edit_Btn.GetComponent<UIImageButton>().normalSprite = "btn_editdeck_activated";
			_title_Edit_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_editdeck_activated";
			
			_title_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_enchant";
			_title_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_enchant";
			break;
		case 1:
			_title_Edit_Back.GetComponent<UISprite>().spriteName = "btn_editdeck";
			_title_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_enchant_activated";
			
			_title_Edit_Btn.GetComponent<UIImageButton>().normalSprite = "btn_editdeck";
			_title_Edit_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_editdeck";
			
			_title_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_enchant_activated";
			_title_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_enchant_activated";
			break;
		}
	}
	
	/// <summary>
	/// Exactly one of the five sort tabs gets an "_activated" sprite, for indices 0 to 4. Any other
	/// index leaves the tabs unchanged.
	/// </summary>
	public void ChangeButtonImage_Sort( int type)
	{
		if( _sort_All_Btn == null || _sort_All_Back == null || _sort_Creature_Btn == null || _sort_Creature_Back == null
		   || _sort_Enchant_Btn == null || _sort_Enchant_Back == null || _sort_Equip_Btn == null || _sort_Equip_Back == null
		   || _sort_Mana_Btn == null || _sort_Mana_Back == null)
			SettingObject();
		
		switch(type)
		{
			case 0:
				_sort_All_Back.GetComponent<UISprite>().spriteName = "btn_tab_all_activated";
				_sort_Creature_Back.GetComponent<UISprite>().spriteName = "btn_tab_creature";
				_sort_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_tab_enchantment";
				_sort_Equip_Back.GetComponent<UISprite>().spriteName = "btn_tab_equipment";
				_sort_Mana_Back.GetComponent<UISprite>().spriteName = "btn_tab_mana";
				
				_sort_All_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_all_activated";
				_sort_All_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all_activated";
				
				_sort_Creature_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_creature";
				_sort_Creature_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_creature";
				
				_sort_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_enchantment";
				_sort_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_enchantment";
				
				_sort_Equip_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_equipment";
				_sort_Equip_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_equipment";
				
				_sort_Mana_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_mana";
				_sort_Mana_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_mana";
				break;
			case 1:
				_sort_All_Back.GetComponent<UISprite>().spriteName = "btn_tab_all";
				_sort_Creature_Back.GetComponent<UISprite>().spriteName = "btn_tab_creature_activated";
				_sort_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_tab_enchantment";
				_sort_Equip_Back.GetComponent<UISprite>().spriteName = "btn_tab_equipment";
				_sort_Mana_Back.GetComponent<UISprite>().spriteName = "btn_tab_mana";
				
				_sort_All_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
				_sort_All_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
				
				_sort_Creature_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_creature_activated";
				_sort_Creature_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_creature_activated";
				
				_sort_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_enchantment";
				_sort_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_enchantment";
				
				_sort_Equip_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_equipment";
				_sort_Equip_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_equipment";
				
				_sort_Mana_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_mana";
				_sort_Mana_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_mana";
				break;
			case 2:
				_sort_All_Back.GetComponent<UISprite>().spriteName = "btn_tab_all";
				_sort_Creature_Back.GetComponent<UISprite>().spriteName = "btn_tab_creature";
				_sort_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_tab_enchantment_activated";
				_sort_Equip_Back.GetComponent<UISprite>().spriteName = "btn_tab_equipment";
				_sort_Mana_Back.GetComponent<UISprite>().spriteName = "btn_tab_mana";
				
				_sort_All_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
				_sort_All_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
				
				_sort_Creature_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_creature";
				_sort_Creature_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_creature";
				
				_sort_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_enchantment_activated";
				_sort_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_enchantment_activated";
				
				_sort_Equip_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_equipment";
				_sort_Equip_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_equipment";
				
				_sort_Mana_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_mana";
				_sort_Mana_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_mana";
				break;
			case 3:
				_sort_All_Back.GetComponent<UISprite>().spriteName = "btn_tab_all";
				_sort_Creature_Back.GetComponent<UISprite>().spriteName = "btn_tab_creature";
				_sort_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_tab_enchantment";
				_sort_Equip_Back.GetComponent<UISprite>().spriteName = "btn_tab_Equipment_activated";
				_sort_Mana_Back.GetComponent<UISprite>().spriteName = "btn_tab_mana";
				
				_sort_All_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
				_sort_All_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
				
				_sort_Creature_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_creature";
				_sort_Creature_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_creature";
				
				_sort_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_enchantment";
				_sort_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_enchantment";
				
				_sort_Equip_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_Equipment_activated";
				_sort_Equip_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_Equipment_activated";
				
				_sort_Mana_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_mana";
				_sort_Mana_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_mana";
				break;
			case 4:
				_sort_All_Back.GetComponent<UISprite>().spriteName = "btn_tab_all";
				_sort_Creature_Back.GetComponent<UISprite>().spriteName = "btn_tab_creature";
				_sort_Enchant_Back.GetComponent<UISprite>().spriteName = "btn_tab_enchantment";
				_sort_Equip_Back.GetComponent<UISprite>().spriteName = "btn_tab_equipment";
				_sort_Mana_Back.GetComponent<UISprite>().spriteName = "btn_tab_mana_activated";
				
				_sort_All_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
				_sort_All_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
				
				_sort_Creature_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_creature";
				_sort_Creature_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_creature";
				
				_sort_Enchant_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_enchantment";
				_sort_Enchant_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_enchantment";
				
				_sort_Equip_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_equipment";
				_sort_Equip_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_equipment";
				
				_sort_Mana_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_mana_activated";
				_sort_Mana_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_mana_activated";
			break;
		}
	}
	
	/// <summary>
	/// Case 0 also sets pressed sprites, and it shows the lock sprite on deck 2 or 3 according to
	/// the player's open flags. Cases 1 and 2 do not consult those flags for the decks they
	/// highlight or reset. They are reached from ClickDeck2_Btn and ClickDeck3_Btn only after those
	/// methods have checked the flags.
	/// </summary>
	public void ChangeButtonImage_Deck( int type)
	{
		if( _deck_1_Btn == null || _deck_1_Back == null || _deck_2_Btn == null || _deck_2_Back == null
		   || _deck_3_Btn == null || _deck_3_Back == null)
			SettingObject();
		
		switch(type)
		{
			case 0:
				_deck_1_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck1_activated";
				
				_deck_1_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck1_activated";
				_deck_1_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck1_activated";
				_deck_1_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_deck1_over";
				
				// A locked deck uses the same lock sprite for normal, hover and pressed, so
				// clicking it shows no visual change.
				if(Registry._playerInfo._deck_2_open == true)
				{
					_deck_2_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck2";
					
					_deck_2_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck2";
					_deck_2_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck2";
					_deck_2_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_deck2_over";
				}
				else if(Registry._playerInfo._deck_2_open == false)
				{
					_deck_2_Back.GetComponent<UISprite>().spriteName = "btn_tab_decklock";
					
					_deck_2_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_decklock";
					_deck_2_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_decklock";
					_deck_2_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_decklock";
				}
				
				if(Registry._playerInfo._deck_3_open == true)
				{
					_deck_3_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck3";
					
					_deck_3_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck3";
					_deck_3_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck3";
					_deck_3_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_deck3_over";
				}
				else if( Registry._playerInfo._deck_3_open == false)
				{
					_deck_3_Back.GetComponent<UISprite>().spriteName = "btn_tab_decklock";
					
					_deck_3_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_decklock";
					_deck_3_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_decklock";
					_deck_3_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_decklock";
				}
				break;
			case 1:
				_deck_1_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck1";
				
				_deck_1_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck1";
				_deck_1_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck1";
				
				_deck_2_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck2_activated";
				
				_deck_2_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck2_activated";
				_deck_2_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck2_activated";
				
				if(Registry._playerInfo._deck_3_open == true)
				{
					_deck_3_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck3";
					
					_deck_3_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck3";
					_deck_3_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck3";
					_deck_3_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_deck3_over";
				}
				else if(Registry._playerInfo._deck_3_open == false)
				{
					_deck_3_Back.GetComponent<UISprite>().spriteName = "btn_tab_decklock";
					
					_deck_3_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_decklock";
					_deck_3_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_decklock";
					_deck_3_Btn.GetComponent<UIImageButton>().pressedSprite = "btn_tab_decklock";
				}
				break;
			case 2:
				_deck_1_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck1";
				
				_deck_1_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck1";
				_deck_1_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck1";
				
				_deck_2_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck2";
				
				_deck_2_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck2";
				_deck_2_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck2";
				
				_deck_3_Back.GetComponent<UISprite>().spriteName = "btn_tab_deck3_activated";
				
				_deck_3_Btn.GetComponent<UIImageButton>().normalSprite = "btn_tab_deck3_activated";
				_deck_3_Btn.GetComponent<UIImageButton>().hoverSprite = "btn_tab_deck3_activated";
				break;
		}
	}
	
	/// <summary>
	/// The sprite name is "deckgrade_" followed by the rank returned for each deck index 0 to 2.
	/// Locked decks have their grade object hidden instead. Deck 1 is always shown.
	/// </summary>
	public void ViewGradeSpr()
	{
		_deck_1_Grade.SetActive(true);
		string spr_1 = "deckgrade_";
		spr_1 += Registry._playerInfo.GetDeckRank(0);
		_deck_1_Grade.GetComponent<UISprite>().spriteName = spr_1;
		
		if(Registry._playerInfo._deck_2_open == true)
		{
			_deck_2_Grade.SetActive(true);
			string spr_2 = "deckgrade_";
			spr_2 += Registry._playerInfo.GetDeckRank(1);
			_deck_2_Grade.GetComponent<UISprite>().spriteName = spr_2;
		}
		else
		{
			_deck_2_Grade.SetActive(false);	
		}
		
		if(Registry._playerInfo._deck_3_open == true)
		{
			_deck_3_Grade.SetActive(true);
			string spr_3 = "deckgrade_";
			spr_3 += Registry._playerInfo.GetDeckRank(2);
			_deck_3_Grade.GetComponent<UISprite>().spriteName = spr_3;
		}
		else
		{
			_deck_3_Grade.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Previews a rank from a point total without touching which grade objects are active. A
	/// deckindex outside 0 to 2 is ignored.
	/// </summary>
	public void TempGradeSpr(int deckpoint, int deckindex)
	{
		string spr = "deckgrade_";
		string rank = GetDeckRankString(deckpoint);
		spr += rank;
		
		if(deckindex == 0)
		{
			_deck_1_Grade.GetComponent<UISprite>().spriteName = spr;
		}
		else if(deckindex == 1)
		{
			_deck_2_Grade.GetComponent<UISprite>().spriteName = spr;
		}
		else if(deckindex == 2)
		{
			_deck_3_Grade.GetComponent<UISprite>().spriteName = spr;
		}
	}
	
	/// <summary>
	/// Point bands: exactly 0 gives "empty", 1 to 110 gives "d", 111 to 150 gives "c", 151 to 200
	/// gives "b", 201 to 240 gives "a", and anything else gives "s". That last band includes
	/// negative values. Examples: 150 gives "c", 151 gives "b", and -5 gives "s".
	/// </summary>
	public string GetDeckRankString(int deckpoint)
	{
		string RankString = null;
		
		if(deckpoint == 0)
		{
			RankString = "empty";
		}
		else if((deckpoint > 0) && (deckpoint <= 110))
		{
			RankString = "d";
		}
		else if((deckpoint >= 111) && (deckpoint <= 150))
		{
			RankString = "c";
		}
		else if((deckpoint >= 151) && (deckpoint <= 200))
		{
			RankString = "b";
		}
		else if((deckpoint >= 201) && (deckpoint <= 240))
		{
			RankString = "a";
		}
		else
		{
			RankString = "s";
		}
		
		return RankString;
	}
	
	/// <summary>
	/// Walks every Transform under this object and caches the ones whose names match. If two
	/// objects share a name, the later one in the walk wins. GetComponentsInChildren without
	/// includeInactive skips inactive objects, so a rescan made while a group is hidden will not
	/// find that group's children.
	/// </summary>
	public void SettingObject()
	{
		Transform[] objs = GetComponentsInChildren<Transform>();
		
		foreach(Transform t in objs)
		{
			if( t.gameObject.name == "SaveDeck_Btn")
			{
				_saveDeckBtn = t.gameObject;
			}
			else if(t.gameObject.name == "Edit_BTN")
			{
				_title_Edit_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Edit_Back")
			{
				_title_Edit_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Enchant_BTN")
			{
				_title_Enchant_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Enchant_Back")
			{
				_title_Enchant_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_All_Btn")
			{
				_sort_All_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_All_Back")
			{
				_sort_All_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Creature_Btn")
			{
				_sort_Creature_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Creature_Back")
			{
				_sort_Creature_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Enchant_Btn")
			{
				_sort_Enchant_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Enchant_Back")
			{
				_sort_Enchant_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Equip_Btn")
			{
				_sort_Equip_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Equip_Back")
			{
				_sort_Equip_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Mana_Btn")
			{
				_sort_Mana_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Sort_Mana_Back")
			{
				_sort_Mana_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_1_Btn")
			{
				_deck_1_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_1_back")
			{
				_deck_1_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_2_Btn")
			{
				_deck_2_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_2_back")
			{
				_deck_2_Back = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_3_Btn")
			{
				_deck_3_Btn = t.gameObject;
			}
			else if(t.gameObject.name == "Deck_3_back")
			{
				_deck_3_Back = t.gameObject;
			}
			else if(t.gameObject.name == "EditDeckGroup")
			{
				_group_EditDeck = t.gameObject;
			}
			else if(t.gameObject.name == "EnchantGroup")
			{
				_group_Enchant = t.gameObject;
			}
			// grade
			else if( t.gameObject.name == "Deck1Grade")
			{
				_deck_1_Grade = t.gameObject;
			}
			else if( t.gameObject.name == "Deck2Grade")
			{
				_deck_2_Grade = t.gameObject;
			}
			else if( t.gameObject.name == "Deck3Grade")
			{
				_deck_3_Grade = t.gameObject;
			}
			else
			{
				// A child matching none of the names above is checked against EnchantSlot_1 to
				// EnchantSlot_3 and stored at index 0 to 2.
				for(int i=0;i<3;i++)
				{
					string slotName = string.Format("EnchantSlot_{0}" , i + 1);
					if( t.gameObject.name == slotName)
					{
						_enchantSlot[i] = t.gameObject;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same name-matching walk, limited to the five count labels. It has the same rules for
	/// inactive and duplicate objects as SettingObject.
	/// </summary>
	public void SettingObject_Label()
	{
		Transform[] objs = GetComponentsInChildren<Transform>();
		
		foreach(Transform t in objs)
		{
			if(t.gameObject.name == "Deck_Count_Label")
			{
				_label_Count_All = t.gameObject;
			}
			else if(t.gameObject.name == "Creature_Count_Label")
			{
				_label_Count_Creature = t.gameObject;
			}
			else if(t.gameObject.name == "Enchant_Count_Label")
			{
				_label_Count_Enchant = t.gameObject;
			}
			else if(t.gameObject.name == "Equip_Count_Label")
			{
				_label_Count_Equip = t.gameObject;
			}
			else if(t.gameObject.name == "Mana_Count_Label")
			{
				_label_Count_Mana = t.gameObject;
			}
		}
	}

	/// <summary>
	/// Caches the enchant panel's UILabel components and the total-card label object. A matching
	/// child without a UILabel leaves its field null.
	/// </summary>
	public void SettingObjectEnchant()
	{
		Transform[] objs = GetComponentsInChildren<Transform>();
		
		foreach(Transform t in objs)
		{
			if(t.gameObject.name == "Grade_Label")
			{
				_label_grade = t.gameObject.GetComponent<UILabel>();
			}
			else if(t.gameObject.name == "GradePrice_Label")
			{
				_label_grade_result = t.gameObject.GetComponent<UILabel>();
			}
			else if(t.gameObject.name == "Stone_Label")
			{
				_label_stone = t.gameObject.GetComponent<UILabel>();
			}
			else if(t.gameObject.name == "StonePerc_Label")
			{
				_label_stone_price = t.gameObject.GetComponent<UILabel>();
			}
			else if(t.gameObject.name == "Total_Label")
			{
				_label_Total = t.gameObject;
			}
		}
	}
}
