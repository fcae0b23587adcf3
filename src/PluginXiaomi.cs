/*
 * Connects the game to login and payment methods on Unity's current Android activity and to the
 * game's pay server. Each outgoing call fetches UnityPlayer.currentActivity and invokes an
 * instance method on it by name. Results come back through private single-string on* handlers that
 * raise matching events. A purchase shares _itemID, _orderID, _paymentID and _payCash: buyItem
 * posts to buy_init, OnDidXiaomiIapOrderInfo stores the reply, startPay sends the stored order to
 * the activity's pay, and XiaomiReqIapVerify posts to buy_gem, whose reply raises
 * OnDidPayComplete.
 */
#define ENABLE_XIAOMI

using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PluginXiaomi : NmSingleton<PluginXiaomi> 
{
	private const int    _xiaomiAppId = 0;
	private const string _xiaomiAppKey = "YOUR_XIAOMI_APP_KEY";

    private const string _xiaomiMarketName = "xiaomi";
    private static string _xiaomiIapUrl { get { return Registry.WebUrl() + "/payserver/buy_init"; } }
    private static string _xiaomiIapUrl2 { get { return Registry.WebUrl() + "/payserver/buy_gem"; } }

    private int _itemID = 0;
	private int _paymentID = 0;
	/// <summary>
	/// Starts as Main Camera; InitXiaomi replaces it with this object's name on Android.
	/// </summary>
	private string _xiaomiObjName = "Main Camera";
	/// <summary>
	/// These three user fields keep their defaults until onLoginSuccess parses a login reply.
	/// XiaomiReqIapVerify sends _xiaomiUID as UID.
	/// </summary>
	private string _xiaomiUID = "1";
	private string _xiaomiSID = "1";
	private string _xiaomiNickname = "noname";

    private int _payCash = 5;
    private string _orderID = string.Empty ;

	public delegate void DidLoginSuccessDelegate(string userinfo);
    public event DidLoginSuccessDelegate OnDidLoginSuccess;
    public delegate void DidLoginFailDelegate(string msg);
    public event DidLoginFailDelegate OnDidLoginFail;
    public delegate void DidLogoutSuccessDelegate(string msg);
    public event DidLogoutSuccessDelegate OnDidLogoutSuccess;
    public delegate void DidLogoutFailDelegate(string msg);
    public event DidLogoutFailDelegate OnDidLogoutFail;
    public delegate void DidPaySuccessDelegate(string msg);
    public event DidPaySuccessDelegate OnDidPaySuccess;
    public delegate void DidPayCancelDelegate(string msg);
    public event DidPayCancelDelegate OnDidPayCancel;
    public delegate void DidPayFailDelegate(string msg);
    public event DidPayFailDelegate OnDidPayFail;
    public delegate void DidPayActionExecutedDelegate(string msg);
    public event DidPayActionExecutedDelegate OnDidPayActionExecuted;
    public delegate void DidPayNotLoginDelegate(string msg);
    public event DidPayNotLoginDelegate OnDidPayNotLogin;
    public delegate void DidPayCompleteDelegate(string msg);
    public event DidPayCompleteDelegate OnDidPayComplete;

	[Conditional("ENABLE_XIAOMI")]
	public void InitXiaomi()
	{		
        // On Android this only records the GameObject name; initSDK takes the app id, key and
        // object name as its own arguments.
        if (Application.platform == RuntimePlatform.Android)
		{
            Debug.Log("xiaomi start=================");
            _xiaomiObjName = gameObject.name;
		}
	}

	[Conditional("ENABLE_XIAOMI")]
	public void initSDK(int appId, string appKey, string unityObjectName)
	{
		AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityObj = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        // initSDK is an instance method on the activity; its arguments go in the order app id,
        // key, object name.
        unityObj.Call("initSDK", appId, appKey, unityObjectName);
	}

	[Conditional("ENABLE_XIAOMI")]
    public void startLogin()
	{
		AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityObj = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
		unityObj.Call("login");
	}

	[Conditional("ENABLE_XIAOMI")]
    public void startLogout()
	{
		AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityObj = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("start logout================");
		unityObj.Call("logout");
	}

	[Conditional("ENABLE_XIAOMI")]
    public void buyItem(int itemID)
	{
        // Clearing _orderID first sends an empty OrderID, and the field stays empty until
        // OnDidXiaomiIapOrderInfo stores the reply.
        _orderID = string.Empty ;
        _itemID = itemID;
		
        Debug.Log(" reg uid  : "  + Registry._uid.ToString()) ;
        Dictionary<string, string> data = new Dictionary<string, string> {
            {"UserID", string.Empty + Registry._uid},
            {"ItemID", string.Empty + _itemID},
            {"Market", _xiaomiMarketName},
            {"OrderID", _orderID}
        };
        Debug.Log("send XiaomiReqOrderInfo - " + Newtonsoft.Json.JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None));
        // The tag xiaomiIapOrderInfo pairs the reply with OnDidXiaomiIapOrderInfo.
        NmSingleton<NmHTTP>.Instance.Post(_xiaomiIapUrl, "xiaomiIapOrderInfo", data);
    }

	[Conditional("ENABLE_XIAOMI")]
    private void startPay()
	{
        AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityObj = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        // Sends the stored order id, a fixed product name and _payCash as an int, followed by a
        // seven-entry string array of fixed values. The order id is empty until an order reply
        // arrives.
        unityObj.Call("pay", _orderID, "NightWatch", _payCash,
                      new string[] { "1000",
							"vip0",
							"20",
                            "神秘的冰锥",
 							"meteor",
							"123456",
							"夜魂大陆"
        });
    }

	/// <summary>
	/// Being private, the on* handlers can be reached from outside only by Unity's name-based
	/// messaging.
	/// </summary>
	[Conditional("ENABLE_XIAOMI")]
	private void onLoginSuccess(string userinfo)
	{
        Debug.Log("unity login success----");
        
        // userinfo must be a flat JSON object with sessionid, uid and nickname. A missing key
        // throws KeyNotFoundException, so fields assigned before it stay changed and the event is
        // not raised.
        Dictionary<string, string> data = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(userinfo);
        _xiaomiSID = data["sessionid"];
        _xiaomiUID = data["uid"];
        _xiaomiNickname = data["nickname"];
		
		OnDidLoginSuccess(userinfo);
	}

    [Conditional("ENABLE_XIAOMI")]
    public void SetPush()
    {
        NmSingleton<NmPluginManager>.Instance.InitPushNotification();
    }

	[Conditional("ENABLE_XIAOMI")]
    private void onLoginFail(string msg)
	{
        Debug.Log("unity login fail");
		OnDidLoginFail(msg);
	}
	
	[Conditional("ENABLE_XIAOMI")]
    private void onLogoutSuccess(string msg)
	{
        Debug.Log("unity logout success++++++++++++++");
		OnDidLogoutSuccess(msg);
	}

	[Conditional("ENABLE_XIAOMI")]
    private void onLogoutFail(string msg)
	{
        Debug.Log("unity logout fail");
		OnDidLogoutFail(msg);
	}

	[Conditional("ENABLE_XIAOMI")]
    private void onPaySuccess(string msg)
	{
        Debug.Log("onPaySuccess");
        if (OnDidPaySuccess != null)
        {
            OnDidPaySuccess(msg);
        }
	}
	
	[Conditional("ENABLE_XIAOMI")]
	private void onPayCancel(string msg)
	{
        Debug.Log("onPayCancel");
        OnDidPayCancel(msg);
	}

	[Conditional("ENABLE_XIAOMI")]
	private void onPayFail(string msg)
	{
        Debug.Log("uonPayFail");
        OnDidPayFail(msg);
	}

	[Conditional("ENABLE_XIAOMI")]
    private void onPayActionExecuted(string msg)
	{
        Debug.Log("onPayActionExecuted");
        OnDidPayActionExecuted(msg);
	}

	[Conditional("ENABLE_XIAOMI")]
    private void onPayNotLogin(string msg)
	{
        Debug.Log("onPayNotLogin");
        OnDidPayNotLogin(msg);
    }

    [Conditional("ENABLE_XIAOMI")]
    private void OnDidXiaomiIapOrderInfo(string message)
    {
        Debug.Log("OnDidXiaomiIapOrderInfo" + message);
        NmProtocol.Plugin.XiaomiAckIap infoObj =
        Newtonsoft.Json.JsonConvert.DeserializeObject<NmProtocol.Plugin.XiaomiAckIap>(message);
        Debug.Log("PaymentID:" + infoObj.result.PaymentID + ", OrderID:" + infoObj.result.OrderID + ", PayCash:" + infoObj.result.PayCash);
        // Only stores the reply; payment is not started from this handler.
        _paymentID = infoObj.result.PaymentID ;
        _orderID = infoObj.result.OrderID;
        _payCash = infoObj.result.PayCash;
    }

	[Conditional("ENABLE_XIAOMI")]
    public void XiaomiReqIapVerify()
    {
        // Sends the ids from the last order reply plus _xiaomiUID, which is "1" until a login
        // succeeds. Values are stringified, so a _paymentID of 54 goes as "54".
        Dictionary<string, string> data = new Dictionary<string, string> {
            {"PaymentID", string.Empty + _paymentID},
            {"UserID", string.Empty + Registry._uid},
            {"UID", _xiaomiUID},
            {"ItemID", string.Empty + _itemID},
            {"Market", _xiaomiMarketName},
            {"OrderID", string.Empty + _orderID}
        };
        Debug.Log("send XiaomiReqIapVerify - " + Newtonsoft.Json.JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None));
        // Tagged xiaomiIapVerify; OnDidXiaomiIapVerify raises OnDidPayComplete with the raw reply.
        NmSingleton<NmHTTP>.Instance.Post(_xiaomiIapUrl2, "xiaomiIapVerify", data);
    }

	[Conditional("ENABLE_XIAOMI")]
    private void OnDidXiaomiIapVerify(string message)
    {
        Debug.Log("OnDidXiaomiIapVerify" + message);
        if (OnDidPayComplete != null)
        {
            OnDidPayComplete(message);
        }
    }
	
	/// <summary>
	/// Calls to this method are removed unless ENABLE_XIAOMI_TEST is defined where the call is
	/// made, and this file defines only ENABLE_XIAOMI. Its five 180x50 buttons are stacked 60
	/// pixels apart, from y 0 to 240.
	/// </summary>
	[Conditional("ENABLE_XIAOMI_TEST")]
    private void xiomiTestGUI()
    {
        // Login
        if (GUI.Button(new Rect(30, 0, 180, 50), "Login"))
        {
        }

        // Logout
        if (GUI.Button(new Rect(30, 60, 180, 50), "Logout"))
        {
        }

        // Payment
        if (GUI.Button(new Rect(30, 120, 180, 50), "Pay"))
        {
        }

        // ReqOrderInfo
        if (GUI.Button(new Rect(30, 180, 180, 50), "ReqOrderInfo"))
        {
            // Sets a fixed user id and sends no request.
            Registry._uid = 1001;
        }

        // ReqIapVerify
        if (GUI.Button(new Rect(30, 240, 180, 50), "ReqIapVerify"))
        {
            // Posts a fixed verify request to buy_gem and ignores the stored order fields.
            Dictionary<string, string> data = new Dictionary<string, string> {
                {"PaymentID", string.Empty + 54},
                {"UserID", string.Empty + 1001},
                {"UID", string.Empty + 23171372},
                {"ItemID", string.Empty + 1},
                {"Market", _xiaomiMarketName},
                {"OrderID", "NWXIA3C8247392944440DB67CE189D32852E5"}
            };
            Debug.Log("send XiaomiReqIapVerify - " + Newtonsoft.Json.JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.None));
            NmSingleton<NmHTTP>.Instance.Post(_xiaomiIapUrl2, "xiaomiIapVerify", data);

        }
    }

	/// <summary>
	/// Unity calls this on every GUI event; it is empty, so nothing is drawn.
	/// </summary>
	private void OnGUI()
	{
	}
}
