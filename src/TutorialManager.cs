/*
 * Builds the tutorial battle scene's visual objects and decks. On Awake it loads and instantiates
 * the battlefield prefab and attaches a BattleField component to it. It also creates hidden
 * highlight plates and target markers, with seven copies of the enemy marker, then finds the
 * TutorialDual object and adds TutorialAI to it. Every prefab and texture goes through Load or
 * through the same branch on Registry._assetBundleMode, which picks either a bare asset name from
 * Registry._BattleRes or a folder path under Resources. LoadCardObject later fills both decks from
 * the stage's tutorial data, so it needs _t_dm to have been set by InitSettingClass.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour 
{
	/// <summary>
	/// Holds the scene instance of the battlefield; the loaded prefab reference is replaced by its
	/// clone in InitBaseObject.
	/// </summary>
	private GameObject _base;
	public BattleField _field;
	
	public TutorialDual 	_t_dm;
	public TutorialAI		_ai;
	
	/// <summary>
	/// Caches the small card prefab on first use by LoadPlayer or LoadOpp, so later cards in either
	/// deck are cloned from the same reference.
	/// </summary>
	private GameObject _load_Card;
	
	public GameObject _player_Plate;
	public GameObject _enemy_Plate;
	
	public GameObject _player_UxCard;
	public GameObject _enemy_UxCard;
	
	/// <summary>
	/// Seven enemy target markers cloned from _enemy_UxCard and indexed 0 to 6 by ViewDefenseUx,
	/// UnviewSelect and SetViewDefensePos; an index outside that range throws.
	/// </summary>
	public GameObject[] _enemy_DefenseUX = new GameObject[7];
	
	/// <summary>
	/// Selects which marker SetUXPos moves: 0 player, 1 enemy, 2 neither. Only ViewUX sets it.
	/// </summary>
	private int _ux_Type;
	
	// parameter for tutorial

	public int _turn_PlayCount;
	public int _spent_Mana;
	public int _game_ReleaseCount;
	public int _game_DestroyCount;
	
	public float _play_StartTime;
	public float _playTime;
	
	private void Awake ()
	{
		InitBaseObject();
		
		InitSettingClass();
	
		if(_load_Card != null)
		{
			Destroy(_load_Card);
			_load_Card = null;
		}	
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Asset-bundle mode uses the bare asset name, otherwise a Resources path. If loading fails the
	/// method returns before _field is set and before the plates and markers are created, so all of
	/// those stay null.
	/// </summary>
	public void InitBaseObject()
	{
		string name = string.Empty;
		if(Registry._assetBundleMode)
		{
			name = "yeldar";	
		}
		else
		{
			name = "BattleField/yeldar/yeldar";	
		}	
		
		_base = Load(name, false);
		if(_base == null)
		{
			Debug.Log ("not load fire object : " + this.name);
			return;
		}
		
		// Load returns the prefab itself; cloning it gives a scene instance that can be parented
		// and changed.
		_base = Instantiate (_base) as GameObject;
		RefreshShader(ref _base);
		
		_base.transform.parent = this.transform;
		_base.SetActive(true);
		// BattleField is added by its type name and then fetched back as a typed reference.
		_base.AddComponent("BattleField");
		
		_field = _base.GetComponent<BattleField>();
		
		LoadPlate();
		LoadUXCard();
	}
	
	/// <summary>
	/// Looks up TutorialDual by absolute scene path, adds a TutorialAI to that same object and
	/// keeps both components. If the object is absent both fields keep their current values, and
	/// the deck loaders depend on _t_dm.
	/// </summary>
	public void InitSettingClass()
	{
		GameObject tg_dual = GameObject.Find ("/TutorialSystem/TutorialDual");
		if(tg_dual == null)
		{
			Debug.LogError (" DualManager Initialize fail" );
			return;
		}
		
		tg_dual.AddComponent("TutorialAI");
		
		_t_dm 		= tg_dual.GetComponent<TutorialDual>();
		_ai			= tg_dual.GetComponent<TutorialAI>();
	}
	
	/// <summary>
	/// Only in asset-bundle mode, rebinds every material on the object and its active descendants
	/// to the shader of the same name returned by Shader.Find. A material whose shader name is not
	/// found keeps its shader, and outside that mode nothing changes.
	/// </summary>
	public void RefreshShader(ref GameObject gob)
	{
		if(Registry._assetBundleMode)
		{
			foreach(Transform tr in gob.GetComponentsInChildren<Transform>())
			{
				if(tr.gameObject.renderer != null)
				{
					foreach(Material m in tr.gameObject.renderer.materials)
					{
						string shadername	= m.shader.name;
						Shader find_shader	= Shader.Find(shadername);
						if(find_shader != null)
						{
							m.shader = find_shader;
						}
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Creates the player and enemy plates hidden under this object. A failed player load returns
	/// early, so the enemy plate is not created either.
	/// </summary>
	public void LoadPlate()
	{
		string name = string.Empty;
		if(Registry._assetBundleMode)
		{
			name = "ourglow";
		}
		else
		{
			name = "BattleField/card/ourglow";	
		}
		
		_player_Plate = Load(name, false);
		if(_player_Plate == null)
		{
			Debug.Log ("not load fire object : " + name );
			return;
		}
		_player_Plate = Instantiate (_player_Plate) as GameObject;
		RefreshShader(ref _player_Plate);
		_player_Plate.transform.parent = this.transform;
		
		_player_Plate.SetActive(false);
		
		if(Registry._assetBundleMode)
		{
			name = "enemyglow";
		}
		else
		{
			name = "BattleField/card/enemyglow";	
		}
		
		_enemy_Plate = Load(name, false);
		if(_enemy_Plate == null)
		{
			Debug.Log ("not load fire object : " + name );
			return;
		}
		_enemy_Plate = Instantiate (_enemy_Plate) as GameObject;
		RefreshShader(ref _enemy_Plate);
		_enemy_Plate.transform.parent = this.transform;
		
		_enemy_Plate.SetActive(false);
		// Only the enemy plate gets the TUTORIALHIGHLIGHT layer, and only on its root object, not
		// its children.
		_enemy_Plate.layer = LayerMask.NameToLayer("TUTORIALHIGHLIGHT");
	}
	
	/// <summary>
	/// Uses the same pattern as LoadPlate for the target markers. If either marker fails to load,
	/// the method returns and the defense array entries stay null.
	/// </summary>
	public void LoadUXCard()
	{
		string name = string.Empty;
		if(Registry._assetBundleMode)
		{
			name = "playertarget";
		}
		else
		{
			name = "BattleField/card/playertarget";	
		}
		
		_player_UxCard = Load(name, false);
		if(_player_UxCard == null)
		{
			Debug.Log ("not load fire object : " + name );
			return;
		}
		_player_UxCard = Instantiate (_player_UxCard) as GameObject;
		RefreshShader(ref _player_UxCard);
		_player_UxCard.transform.parent = this.transform;
		
		_player_UxCard.SetActive(false);
		
		if(Registry._assetBundleMode)
		{
			name = "enemytarget";
		}
		else
		{
			name = "BattleField/card/enemytarget";	
		}
		
		_enemy_UxCard = Load(name, false);
		if(_enemy_UxCard == null)
		{
			Debug.Log ("not load fire object : " + name );
			return;
		}
		_enemy_UxCard = Instantiate (_enemy_UxCard) as GameObject;
		RefreshShader(ref _enemy_UxCard);
		_enemy_UxCard.transform.parent = this.transform;
		
		_enemy_UxCard.SetActive(false);	
		
		// The defense markers are cloned from the already instantiated and shader-refreshed enemy
		// marker, so they inherit its shaders without another RefreshShader call.
		for(int i=0; i<7; i++)
		{
			_enemy_DefenseUX[i] = Instantiate (_enemy_UxCard) as GameObject;
			_enemy_DefenseUX[i].transform.parent = this.transform;
			
			_enemy_DefenseUX[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// With effect false the source follows Registry._assetBundleMode: Registry._BattleRes in
	/// bundle mode, Resources otherwise. With effect true it always uses Resources, whatever the
	/// mode. Either way a failure is logged and null is returned, so callers must check the result.
	/// </summary>
	public GameObject Load(string name, bool effect)
	{
		if(!effect)
		{		
			GameObject _load = null;
			if(Registry._assetBundleMode)
			{
				_load = Registry._BattleRes.Load(name, typeof(GameObject)) as GameObject;	
			}
			else
			{
				_load = Resources.Load(name) as GameObject;				
			}
		
			if(_load == null)
			{
				Debug.Log (name + " load fail" );
			}
			
			return _load;
		}
		else
		{
			GameObject _load = null;
			
			_load = Resources.Load(name) as GameObject;
			
			if(_load == null)
			{
				Debug.Log (name + " load fail" );
			}
			
			return _load;
		}
	}
	
	public void ViewDefenseUx(int index)
	{
		_enemy_DefenseUX[index].SetActive(true);
	}
	
	public void UnViewDefenseUx()
	{
		for(int i=0; i<7; i++)
		{	
			_enemy_DefenseUX[i].SetActive(false);
		}
	}	
	
	public void UnviewSelect(int index)
	{
		_enemy_DefenseUX[index].SetActive(false);
	}
	
	/// <summary>
	/// Lifts the marker 0.3 units above the given point; for example, pos (2, 0, 5) places it at
	/// (2, 0.3, 5).
	/// </summary>
	public void SetViewDefensePos(int index, Vector3 pos)
	{
		Vector3 es_pos = pos;
		es_pos.y += 0.3f;
		
		_enemy_DefenseUX[index].transform.position = es_pos;	
	}
	
	/// <summary>
	/// The player deck is loaded before the enemy deck, and both use the cached card prefab.
	/// </summary>
	public void LoadCardObject(int tutorial_stage)
	{
		LoadPlayer(tutorial_stage);
		LoadOpp(tutorial_stage);	
	}
	
	/// <summary>
	/// Reads the stage's player deck index from Registry._tutoinfodata, fetches that TutorialItem,
	/// and turns each nonzero card id in its _cardlist into a card under the player library.
	/// Entries of 0 are skipped without using a slot number, so ids [5, 0, 7] become slots 1 and 2.
	/// The foreach casts each entry to int, so every entry must be a boxed int.
	/// </summary>
	public void LoadPlayer(int tutorial_stage)
	{
		TutorialItem tuto 	= Registry._tutoinfo.GetTutoData(Registry._tutoinfodata.GetPlayerDeckIndex (tutorial_stage));
        ArrayList card_list = tuto._cardlist;
		
		int layer_index = 1;	
		foreach(int index in card_list)
		{
			if(index == 0)
			{
				continue;	
			}
			
			if(_load_Card == null)
			{
				string name = string.Empty;
				if(Registry._assetBundleMode)
				{
					name = "SmallCard";	
				}
				else
				{
					name = "BattleField/card/SmallCard";	
				}	
				
				_load_Card = Load(name, false);
				// The prefab is loaded on the first nonzero id, so a failure here returns before
				// any player card is created.
				if(_load_Card == null)
				{
					Debug.Log ("not load object : " + name );
					return;
				}
			}
			
			GameObject load_card = Instantiate (_load_Card) as GameObject;
			RefreshShader(ref load_card);
			
	        load_card.transform.parent = _t_dm._lib_Player.transform;
	        load_card.SetActive(true);
			
			// Label offsets and textures are set before the card is placed; CardObjectSetting only
			// changes the root renderer's materials.
			CardObjectSetting(ref load_card, index);
				
			Vector3 start_Pos = Vector3.zero;
			start_Pos.x = 50f;
			start_Pos.y = 13.5f;
			start_Pos.z = -9f;
			
			load_card.transform.position = start_Pos;
			
			Vector3 rot_Angle = Vector3.zero;
			rot_Angle.x = 318f;
			rot_Angle.y = 0;
			rot_Angle.z = 0;
			
			load_card.transform.localEulerAngles = rot_Angle;
			
			load_card.GetComponent<Card>().SetCurPos(start_Pos);
			load_card.GetComponent<Card>().SetNextPos(start_Pos);
			// Passes the slot number, the card id and false; LoadOpp passes true. The same slot
			// number is the key in the library dictionary.
			load_card.GetComponent<Card>().SetCardUnique(layer_index, index, false);
				
			_t_dm._lib_Player.AddDic(layer_index, load_card);
			// The deck count grows by one for each card added to the dictionary.
			_t_dm._lib_Player._battle_DeckCount ++;
			
			layer_index ++;
   	        
		}		
	}
	
	/// <summary>
	/// Mirrors LoadPlayer for the enemy deck: cards spawn under the opponent library at a different
	/// point, get no rotation, and pass true to SetCardUnique. Slot numbers restart at 1, separate
	/// from the player's.
	/// </summary>
	public void LoadOpp(int tutorial_stage)
	{
        TutorialItem tuto 	= Registry._tutoinfo.GetTutoData(Registry._tutoinfodata.GetEnemyDeckIndex (tutorial_stage));
	
        ArrayList card_list = tuto._cardlist;
		
		int layer_index = 1;
		foreach(int index in card_list)
		{
			if(index == 0)
			{
				continue;	
			}
			
			if(_load_Card == null)
			{
				string name = string.Empty;
				if(Registry._assetBundleMode)
				{
					name = "SmallCard";	
				}
				else
				{
					name = "BattleField/card/SmallCard";
				}
				
				_load_Card = Load(name, false);
				if(_load_Card == null)
				{
					Debug.Log ("not load object : " + name );
					return;
				}
			}
			
			GameObject load_card = Instantiate (_load_Card) as GameObject;
			RefreshShader(ref load_card);
			
	        load_card.transform.parent = _t_dm._lib_Opp.transform;
	        load_card.SetActive(true);
			
			CardObjectSetting(ref load_card, index);
				
			Vector3 start_Pos = Vector3.zero;
			start_Pos.x = 50f;
			start_Pos.y = 0f;
			start_Pos.z = 42f;
			
			load_card.transform.position = start_Pos;
			
			load_card.GetComponent<Card>().SetCurPos(start_Pos);
			load_card.GetComponent<Card>().SetNextPos(start_Pos);
			load_card.GetComponent<Card>().SetCardUnique(layer_index, index, true);
				
			_t_dm._lib_Opp.AddDic(layer_index, load_card);
			_t_dm._lib_Opp._battle_DeckCount ++;
			
			layer_index ++;
   	        
		}			
	}
	
	/// <summary>
	/// Type 0 shows the player plate, 1 the enemy plate, and 2 hides both. Showing one plate does
	/// not hide the other, and any other value does nothing.
	/// </summary>
	public void ViewPlate(int type)
	{
		if(type == 0)
		{
			_player_Plate.SetActive(true);	
		}
		else if(type == 1)
		{
			_enemy_Plate.SetActive(true);	
		}
		else if(type == 2)
		{
			_player_Plate.SetActive(false);
			_enemy_Plate.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Uses the same codes as ViewPlate and also records the type for SetUXPos. Other values leave
	/// _ux_Type and both markers unchanged.
	/// </summary>
	public void ViewUX(int type)
	{
		if(type == 0)
		{
			_ux_Type = 0;
			_player_UxCard.SetActive(true);	
		}
		else if(type == 1)
		{
			_ux_Type = 1;
			_enemy_UxCard.SetActive(true);	
		}
		else if(type == 2)
		{
			_ux_Type = 2;
			_player_UxCard.SetActive(false);
			_enemy_UxCard.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Moves only the marker chosen by the last ViewUX call, placing it 0.3 units above pos; after
	/// type 2 it does nothing.
	/// </summary>
	public void SetUXPos(Vector3 pos)
	{
		if(_ux_Type == 0)
		{
			Vector3 es_pos = pos;
			es_pos.y += 0.3f;
			
			_player_UxCard.transform.position = es_pos;
		}
		else if(_ux_Type == 1)
		{
			Vector3 es_pos = pos;
			es_pos.y += 0.3f;
			
			_enemy_UxCard.transform.position = es_pos;
		}	
	}
	
	/// <summary>
	/// Customizes a card by matching each material on the root renderer by its instance name, since
	/// Unity appends " (Instance)" to materials copied through renderer.materials. Each match gets
	/// a texture or a texture offset from Registry._cardinfo for the given card id, and materials
	/// with other names are left untouched.
	/// </summary>
	public void CardObjectSetting(ref GameObject gob, int index)
	{
		// Offset given to value labels that a card type does not show.
		Vector2 empty_Value = new Vector2(0.75f, 0f);
		
		for(int j = 0; j < gob.transform.renderer.materials.Length; j++)
		{
			int curgrade = Registry._cardinfo.GetGrade(index);
			int curType  = Registry._cardinfo.GetType(index);
			
			//def 값 세팅
			if(gob.transform.renderer.materials[j].name == "DefValue_Label_mat (Instance)")
			{
				// Only type 1 cards show a defense value; the def stat indexes Registry._defValue,
				// so it must be within that table's range.
				if(curType == 1)
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = Registry._defValue[Registry._cardinfo.GetDef(index)];
				}
				else
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = empty_Value;	
				}
			}
			//att 값 세팅
			else if(gob.transform.renderer.materials[j].name == "AttValue_Label_mat (Instance)")
			{
				if(curType == 1)
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = Registry._attValue[Registry._cardinfo.GetAtt(index)];
				}
				else
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = empty_Value;	
				}
			}
			//cost shader value 세팅
			else if(gob.transform.renderer.materials[j].name == "ManaValue_Label_mat (Instance)")
			{
				// Every type except 4 shows its cost as an index into Registry._manaValue.
				if(curType == 4)
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = empty_Value;
				}
				else
				{
                    gob.transform.renderer.materials[j].mainTextureOffset = Registry._manaValue[Registry._cardinfo.GetCost(index)];	
				}
			}
			//card type image 세팅
			else if(gob.transform.renderer.materials[j].name == "Creature_mat (Instance)")
			{
				string cardtype_name = string.Empty;
				if(!Registry._assetBundleMode)
				{
					cardtype_name = "BattleField/card/";	
				}
				
				// Types 1 to 3 get their own type icon, and any other type gets opacity1. If the
				// texture is missing, the material keeps its current one.
				if(curType == 1)//creature
				{
					cardtype_name += "Creature";
				}
				else if(curType == 2)
				{
					cardtype_name += "Enchantment";	
				}
				else if(curType == 3)
				{
					cardtype_name += "Equipment";	
				}
				else
				{
					cardtype_name += "opacity1";	
				}
				
				Texture card_type_Tex = null;
				
				if(Registry._assetBundleMode)
				{
					card_type_Tex = Registry._BattleRes.Load(cardtype_name, typeof(Texture)) as Texture;
				}
				else
				{
					card_type_Tex = Resources.Load(cardtype_name) as Texture;	
				}
				
				if(card_type_Tex != null)
				{
                    gob.transform.renderer.materials[j].mainTexture = card_type_Tex;	
				}
			}			
			//card image 세팅
			else if(gob.transform.renderer.materials[j].name == "Card_Illust_mat (Instance)")
			{
				// Card art comes from Registry._CardTexture in bundle mode, else from
				// Textures/Card/ under Resources. Unlike the type icon, a missing art texture is
				// still assigned, as null.
				if(Registry._assetBundleMode)
				{
					string image_name = Registry._cardinfo.GetImage(index);
					
					Texture card_image_Tex = Registry._CardTexture.Load(image_name, typeof(Texture)) as Texture;
                    gob.transform.renderer.materials[j].mainTexture = card_image_Tex;
				}
				else
				{
					string image_name = "Textures/Card/" + Registry._cardinfo.GetImage(index);
					
					Texture card_image_Tex = Resources.Load(image_name) as Texture;
                    gob.transform.renderer.materials[j].mainTexture = card_image_Tex;
				}
			}
			//grade 세팅
			else if(gob.transform.renderer.materials[j].name == "CardSmall_Border_mat (Instance)")
			{
				string cardgrade_name = string.Empty;
				if(!Registry._assetBundleMode)
				{
					cardgrade_name = "BattleField/card/";
				}
				
				// The border name combines grade and type; for example, grade 1 with type 2 gives
				// CardSmall_Rare_Enchantment. Types other than 1 to 3 use CardSmall_Mana for
				// grades 0 to 3, grade 4 uses CardSmall_Hero for any type, and any other grade
				// leaves only the folder prefix.
				switch(curgrade) // 0 : normal, 1 : rare, 2 : unique, 3 : legend, 4 : hero
				{
				case 0:
					if(curType == 1)
					{
						cardgrade_name += "CardSmall_Normal_Creature";
					}
					else if(curType == 2)
					{
						cardgrade_name += "CardSmall_Normal_Enchantment";	
					}
					else if(curType == 3)
					{
						cardgrade_name += "CardSmall_Normal_Equipment";	
					}
					else
					{
						cardgrade_name += "CardSmall_Mana";	
					}
					break;
				case 1:
					if(curType == 1)
					{
						cardgrade_name += "CardSmall_Rare_Creature";
					}
					else if(curType == 2)
					{
						cardgrade_name += "CardSmall_Rare_Enchantment";	
					}
					else if(curType == 3)
					{
						cardgrade_name += "CardSmall_Rare_Equipment";	
					}
					else
					{
						cardgrade_name += "CardSmall_Mana";	
					}
					break;
				case 2:
					if(curType == 1)
					{
						cardgrade_name += "CardSmall_Unique_Creature";
					}
					else if(curType == 2)
					{
						cardgrade_name += "CardSmall_Unique_Enchantment";	
					}
					else if(curType == 3)
					{
						cardgrade_name += "CardSmall_Unique_Equipment";	
					}
					else
					{
						cardgrade_name += "CardSmall_Mana";	
					}
					break;
				case 3:
					if(curType == 1)
					{
						cardgrade_name += "CardSmall_Legend_Creature";
					}
					else if(curType == 2)
					{
						cardgrade_name += "CardSmall_Legend_Enchantment";	
					}
					else if(curType == 3)
					{
						cardgrade_name += "CardSmall_Legend_Equipment";	
					}
					else
					{
						cardgrade_name += "CardSmall_Mana";	
					}
					break;
				case 4:
					cardgrade_name += "CardSmall_Hero";
					break;
				}
				
				if(Registry._assetBundleMode)
				{
					Texture card_grade_Tex = Registry._BattleRes.Load(cardgrade_name, typeof(Texture)) as Texture;
                    gob.transform.renderer.materials[j].mainTexture = card_grade_Tex;
				}
				else
				{
					Texture card_grade_Tex = Resources.Load(cardgrade_name) as Texture;
                    gob.transform.renderer.materials[j].mainTexture = card_grade_Tex;
				}
			}
		}		
	}
}
