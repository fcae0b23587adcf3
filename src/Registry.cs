using UnityEngine;

/// <summary>
/// Global game state and settings. The tables are filled by ResourceManager, the player data by
/// the network replies, and Reset() sets the start state when the first scene loads.
/// </summary>
public static class Registry {

	/* Server: where Network and the web requests connect (the Player and tests may change these) */
	public static string _server_Host = "127.0.0.1";	// host of the lobby, battle and web servers
	public static int _server_LobbyPort = 7001;			// lobby server (login, shop, decks, mail, match)
	public static int _server_BattlePort = 7002;		// battle server (net battle)
	public static int _server_WebPort = 7080;			// web server (pay, event page, push)
	public static string WebUrl() { return "http://" + _server_Host + ":" + _server_WebPort; }	// the web addresses start with it

	/* Build */
	public static int _Ver_M = 1;						// version shown and checked as M.N.L
	public static int _Ver_N = 0;
	public static int _Ver_L = 0;
	public static int _appStore_Ver = 1;				// compared with the store's version text
	public static Market_ID _MARKET_ID = Market_ID.UC;	// the store this build is for
	public static bool _assetBundleMode = false;		// false: data is loaded from Resources, not bundles
	public static bool _pcorPhone = false;				// true: bundle file urls take three slashes (PC paths)
	public static int _screen_Width = 1280;				// UI design size
	public static int _screen_Height = 720;

	/* Game rules */
	public static int _DeckMax = 30;					// cards in a deck
	public static int _UserMax = 200;					// card slots of a user
	public static int _TURN_MAXCOUNT = 30;				// turns before the battle ends in a draw
	public static int _battle_Mana = 1;					// mana at the start of a turn, before the turn's grant
	public static int _hp_MAX = 30;
	public static int _shield_MAX = 30;
	public static int _redraw_Stone = 1;				// price of a paid redraw
	public static float _battle_draw_drop_Time = 10f;	// phase timers, seconds
	public static float _battle_Release_Time = 30f;
	public static float _battle_Attack_Time = 20f;
	public static float _battle_Defense_Time = 20f;
	public static float _battle_redraw_Time = 15f;

	/* Hand slots of the battle field (hand holds at most 6 cards) */
	public static Vector3[] _pos_Hand_Player = new Vector3[] {
		new Vector3(-3.0f, -4.2f, -1.0f), new Vector3(-1.8f, -4.3f, -1.1f), new Vector3(-0.6f, -4.4f, -1.2f),
		new Vector3(0.6f, -4.4f, -1.3f), new Vector3(1.8f, -4.3f, -1.4f), new Vector3(3.0f, -4.2f, -1.5f) };
	public static Vector3[] _rot_Hand_Player = new Vector3[] {
		new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 2f),
		new Vector3(0f, 0f, -2f), new Vector3(0f, 0f, -6f), new Vector3(0f, 0f, -10f) };
	public static Vector3[] _pos_Hand_Opp = new Vector3[] {
		new Vector3(-3.0f, 4.2f, -1.0f), new Vector3(-1.8f, 4.3f, -1.1f), new Vector3(-0.6f, 4.4f, -1.2f),
		new Vector3(0.6f, 4.4f, -1.3f), new Vector3(1.8f, 4.3f, -1.4f), new Vector3(3.0f, 4.2f, -1.5f) };

	/* Texture offsets of the number sheet (4 x 4 cells), indexed by the card's attack, defense and cost */
	public static Vector2[] _attValue = NumberOffsets();
	public static Vector2[] _defValue = NumberOffsets();
	public static Vector2[] _manaValue = NumberOffsets();

	/* Rank classes: 23 score bands (Bronze1..Diamond5) */
	public static ClassPoint[] _point_ClassAll = ClassBands();

	/* Tables, published by ResourceManager */
	public static PopupString _popString;
	public static CardTable _cardinfo;
	public static CardPackTable _cardpack;
	public static AvatarTable _avatarinfo;
	public static CashTable _cashinfo;
	public static UIText _uitext;
	public static Nicknameblock _nicknameString;
	public static AbilityTable _abilityinfo;
	public static CampaignTable _campTable;
	public static MailTable _mailTable;
	public static EtcTable _etcTable;
	public static BuyStoneTable _buyStoneTable;
	public static InsertCutTable insertCutTable;
	public static InsertCutDetailTable insertCutDetailTable;
	public static EffectTable _effectinfo;
	public static LeadContents _leadcontents;
	public static TutorialData _tutoinfo;
	public static TutorialInfo _tutoinfodata;
	public static Roulette _roulette;
	public static SoundTable _soundTable;
	public static MobclickAgent _mobAgent;
	public static AssetBundle _CardTexture;
	public static AssetBundle _BattleRes;
	public static AssetBundle _HeroRes;
	public static AssetBundle _LoadImageRes;

	/* State */
	public static GameScene _scene;
	public static int _uid;
	public static Player _playerInfo;
	public static Enemy _enemyInfo;
	public static LoginInfo _loginfo;
	public static NoticeQueue _notice;
	public static PriceEventInfo[] _event_info;
	public static int _event_list_count;
	public static int _tutorial_stage;
	public static bool _tutorial_reawrd;
	public static bool _first_lobbyLogin;
	public static bool _noticeweb;
	public static bool _request_mail;
	public static bool _game_in_popup_input;
	public static bool _is_battle;
	public static bool _battle_First;
	public static bool _camp_win_lose;
	public static int _battle_end_result;
	public static int _battle_Map_Index;
	public static int _battle_Room_Index;

	/* Settings kept by LoginInfo: "1" on / shown, "0" off / not shown yet */
	public static string _info_bgm;
	public static string _info_effect;
	public static string _info_intromovie;
	public static string _info_ExplainMain;
	public static string _info_tuto1;
	public static string _info_tuto2;
	public static string _info_tuto3;
	public static string _info_tuto4;
	public static string[] _info_outs;		// one a UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE; LOSE_COUNT counts battles

	/// <summary>
	/// The start state, set when the first scene loads: a new player, no opponent, empty notices and
	/// events, the settings read back from LoginInfo.
	/// </summary>
	public static void Reset()
	{
		_scene = GameScene._Scene_First;
		_uid = 0;
		_playerInfo = new Player();
		_playerInfo.InitPlayerInfo();
		_enemyInfo = new Enemy();
		_enemyInfo.InitEnemyInfo();
		_notice = new NoticeQueue();
		_event_info = new PriceEventInfo[0];
		_event_list_count = 0;
		_tutorial_stage = 0;
		_tutorial_reawrd = false;
		_first_lobbyLogin = false;
		_noticeweb = false;
		_request_mail = false;
		_game_in_popup_input = false;
		_is_battle = false;
		_battle_First = false;
		_camp_win_lose = false;
		_battle_end_result = 0;
		_battle_Map_Index = 0;
		_battle_Room_Index = 0;

		_info_bgm = "1";
		_info_effect = "1";
		_info_intromovie = "0";
		_info_ExplainMain = "0";
		_info_tuto1 = "0";
		_info_tuto2 = "0";
		_info_tuto3 = "0";
		_info_tuto4 = "0";
		_info_outs = new string[(int)UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.MAX];
		for (int i = 0; i < _info_outs.Length; i++)
		{
			_info_outs[i] = "0";
		}
		_loginfo = new LoginInfo();
		_loginfo.ReadLoginInfo();
	}

	static Vector2[] NumberOffsets()
	{
		Vector2[] offsets = new Vector2[16];
		for (int i = 0; i < offsets.Length; i++)
		{
			offsets[i] = new Vector2((i % 4) * 0.25f, 0.75f - (i / 4) * 0.25f);
		}
		return offsets;
	}

	static ClassPoint[] ClassBands()
	{
		ClassPoint[] bands = new ClassPoint[23];
		for (int i = 0; i < bands.Length; i++)
		{
			bands[i]._min = i * 100;
			bands[i]._max = (i + 1) * 100;
		}
		bands[bands.Length - 1]._max = int.MaxValue;
		return bands;
	}
}
