/*
 * Loads the game's data tables and, in asset-bundle mode, four asset bundles, then publishes the
 * tables through the static Registry once everything reports done. LoadTableResource adds one
 * table component per data set to this GameObject and calls its init methods. It then either
 * starts bundle coroutines or marks every flag done at once, and each coroutine sets its own
 * completion flag when its bundle loads. Update polls LoadCompleteCheck every frame; when all
 * flags are true, it clears them, copies the table references into Registry and sets
 * FirstGame._load_All_Complete.
 */
using UnityEngine;
using System.Collections;
using System.IO;


 
public class ResourceManager : MonoBehaviour {

 
	/// <summary>
	/// Completion flags, one per data set or bundle. LoadCompleteCheck needs every one of them true
	/// before it publishes, and clears all of them again afterwards. Being public, they can also be
	/// set from outside this class.
	/// </summary>
	public bool _load_Popup_Complete				= false;
	public bool _load_Card_Complete					= false;
    public bool _load_CardPack_Complete             = false;
	public bool _load_Item_Complete					= false;
	public bool _load_Avatar_Complete				= false;
	public bool _load_AvatarExp_Complete			= false;
	public bool _load_Cash_Complete					= false;
	public bool _load_Enchant_Complete				= false;
	public bool _load_Text_Complete					= false;
	public bool _load_NickBlock_Complete			= false;
	public bool _load_Ability_Complete				= false;
	public bool _load_Campaign_Complete				= false;
	public bool _load_Talk_Complete					= false;
	public bool _load_CDeck_Complete				= false;
	public bool _load_Mail1_Complete				= false;
	public bool _load_Mail2_Complete				= false;
	public bool _load_EtcValue_Complete				= false;
	public bool _load_BuyStone_Complete				= false;
	public bool _load_Insert_Complete				= false;
	public bool _load_InsertDetail_Complete			= false;
	public bool _load_BattleLog_Complete			= false;
	public bool _load_Effect_Complete				= false;
	public bool _load_CardTexture_Complet			= false;
	public bool _load_BattleRes_Complet				= false;
	public bool _load_tutoinfo_Complete				= false;
	public bool _load_tutodata_Complete				= false;
	public bool _load_roulette_Complete				= false;
	public bool _load_leadcontents_Complete			= false;
	public bool _load_Passive_Complete				= false;
	public bool _load_HeroData_Complete				= false;
	public bool _load_ImageLoad_Complete			= false;
	public bool _load_SoundLoad_Complete			= false;

	

	/// <summary>
	/// Table components created by LoadTableResource. This class copies them into Registry only
	/// when LoadCompleteCheck passes, not at creation time.
	/// </summary>
	private PopupString _popString;
	private CardTable	_cardinfo;
    private CardPackTable _cardpack;
	private AvatarTable _avatarinfo;
	private CashTable 	_cashinfo;
	private UIText		_uitext;
	private Nicknameblock _nicknameString;
	private AbilityTable _abilityinfo;
	private CampaignTable _campTable;
	private MailTable		_mailTable;
	private EtcTable		_etcTable;
	private BuyStoneTable	_buyStoneTable;
	private InsertCutTable insertCutTable;
	private InsertCutDetailTable insertCutDetailTable;
	private EffectTable _effectinfo;
	private TutorialData _tutoinfo;
	private TutorialInfo _tutoinfodata;
	private Roulette	_roulette;
	private LeadContents _leadcontents;
	private SoundTable		_soundTable;

	/// <summary>
	/// Added only when ignoreMobAgent is false, and handed to Registry straight away rather than
	/// waiting for the load check like the tables.
	/// </summary>
	private MobclickAgent     _mobAgent            = null;

	private bool ignoreMobAgent = false;

	void Awake () {
		
	}
	
	void  Start () {
	}
	
	/// <summary>
	/// Polls every frame, so publishing happens on the first frame after the last flag turns true.
	/// Before LoadTableResource runs, every flag is false and the check does nothing.
	/// </summary>
	void Update () {
		LoadCompleteCheck();
	}
	
	/// <summary>
	/// Starts the whole load. Each call adds new components to this GameObject, so calling it twice
	/// leaves two instances of every table.
	/// </summary>
	public void LoadTableResource()
	{
		if(!ignoreMobAgent)
		{
			_mobAgent = this.transform.gameObject.AddComponent<MobclickAgent>();
			Registry._mobAgent = _mobAgent;
		}
		
        // Every table is added and initialised synchronously, one after another, before any bundle
        // loading begins.
        _popString = this.transform.gameObject.AddComponent<PopupString>();
        _popString.InitPopupString();
        
		_cardinfo = this.transform.gameObject.AddComponent<CardTable> ();
		_cardinfo.InitCardList();
		
        _cardpack = this.transform.gameObject.AddComponent<CardPackTable>();
        _cardpack.InitCardPackTable();
        _cardpack.InitItemPackTable();

		_avatarinfo = this.transform.gameObject.AddComponent<AvatarTable> ();
		_avatarinfo.InitAvartarTable ();
		_avatarinfo.InitAvartarExpTable ();

		_cashinfo = this.transform.gameObject.AddComponent<CashTable> ();
		_cashinfo.InitCashTable ();
        _cashinfo.InitEnchantTable();

		_uitext = this.transform.gameObject.AddComponent<UIText> ();
		_uitext.InitString ();
		_uitext.InitBattleLogString();

		_nicknameString = this.transform.gameObject.AddComponent<Nicknameblock> ();
		_nicknameString.InitString ();

		_abilityinfo = this.transform.gameObject.AddComponent<AbilityTable> ();
		_abilityinfo.InitAbility ();
		_abilityinfo.InitPassive();

		_campTable = this.transform.gameObject.AddComponent<CampaignTable> ();
		_campTable.InitCampaignList();
		_campTable.InitCampaignTalkList();
		_campTable.InitCampaignDeck();
		
		_mailTable = this.transform.gameObject.AddComponent<MailTable> ();
		_mailTable.InitMailList();
		_mailTable.InitMailList2();
		
		_etcTable = this.transform.gameObject.AddComponent<EtcTable> ();
		_etcTable.InitResult();
		
		_buyStoneTable = this.transform.gameObject.AddComponent<BuyStoneTable> ();
		_buyStoneTable.InitBuyStoneTable();

		insertCutTable = this.transform.gameObject.AddComponent<InsertCutTable> ();
		insertCutTable.InitInsertCutTable();
	
		insertCutDetailTable = this.transform.gameObject.AddComponent<InsertCutDetailTable> ();
		insertCutDetailTable.InitInsertCutDetailTable();

		_effectinfo = this.transform.gameObject.AddComponent<EffectTable> ();
		_effectinfo.InitEffectList();

		_tutoinfo = this.transform.gameObject.AddComponent<TutorialData> ();
		_tutoinfo.InitTutorialData();

		_tutoinfodata = this.transform.gameObject.AddComponent<TutorialInfo> ();
		_tutoinfodata.InitTutorialInfo();

		_roulette = this.transform.gameObject.AddComponent<Roulette> ();
		_roulette.InitRouletteData();

		_leadcontents = this.transform.gameObject.AddComponent<LeadContents>();
		_leadcontents.InitLeadContentsData();

		_soundTable = this.transform.gameObject.AddComponent<SoundTable> ();
		_soundTable.InitSoundList();

		// In asset-bundle mode only the four bundle flags are handled here. A bundle already held
		// in Registry counts as loaded at once; otherwise its coroutine sets the flag when the
		// download finishes. In the other mode every flag is set true immediately, so the next
		// Update publishes the tables.
		if(Registry._assetBundleMode)
		{
			if(Registry._CardTexture == null)
				StartCoroutine(LoadCardTexture());
			else
				_load_CardTexture_Complet = true;

			if(Registry._BattleRes == null)
				StartCoroutine(LoadBattleTextureAndMap());
			else
				_load_BattleRes_Complet = true;
			
			if(Registry._HeroRes == null)
				StartCoroutine(LoadHeroDataAssetBundle());
			else
				_load_HeroData_Complete = true;

			if(Registry._LoadImageRes == null)
				StartCoroutine(LoadImageRandom());
			else
				_load_ImageLoad_Complete = true;
		}
		else
		{
			 _load_Popup_Complete			= true;
			 _load_Card_Complete			= true;
			 _load_CardPack_Complete		= true;
			 _load_Item_Complete			= true;
			 _load_Avatar_Complete			= true;
			 _load_AvatarExp_Complete		= true;
			 _load_Cash_Complete			= true;
			 _load_Enchant_Complete			= true;
			 _load_Text_Complete			= true;
			 _load_NickBlock_Complete		= true;
			 _load_Ability_Complete			= true;
			 _load_Campaign_Complete		= true;
			 _load_Talk_Complete			= true;
			 _load_CDeck_Complete			= true;
			 _load_Mail1_Complete			= true;
			 _load_Mail2_Complete			= true;
			 _load_EtcValue_Complete		= true;
			 _load_BuyStone_Complete		= true;
			 _load_Insert_Complete			= true;
			 _load_InsertDetail_Complete	= true;
			 _load_BattleLog_Complete		= true;
			 _load_Effect_Complete			= true;
			 _load_tutoinfo_Complete		= true; 
			 _load_tutodata_Complete		= true;
			 _load_Passive_Complete			= true;
			 _load_roulette_Complete		= true;
			 _load_leadcontents_Complete	= true;
			 _load_CardTexture_Complet		= true; 
			 _load_BattleRes_Complet		= true;
			 _load_HeroData_Complete		= true;
			 _load_ImageLoad_Complete		= true;
			 _load_SoundLoad_Complete		= true;
		}
		
	}
	/// <summary>
	/// Passes only when every completion flag is true; a single false flag, such as one left by a
	/// failed bundle download, keeps it waiting on every later frame.
	/// </summary>
	public void  LoadCompleteCheck()
	{
		if(_load_Avatar_Complete &&
			_load_AvatarExp_Complete &&
			_load_Card_Complete &&
			_load_CardPack_Complete &&
			_load_Item_Complete &&
			_load_Cash_Complete &&
			_load_Enchant_Complete &&
			_load_Text_Complete &&
			_load_NickBlock_Complete &&
			_load_Ability_Complete &&
			_load_Campaign_Complete &&
			_load_Talk_Complete &&
			_load_CDeck_Complete &&
			_load_Mail1_Complete &&
			_load_Mail2_Complete &&
			_load_EtcValue_Complete &&
			_load_BuyStone_Complete &&
			_load_Insert_Complete &&
			_load_InsertDetail_Complete &&
			_load_Popup_Complete &&
			_load_BattleLog_Complete &&
			_load_Effect_Complete &&
			_load_CardTexture_Complet && 
			_load_BattleRes_Complet && 
			_load_tutoinfo_Complete &&
			_load_tutodata_Complete &&
			_load_Passive_Complete &&
			_load_HeroData_Complete &&
			_load_ImageLoad_Complete &&
			_load_roulette_Complete &&
			_load_leadcontents_Complete &&
			_load_SoundLoad_Complete
			
			)
		{
			// Clearing the flags first makes this a one-shot. Later frames fail the check, so
			// Registry is written and FirstGame._load_All_Complete set once per completed load.
			_load_Avatar_Complete = false;
			_load_AvatarExp_Complete = false;
			_load_Card_Complete = false;
			_load_CardPack_Complete = false;
			_load_Item_Complete = false;
			_load_Cash_Complete = false;
			_load_Enchant_Complete = false;
			_load_Text_Complete = false;
			_load_NickBlock_Complete = false;
			_load_Ability_Complete = false;
			_load_Campaign_Complete = false;
			_load_Talk_Complete = false;
			_load_CDeck_Complete = false;
			_load_Mail1_Complete = false;
			_load_Mail2_Complete = false;
			_load_EtcValue_Complete = false;
			_load_BuyStone_Complete = false;
			_load_Insert_Complete = false;
			_load_InsertDetail_Complete = false;
			_load_Popup_Complete = false;
			_load_BattleLog_Complete = false;
			_load_Effect_Complete = false;
			_load_tutoinfo_Complete	= false;
			_load_leadcontents_Complete	= false;
			_load_tutodata_Complete	= false;
			_load_roulette_Complete	= false;
			_load_CardTexture_Complet= false;
			_load_BattleRes_Complet	= false;
			_load_HeroData_Complete = false;
			_load_Passive_Complete = false;
			_load_ImageLoad_Complete = false;
			_load_SoundLoad_Complete = false;
			
			
				
			
			
			// Copies each table reference into Registry. The mob agent was published earlier, and
			// the asset bundles are stored by their own coroutines.
			Registry._popString = _popString;
			Registry._cardinfo = _cardinfo;
            Registry._cardpack = _cardpack;
			Registry._avatarinfo = _avatarinfo;
			Registry._cashinfo = _cashinfo; 
			Registry._uitext = _uitext;
			Registry._nicknameString = _nicknameString;
			Registry._abilityinfo = _abilityinfo;
			
			Registry._campTable = _campTable;
			Registry._mailTable = _mailTable;
			Registry._etcTable = _etcTable;
			Registry._buyStoneTable = _buyStoneTable;
			
			Registry.insertCutTable = insertCutTable;
			Registry.insertCutDetailTable = insertCutDetailTable;
			
			Registry._effectinfo = _effectinfo;

			Registry._leadcontents = _leadcontents;
			
			Registry._tutoinfo = _tutoinfo;
			Registry._tutoinfodata = _tutoinfodata;
			Registry._roulette = _roulette;

			Registry._soundTable = _soundTable;
			
			// Set last, after Registry already holds every table reference.
			FirstGame._load_All_Complete = true;
			
			
		}
		
		
	}



	/// <summary>
	/// Loads the bundle file 2.unity3d from the PatchBundle folder under
	/// Application.persistentDataPath into Registry._CardTexture, then sets
	/// _load_CardTexture_Complet.
	/// </summary>
	IEnumerator LoadCardTexture()
	{
		string filename = "2.unity3d";
		string localFilePath		= Application.persistentDataPath + "/PatchBundle/"+filename;
		string localpath = string.Empty;
		if(System.IO.File.Exists(localFilePath))
		{
			if(Registry._pcorPhone == true)
				localpath = string.Format("file:///{0}", localFilePath);
			else
				localpath = string.Format("file://{0}", localFilePath);
		}

		WWW download = new WWW(localpath);
		// Suspends the coroutine until the WWW request finishes; the bundle is only read after
		// that.
		yield return download;
		
		// On an error only a log line is written and the flag stays false, so LoadCompleteCheck
		// never publishes for this load.
		if (download.error != null)
		{
			Debug.Log("Texture Data error " + download.error);
		}
		else if (download != null && download.isDone)
		{
			Registry._CardTexture = download.assetBundle;
			_load_CardTexture_Complet = true;
		}
		else
			Debug.Log("Texture Data Load Fail");
	}
	/// <summary>
	/// Same steps as LoadCardTexture for 1.unity3d, storing the bundle in Registry._BattleRes and
	/// setting _load_BattleRes_Complet.
	/// </summary>
	IEnumerator LoadBattleTextureAndMap()
	{
		string filename = "1.unity3d";
		string localFilePath		= Application.persistentDataPath + "/PatchBundle/"+filename;
		string localpath = string.Empty;
		if(System.IO.File.Exists(localFilePath))
		{
			if(Registry._pcorPhone == true)
				localpath = string.Format("file:///{0}", localFilePath);
			else
				localpath = string.Format("file://{0}", localFilePath);
		}

		WWW download = new WWW(localpath);
		yield return download;
		
		if (download.error != null)
		{
			Debug.Log("Texture Data error " + download.error);
		}
		else if (download != null && download.isDone)
		{
			Registry._BattleRes = download.assetBundle;
			_load_BattleRes_Complet = true;
		}
		else
			Debug.Log("Texture Data Load Fail");
	}

	/// <summary>
	/// Same steps as LoadCardTexture for 4.unity3d, storing the bundle in Registry._HeroRes and
	/// setting _load_HeroData_Complete.
	/// </summary>
	IEnumerator LoadHeroDataAssetBundle()
	{
		string filename = "4.unity3d";
		string localFilePath		= Application.persistentDataPath + "/PatchBundle/"+filename;
		string localpath = string.Empty;
		if(System.IO.File.Exists(localFilePath))
		{
			if(Registry._pcorPhone == true)
				localpath = string.Format("file:///{0}", localFilePath);
			else
				localpath = string.Format("file://{0}", localFilePath);
		}

		WWW download = new WWW(localpath);
		yield return download;
		
		if (download.error != null)
		{
			Debug.Log("Texture Data error " + download.error);
		}
		else if (download != null && download.isDone)
		{
			Registry._HeroRes = download.assetBundle;
			_load_HeroData_Complete = true;
		}
		else
			Debug.Log("Texture Data Load Fail");
	}
	
	/// <summary>
	/// Same steps as LoadCardTexture for 5.unity3d, storing the bundle in Registry._LoadImageRes
	/// and setting _load_ImageLoad_Complete.
	/// </summary>
	IEnumerator LoadImageRandom()
	{
		string filename = "5.unity3d";
		string localFilePath		= Application.persistentDataPath + "/PatchBundle/"+filename;
		string localpath = string.Empty;
		if(System.IO.File.Exists(localFilePath))
		{
			if(Registry._pcorPhone == true)
				localpath = string.Format("file:///{0}", localFilePath);
			else
				localpath = string.Format("file://{0}", localFilePath);
		}

		WWW download = new WWW(localpath);
		yield return download;
		
		if (download.error != null)
		{
			Debug.Log("Texture Data error " + download.error);
		}
		else if (download != null && download.isDone)
		{
			Registry._LoadImageRes = download.assetBundle;
			_load_ImageLoad_Complete = true;
		}
		else
			Debug.Log("Texture Data Load Fail");
	}
	
}
