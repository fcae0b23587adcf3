/*
 * Drives the login stage, from the version display and optional asset-bundle update through SDK
 * sign-in to loading "OutGameScene". Plugin events, subscribed in OnEnable, carry the SDK login;
 * OnWebLoginVedrify stores the returned ucid in _logudid and shows the start button. Update then
 * polls a chain of completion flags on FirstGame._recvq. Each poll clears its flag and sends the
 * next request: version check, login, lobby connect, lobby login, user card, deck, avatar, mail
 * and rank, then the scene change. Because the polls run in a fixed order every frame, each step
 * starts only after the previous response has arrived.
 */
#define ENABLE_UC
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using NmProtocol;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using NmProtocol.Plugin;

public class StageLogin : MonoBehaviour
{
    /// <summary>
    /// Read by ConnectNext every frame to start the version check. Nothing in this class sets it.
    /// </summary>
    public bool _server_Connect;
    /// <summary>
    /// Latches after the first version check is sent, so later frames with _server_Connect still
    /// true do not send it again. It is never reset.
    /// </summary>
    bool _connect_doit;

    /// <summary>
    /// Set from the return value of ConnectLobbyServer in IsLoginSuccess, then polled by
    /// ConnectLobbyNext.
    /// </summary>
    public bool _server_Lobby_Connect;
    /// <summary>
    /// Latch that lets TimeTermLogin start only once per instance.
    /// </summary>
    bool _lobby_Connect_doit;
    /// <summary>
    /// While true, Update refreshes the progress label and clears the flag once the current
    /// download count reaches the total. Nothing in this class sets it.
    /// </summary>
    public bool _download_start;

	/// <summary>
	/// SDK user id used as the login token. It is empty or "NULL" when no id is held; it is cleared
	/// on SDK init success, login failure and logout, and filled by OnWebLoginVedrify.
	/// </summary>
	protected string _logudid;


	/// <summary>
	/// Filled only when the version check fails; PopupSubmit opens it.
	/// </summary>
	private string versionDownUrl	= string.Empty;
	void Start()
	{
		FirstGame._ui.VisibleUI( "UILogin", false);

		FirstGame._ui.GetLogin().GetComponent< UILogin >().SetLoginVersion(string.Format( "{0}.{1}.{2}", Registry._Ver_M, Registry._Ver_N, Registry._Ver_L));

		_logudid = string.Empty;

		// In asset-bundle mode the version and update check runs first. Otherwise SDK init starts
		// at once, and its result arrives through OnInitResult.
		if( Registry._assetBundleMode)
		{
			FirstGame._ui.GetLogin().GetComponent< UILogin >().ViewUpdateLabel( true);
			AssetBundleDownload();
		}
		else
		{
			FirstGame._ui.VisibleUI( "UILoading", false);
			NmSingleton<PluginUC>.Instance.InitUC();
		}
    }


	/// <summary>
	/// Unity runs OnEnable before Start, so these handlers are attached before Start can call
	/// InitUC. Unsubscribing in OnDisable keeps handlers from being added twice when the object is
	/// enabled again.
	/// </summary>
	void OnEnable()
	{
		if( NmSingleton< PluginUC >.Instance != null)
		{
			NmSingleton< PluginUC >.Instance.OnInitResult		+= OnInitResult;
			NmSingleton< PluginUC >.Instance.OnLoginResult		+= OnLoginResult;
			NmSingleton< PluginUC >.Instance.OnLogout			+= OnLogout;
			NmSingleton< PluginUC >.Instance.OnWebLoginVedrify	+= OnWebLoginVedrify;
		}
	}


	void OnDisable()
	{
		if( NmSingleton< PluginUC >.Instance != null)
		{
			NmSingleton< PluginUC >.Instance.OnInitResult		-= OnInitResult;
			NmSingleton< PluginUC >.Instance.OnLoginResult		-= OnLoginResult;
			NmSingleton< PluginUC >.Instance.OnLogout			-= OnLogout;
			NmSingleton< PluginUC >.Instance.OnWebLoginVedrify	-= OnWebLoginVedrify;
		}
	}
 
    void Update()
    {
        if (_download_start)
        {
            FirstGame._ui.GetLogin().GetComponent<UILogin>().SetUpdateLabel(FirstGame._update.GetDownLoadProgress());

            // Completion is exact equality of the counters, e.g. 5 of 5 finished; only then is the
            // download handle released and polling stopped.
            if (FirstGame._update.GetAllDownCount() == FirstGame._update.GetCurDownCount())
            {
                FirstGame._update.WWWDoNull();
                _download_start = false;
            }
        }
        ServerRecv();
    }

    public void SetDownStatus(float prog)
    {
        FirstGame._ui.GetLogin().GetComponent<UILogin>().SetUpdateLabel(prog);
    }

    public void AssetBundleDownload()
    {
        StartCoroutine(FirstGame._update.CheckAppStoreVersion());
    }

    public void LoginStartDoitDoit()
    {
        FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewUpdateLabel(false);
        FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewGameStart(true);
    }

    public void LoginButtonStart()
    {
		// With no SDK id, the button restarts SDK sign-in. With an id, it loads table resources,
		// and FirstGame._load_All_Complete later triggers the server connection in ServerRecv.
		if( _logudid == string.Empty || _logudid == "NULL")
		{
			FirstGame._ui.VisibleUI( "UILoading", false);
			NmSingleton<PluginUC>.Instance.startLogin();
			FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewGameStart(false);
		}
		else
		{
			FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewGameStart(false);
			FirstGame._ui.VisibleUI( "UILoading", false);
			FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewStatusLoginLabel(true, "正在加载数据");
			FirstGame._resourcemanager.LoadTableResource();
		}
    }

    public void ServerRecv()
    {
        // A one-shot flag, cleared here so ServerConnect starts only once per completion.
        if (FirstGame._load_All_Complete)
        {
            FirstGame._load_All_Complete = false;
            FirstGame._ui.GetLogin().GetComponent<UILogin>().ViewStatusLoginLabel(true, "正在连接服务器");
            StartCoroutine(ServerConnect());
        }

        ConnectNext();
        IsVersionCheck();

        IsLoginSuccess();
        ConnectLobbyNext();
        IsLobbyLogin();
        IsUserCardRecv();
        IsUserDeckRecv();
        IsAvatarRecv();
        IsMailRecv();
        IsRankRecv();
    }

	/// <summary>
	/// Waits two seconds before and after Connect; the second wait only precedes a log of
	/// _server_Connect.
	/// </summary>
	IEnumerator ServerConnect()
	{
		yield return new WaitForSeconds( 2.0f);
		FirstGame._net.Connect();
		yield return new WaitForSeconds( 2.0f);
		print( "connect " + _server_Connect.ToString());
	}

    public void ConnectNext()
    {
        if (_server_Connect)
        {
            if (!_connect_doit)
            {
                _connect_doit = true;

				FirstGame._net.SendVersionCheck(Registry._Ver_M, Registry._Ver_N, Registry._Ver_L, Registry._MARKET_ID);

				print(" ver send ");
            }
        }
    }

	public void IsVersionCheck()
	{
		if( FirstGame._recvq.GetVersionComplete())
		{
			FirstGame._recvq.SetVersionComplete( false);
			print( " version value : " + FirstGame._recvq.VersionResult());

			// Result 0 means the version is accepted. Any other value stores the download URL and
			// shows the version popup, whose submit opens that URL.
			if( FirstGame._recvq.VersionResult() == 0)
			{
				print( "version check ok next login send");
				LoginNext();
			}
			else
			{
				versionDownUrl = FirstGame._recvq.GetVersionURL();
				print( versionDownUrl);
				print( "==========  Version Failed  =============");

				FirstGame._ui.VisibleUI( "UIPopup", false);
				FirstGame._ui.GetPopup().GetComponent< UIPopup >().InitPopup( gameObject, PopupKind.PK_ER_VERSION, POPUP_KEY.ER_VERSION);
			}
		}
	}

	public void UpdatePopup()
	{
		FirstGame._ui.VisibleUI( "UIPopup", false);
		FirstGame._ui.GetPopup().GetComponent<UIPopup>().ExFirstPopup( gameObject, PopupKind.PK_ER_VERSION, "Version Error Update Please", 1, string.Empty);
	}

	public void LoginNext()
    {
        // The SDK ucid held in _logudid is sent as the login token.
        string lo_token = _logudid;
        print(lo_token);
        FirstGame._net.SendLogin( lo_token, Registry._MARKET_ID);
    }

    public void IsLoginSuccess()
    {
        if (FirstGame._recvq.GetLoginComplete())
        {
            FirstGame._recvq.SetLoginComplete(false);
            // The lobby connection is attempted once per login completion, and its result becomes
            // the flag that ConnectLobbyNext polls.
            _server_Lobby_Connect = FirstGame._net.ConnectLobbyServer();
            print("lobby connect " + _server_Lobby_Connect.ToString());
        }
    }

    public void ConnectLobbyNext()
    {
        if (_server_Lobby_Connect)
        {
            if (!_lobby_Connect_doit)
            {
                _lobby_Connect_doit = true;
                StartCoroutine(TimeTermLogin());
            }
        }
    }

	/// <summary>
	/// Waits one second after the lobby connection before sending the lobby login.
	/// </summary>
	IEnumerator TimeTermLogin()
	{
		yield return new WaitForSeconds( 1.0f);
		FirstGame._net.SendLobbyLogin( Registry._uid, Registry._MARKET_ID);
	}

	public void IsLobbyLogin()
	{
		if( FirstGame._recvq.GetLobbyLoginComplete())
		{
			FirstGame._recvq.SetLobbyLoginComplete( false);
			
			// 0 means success. On any other value the loading UI is hidden and the status label
			// shows a failure message, and the chain stops here.
			if( FirstGame._recvq.GetLobbyLoginResult() == 0)
			{
				print( "lobby login ok next user card send ");
				StartCoroutine( DelayRequestUserCard());
			}
			else
			{
				print( "lobby login failed : " + FirstGame._recvq.GetLobbyLoginResult());
				FirstGame._ui.DisableUI( "UILoading", false, true);
				FirstGame._ui.GetLogin().GetComponent< UILogin >().ViewStatusLoginLabel( true, "大厅登录失败");
			}
		}
	}

	IEnumerator DelayRequestUserCard()
	{
		yield return new WaitForSeconds( 1.0f);
		FirstGame._net.SendUserCard();
	}

    public void IsUserCardRecv()
    {
        if (FirstGame._recvq.GetUserCardComplete())
        {
            FirstGame._recvq.SetUserCardComplete(false);
            StartCoroutine(SendRequstServerUserDeck());
        }
    }

	IEnumerator SendRequstServerUserDeck()
	{
		yield return new WaitForSeconds( 1.0f);
		FirstGame._net.SendUserDeck();
	}

    public void IsUserDeckRecv()
    {
        if (FirstGame._recvq.GetUserDeckComplete())
        {
            FirstGame._recvq.SetUserDeckComplete(false);
            Registry._playerInfo._use_deck = FirstGame._recvq.GetUserUseDeck();
            Registry._playerInfo._have_DeckCount = FirstGame._recvq.GetUserHaveDeckCount();
            // Maps the owned deck count to unlocked slots: 1 opens slot 1, 2 opens slots 1 and 2,
            // and any other value, including 0 or 4, opens all three.
            if (Registry._playerInfo._have_DeckCount == 1)
            {
                Registry._playerInfo._deck_1_open = true;
                Registry._playerInfo._deck_2_open = false;
                Registry._playerInfo._deck_3_open = false;
            }
            else if (Registry._playerInfo._have_DeckCount == 2)
            {
                Registry._playerInfo._deck_1_open = true;
                Registry._playerInfo._deck_2_open = true;
                Registry._playerInfo._deck_3_open = false;
            }
            else
            {
                Registry._playerInfo._deck_1_open = true;
                Registry._playerInfo._deck_2_open = true;
                Registry._playerInfo._deck_3_open = true;
            }
            // Requesting the avatar here keeps the chain going, whatever deck count came back.
            FirstGame._net.SendAvatarRequest();
        }
    }


    public void IsAvatarRecv()
    {
        if (FirstGame._recvq.GetAvatarComplete())
        {
            FirstGame._recvq.SetAvatarComplete(false);
            FirstGame._net.SendSetMailBoxRequest();
        }
    }

    public void IsMailRecv()
    {
        if (FirstGame._recvq.GetMailComplete())
        {
            FirstGame._recvq.SetMailComplete(false);
            FirstGame._net.SendTopRank();
        }
    }

    public void IsRankRecv()
    {
        if (FirstGame._recvq.GetRankComplete())
        {
            FirstGame._recvq.SetRankComplete(false);
            StartCoroutine(NextLobbyConnect());
        }
    }

    /// <summary>
    /// Runs once the rank reply arrives, the last step of the chain. It waits one second, sets up
    /// push, marks the out-game scene and loads it asynchronously.
    /// </summary>
    IEnumerator NextLobbyConnect()
    {
        yield return new WaitForSeconds(1.0f);

        NmSingleton< PluginUC >.Instance.SetPush();

        Registry._scene = GameScene._Scene_OutGame;
        Application.LoadLevelAsync( "OutGameScene");

    }

    public void PopupSubmit(PopupKind kind)
    {
        FirstGame._ui.DisableUI("UIPopup", false, true);

		// For the version popup, submit opens the stored download URL and then ends the running
		// process.
		if( kind == PopupKind.PK_ER_VERSION)
		{
			Application.OpenURL( versionDownUrl);
			Process.GetCurrentProcess().Kill();
		}
    }

    public void PopupCancel()
    {
        FirstGame._ui.DisableUI("UIPopup", false, true);
    }
    public void SetMessage(int index)
    {

    }

	/// <summary>
	/// On success it shows the floating button, clears any old id and starts SDK login. On failure
	/// it calls InitUC again, which repeats with no limit for as long as init keeps failing.
	/// </summary>
	public void OnInitResult( int code, string data)
	{
		if( code == 0)
		{
			NmSingleton< PluginUC >.Instance.createFloatButton();

			_logudid = string.Empty;

			NmSingleton< PluginUC >.Instance.startLogin();
		}
		else
		{
			print( string.Format( "Stage Login Failed initing UC game sdk, code={0}, msg={1}", code, data));
			NmSingleton< PluginUC >.Instance.InitUC();
		}
	}
	
	public void OnLoginResult( int code, string data)
	{
		if( code == 0)
		{
			string sid = NmSingleton< PluginUC >.Instance.getSid();
			
			print( "login succeeded: sid=" + sid);
			
			NmSingleton< PluginUC >.Instance.webSendSid( sid);
		}
		else if( code == -600)
		{
			print( "login UI exit, back to game UI");
		}
		else
		{
			// Any other failure hides the loading UI and drops the id, so the start button goes
			// back to SDK login.
			FirstGame._ui.DisableUI( "UILoading", false, true);

			_logudid = string.Empty;

			print( string.Format( "Failed login, code={0}, msg={1}", code, data));
		}
	}

    /// <summary>
    /// A logout clears the id and starts SDK login again at once, with the loading UI shown.
    /// </summary>
    public void OnLogout( int code, string data)
    {
        FirstGame._ui.VisibleUI( "UILoading", false);

		_logudid = string.Empty;
        NmSingleton< PluginUC >.Instance.startLogin();
    }

	public void OnWebLoginVedrify( string message)
	{
		FirstGame._ui.DisableUI( "UILoading", false, true);
		
		print( " stage login udid  : " + message);
		// The message is JSON whose result.ucid becomes the login token. The update label is then
		// hidden and the start button shown.
		ucLoginIap lo_info = Newtonsoft.Json.JsonConvert.DeserializeObject<ucLoginIap>(message);
		print( "  web login lolo :  " + lo_info.result.ucid);
		_logudid = lo_info.result.ucid.ToString();

		FirstGame._ui.GetLogin().GetComponent< UILogin >().ViewUpdateLabel( false);
		FirstGame._ui.GetLogin().GetComponent< UILogin >().ViewGameStart( true);
	}
}
