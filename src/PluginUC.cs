/*
 * Connects the game to the UC Android game SDK and to the game's pay server. Requests go through
 * callSdkApi, which calls static methods of the SDK's Java class by name. Results arrive later as
 * JSON, which UCCallbackMessage routes by callbackType to the Do* methods, and each of those
 * raises its matching event. A purchase is a chain over shared fields: buyItem posts to buy_init,
 * the NmHTTP reply reaches OnDidXiaomiIapOrderInfo, and that handler calls startPay to open SDK
 * payment. This #define affects only Conditional calls made inside this file.
 */
#define ENABLE_UC

using UnityEngine;
using System.Diagnostics;
using LitJson;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class PluginUC : NmSingleton<PluginUC> 
{
	private const string SDK_JAVA_CLASS = "cn.uc.gamesdk.unity3d.UCGameSdk";
    private const string _ucMarketName = "uc";
    /// <summary>
    /// buyItem sets _itemID and clears _orderID. The order reply overwrites _orderID, _paymentID
    /// and _payCash, and startPay reads all four.
    /// </summary>
    private int _itemID = 0;
    private int _paymentID = 0;
    /// <summary>
    /// Stays 5 until an order reply replaces it. startPay passes it to pay's float amount, so 6
    /// becomes 6.0.
    /// </summary>
    private int _payCash = 5;
    /// <summary>
    /// All three URLs are rebuilt from Registry.WebUrl() on every read, so a changed base URL
    /// applies to the next request.
    /// </summary>
    private static string _ucIapUrl { get { return Registry.WebUrl() + "/payserver/buy_init"; } }
    /// <summary>
    /// Nothing posts to this URL here; startPay hands it to the SDK as pay's notify URL.
    /// </summary>
    private static string _ucIapUrl2 { get { return Registry.WebUrl() + "/payserver/ucpay"; } }
    private static string _ucIapUrl3 { get { return Registry.WebUrl() + "/payserver/uc_userid"; } }
    private string _orderID = string.Empty ;
    private string _buyname = string.Empty ;

    public delegate void DidOnInitResultDelegate(int code, string userinfo);
    public event DidOnInitResultDelegate OnInitResult;
    public delegate void DidOnLoginResultDelegate(int code, string msg);
    public event DidOnLoginResultDelegate OnLoginResult;
    public delegate void DidOnLogoutDelegate(int code, string msg);
    public event DidOnLogoutDelegate OnLogout;
    public delegate void DidOnFloatMenuDelegate(int code, string msg);
    public event DidOnFloatMenuDelegate OnFloatMenu; 
    public delegate void DidOnUserCenterDelegate(int code, string msg);
    public event DidOnUserCenterDelegate OnUserCenter;
    public delegate void DidOnEnterUIDelegate(int code, string msg);
    public event DidOnEnterUIDelegate OnEnterUI;
    public delegate void DidOnPayCallbackDelegate(int code, JsonData jsonOrder);
    public event DidOnPayCallbackDelegate OnPayCallBack;
    public delegate void DidOnUPointChargeDelegate(int code, string msg);
    public event DidOnUPointChargeDelegate OnPointCharge;
    public delegate void DidOnIsUCVipResultDelegate(int code, bool isUCVip);
    public event DidOnIsUCVipResultDelegate OnIsUCVipResult;
    public delegate void DidOnGetUCVipInfoResultDelegate(int code, JsonData jsonUCVipInfo);
    public event DidOnGetUCVipInfoResultDelegate OnGetUCVipInfoResult;
    public delegate void DisWebLoginVerify(string msg);
    public event DisWebLoginVerify OnWebLoginVedrify;

	[Conditional("ENABLE_UC")]
	public void InitUC()
	{
		// Runs only on Android and does nothing elsewhere. The three setters run before initSDK,
		// and all of them read UCConfig. The init outcome comes back later through DoInitResult.
		if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("uc start=================");
			setLogLevel(UCConfig.logLevel);
			setOrientation(UCConfig.orientation);
			setLoginUISwitch(UCConfig.loginUISwitch);
			initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid,UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
			
		}
	}

    [Conditional("ENABLE_UC")]
    public void startLogin()
    {
        print(" init after login start==============");
		// Passes false and an empty title to login; the result returns through DoLoginResult.
		login(false, string.Empty);
    }

    /// <summary>
    /// Calls the Java class's static getSid synchronously and returns its string. Because it
    /// returns a value it cannot be Conditional, so calls to it stay in every build.
    /// </summary>
    public string getSid()
    {
        string sid = string.Empty;
        log("Unity3D getSid calling...");
        using (AndroidJavaClass clazz = new AndroidJavaClass(SDK_JAVA_CLASS)) {
            sid = clazz.CallStatic<string>("getSid");
        }
        return sid;
    }

    public void webSendSid(string sid)
    {
        Dictionary<string, string> data = new Dictionary<string, string> {
            {"sid", sid}
        };
        Debug.Log("send ucLoginIapVerify");
        // The reply reaches OnDiducLoginIapVerify only if ucEnable subscribed it.
        NmSingleton<NmHTTP>.Instance.Post(_ucIapUrl3, "ucLoginIapVerify", data);
    }

	[Conditional("ENABLE_UC")]
	public void startLogout()
	{
		logout();
	}

	[Conditional("ENABLE_UC")]
    public void buyItem(int itemID)
    {
        // Clearing _orderID first sends an empty OrderID, and GetOrderID returns empty until the
        // server replies.
        _orderID = string.Empty;
        _itemID = itemID;
        Dictionary<string, string> data = new Dictionary<string, string> {
            {"UserID", string.Empty + Registry._uid},
            {"ItemID", string.Empty + _itemID},
            {"Market", _ucMarketName},
            {"OrderID", _orderID}
        };
        Debug.Log("send XiaomiReqOrderInfo - " + Newtonsoft.Json.JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None));
        // Tagged xiaomiIapOrderInfo; the reply lands in OnDidXiaomiIapOrderInfo, which then starts
        // payment.
        NmSingleton<NmHTTP>.Instance.Post(_ucIapUrl, "xiaomiIapOrderInfo", data);
    }

    [Conditional("ENABLE_UC")]
    private void startPay()
    {
        // Packs the order as pipe-separated key:value pairs. For uid 1001, item 3, order A1 and
        // payment 54 it reads UserID:1001|ItemID:3|Market:uc|OrderID:A1|PaymentID:54.
        string customInfo = "UserID:" + Registry._uid + "|ItemID:" + _itemID + "|Market:" + _ucMarketName + "|OrderID:" + _orderID + "|PaymentID:" + _paymentID;
        Debug.Log("send start pay - " + customInfo);


        // Role id, role name and grade are fixed strings, and the pay-server URL goes as the
        // notify URL. The outcome returns through DoPayCallback.
        pay(true, _payCash, UCConfig.serverid, "001", "NightWatch", "100", customInfo, _ucIapUrl2);
    }

	[Conditional("ENABLE_UC")]
	public void setLogLevel(int logLevel) 
	{
		callSdkApi("setLogLevel", logLevel);
	}
	
	[Conditional("ENABLE_UC")]
	public void setOrientation(int orientation)
	{
		callSdkApi("setOrientation", orientation);
	}
	
	[Conditional("ENABLE_UC")]
	public void setLoginUISwitch(int loginUISwitch)
	{
		callSdkApi("setLoginUISwitch", loginUISwitch);
	}

	[Conditional("ENABLE_UC")]
	public void initSDK(bool debugMode, int loglevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
	{
        print("call initSDK....");
		callSdkApi("initSDK", debugMode, loglevel, cpId, gameId, serverId, serverName, enablePayHistory, enableLogout);
	}
	
	[Conditional("ENABLE_UC")]
	public void login(bool enableGameAccount, string gameAccountTitle)
	{
		callSdkApi("login", enableGameAccount, gameAccountTitle);
	}
	
	[Conditional("ENABLE_UC")]
	public void setGameUserLoginResult(int loginResultCode, string sid)
	{
		callSdkApi("setGameUserLoginResult", loginResultCode, sid);
	}
	
	[Conditional("ENABLE_UC")]
	public void logout()
	{
		callSdkApi("logout");
	}
	
	[Conditional("ENABLE_UC")]
	public void createFloatButton()
	{
		callSdkApi("createFloatButton");
	}
	
	[Conditional("ENABLE_UC")]
	public void showFloatButton(float x, float y, bool visible)
	{
		callSdkApi("showFloatButton", x, y, visible);
	}
	
	[Conditional("ENABLE_UC")]
	public void destroyFloatButton()
	{
		callSdkApi("destroyFloatButton");
	}
	
	[Conditional("ENABLE_UC")]
	public void notifyZone(string zoneName, string roleId, string roleName)
	{
		callSdkApi("notifyZone", zoneName, roleId, roleName);
	}
	
	[Conditional("ENABLE_UC")]
	public void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
	{
		callSdkApi("pay", allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo, notifyUrl);
	}
	
	[Conditional("ENABLE_UC")]
	public void uPointCharge()
	{
		callSdkApi("uPointCharge");
	}
	
	[Conditional("ENABLE_UC")]
	public void enterUserCenter()
	{
		callSdkApi("enterUserCenter");
	}
	
	[Conditional("ENABLE_UC")]
	public void enterUI(string business)
	{
		callSdkApi("enterUI", business);
	}
	
	[Conditional("ENABLE_UC")]
	public void submitExtendData(string dataType, string dataStr)
	{
		callSdkApi("submitExtendData", dataType, dataStr);
	}
	
	[Conditional("ENABLE_UC")]
	public void isUCVip()
	{
		callSdkApi("isUCVip");
	}
	
	[Conditional("ENABLE_UC")]
	public void getUCVipInfo()
	{
		callSdkApi("getUCVipInfo");
	}
	
	[Conditional("ENABLE_UC")]
	public void exitSDK()
	{
		callSdkApi("exitSDK");
	}
	
	/// <summary>
	/// Every SDK setter and action goes through here. A new AndroidJavaClass is made per call and
	/// disposed by the using block. CallStatic finds the static method by name, so args must match
	/// its Java parameter types (int, float, bool, string) in order.
	/// </summary>
	[Conditional("ENABLE_UC")]
	private void callSdkApi(string apiName, params object[] args)
	{
		log("Unity3D " + apiName + " calling...");
		using (AndroidJavaClass clazz = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			clazz.CallStatic(apiName, args);
		}
	}

	[Conditional("ENABLE_UC")]
	private void log(string msg)
	{
		print(msg);
	}
	
	[Conditional("ENABLE_UC")]
	public void DoInitResult(int code, string data) 
	{
		log(string.Format("UCCallbackMessage - OnInitResult: code={0}, msg={1}", code, data));

		// The code is passed on unexamined, so subscribers decide what it means.
		log("init succeeded");
        if (OnInitResult != null)
        {
            OnInitResult(code, data);
        }
	}
	
	[Conditional("ENABLE_UC")]
	public void DoLoginResult(int code, string data)
    {
		log(string.Format("UCCallbackMessage - OnLoginResult: code={0}, msg={1}", code, data));

		// Whatever the code, the float button is shown at (100, 20) and a fixed zone, role id and
		// role name are sent before OnLoginResult runs.
		showFloatButton(100, 20, true);
		notifyZone("66区-风起云涌", "R29924", "Role-大漠孤烟");
        if (OnLoginResult != null)
        {
            OnLoginResult(code, data);
        }
    }

    [Conditional("ENABLE_UC")]
    public void SetPush()
    {
        NmSingleton<NmPluginManager>.Instance.InitPushNotification();
    }

	[Conditional("ENABLE_UC")]
	public void DoLogoutResult(int code, string data)
    {
		log(" log out result    code : " + code + " , data : " + data);

		// Destroys the float button that login made visible, before OnLogout subscribers run.
		destroyFloatButton();
        if (OnLogout != null)
        {
            OnLogout(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoFloatMenu(int code, string data)
    {
		log(" FloatMenu result    code : " + code + " , data : " + data);
        if (OnFloatMenu != null)
        {
            OnFloatMenu(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoUserCenter(int code, string data)
    {
		log(" UserCenter result    code : " + code + " , data : " + data);
        if (OnUserCenter != null)
        {
            OnUserCenter(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoEnterUI(int code, string data)
    {
		log(" EnterUI result    code : " + code + " , data : " + data);
        if (OnEnterUI != null)
        {
            OnEnterUI(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoPayCallback(int code, JsonData data)
    {
		log(" PayCallback result    code : " + code + " , data : " + data);
        if (OnPayCallBack != null)
        {
            OnPayCallBack(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoUPointCharge(int code, string data)
    {
		log(" UPointCharge result    code : " + code + " , data : " + data);
        if (OnPointCharge != null)
        {
            OnPointCharge(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoIsUCVipResult(int code, bool data)
    {
		log(" VipResult result    code : " + code + " , data : " + data);
        if (OnIsUCVipResult != null)
        {
            OnIsUCVipResult(code, data);
        }
    }
	
	[Conditional("ENABLE_UC")]
    public void DoGetUCVipInfoResult(int code, JsonData data)
    {
		log(" VipInfoResult result    code : " + code + " , data : " + data);
        if (OnGetUCVipInfoResult != null)
        {
            OnGetUCVipInfoResult(code, data);
        }
    }
	
	/// <summary>
	/// Unity calls OnEnable and OnDisable by reflection, so they run even though Conditional only
	/// strips compiled call sites. Adding handlers on enable and removing them on disable keeps
	/// repeated enables from stacking handlers.
	/// </summary>
	[Conditional("ENABLE_UC")]
	private void OnEnable() {
		ucEnable();
	}

	[Conditional("ENABLE_UC")]
	private void OnDisable() {
		ucDisable();
	}

	[Conditional("ENABLE_UC")]
	private void ucEnable() {
		// If NmHTTP has no instance at enable time, no handler is attached, and order and sid
		// replies go unhandled until the next enable.
		if (null != NmSingleton<NmHTTP>.Instance) 
		{
			NmSingleton<NmHTTP>.Instance.OnDidXiaomiIapOrderInfo += OnDidXiaomiIapOrderInfo;
            NmSingleton<NmHTTP>.Instance.OnDiducLoginIapVerify += OnDiducLoginIapVerify;
		}
	}
	
	[Conditional("ENABLE_UC")]
	private void ucDisable() {
		if (null != NmSingleton<NmHTTP>.Instance) 
		{
			NmSingleton<NmHTTP>.Instance.OnDidXiaomiIapOrderInfo -= OnDidXiaomiIapOrderInfo;
            NmSingleton<NmHTTP>.Instance.OnDiducLoginIapVerify -= OnDiducLoginIapVerify;
		}
	}

    private void OnDidXiaomiIapOrderInfo(string message)
    {
        Debug.Log("OnDidXiaomiIapOrderInfo" + message);
        // The reply must hold a result object; otherwise reading its fields throws and startPay is
        // never reached.
        NmProtocol.Plugin.XiaomiAckIap infoObj =
            Newtonsoft.Json.JsonConvert.DeserializeObject<NmProtocol.Plugin.XiaomiAckIap>(message);
        Debug.Log("PaymentID:" + infoObj.result.PaymentID + ", OrderID:" + infoObj.result.OrderID + ", PayCash:" + infoObj.result.PayCash);
        _paymentID = infoObj.result.PaymentID;
        _orderID = infoObj.result.OrderID;
        _payCash = infoObj.result.PayCash;

		// Payment starts only after the three fields are stored, because startPay reads them.
		startPay();
    }

    private void OnDiducLoginIapVerify(string message)
    {
        print("web login id : " + message);
        // The parsed ucid is only logged; subscribers receive the raw message string.
        NmProtocol.Plugin.ucLoginIap infoObj = Newtonsoft.Json.JsonConvert.DeserializeObject<NmProtocol.Plugin.ucLoginIap>(message);
        print("  web login lolo :  " + infoObj.result.ucid);
        if (OnWebLoginVedrify != null)
        {
            OnWebLoginVedrify(message);


        }
	}
	
	/// <summary>
	/// Both getters return values from the latest order reply: 0 and empty before any reply, and an
	/// empty OrderID again from each buyItem until its reply.
	/// </summary>
	public int GetPaymentID()
	{
		return _paymentID;
	}
	
	public string GetOrderID()
	{
		return _orderID;
	}
}
