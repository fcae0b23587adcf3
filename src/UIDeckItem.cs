/*
 * Displays one card in the deck list and carries its identifiers. Awake locates child objects by
 * their exact names through SettingObject and SettingLabelObject. InitCardItemInfo then clears
 * earlier state and fills cost, attack, defence, name and the new marker from Registry._cardinfo,
 * calling CardBackSetting for artwork, frame, grade marker and abilities. SetCardCount and
 * SettingDepth stack duplicate copies by shifting every widget's draw depth. OnClick opens the
 * lobby's card view, and the CheckArea methods hit-test a stored position against area rectangles.
 */
using UnityEngine;

public class UIDeckItem : MonoBehaviour {

	/// <summary>
	/// Card identifiers stored by InitCardItemInfo and passed to the lobby's card view on click.
	/// UIDeckGrid only reactivates items whose _card_uniq is above zero.
	/// </summary>
	public int		_card_index;
	public int		_card_uniq;
	public int		_cur_type;

	private int		_card_count		;
	// 이미지 관련
	private GameObject	_card_Image		;

	// 라벨 관련
	private GameObject	_mana_Label		;
	private GameObject	_att_Label		;
	private GameObject	_def_Label		;
	private GameObject	_name_Label		;

	private GameObject	_count_Label	;
	// 앞면,뒷면 관련
	private GameObject	_cardBack		;
	private GameObject 	_cardType		;

	private GameObject 	_newIcon		;

	/// <summary>
	/// Holds the seven grade/special markers, found by the child names Class1 to Class7. The three
	/// ability backgrounds and three ability labels are matched by numbered names in SettingObject.
	/// </summary>
	private GameObject[] _obj_class 		= new GameObject[7];
	private GameObject[]	_abilityBG		= new GameObject[3];

	private GameObject[]	_label_ability 	= new GameObject[3];

	/// <summary>
	/// Base depths within one card span 50 to 60; SettingDepth adds depth times add_depth to each
	/// of them.
	/// </summary>
	private int att_label_depth 		= 54;
	private int card_type_depth 		= 58;
	private int card_back_depth 		= 51;
	private int card_count_depth 		= 57;
	private int card_image_depth		= 50;
	private int class_depth				= 52;

	private int def_label_depth			= 55;
	private int mana_label_depth		= 53;
	
	private int name_label_depth		= 56;

	private int new_icon_depth			= 60;

	private int ability_bg_depth		= 59;
	private int ability_label_depth		= 60;

	/// <summary>
	/// Eleven covers the 50–60 base range, so each step of depth places every layer of a card above
	/// every layer of the card below it.
	/// </summary>
	private int add_depth	= 11;

	/// <summary>
	/// With depth 2, 22 is added, putting the card image at 72 and the attack label at 76. Every
	/// child must already be found, including all seven class objects.
	/// </summary>
	private void SettingDepth(int depth)
	{
		_att_Label.GetComponent<UILabel>().depth = att_label_depth + (depth * add_depth)	;
		_cardType.GetComponent<UISprite>().depth = card_type_depth + (depth * add_depth)	;
		_cardBack.GetComponent<UISprite>().depth = card_back_depth + (depth * add_depth)	;
		_count_Label.GetComponent<UILabel>().depth = card_count_depth + (depth * add_depth)	;
		_card_Image.GetComponent<UITexture>().depth = card_image_depth + (depth * add_depth);
		for(int i = 0; i < _obj_class.Length; i++)
			_obj_class[i].GetComponent<UISprite>().depth = class_depth + (depth * add_depth)	;

		_def_Label.GetComponent<UILabel>().depth = def_label_depth + (depth * add_depth)		;
		_mana_Label.GetComponent<UILabel>().depth = mana_label_depth + (depth * add_depth)	;
	
		_name_Label.GetComponent<UILabel>().depth = name_label_depth + (depth * add_depth)	;

		_newIcon.GetComponent<UISprite>().depth = new_icon_depth + (depth * add_depth)		;

		for(int i = 0; i < _abilityBG.Length; i++)
			_abilityBG[i].GetComponent<UISprite>().depth = ability_bg_depth + (depth * add_depth)	;
		for(int i = 0; i < _label_ability.Length; i++)
			_label_ability[i].GetComponent<UILabel>().depth = ability_label_depth + (depth * add_depth)	;
	}
	/// <summary>
	/// Looks up the children, hides every class marker and blanks the ability text before any card
	/// data is shown.
	/// </summary>
	void Awake( )
	{
		SettingObject();
		SettingLabelObject();
		for(int i = 0; i < 7; i++)
			_obj_class[i].SetActive(false);
		for(int i = 0; i < 3; i++)
			_label_ability[i].GetComponent<UILabel>().text = string.Empty;

	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Records the stack size. For a count above 1, draws this copy at the given depth, and only
	/// the copy whose depth equals count minus one shows the count: with count 3, depth 2 shows
	/// "x3".
	/// </summary>
	public void SetCardCount(int count, int depth)
	{
		_card_count = count;

		if(_card_count > 1)
		{
			if(((depth + 1) == count))
			{
				_count_Label.GetComponent<UILabel>().text = string.Format("x{0}",_card_count);
				_count_Label.GetComponent<UILabel>().alpha = 1.0f;
			}
			else
			{
				_count_Label.GetComponent<UILabel>().text = string.Empty;
			}
				SettingDepth(depth);
				Debug.Log(string.Format("{0} : {1}",count , depth));

		}
		else
		{
			_count_Label.GetComponent<UILabel>().text = string.Empty;
			// A single card returns to the base depths with no count text.
			SettingDepth(0);
		}
	}	
	public int CardCount
	{
		get
		{
			return _card_count;
		}
	}

	/// <summary>
	/// Resets the markers and abilities, stores the identifiers and re-finds any missing children,
	/// then fills artwork and labels from Registry._cardinfo for index. Leaves the item as a single
	/// card at base depth, so SetCardCount must follow for stacked duplicates.
	/// </summary>
	public void InitCardItemInfo(int uniq, int index, int type, bool newIcon = false)
	{
		for(int i = 0; i < 7; i++)
			_obj_class[i].SetActive(false);
		for(int i = 0; i < 3; i++)
		{
			_label_ability[i].GetComponent<UILabel>().text = string.Empty;
			_abilityBG[i].SetActive(false);
		}
		
		_card_index = index;
		_card_uniq = uniq;
		_cur_type = type;
		if(_card_Image == null || _cardBack == null || _cardType == null)
			SettingObject();

		CardBackSetting(index);	
			
		if(_mana_Label == null ||
			_att_Label == null ||
			_def_Label == null ||
			_name_Label == null ||
			_count_Label == null )
			SettingLabelObject();


		CardEnum.CARD_TYPE card_type = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType( index )	;
		// Mana-type cards hide the cost label; attack and defence are shown only for creatures.
		if(card_type == CardEnum.CARD_TYPE.Mana)
		{
			_mana_Label.GetComponent<UILabel>().enabled 	= false 		;
		}
		else 
		{
			_mana_Label.GetComponent<UILabel>().enabled 	= true 			;
			int mana 										= Registry._cardinfo.GetCost( index ) 	;
			_mana_Label.GetComponent<UILabel>().text 		= mana.ToString()								;
		}
		
		if(card_type == CardEnum.CARD_TYPE.Creature)
		{
			_att_Label.GetComponent<UILabel>().enabled 		= true 			;
			int att 										= Registry._cardinfo.GetAtt( index ) 	;
			_att_Label.GetComponent<UILabel>().text 		= att.ToString()								;
		
			int def 										= Registry._cardinfo.GetDef( index );
			_def_Label.GetComponent<UILabel>().enabled 		= true 			;
			_def_Label.GetComponent<UILabel>().text 		= def.ToString()								;
		}
		else
		{
			_att_Label.GetComponent<UILabel>().enabled 		= false 		;
			_def_Label.GetComponent<UILabel>().enabled 		= false 		;
		}
		// 카드의 이름은 6글자 까지만 출력되게 하기
		string card_name = Registry._cardinfo.GetName( index )				;
		// A name of seven or more characters keeps its first six plus "...", so an eight-character
		// name becomes six characters and the ellipsis.
		if(card_name.Length >= 7)
		{
			card_name = card_name.Substring(0, 6);
			card_name += "...";
		} 
		_name_Label.GetComponent<UILabel>().text = card_name;

		_newIcon.SetActive(newIcon);

		_card_count = 1;	
		SettingDepth(0);
		_count_Label.GetComponent<UILabel>().text = string.Empty;
	}
	
	/// <summary>
	/// Loads artwork from the asset bundle, or from Resources under Textures/Card, and keeps the
	/// current texture if loading returns null. Then sets the frame and type sprites, one grade
	/// marker and the ability labels.
	/// </summary>
	public void CardBackSetting(int index)
	{
		string image = string.Empty;
		Texture tex;
		if(Registry._assetBundleMode == true)
		{
			image = Registry._cardinfo.GetImage( index );
			tex = Registry._CardTexture.Load(image, typeof(Texture)) as Texture;
		}
		else
		{
			image = "Textures/Card/" + Registry._cardinfo.GetImage( index );
			tex = Resources.Load(image) as Texture;
		}

		if(tex != null)
		{
			_card_Image.GetComponent<UITexture>().mainTexture = tex;
		}

		string spec = Registry._cardinfo.GetSpecial( index )					;
		CardEnum.CARD_GRAD grad = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade( index );
		CardEnum.CARD_TYPE card_type = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType( index )	;

		// Grade Rare with type Creature gives the sprite name CardSmall_Rare_Creature.
		_cardBack.GetComponent<UISprite>().spriteName = 
			string.Format("CardSmall_{0}_{1}", grad.ToString(),card_type.ToString());
		_cardType.GetComponent<UISprite>().spriteName = card_type.ToString();
		
		// Normal maps to marker 0. Rare, Unique and Legend map to 1, 3 and 5, or to 2, 4 and 6
		// when the special string is "Special". Any other grade stays at 0.
		int class_index = 0;
		if(grad.ToString() == "Normal")
		{
			class_index = 0;
		}
		else if(grad.ToString() == "Rare")
		{
			if(spec == "Special")
				class_index = 2;
			else
				class_index = 1;
		}
		else if(grad.ToString() == "Unique")
		{
			if(spec == "Special")
				class_index = 4;
			else
				class_index = 3;
		}		
		else if(grad.ToString() == "Legend")
		{
			if(spec == "Special")
				class_index = 6;
			else
				class_index = 5;
		}

		if(_obj_class[class_index] != null)
		{
			_obj_class[class_index].SetActive(true);
		}


		#region ★활성화 되는 어빌리티 출력 Labels
		string [] abilityNames = Registry._cardinfo.GetAbilityName(index);
		// Expects at least three ability entries; a slot named "Null" stays hidden, as
		// InitCardItemInfo left it.
		for(int i=0; i<3; ++i)
		{
			if(abilityNames[i] != "Null")
			{
				_abilityBG[i].SetActive(true);
				_label_ability[i].SetActive(true);

				_label_ability[i].GetComponent<UILabel>().text = abilityNames[i];
			}
		}
		#endregion
	}

	/// <summary>
	/// Scans all descendants, including this object, by exact name; matched new-icon and ability
	/// objects start hidden. A name matching none of the fixed names is tried against Class1 to
	/// Class7.
	/// </summary>
	public void SettingObject()
	{
		Transform [] child = GetComponentsInChildren<Transform>()		;
		
		foreach(Transform t in child)
		{
			if(t.gameObject.name == "CardImage")
				_card_Image = t.gameObject; // Card Texture
			else if(t.gameObject.name == "CardBack")
				_cardBack = t.gameObject; // Card Back Image
			else if(t.gameObject.name == "Card_Type")
				_cardType = t.gameObject;
			else if(t.gameObject.name == "NewIcon")
			{
				_newIcon = t.gameObject;
				_newIcon.SetActive(false);
			}
			else if(t.gameObject.name == "Spr_AbilityBG1")
			{
				_abilityBG[0] = t.gameObject;
				_abilityBG[0].SetActive(false);
			}
			else if(t.gameObject.name == "Spr_AbilityBG2")
			{
				_abilityBG[1] = t.gameObject;
				_abilityBG[1].SetActive(false);
			}
			else if(t.gameObject.name == "Spr_AbilityBG3")
			{
				_abilityBG[2] = t.gameObject;
				_abilityBG[2].SetActive(false);
			}
			else if(t.gameObject.name == "Ability1_Label")
			{
				_label_ability[0] = t.gameObject;
				_label_ability[0].SetActive(false);
			}
			else if(t.gameObject.name == "Ability2_Label")
			{
				_label_ability[1] = t.gameObject;
				_label_ability[1].SetActive(false);
			}
			else if(t.gameObject.name == "Ability3_Label")
			{
				_label_ability[2] = t.gameObject;
				_label_ability[2].SetActive(false);
			}
			else
			{
				for(int i = 0; i < 7; i++)
				{
					string name = string.Format("Class{0}",i+1);
					if(t.gameObject.name == name)
					{
						_obj_class[i] = t.gameObject; // Class Image
						break; 
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the same descendant scan for the value and name labels; a later object with the same
	/// name overwrites an earlier one.
	/// </summary>
	public void SettingLabelObject()
	{
		Transform [] child = GetComponentsInChildren<Transform>()		;
		
		foreach(Transform t in child)
		{

			if(t.gameObject.name == "ManaValue_Label")
			{
				_mana_Label = t.gameObject;		// Mana Label
			}
			else if(t.gameObject.name == "AttValue_Label")
			{
				_att_Label = t.gameObject;			// Att Label
			}
			else if(t.gameObject.name == "DefValue_Label")
			{
				_def_Label = t.gameObject;			// Def Label
			}
			else if(t.gameObject.name == "Name_Label")
			{
				_name_Label = t.gameObject;			// Name Label
			}
			else if(t.gameObject.name.Equals("CardCount"))
			{
				_count_Label = t.gameObject;
			}
		}
	
	}

	public void OnClick( )
	{
		// Assumes the current stage component is a StageLobby; the cast throws otherwise.
		StageLobby l_StageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		l_StageLobby.CardViewOn(_card_index, _card_uniq, _cur_type );
	}

	/// <summary>
	/// Hit-tests _check_Pos against rectangles whose y is the top edge and which extend down by
	/// height. Returns -1 outside both, 0 in the whole area and 1 in the deck area; the deck test
	/// runs last, so it wins where the two overlap.
	/// </summary>
	public int	CheckAreaPanel()
	{
		int ret = -1;
				
		if(_check_Pos.x >= _all_area.x && _check_Pos.x <= (_all_area.x + _all_area.width) &&
		   _check_Pos.y <= _all_area.y && _check_Pos.y >= (_all_area.y - _all_area.height))
		{
			ret = 0;
		}
		
		if(_check_Pos.x >= _deck_area.x && _check_Pos.x <= (_deck_area.x + _deck_area.width) &&
		   _check_Pos.y <= _deck_area.y && _check_Pos.y >= (_deck_area.y - _deck_area.height))
		{
			ret = 1;
		}
		
		return ret;
	}

	public int CheckAreaEnchant()
	{
		// Returns 0 unless the point lies in one of the first three slot rectangles, in which case
		// the first match gives 1 to 3.
		int ret = 0;
		
		if(_check_Pos.x >= _all_area.x && _check_Pos.x <= (_all_area.x + _all_area.width) &&
		   _check_Pos.y <= _all_area.y && _check_Pos.y >= (_all_area.y - _all_area.height))
		{
			ret = 0;
		}
		
		for(int i=0;i<3;++i)
		{
			if(_check_Pos.x >= _Encan_Slot[i].x && _check_Pos.x <= (_Encan_Slot[i].x + _Encan_Slot[i].width) &&
			   _check_Pos.y <= _Encan_Slot[i].y && _check_Pos.y >= (_Encan_Slot[i].y - _Encan_Slot[i].height))
			{
				ret = i + 1;
				break;
			}
		}
		
		return ret;
	}
	
	private Vector3			_old_Position 		;
	private Transform		_old_Transform		; 
	private Vector3			_move_Pos 			;
	private Vector3 		_check_Pos 			;

	private Rect			_all_area 			;
	private Rect			_deck_area			;
	private Rect[]			_Encan_Slot 		= new Rect[5]	;

}
