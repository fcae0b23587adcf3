/*
 * Loads UI prefabs from Resources on demand, parents their instances under the /UI/UIVisible
 * object, and fits them to the screen by scaling named child objects by the ratio of the real
 * screen size to the size held in Registry. VisibleUI is the entry point: it reactivates an
 * instance already under the visible root, or instantiates a cached or freshly loaded prefab. It
 * then passes the new instance to one of three per-scene setters chosen by Registry._scene. Each
 * setter switches on the UI name, resizes matching children with SetScreenSize and SetResizeTable,
 * and stores found child objects or components in fields that the Get methods return. Awake must
 * run first, since it computes both scale ratios and finds the visible root.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Ratio of the actual screen width to Registry._screen_Width, set in Awake. For example, a
	/// 1920-pixel-wide screen against a reference of 1280 gives 1.5. Every resize method uses it as
	/// the x factor, and _height_Scale as the y factor.
	/// </summary>
	public float				_width_Scale;
	public float				_height_Scale;

	/// <summary>
	/// Prefab cache keyed by UI name and filled by VisibleUI, so each prefab is requested from
	/// Resources at most once.
	/// </summary>
	Dictionary<string, GameObject>		_load_Obj = new Dictionary<string, GameObject>();

	//First Scine UI
	private GameObject			_uilogin;

	/// <summary>
	/// _disable is the /UI/UIDisable root, deactivated in Awake. _visible is /UI/UIVisible, the
	/// parent of every instance VisibleUI creates and the only place VisibleUI and DisableUI look
	/// for instances.
	/// </summary>
	GameObject					_disable;
	GameObject					_visible;

	// OutGame UI 
	private UILobby				_uilobby;
	GameObject					_info;
	GameObject					_home;
	UIStronger					_stronger;
	GameObject					_shop;
	GameObject					_shopList;
	GameObject					_shopItem_Select;
	GameObject					_shopresult;
	GameObject					_cashstone;
	GameObject					_popup;
	GameObject					_avatarList;
	GameObject					_editDeck_Win;
	GameObject					_editDeck_Mine;
	GameObject					_editDeck_Deck;
	GameObject					_card_View;
	GameObject					_hero_View;
	GameObject					_enchantResult;
	GameObject					_rankui;
	UIInsertCut					_insertCutui;

	// Battle Ready
	GameObject					_match_Ready;
	GameObject					_out_Game_Tutorial;

	// Scenario
	GameObject					_camp;
	GameObject					_camp_content;
	GameObject					_camp_intro;

	// Daily
	UIDailyEvent				_daily_event;

	// MainMenu
	GameObject					_mail;
	GameObject					_myinfo;

	// Login
	GameObject					_nickName;

	// scenario tutorial
	GameObject                  _tutorial_Imgame1;
	GameObject                  _tutorial_Imgame2;
	GameObject                  _tutorial_Imgame3;
	GameObject                  _tutorial_Imgame4;

	//popup
	public Vector2				_shop_panel_xpos;
	public Vector2				_result_panel_xpos;
	public Vector2				_avatar_panel_xpos;
	public Vector2				_deck_mine_panel_xpos;
	public Vector2				_deck_panel_xpos;
	public Vector2				_mail_panel_ypos;
	public Vector2				_myinfo_panel_ypos;

	// Battle
	GameObject					_battle_next;
	UINext						_battle_next_ui;
	GameObject					_battle_player;
	GameObject					_battle_enemy;
	UIPlayer_Battle				_ui_battle_player;
	UIEnemy_Battle				_ui_battle_enemy;
	GameObject					_battle_result;
	GameObject					_battle_redraw;
	GameObject					_card_View_ingame;
	GameObject					_battle_result_ex;

	// campaign reward
	UICampaignReward			_campaign_reward;

	/// <summary>
	/// Runs before Start, so the scale ratios and the visible root exist before any UI is loaded.
	/// If either root is missing, it logs an error and returns with the ratios already set but both
	/// roots' active state untouched.
	/// </summary>
	void Awake()
	{
		// Casting to float makes this a float division, so a 1920 screen against 1280 gives 1.5
		// rather than an integer quotient.
		_width_Scale = Screen.width / (float)Registry._screen_Width;
		_height_Scale = Screen.height / (float)Registry._screen_Height;

		_disable = GameObject.Find("/UI/UIDisable");
		_visible = GameObject.Find("/UI/UIVisible");

		if( _disable == null || _visible == null)
		{
			Debug.LogError("UIManager Initialize fail");
			return;
		}

		_disable.SetActive(false);
		_visible.SetActive(true);
	}

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Each getter returns a reference stored by one of the SetScreenUI setters. It stays null
	/// until VisibleUI has instantiated that UI in a scene whose setter registers it. After
	/// DisableUI destroys the instance, the field still refers to the destroyed object until the UI
	/// is shown again.
	/// </summary>
	public GameObject GetInfoObject()
	{
		return _info;
	}

	public GameObject GetHomeUI()
	{
		return _home;
	}

	public UIStronger GetStrongerUI()
	{
		return _stronger;
	}

	public GameObject GetShopUI()
	{
		return _shop;
	}

	public GameObject GetShopListUI()
	{
		return _shopList;
	}

	public GameObject GetPopup()
	{
		return _popup;
	}

	public GameObject GetShopResultObject()
	{
		return _shopresult;
	}

	public GameObject GetShopItemSelectObject()
	{
		return _shopItem_Select;
	}

	public GameObject GetAvatarListObject()
	{
		return _avatarList;
	}

	public GameObject GetEditDeckWindow()
	{
		return _editDeck_Win;
	}

	public GameObject GetEditDeckMine()
	{
		return _editDeck_Mine;
	}

	public GameObject GetDeck()
	{
		return _editDeck_Deck;
	}

	public GameObject GetCardView()
	{
		return _card_View;
	}

	public GameObject GetMatchReady()
	{
		return _match_Ready;
	}

	public UIInsertCut GetInsertCut()
	{
		return _insertCutui;
	}

	public GameObject GetOutGameTutorial()
	{
		return _out_Game_Tutorial;
	}

	public GameObject GetCampaign()
	{
		return _camp;
	}

	public GameObject GetCampaignContent()
	{
		return _camp_content;
	}

	public GameObject GetCampaignTalk()
	{
		return _camp_intro;
	}

	public UIDailyEvent GetDailyEvnet()
	{
		return _daily_event;
	}

	public GameObject GetBattleNext()
	{
		return _battle_next;
	}

	public UINext GetBattleNextComp()
	{
		return _battle_next_ui;
	}

	public GameObject GetBattlePlayer()
	{
		return _battle_player;
	}

	public UIPlayer_Battle GetBattlePlayerUI()
	{
		return _ui_battle_player;
	}

	public GameObject GetBattleEnemy()
	{
		return _battle_enemy;
	}

	public UIEnemy_Battle GetBattleEnemyUI()
	{
		return _ui_battle_enemy;
	}

	public GameObject GetBattleResult()
	{
		return _battle_result;
	}

	public GameObject GetBattleReDraw()
	{
		return _battle_redraw;
	}

	public GameObject GetHeroView()
	{
		return _hero_View;
	}

	public GameObject GetEnchantResult()
	{
		return _enchantResult;
	}

	public GameObject GetCashStone()
	{
		return _cashstone;
	}

	public GameObject GetRankUI()
	{
		return _rankui;
	}

	public GameObject GetCardViewIngame()
	{
		return _card_View_ingame;
	}

	public GameObject GetBTResultEX()
	{
		return _battle_result_ex;
	}

	public GameObject GetMail()
	{
		return _mail;
	}

	public GameObject GetMyInfo()
	{
		return _myinfo;
	}

	public GameObject GetNickName()
	{
		return _nickName;
	}

	public UICampaignReward GetCampaignReward()
	{
		return _campaign_reward;
	}

	public GameObject	GetTutorial1()
	{
		return _tutorial_Imgame1;
	}
	public GameObject	GetTutorial2()
	{
		return _tutorial_Imgame2;
	}
	public GameObject	GetTutorial3()
	{
		return _tutorial_Imgame3;
	}
	public GameObject	GetTutorial4()
	{
		return _tutorial_Imgame4;
	}

	public GameObject GetLogin()
	{
		return _uilogin;
	}

	public UILobby GetLobby()
	{
		return _uilobby;
	}
	/// <summary>
	/// Setup for the first scene. The logos and the loading screen are only scaled, while the login
	/// and popup panels are also stored. Names not listed here are parented by VisibleUI but left
	/// unscaled and unregistered.
	/// </summary>
	public void SetScreenUIFirst(string uiname, GameObject uiobj)
	{
		switch(uiname)
		{
		case "UILogo1" :
			SetScreenSize(uiobj, "UILogo1_Size");
			break;

		case "UILogo2" :
			SetScreenSize(uiobj, "UILogo2_Size");
			break;

		case "UILogo3" :
			SetScreenSize(uiobj, "UILogo3_Size");
			break;

		case "UILogin" :
			SetScreenSize(uiobj, "UILogin_Size");
			_uilogin = SetScriptObejct(uiobj, "UILogin_Panel");
			break;

		case "UILoading" :
			SetScreenSize(uiobj, "UILoading_Size");
			break;

		// The popup is registered here and in both other setters, so _popup refers to the panel of
		// the most recently instantiated UIPopup, whichever scene made it.
		case "UIPopup" :
			_popup = SetScriptObejct(uiobj, "UIPopup_Panel");
			break;
		}
	}

	/// <summary>
	/// Setup for the out-game scene. For most names, the ..._Size child is scaled first and then
	/// the panel child is looked up. List UIs also call SetResizeTable before the lookup, which
	/// scales the clip region and table position and records the panel offsets in the public
	/// position fields.
	/// </summary>
	public void SetScreenUIOutGame(string uiname, GameObject uiobj)
	{
		switch(uiname)
		{
		case "UIInfo" :
			SetScreenSize(uiobj, "UIInfo_Size");
			_info = SetScriptObejct(uiobj, "UIInfo_Panel");
			break;

		case "UINavi" :
			// In this case and the other GetComponent cases, the field holds the script component
			// found on the panel child rather than the GameObject.
			_uilobby = SetScriptObejct(uiobj, "UINavi_Panel").GetComponent<UILobby>();
			break;

		case "UILoading" :
			SetScreenSize(uiobj, "UILoading_Size");
			break;

		case "UIHome" :
			SetScreenSize(uiobj, "UIHome_Size");
			_home = SetScriptObejct(uiobj, "UIHome_Panel");
			break;

		case "UIStronger" :
			_stronger = SetScriptObejct(uiobj, "UIStronger_Panel").GetComponent<UIStronger>();
			break;

		case "UIRank" :
			SetScreenSize(uiobj, "UIRank_Size");
			_rankui = SetScriptObejct(uiobj, "UIRank_Panel");
			break;

		case "UIShop" :
			SetScreenSize(uiobj, "UIShop_Size");
			SetResizeTable(uiobj, "UIShop_ListPanel", "ShopListTable");
			_shopList = SetScriptObejct(uiobj, "UIShop_ListPanel");
			_shop = SetScriptObejct(uiobj, "UIShop_Panel");
			break;

		case "UIShop_Item_Pop" :
			SetScreenSize(uiobj, "UIShop_Item_Pop_Size");
			_shopItem_Select = SetScriptObejct(uiobj, "UIShop_Item_Pop_Panel");
			break;

		case "UIShop_Card_Result" :
			SetScreenSize(uiobj, "UIShop_Window_Panel");
			SetResizeTable(uiobj, "UIShop_ResultList_Panel", "Result_ListTable");
			_shopresult = SetScriptObejct(uiobj, "UIShop_ResultList_Panel");
			break;

		case "UIPopup" :
			_popup = SetScriptObejct(uiobj, "UIPopup_Panel");
			break;

		case "UIOption" :
			SetScreenSize(uiobj, "UIOption_Size");
			break;

		case "UICash_Stone" :
			SetScreenSize(uiobj, "UICash_Stone_Size");
			_cashstone = SetScriptObejct(uiobj, "UICash_Stone_Panel");
			break;

		case "UIAvatar" :
			SetScreenSize(uiobj, "UIAvatar_Window_Panel");
			SetResizeTable(uiobj, "UIAvatar_List_Panel", "Avatar_ListTable");
			_avatarList = SetScriptObejct(uiobj, "UIAvatar_List_Panel");
			break;

		case "UIHeroView" :
			SetScreenSize(uiobj, "UIHeroView_Panel");
			_hero_View = SetScriptObejct(uiobj, "UIHeroView_Panel");
			break;

		// The deck UI holds three panels in one prefab. Each is found by its own child name, and
		// none is rescaled.
		case "UIDeck" :
			_editDeck_Win = SetScriptObejct(uiobj, "UIEditDeck_Window_Panel");
			_editDeck_Mine = SetScriptObejct(uiobj, "UIEditDeck_Mine_Panel");
			_editDeck_Deck = SetScriptObejct(uiobj, "UIDeck_Panel");
			break;

		case "UIDaily" :
			_daily_event = SetScriptObejct(uiobj, "UIDaily_Panel").GetComponent<UIDailyEvent>();
			break;

		case "UICardView" :
			SetScreenSize(uiobj, "UICardView_Size");
			_card_View = SetScriptObejct(uiobj, "UICardView_Panel");
			break;

		case "UIEnchantResult" :
			_enchantResult = SetScriptObejct(uiobj, "UIEnchantResult_Panel");
			break;

		case "UISearching" :
			SetScreenSize(uiobj, "UISearching_Size");
			break;

		case "UIMatch_Ready" :
			SetScreenSize(uiobj, "UIMatch_Size");
			_match_Ready = SetScriptObejct(uiobj, "UIMatch_Panel");
			break;

		case "UIOutGameTutorial" :
			// This panel is looked up by the generic child name "panel", so if the prefab holds
			// several objects of that name, the last match is taken.
			_out_Game_Tutorial = SetScriptObejct(uiobj, "panel");
			break;

		case "UICampaign" :
			SetScreenSize(uiobj, "UICampaign_Size");
			_camp = SetScriptObejct(uiobj, "UICampaign_Panel");
			break;

		case "UICampContent" :
			SetScreenSize(uiobj, "UICampContent_Size");
			_camp_content = SetScriptObejct(uiobj, "UICampContent_Panel");
			break;

		case "UIIntro" :
			SetScreenSize(uiobj, "UIIntro_Size");
			_camp_intro = SetScriptObejct(uiobj, "UIIntro_Panel");
			break;

		case "UIMailBox" :
			SetScreenSize(uiobj, "UIMailBox_Window_Panel");
			SetResizeTable(uiobj, "UIMailBox_List_Panel", "UIMailBox_ListTable");
			_mail = SetScriptObejct(uiobj, "UIMailBox_List_Panel");
			break;

		case "UIMyInfo" :
			SetScreenSize(uiobj, "UIMyInfo_Window_Panel");
			SetResizeTable(uiobj, "UIMyInfo_List_Panel", "UIMyInfo_ListTable");
			_myinfo = SetScriptObejct(uiobj, "UIMyInfo_List_Panel");
			break;
		
		case "UINickName" :
			_nickName = SetScriptObejct(uiobj, "UINickName_Panel");
			break;

		case "UIcampaignreward" :
			_campaign_reward = SetScriptObejct(uiobj, "UICampaignreward_Panel").GetComponent<UICampaignReward>();
			break;

		case "UIInsertCut" :
			_insertCutui = SetScriptObejct(uiobj, "UIInsertCut_Panel").GetComponent<UIInsertCut>();
			break;

		case "UIImageLoading" :
			SetScreenSize(uiobj, "UILoading_Size");
			break;

		case "UICommunity" :
			SetScreenSize(uiobj, "UICommunity_Size");
			break;

		}
	}

	/// <summary>
	/// Setup for both the single-player and the network game scenes, since VisibleUI routes both
	/// here. The battle panels also cache their script components right after the lookup.
	/// </summary>
	public void SetScreenUIInGame(string uiname, GameObject uiobj)
	{
		switch(uiname)
		{
		case "UILoading" :
			SetScreenSize(uiobj, "UILoading_Size");
			break;

		case "UICardViewIngame" :
			SetScreenSize(uiobj, "UICardView_Size");
			_card_View_ingame = SetScriptObejct(uiobj, "UICardView_Panel");
			break;

		case "UINext" :
			SetScreenSize(uiobj, "UINext_Size");
			_battle_next = SetScriptObejct(uiobj, "UINext_Panel");
			_battle_next_ui = _battle_next.GetComponent<UINext>();
			break;

		case "UIPlayer" :
			SetScreenSize(uiobj, "UIPlayer_Size");
			_battle_player = SetScriptObejct(uiobj, "UIPlayer_Panel");
			_ui_battle_player = _battle_player.GetComponent<UIPlayer_Battle>();
			break;

		case "UIEnemy" :
			SetScreenSize(uiobj, "UIEnemy_Size");
			_battle_enemy = SetScriptObejct(uiobj, "UIEnemy_Panel");
			_ui_battle_enemy = _battle_enemy.GetComponent<UIEnemy_Battle>();
			break;

		case "UIRedraw" :
			SetScreenSize(uiobj, "UIRedraw_Size");
			_battle_redraw = SetScriptObejct(uiobj, "UIRedraw_Panel");
			break;

		case "UIBattle" :
			SetScreenSize(uiobj, "UIBattle_Size");
			_battle_result = SetScriptObejct(uiobj, "UIBattle_Panel");
			break;

		case "UIBt_Result" :
			SetScreenSize(uiobj, "UIBt_Result_Size");
			_battle_result_ex = SetScriptObejct(uiobj, "UIBt_Result_Panel");
			break;

		// All four tutorial prefabs use the same size and panel child names. They stay apart only
		// because each search runs within its own instance.
		case "UICampaing1Tutorial" :
			SetScreenSize(uiobj, "UITutorial_Size");
			_tutorial_Imgame1 = SetScriptObejct(uiobj, "UITutorial_Panel");
			break;

		case "UICampaing2Tutorial" :
			SetScreenSize(uiobj, "UITutorial_Size");
			_tutorial_Imgame2 = SetScriptObejct(uiobj, "UITutorial_Panel");
			break;

		case "UICampaing3Tutorial" :
			SetScreenSize(uiobj, "UITutorial_Size");
			_tutorial_Imgame3 = SetScriptObejct(uiobj, "UITutorial_Panel");
			break;

		case "UICampaing4Tutorial" :
			SetScreenSize(uiobj, "UITutorial_Size");
			_tutorial_Imgame4 = SetScriptObejct(uiobj, "UITutorial_Panel");
			break;

		case "UIPopup" :
			_popup = SetScriptObejct(uiobj, "UIPopup_Panel");
			break;

		case "UIImageLoading" :
			SetScreenSize(uiobj, "UILoading_Size");
			break;
		}
	}

	/// <summary>
	/// Shows a UI by name; a null or empty name does nothing. An instance is recognized by Unity's
	/// clone naming: Instantiate names the copy after the prefab plus "(Clone)", and the prefab
	/// loaded from a path ending in uiname carries that name. An existing instance is only
	/// reactivated, so the setters do not run again and the stored references and scaling are kept.
	/// </summary>
	public void VisibleUI(string uiname, bool exception = false)
	{
		if( !string.IsNullOrEmpty(uiname))
		{
			Transform	target = null;
			string resobjname = uiname + "(Clone)";
		
			// Only direct children of the visible root are searched, which is where this method
			// parents new instances.
			target = _visible.transform.FindChild(resobjname);
			if( target != null)
			{
				target.gameObject.SetActive(true);
				return;
			}

			// 새로운 오브젝트라면 로드한다
			GameObject loadObj = null;
			if( !_load_Obj.TryGetValue(uiname, out loadObj))
			{
				string resname = string.Empty;
				// The folder depends on the current scene, except that UIPopup always comes from
				// the out-game folder. If no scene matches, the path is just the bare name.
				if(uiname == "UIPopup") resname = "UI/2/Prefabs/";
				else if( Registry._scene == GameScene._Scene_First) resname = "UI/1/Prefabs/";
				else if( Registry._scene == GameScene._Scene_OutGame ) resname = "UI/2/Prefabs/";
				else if( Registry._scene == GameScene._Scene_InGame || Registry._scene == GameScene._Scene_NetGame) resname = "UI/3/Prefabs/";
				resname += uiname;

                loadObj = (GameObject)Resources.Load(resname);

				if( loadObj == null)
				{
					Debug.Log(" ui prefeb load fail  : " + resname);
				}

                // The result is cached whether or not loading succeeded, so Resources is queried
                // at most once per name.
                _load_Obj.Add(uiname, loadObj);
			}

			GameObject newObj = (GameObject)Instantiate(loadObj);

			newObj.SetActive(true);
			// Assigning the parent keeps the world position, so the local position is reset
			// afterwards to put the instance at the root's origin.
			newObj.transform.parent = _visible.transform;
			Vector3 localHome = Vector3.zero;
			newObj.transform.localPosition = localHome;

			// The same scene test as the path choice picks the setter that scales and registers
			// this instance.
			if(Registry._scene == GameScene._Scene_First)
			{
				SetScreenUIFirst(uiname, newObj);
			}
			else if( Registry._scene == GameScene._Scene_OutGame)
			{
				SetScreenUIOutGame(uiname, newObj);
			}
			else if( Registry._scene == GameScene._Scene_InGame || Registry._scene == GameScene._Scene_NetGame)
			{
				SetScreenUIInGame(uiname, newObj);
			}
		}
	}

	/// <summary>
	/// Removes a shown UI by its clone name under the visible root. With destroy true, the default,
	/// the instance is destroyed and the next VisibleUI builds a fresh one from the cached prefab.
	/// With false, it is only deactivated, and VisibleUI will reactivate it as it is. A missing
	/// instance is logged as an error unless exception is true.
	/// </summary>
	public void DisableUI(string uiname, bool exception = false, bool destroy = true)
	{
		if( !string.IsNullOrEmpty(uiname))
		{
			Transform	target = null;
			string resobjname = uiname + "(Clone)";

			if( _visible != null)
			{
				target = _visible.transform.FindChild(resobjname);
				if( target != null)
				{
					if( destroy)
						Destroy(target.gameObject);
					else
						target.gameObject.SetActive(false);
				}
				else if( !exception )
				{
					Debug.LogError("UI Component " + uiname + " is missing");
				}
			}
		}
	}

 	/// <summary>
 	/// Sets the x and y local scale of every object named size to the screen ratios, keeping z; the
 	/// root counts if it has that name. The ratios replace the previous scale rather than multiply
 	/// it, so calling this twice gives the same result. Called without arguments,
 	/// GetComponentsInChildren skips inactive objects.
 	/// </summary>
 	public void SetScreenSize(GameObject uiroot, string size)
	{
		Transform[] uiObj = uiroot.GetComponentsInChildren<Transform>();

		foreach( Transform data in uiObj)
		{
			if( data.gameObject.name == size)
			{
				Vector3 sizeData = data.localScale;
				sizeData.x = _width_Scale;
				sizeData.y = _height_Scale;
				data.localScale = sizeData;
			}
		}
	}

	/// <summary>
	/// Scales the clip region and local position of the panel named tablePanel, and the local
	/// position of the object named table, by the screen ratios. Unlike SetScreenSize, this
	/// multiplies the existing values, so running it twice on one instance would scale twice. The
	/// setters call it once per new instance. For example, with ratios 1.5 and 1.25, a clip region
	/// (0, -20, 600, 400) becomes (0, -25, 900, 500).
	/// </summary>
	public void	SetResizeTable(GameObject uiroot, string tablePanel, string table)
	{
		Transform[] uiObj = uiroot.GetComponentsInChildren<Transform>();

		foreach( Transform data in uiObj)
		{
			if( data.gameObject.name == tablePanel)
			{
				// table setting
				Vector4 baseOriginData = data.GetComponent<UIPanel>().baseClipRegion;
				// x and z are scaled by the width ratio, and y and w by the height ratio.
				baseOriginData.x = baseOriginData.x * _width_Scale;
				baseOriginData.y = baseOriginData.y * _height_Scale;
				baseOriginData.z = baseOriginData.z * _width_Scale;
				baseOriginData.w = baseOriginData.w * _height_Scale;

				data.GetComponent<UIPanel>().baseClipRegion = baseOriginData;

				Vector3 loacalOriginData = data.localPosition;

				loacalOriginData.x = loacalOriginData.x * _width_Scale;
				loacalOriginData.y = loacalOriginData.y * _height_Scale;
				data.localPosition = loacalOriginData;

				// 팝업 리사이징을 위한 쉬운 셋팅
				if( tablePanel == "UIShop_ListPanel")
				{
					_shop_panel_xpos.x = baseOriginData.x;
					_shop_panel_xpos.y = loacalOriginData.x;
				}
				if( tablePanel == "UIShop_ResultList_Panel")
				{
					_result_panel_xpos.x = baseOriginData.x;
					_result_panel_xpos.y = loacalOriginData.x;
				}
				if( tablePanel == "UIAvatar_List_Panel")
				{
					_avatar_panel_xpos.x = baseOriginData.x;
					_avatar_panel_xpos.y = loacalOriginData.x;
				}
				if( tablePanel == "UIMailBox_List_Panel")
				{
					_mail_panel_ypos.x = baseOriginData.y;
					_mail_panel_ypos.y = loacalOriginData.y;
				}
				if( tablePanel == "UIMyInfo_List_Panel")
				{
					_myinfo_panel_ypos.x = baseOriginData.y;
					_myinfo_panel_ypos.y = loacalOriginData.y;
				}
			}

			// The table gets only its position scaled; its clip region is not touched.
			if( data.gameObject.name == table)
			{
				Vector3 loacalOriginTable = data.localPosition;
				loacalOriginTable.x = loacalOriginTable.x * _width_Scale;
				loacalOriginTable.y = loacalOriginTable.y * _height_Scale;
				data.localPosition = loacalOriginTable;
			}
		}
	}

	/// <summary>
	/// Returns the object named uiscriptobejct, searching the root and its active descendants, or
	/// null if none has that name. The loop does not stop at a match, so with duplicate names the
	/// last one in the order GetComponentsInChildren returns wins.
	/// </summary>
	public GameObject SetScriptObejct(GameObject uiroot, string uiscriptobejct)
	{
		GameObject getData = null;

		Transform[] uiObj = uiroot.GetComponentsInChildren<Transform>();

		foreach( Transform data in uiObj)
		{
			if( data.gameObject.name == uiscriptobejct)
			{
				getData = data.gameObject;
			}
		}

		return getData;
	}
}
