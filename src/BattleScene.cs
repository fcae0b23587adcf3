/*
 * Builds the battle stage. It picks a map prefab from Registry._battle_Map_Index and loads it
 * either from the asset bundle or through InGame._gm.Load, as Registry._assetBundleMode decides,
 * then instantiates it under this object with a BattleField attached and creates hidden plate and
 * target markers. View and position methods toggle and move those markers, and _ux_Type, set by
 * ViewUX, chooses which marker SetUXPos moves. The card loaders clone one cached SmallCard
 * template per deck entry, dress it through CardObjectSetting, park it at a fixed spawn point
 * under the player or opponent library, then register it by card_unique and count it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleScene : MonoBehaviour
{
	private GameObject _base;

	public BattleField _field;

	public GameObject _player_Plate;
	public GameObject _enemy_Plate;
	public GameObject _player_UxCard;
	public GameObject _enemy_UxCard;
	public GameObject[] _enemy_DefenseUX = new GameObject[7];

	/// <summary>
	/// Also set to 2 by ViewUX(2), which makes SetUXPos move nothing; before any ViewUX call it is
	/// 0, so the player marker moves.
	/// </summary>
	private int _ux_Type;		//0:player, 1:enemy

	/// <summary>
	/// Card template loaded on first need and then reused by every card loader.
	/// </summary>
	private GameObject CardObj;

	void Awake()
	{
		if(CardObj != null)
		{
			Destroy(CardObj);
			CardObj = null;
		}
	}

	// Use this for initialization
	void Start()
	{
		_base = null;
		InitBaseObject();
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	#region 불릴만한 함수 모음

	public void InitBaseObject()
	{
		string name = string.Empty;
		#region 로드
		// An index outside 0–5 keeps the icemap default. For example, index 3 gives "desertmap" in
		// bundle mode and "BattleField/desertmap/desertmap" otherwise.
		if(Registry._assetBundleMode)
		{
			name = "icemap";
			if(Registry._battle_Map_Index == 0)
			{
				name = "icemap";
			}
			else if(Registry._battle_Map_Index == 1)
			{
				name = "magmamap";
			}
			else if(Registry._battle_Map_Index == 2)
			{
				name = "darkwoodmap";
			}
			else if(Registry._battle_Map_Index == 3)
			{
				name = "desertmap";
			}
			else if(Registry._battle_Map_Index == 4)
			{
				name = "yeldar";
			}
			else if(Registry._battle_Map_Index == 5)
			{
				name = "darkwarm";
			}
			
			_base = Registry._BattleRes.Load(name,typeof(GameObject)) as GameObject;
		}
		else
		{ 
			name = "BattleField/icemap/icemap";
			if(Registry._battle_Map_Index == 0)
			{
				name = "BattleField/icemap/icemap";
			}
			else if(Registry._battle_Map_Index == 1)
			{
				name = "BattleField/magmamap/magmamap";
			}
			else if(Registry._battle_Map_Index == 2)
			{
				name = "BattleField/darkwoodmap/darkwoodmap";
			}
			else if(Registry._battle_Map_Index == 3)
			{
				name = "BattleField/desertmap/desertmap";
			}
			else if(Registry._battle_Map_Index == 4)
			{
				name = "BattleField/yeldar/yeldar";
			}
			else if(Registry._battle_Map_Index == 5)
			{
				name = "BattleField/darkwarm/darkwarm";
			}
			_base = InGame._gm.Load(name);
		}

		
		// On a failed load this returns before LoadPlate and LoadUXCard run, so _field and all
		// markers stay unset.
		if(_base == null)
		{
			Debug.Log("not load fire object : " + this.name);
			return;
		}
		// The loaded asset is only a template; from here on _base refers to the clone placed in
		// the scene.
		_base = (GameObject)Instantiate(_base);
		#endregion
		RefreshShader(ref _base);
		_base.transform.parent = transform;
		_base.SetActive(true);
		// The added BattleField runs InitField from its own Start; keeping it in _field lets
		// callers play field animations through it.
		_base.AddComponent("BattleField");

		_field = _base.GetComponent<BattleField>();

		LoadPlate();
		LoadUXCard();
	}



	#region 판
	/// <summary>
	/// Loads and clones the player plate, then the enemy plate, each parented here and hidden until
	/// ViewPlate turns it on. If the player plate fails to load, the method returns before it tries
	/// the enemy plate.
	/// </summary>
	public void LoadPlate()
	{
		string name = string.Empty;
		if(Registry._assetBundleMode)
		{
			name = "ourglow";
			_player_Plate = Registry._BattleRes.Load(name,typeof(GameObject)) as GameObject;
		}
		else
		{
			name = "BattleField/card/ourglow";
			_player_Plate = InGame._gm.Load(name);
		}
		
		if(_player_Plate == null)
		{
			Debug.Log("not load fire object : " + name);
			return;
		}
		_player_Plate = (GameObject)Instantiate(_player_Plate);
		RefreshShader(ref _player_Plate);
		_player_Plate.transform.parent = transform;
		_player_Plate.SetActive(false);
		
		if(Registry._assetBundleMode)
		{
			name = "enemyglow";
			_enemy_Plate = Registry._BattleRes.Load(name,typeof(GameObject)) as GameObject;
		}
		else
		{
			name = "BattleField/card/enemyglow";
			_enemy_Plate = InGame._gm.Load(name);
		}

		if(_enemy_Plate == null)
		{
			Debug.Log("not load fire object : " + name);
			return;
		}
		_enemy_Plate = (GameObject)Instantiate(_enemy_Plate);
		RefreshShader(ref _enemy_Plate);
		_enemy_Plate.transform.parent = transform;
		_enemy_Plate.SetActive(false);

	}
	#endregion
	#region ux카드
	/// <summary>
	/// Creates the player and enemy target markers hidden, then seven defence markers. A failed
	/// load returns early, which also skips every marker after it.
	/// </summary>
	public void LoadUXCard()
	{
		string name = string.Empty;
		if(Registry._assetBundleMode)
		{
			name = "playertarget";
			_player_UxCard = Registry._BattleRes.Load(name,typeof(GameObject)) as GameObject;
		}
		else
		{
			name = "BattleField/card/playertarget";
			_player_UxCard = InGame._gm.Load(name);
		}


		if(_player_UxCard == null)
		{
			Debug.Log("not load fire object : " + name);
			return;
		}
		_player_UxCard = (GameObject)Instantiate(_player_UxCard);
		RefreshShader(ref _player_UxCard);
		_player_UxCard.transform.parent = transform;
		_player_UxCard.SetActive(false);
		
		if(Registry._assetBundleMode)
		{
			name = "enemytarget";
			_enemy_UxCard = Registry._BattleRes.Load(name,typeof(GameObject)) as GameObject;
		}
		else
		{
			name = "BattleField/card/enemytarget";
			_enemy_UxCard = InGame._gm.Load(name);
		}

		if(_enemy_UxCard == null)
		{
			Debug.Log("not load fire object : " + name);
			return;
		}
		_enemy_UxCard = (GameObject)Instantiate(_enemy_UxCard);
		RefreshShader(ref _enemy_UxCard);
		_enemy_UxCard.transform.parent = transform;
		_enemy_UxCard.SetActive(false);

		// Clones come from the already refreshed enemy marker instance, not from the asset, and
		// are not passed through RefreshShader themselves; the bound 7 matches the array size.
		for(int i=0 ; i<7 ; i++)
		{
			_enemy_DefenseUX[i] = (GameObject)Instantiate(_enemy_UxCard);
			_enemy_DefenseUX[i].transform.parent = transform;
			_enemy_DefenseUX[i].SetActive(false);
		}
		
	}

	/// <summary>
	/// Types 0 and 1 only show a plate, and only type 2 hides both; any other value does nothing.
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
	/// Also records the type in _ux_Type for SetUXPos; type 2 hides both markers, and values
	/// outside 0–2 change nothing.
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
	/// Places the marker 0.3 units above the given point; for example, (1, 0, 2) becomes (1, 0.3,
	/// 2).
	/// </summary>
	public void SetUXPos(Vector3 pos)
	{
		if(_ux_Type == 0)
		{
			Vector3 tempvec = pos;
			tempvec.y += 0.3f;
			_player_UxCard.transform.position = tempvec;
		}
		else if(_ux_Type == 1)
		{
			Vector3 tempvec = pos;
			tempvec.y += 0.3f;
			_enemy_UxCard.transform.position = tempvec;
		}
	}

	/// <summary>
	/// Index must be 0–6, the size of _enemy_DefenseUX, or the array access throws.
	/// </summary>
	public void ViewDefenseUx(int index)
	{
		_enemy_DefenseUX[index].SetActive(true);
	}

	/// <summary>
	/// Hides all seven defence markers, whichever were shown.
	/// </summary>
	public void UnViewDefenseUx()
	{
		for(int i=0 ; i<7 ; i++)
		{
			_enemy_DefenseUX[i].SetActive(false);
		}
	}

	public void UnviewSelect(int index)
	{
		_enemy_DefenseUX[index].SetActive(false);
	}

	/// <summary>
	/// Same 0.3 lift as SetUXPos, applied to the defence marker at index 0–6.
	/// </summary>
	public void SetViewDefensePos(int index, Vector3 pos)
	{
		Vector3 tempvec = pos;
		tempvec.y += 0.3f;
		_enemy_DefenseUX[index].transform.position = tempvec;
	}
	#endregion

	#endregion
	#region load카드

	/// <summary>
	/// Both deck counts are zeroed first so that, after the loaders increment once per created
	/// card, each count equals the cards built in this run. Order: player deck, opponent deck,
	/// player heroes, opponent heroes.
	/// </summary>
	public void LoadCardObject()
	{
		InGame._gm._dm._lib_Opp._battle_DeckCount = 0;
		InGame._gm._dm._lib_Player._battle_DeckCount = 0;

		LoadPlayer();

		LoadOpp();

		LoadHero();
		LoadHeroOpp();
	}

	/// <summary>
	/// Same reset as LoadCardObject, but only the two campaign decks are loaded and no hero cards.
	/// </summary>
	public void LoadCardCampaignObject()
	{
		InGame._gm._dm._lib_Opp._battle_DeckCount = 0;
		InGame._gm._dm._lib_Player._battle_DeckCount = 0;
		
		LoadCampPlayer();
		LoadCampEnemy();
	}

	public void LoadPlayer()
	{
		Dictionary<int, UserCard> CardList = new Dictionary<int, UserCard>(); 
		//일단 모든 카드를 적재한다

		switch (Registry._playerInfo._use_deck)
		{
		case 0:
			foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._deck_1)
			{
				CardList.Add(data.Key, data.Value);
			}
			break;
		case 1:
			foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._deck_2)
			{
				CardList.Add(data.Key, data.Value);
			}
			break;
		case 2:
			foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._deck_3)
			{
				CardList.Add(data.Key, data.Value);
			}
			break;
		}
		

		foreach(KeyValuePair<int, UserCard> data in CardList)
		{
			string cardname = string.Empty;
			GameObject gob = null;

			// The template is fetched once and shared. If it cannot be loaded, the method returns,
			// abandoning the remaining cards.
			if(CardObj == null)
			{
				if(Registry._assetBundleMode)
				{
					cardname = "SmallCard";
					CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
				}
				else
				{
					cardname = "BattleField/card/SmallCard";
					CardObj = InGame._gm.Load(cardname);
				}

				if(CardObj == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
			}

			gob = (GameObject)Instantiate(CardObj);

			if(gob == null)
			{
				Debug.Log("not load object : " + this.name);
				return;
			}
			// Cards are parented to the player library so they move with it, then given textures
			// before being positioned.
			RefreshShader(ref gob);
			gob.transform.parent = InGame._gm._dm._Library_Player.transform;
			gob.SetActive(true);
			CardObjectSetting(ref gob, data.Value);

			//라이브러리에 추가한다

			//위치시키기
			Vector3 temppos = Vector3.zero;
			// Player spawn point (50, 13.5, -9) with a 318° tilt about x; every player-side loader
			// uses these same values.
			temppos.x = 50;
			temppos.y = 13.5f;
			temppos.z = -9f;
			gob.transform.position = temppos;

			Vector3 temprot = Vector3.zero;
			temprot.x = 318f;
			temprot.y = 0;
			temprot.z = 0;
			gob.transform.localEulerAngles = temprot;

			// Current and next positions are set to the same spawn point, so the card starts at
			// rest there.
			gob.GetComponent<Card>().SetCurPos(temppos);
			gob.GetComponent<Card>().SetNextPos(temppos, null);
			// The final false marks a player card; the opponent loaders pass true.
			gob.GetComponent<Card>().SetCardUnique(data.Value.card_unique, data.Value.card_id, false);

			// The library indexes cards by card_unique, so each deck entry needs a distinct value.
			InGame._gm._dm._lib_Player.AddDic(data.Value.card_unique, gob);

			InGame._gm._dm._lib_Player._battle_DeckCount++;
		}

	}

	/// <summary>
	/// Mirrors LoadPlayer for the enemy deck, under the opponent library, with no rotation set.
	/// </summary>
	public void LoadOpp()
	{
		foreach(KeyValuePair<int, UserCard> data in Registry._enemyInfo._deck)
		{
			string cardname = string.Empty;
			GameObject gob = null;
			
			if(CardObj == null)
			{
				if(Registry._assetBundleMode)
				{
					cardname = "SmallCard";
					CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
				}
				else
				{
					cardname = "BattleField/card/SmallCard";
					CardObj = InGame._gm.Load(cardname);
				}

				if(CardObj == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
			}
			
			gob = (GameObject)Instantiate(CardObj);
			
			if(gob == null)
			{
				Debug.Log("not load object : " + this.name);
				return;
			}
			RefreshShader(ref gob);
			gob.transform.parent = InGame._gm._dm._Library_Opp.transform;
			gob.SetActive(true);
			CardObjectSetting(ref gob, data.Value);
			
			//라이브러리에 추가한다
			
			//위치시키기
			Vector3 temppos = Vector3.zero;
			// Opponent spawn point (50, 0, 42), shared by every opponent-side loader.
			temppos.x = 50;
			temppos.y = 0f;
			temppos.z = 42f;

			gob.transform.position = temppos;
			gob.GetComponent<Card>().SetCurPos(temppos);
			gob.GetComponent<Card>().SetNextPos(temppos, null);
			gob.GetComponent<Card>().SetCardUnique(data.Value.card_unique, data.Value.card_id, true);
			
			InGame._gm._dm._lib_Opp.AddDic(data.Value.card_unique, gob);
			
			InGame._gm._dm._lib_Opp._battle_DeckCount++;
		}
	}

	/// <summary>
	/// Handles the two hero slots; a slot is skipped when its card_id or card_unique is 0.
	/// </summary>
	public void LoadHero()
	{
		for(int i=0 ; i<2 ; i++)
		{
			if(Registry._playerInfo._heroCard[i].card_id != 0 && Registry._playerInfo._heroCard[i].card_unique != 0)
			{
				string cardname = string.Empty;
				GameObject gob = null;
				
				if(CardObj == null)
				{
					if(Registry._assetBundleMode)
					{
						cardname = "SmallCard";
						CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
					}
					else
					{
						cardname = "BattleField/card/SmallCard";
						CardObj = InGame._gm.Load(cardname);
					}

					if(CardObj == null)
					{
						Debug.Log("not load object : " + this.name);
						return;
					}
				}
				
				gob = (GameObject)Instantiate(CardObj);
				
				if(gob == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
				RefreshShader(ref gob);
				gob.transform.parent = InGame._gm._dm._Library_Player.transform;
				gob.SetActive(true);
				CardObjectSetting(ref gob, Registry._playerInfo._heroCard[i]);
				
				//라이브러리에 추가한다
				
				//위치시키기
				Vector3 temppos = Vector3.zero;
				temppos.x = 50;
				temppos.y = 13.5f;
				temppos.z = -9f;
				gob.transform.position = temppos;
				
				Vector3 temprot = Vector3.zero;
				temprot.x = 318f;
				temprot.y = 0;
				temprot.z = 0;
				gob.transform.localEulerAngles = temprot;
				
				gob.GetComponent<Card>().SetCurPos(temppos);
				gob.GetComponent<Card>().SetNextPos(temppos, null);
				gob.GetComponent<Card>().SetCardUnique(Registry._playerInfo._heroCard[i].card_unique, Registry._playerInfo._heroCard[i].card_id, false);

				InGame._gm._dm._lib_Player.AddDic(Registry._playerInfo._heroCard[i].card_unique, gob);
				
				InGame._gm._dm._lib_Player._battle_DeckCount++;
			}
		}
	}

	/// <summary>
	/// Opponent counterpart of LoadHero, reading the enemy hero slots and spawning at the opponent
	/// point.
	/// </summary>
	public void LoadHeroOpp()
	{
		for(int i=0 ; i<2 ; i++)
		{
			if(Registry._enemyInfo._enemy_heroCard[i].card_id != 0 && Registry._enemyInfo._enemy_heroCard[i].card_unique != 0)
			{
				string cardname = string.Empty;
				GameObject gob = null;
				
				if(CardObj == null)
				{
					if(Registry._assetBundleMode)
					{
						cardname = "SmallCard";
						CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
					}
					else
					{
						cardname = "BattleField/card/SmallCard";
						CardObj = InGame._gm.Load(cardname);
					}

					if(CardObj == null)
					{
						Debug.Log("not load object : " + this.name);
						return;
					}
				}
				
				gob = (GameObject)Instantiate(CardObj);
				
				if(gob == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
				RefreshShader(ref gob);
				gob.transform.parent = InGame._gm._dm._Library_Opp.transform;
				gob.SetActive(true);
				CardObjectSetting(ref gob, Registry._enemyInfo._enemy_heroCard[i]);
				
				//라이브러리에 추가한다
				
				//위치시키기
				Vector3 temppos = Vector3.zero;
				temppos.x = 50f;

			
				temppos.y = 0f;
				
				
				temppos.z = 42f;
				
				gob.transform.position = temppos;
				gob.GetComponent<Card>().SetCurPos(temppos);
				gob.GetComponent<Card>().SetNextPos(temppos, null);
				gob.GetComponent<Card>().SetCardUnique(Registry._enemyInfo._enemy_heroCard[i].card_unique, Registry._enemyInfo._enemy_heroCard[i].card_id, true);
				
				InGame._gm._dm._lib_Opp.AddDic(Registry._enemyInfo._enemy_heroCard[i].card_unique, gob);
				
				InGame._gm._dm._lib_Opp._battle_DeckCount++;
			}
		}
	}

	public void LoadCampPlayer()
	{
		Dictionary<int, UserCard> CardList = new Dictionary<int, UserCard>(); 

		// The campaign player deck is copied into a local dictionary before cards are built from
		// it.
		foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._campdeck_Player)
		{
			CardList.Add(data.Key, data.Value);
		}

		foreach(KeyValuePair<int, UserCard> data in CardList)
		{
			string cardname = string.Empty;
			GameObject gob = null;

			if(CardObj == null)
			{
				if(Registry._assetBundleMode)
				{
					cardname = "SmallCard";
					CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
				}
				else
				{
					cardname = "BattleField/card/SmallCard";
					CardObj = InGame._gm.Load(cardname);
				}

				if(CardObj == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
			}
			
			gob = (GameObject)Instantiate(CardObj);
			
			if(gob == null)
			{
				Debug.Log("not load object : " + this.name);
				return;
			}
			RefreshShader(ref gob);
			gob.transform.parent = InGame._gm._dm._Library_Player.transform;
			gob.SetActive(true);
			CardObjectSetting(ref gob, data.Value);
			
			//위치시키기
			Vector3 temppos = Vector3.zero;
			temppos.x = 50;
			temppos.y = 13.5f;
			temppos.z = -9f;
			gob.transform.position = temppos;
			
			Vector3 temprot = Vector3.zero;
			temprot.x = 318f;
			temprot.y = 0;
			temprot.z = 0;
			gob.transform.localEulerAngles = temprot;
			
			gob.GetComponent<Card>().SetCurPos(temppos);
			gob.GetComponent<Card>().SetNextPos(temppos, null);
			gob.GetComponent<Card>().SetCardUnique(data.Value.card_unique, data.Value.card_id, false);

			InGame._gm._dm._lib_Player.AddDic(data.Value.card_unique, gob);
			
			InGame._gm._dm._lib_Player._battle_DeckCount++;
		}

	}

	public void LoadCampEnemy()
	{
		// The campaign enemy deck is read from Registry._playerInfo, not from Registry._enemyInfo.
		foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._campdeck_Enemy)
		{
			string cardname = string.Empty;
			GameObject gob = null;
			
			if(CardObj == null)
			{
				if(Registry._assetBundleMode)
				{
					cardname = "SmallCard";
					CardObj = Registry._BattleRes.Load(cardname,typeof(GameObject)) as GameObject;
				}
				else
				{
					cardname = "BattleField/card/SmallCard";
					CardObj = InGame._gm.Load(cardname);
				}

				if(CardObj == null)
				{
					Debug.Log("not load object : " + this.name);
					return;
				}
			}
			
			gob = (GameObject)Instantiate(CardObj);
			
			if(gob == null)
			{
				Debug.Log("not load object : " + this.name);
				return;
			}
			RefreshShader(ref gob);
			gob.transform.parent = InGame._gm._dm._Library_Opp.transform;
			gob.SetActive(true);
			CardObjectSetting(ref gob, data.Value);
			
			//위치시키기
			Vector3 temppos = Vector3.zero;
			temppos.x = 50;
			temppos.y = 0f;
			temppos.z = 42f;
			
			gob.transform.position = temppos;
			gob.GetComponent<Card>().SetCurPos(temppos);
			gob.GetComponent<Card>().SetNextPos(temppos, null);
			gob.GetComponent<Card>().SetCardUnique(data.Value.card_unique, data.Value.card_id, true);

			InGame._gm._dm._lib_Opp.AddDic(data.Value.card_unique, gob);
			
			InGame._gm._dm._lib_Opp._battle_DeckCount++;
		}
	}

	/// <summary>
	/// Walks the card renderer's material instances and picks the ones to change by name; the "
	/// (Instance)" suffix is the one Unity appends to materials copied by renderer.materials. Stat
	/// labels get texture offsets, and the frame, illustration and border get textures loaded by
	/// card type and grade. A texture that fails to load leaves that material as it was.
	/// </summary>
	public void CardObjectSetting(ref GameObject gob, UserCard info)
	{
		// Offset shared by every label that shows no value for the card's type.
		Vector2 TwinTextureOffset = new Vector2(0.75f, 0f);
		
		for(int i=0 ; i<gob.transform.renderer.materials.Length ; i++)
		{
			// Grade and type are looked up again for each material, but the result is the same on
			// every pass.
			int Grade = Registry._cardinfo.GetGrade(info.card_id);
			int Type = Registry._cardinfo.GetType(info.card_id);

			if(gob.transform.renderer.materials[i].name == "DefValue_Label_mat (Instance)")
			{
				// Only type 1 shows defence and attack; the value picks its offset from the
				// Registry table, indexed by the stat.
				if(Type == 1)
				{
					gob.transform.renderer.materials[i].mainTextureOffset = Registry._defValue[Registry._cardinfo.GetDef(info.card_id)];
				}
				else
				{
					gob.transform.renderer.materials[i].mainTextureOffset = TwinTextureOffset;
				}
			}
			else if(gob.transform.renderer.materials[i].name == "AttValue_Label_mat (Instance)")
			{
				if(Type == 1)
				{
					gob.transform.renderer.materials[i].mainTextureOffset = Registry._attValue[Registry._cardinfo.GetAtt(info.card_id)];
				}
				else
				{
					gob.transform.renderer.materials[i].mainTextureOffset = TwinTextureOffset;
				}
			}
			else if(gob.transform.renderer.materials[i].name == "ManaValue_Label_mat (Instance)")
			{
				// Type 4 shows no mana cost; every other type looks up its cost offset.
				if(Type == 4)
				{
					gob.transform.renderer.materials[i].mainTextureOffset = TwinTextureOffset;
				}
				else
				{
					gob.transform.renderer.materials[i].mainTextureOffset = Registry._manaValue[Registry._cardinfo.GetCost(info.card_id)];
				}
			}
			else if(gob.transform.renderer.materials[i].name == "Creature_mat (Instance)")
			{
				string name = string.Empty;


				// In bundle mode textures are found by bare name; otherwise they use the Resources
				// path prefix. For example, type 2 outside bundle mode loads
				// "BattleField/card/Enchantment".
				if(Registry._assetBundleMode)
				{
					name = string.Empty;
				}
				else
				{
					name = "BattleField/card/";
				}

				if(Type == 1)
				{
					name += "Creature";
				}
				else if(Type == 2)
				{
					name += "Enchantment";
				}
				else if(Type == 3)
				{
					name += "Equipment";
				}
				else
				{
					// Types other than 1–3 get "opacity1".
					name += "opacity1";
				}

				Texture tex = null;
				if(Registry._assetBundleMode)
				{
					tex = Registry._BattleRes.Load(name,typeof(Texture)) as Texture;
				}
				else
				{
					tex = Resources.Load(name) as Texture;
				}

				if(tex != null)
				{
					gob.transform.renderer.materials[i].mainTexture = tex;
				}
			}
			else if(gob.transform.renderer.materials[i].name == "Card_Illust_mat (Instance)")
			{
				string name = string.Empty;
				Texture tex = null;
				// Illustrations come from the separate card-texture bundle, or from Resources
				// under "Textures/Card/" plus the image name.
				if(Registry._assetBundleMode)
				{
					name = Registry._cardinfo.GetImage(info.card_id);
					tex = Registry._CardTexture.Load(name, typeof(Texture)) as Texture;
				}
				else
				{
					name = "Textures/Card/" + Registry._cardinfo.GetImage(info.card_id);
					tex = Resources.Load(name) as Texture;
				}
				
				if(tex != null)
				{			
					gob.transform.renderer.materials[i].mainTexture = tex;
				}
				else
				{
					print("thm null");
				}
				
			}
			else if(gob.transform.renderer.materials[i].name == "CardSmall_Border_mat (Instance)")
			{
				string name = string.Empty;
				
				
				if(Registry._assetBundleMode)
				{
					name = string.Empty;
				}
				else
				{
					name = "BattleField/card/";
				}

				// Grades 0–3 combine with types 1–3, and any other type gets CardSmall_Mana. For
				// example, grade 1 with type 3 gives "CardSmall_Rare_Equipment". Grade 4 is the
				// hero border for any type, and an unknown grade loads only the bare prefix.
				switch(Grade)
				{
				case 0: //노말
					if(Type == 1)
					{
						name += "CardSmall_Normal_Creature";
					}
					else if(Type == 2)
					{
						name += "CardSmall_Normal_Enchantment";
					}
					else if(Type == 3)
					{
						name += "CardSmall_Normal_Equipment";
					}
					else
					{
						name += "CardSmall_Mana";
					}
					
					break;
				case 1:  //레어
					if(Type == 1)
					{
						name += "CardSmall_Rare_Creature";
					}
					else if(Type == 2)
					{
						name += "CardSmall_Rare_Enchantment";
					}
					else if(Type == 3)
					{
						name += "CardSmall_Rare_Equipment";
					}
					else
					{
						name += "CardSmall_Mana";
					}
					break;
				case 2: //유니크
					if(Type == 1)
					{
						name += "CardSmall_Unique_Creature";
					}
					else if(Type == 2)
					{
						name += "CardSmall_Unique_Enchantment";
					}
					else if(Type == 3)
					{
						name += "CardSmall_Unique_Equipment";
					}
					else
					{
						name += "CardSmall_Mana";
					}
					break;
				case 3: //레전드
					if(Type == 1)
					{
						name += "CardSmall_Legend_Creature";
					}
					else if(Type == 2)
					{
						name += "CardSmall_Legend_Enchantment";
					}
					else if(Type == 3)
					{
						name += "CardSmall_Legend_Equipment";
					}
					else
					{
						name += "CardSmall_Mana";
					}
					break;
				case 4: //히어로
					name += "CardSmall_Hero";
					break;
				default:
					break;
				}

				Texture tex = null;
				if(Registry._assetBundleMode)
				{
					tex = Registry._BattleRes.Load(name,typeof(Texture)) as Texture;
				}
				else
				{
					tex = Resources.Load(name) as Texture;
				}

				if(tex != null)
				{
					gob.transform.renderer.materials[i].mainTexture = tex;
				}
				else
				{
					print("back img null");
				}
			}
		}
	}


	/// <summary>
	/// Runs only in bundle mode. For each renderer on the object or its children, it looks up every
	/// material's shader by name with Shader.Find and assigns the result, keeping the existing
	/// shader when no match is found.
	/// </summary>
	public void RefreshShader(ref GameObject gob)
	{
		if(Registry._assetBundleMode)
		{
			Transform[] childs = gob.GetComponentsInChildren<Transform>();
			
			foreach(Transform t in childs)
			{
				if(t.gameObject.renderer != null)
				{
					foreach(Material material in t.gameObject.renderer.materials)
					{
						string sname = material.shader.name;
						
						Shader temp = Shader.Find(sname);
						if(temp != null)
						{
							material.shader = temp;
						}
					}
				}
			}
		}
	}
	#endregion
	
}
