/*
 * Bridges to an Android SDK through the current Unity activity and re-raises the SDK's result
 * callbacks as the C# events declared here, passing each message through unchanged. A purchase
 * keeps its state in fields across calls. buyItem posts the user, item and market to the buy_init
 * URL. The order-info handler stores the payment ID, order ID and cash from the reply, and
 * SetBuyName sets the product name. startPay then hands all of these to SDK_doPayment. Calls to
 * methods marked with the Conditional attribute are removed at compile time unless its symbol is
 * defined.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginOPPO : NmSingleton<PluginOPPO>
{
    /// <summary>
    /// Unity's Android player class; its static currentActivity field gives the running activity
    /// that the SDK calls below target.
    /// </summary>
    const string SDK_JAVA_CLASS = "com.unity3d.player.UnityPlayer";
    const string oppoAppId = "YOUR_OPPO_APP_ID";
    const string oppoAppKey = "YOUR_OPPO_APP_KEY";
    const string oppoAppSecret = "YOUR_OPPO_APP_SECRET";
    const string _oppoMarketName = "oppo";
    /// <summary>
    /// Both URLs are rebuilt from Registry.WebUrl() on every access rather than stored.
    /// </summary>
    static string _oppoIapUrl { get { return Registry.WebUrl() + "/payserver/buy_init"; } }
    static string _oppoIapUrl2 { get { return Registry.WebUrl() + "/payserver/oppopay"; } }

    #region callbacks
    /// <summary>
    /// Each event is raised only by the matching private callback below, with the message as
    /// received; a null check skips it when nobody has subscribed.
    /// </summary>
    public delegate void DidOnNearMeLoginOKDelegate(string msg);
    public event DidOnNearMeLoginOKDelegate OnDidLoginOK;
    public delegate void DidOnNearMeLoginFailDelegate(string msg);
    public event DidOnNearMeLoginFailDelegate OnDidLoginFail;

    public delegate void DidOnNearMeReLoginOKDelegate(string msg);
    public event DidOnNearMeReLoginOKDelegate OnDidReLoginOK;
    public delegate void DidOnNearMeReLoginFailDelegate(string msg);
    public event DidOnNearMeReLoginFailDelegate OnDidReLoginFail;

    public delegate void DidOnNearMeGetUserInfoOKDelegate(string msg);
    public event DidOnNearMeGetUserInfoOKDelegate OnDidGameUserInfoOK;
    public delegate void DidOnNearMeGetUserInfoFailDelegate(string msg);
    public event DidOnNearMeGetUserInfoFailDelegate OnDidGameUserInfoFail;

    public delegate void DidOnNearMePayOKDelegate(string msg);
    public event DidOnNearMePayOKDelegate OnDidPayOK;
    public delegate void DidOnNearMePayFailDelegate(string msg);
    public event DidOnNearMePayFailDelegate OnDidPayFail;
    #endregion 


    #region common
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void InitOPPO()
    {
        string thisObjectName = gameObject.name;
    }

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void initSDK(string appKey, string appSercet, string unityObjectName)
    {
        // A new AndroidJavaClass is made on each call, and SDK_init receives the key, secret and
        // Unity object name exactly as given.
        AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS);
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("SDK_init", appKey, appSercet, unityObjectName);
    }

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void startLogin()
    {
    }
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void getUserInfo()
    {
    }
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void reLogin()
    {
    }




    /// <summary>
    /// Purchase state shared by the calls below: _itemID comes from buyItem, while the order-info
    /// handler overwrites _paymentID, _orderID and _payCash; until then _payCash is 5 and
    /// _paymentID is 0.
    /// </summary>
    private int _itemID;
    private int _paymentID;
    private int _payCash = 5;
    private string _orderID = string.Empty;

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void buyItem(int itemID)
    {
        // Clearing the order ID first means a startPay made before the order-info handler runs
        // sends an empty OrderID.
        _orderID = string.Empty;
        _itemID = itemID;
        // Numbers become strings by concatenation with string.Empty, because the dictionary holds
        // only strings; OrderID is always empty at this point.
        var jsonInfo = new Dictionary<string, string>() {
            { "UserID", string.Empty + Registry._uid },
            { "ItemID", string.Empty + _itemID },
            { "Market", _oppoMarketName },
            { "OrderID", _orderID }
        };
        Debug.Log("send XiaomiReqOrderInfo - " + Newtonsoft.Json.JsonConvert.SerializeObject(jsonInfo, Newtonsoft.Json.Formatting.None));
        // The JSON above is serialized only for the log; Post receives the dictionary itself.
        NmSingleton<NmHTTP>.Instance.Post(_oppoIapUrl, "xiaomiIapOrderInfo", jsonInfo);
    }

    /// <summary>
    /// Empty unless SetBuyName ran first; it is passed twice, as the fourth and fifth arguments of
    /// SDK_doPayment.
    /// </summary>
    private string _buyname = string.Empty;
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void startPay()
    {
        AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS);
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // Same fields as in buyItem plus PaymentID, now carrying the values stored from the order
        // reply.
        var jsonInfo = new Dictionary<string, string>() {
            { "UserID", string.Empty + Registry._uid },
            { "ItemID", string.Empty + _itemID },
            { "Market", _oppoMarketName },
            { "OrderID", _orderID },
            { "PaymentID", string.Empty + _paymentID}
        };
        var json = Newtonsoft.Json.JsonConvert.SerializeObject(jsonInfo, Newtonsoft.Json.Formatting.None);
        Debug.Log("send start pay - " + json);
        // The amount is _payCash times 100, so the default 5 gives 500 when no reply was stored;
        // Formatting.None keeps the JSON on one line.
        currentActivity.Call("SDK_doPayment", _orderID, json, _payCash * 100, _buyname, _buyname, 1, _oppoIapUrl2);
    }

    /// <summary>
    /// Not conditional, so calls to it stay in every build.
    /// </summary>
    public void SetBuyName(string name)
    {
        _buyname = name;
    }

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void doShowGameCenter()
    {
    }
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void doShowSprite()
    {
    }
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void dismissSprite()
    {
    }
    #endregion

    #region plugins callback OPPO
    /// <summary>
    /// 登陆成功的返回接口
    /// </summary>
    /// <param name="msg">UID\TOKEN</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeLoginOkCallback(string msg)
    {
        // Like the other callbacks below, it only forwards msg to its event; without the symbol,
        // calls compiled from C# disappear, but the method body itself remains.
        if (OnDidLoginOK != null)
        {
            OnDidLoginOK(msg);
        }
    }

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    public void SetPush()
    {
        // Push notification setup is left entirely to NmPluginManager.
        NmSingleton<NmPluginManager>.Instance.InitPushNotification();
    }

    /// <summary>
    ///  登陆失败或取消的返回接口
    /// </summary>
    /// <param name="msg">LoginException</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeLoginFailCallback(string msg)
    {
        if (OnDidLoginFail != null)
        {
            OnDidLoginFail(msg);
        }
    }

    /// <summary>
    /// 重连成功的返回接口
    /// </summary>
    /// <param name="msg">UID</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeReLoginOkCallback(string msg)
    {
        if (OnDidReLoginOK != null)
        {
            OnDidReLoginOK(msg);
        }
    }

    /// <summary>
    /// 重连失败或取消的返回接口
    /// </summary>
    /// <param name="msg">LoginException</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeReLoginFailCallback(string msg)
    {
        if (OnDidReLoginFail != null)
        {
            OnDidReLoginFail(msg);
        }
    }

    /// <summary>
    /// 查询用户详细信息成功的返回接口，返回数据为JSON格式的字符串
    /// </summary>
    /// <param name="msg">uid, userName, isGuest</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeGetUserInfoOKCallback(string msg)
    {
        if (OnDidGameUserInfoOK != null)
        {
            OnDidGameUserInfoOK(msg);
        }
    }

    /// <summary>
    ///查询用户详细信息失败的返回接口
    /// </summary>
    /// <param name="msg">GameException</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMeGetUserInfoFailureCallback(string msg)
    {
        if (OnDidGameUserInfoFail != null)
        {
            OnDidGameUserInfoFail(msg);
        }
    }

    /// <summary>
    /// 请求验证支付成功的返回接口
    /// </summary>
    /// <param name="msg">支付成功</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMePayOkCallback(string msg)
    {
        if (OnDidPayOK != null)
        {
            OnDidPayOK(msg);
        }
    }

    /// <summary>
    /// 请求验证支付失败或取消的返回接口
    /// </summary>
    /// <param name="msg">PayException</param>
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void onNearMePayFailCallback(string msg)
    {
        if (OnDidPayFail != null)
        {
            OnDidPayFail(msg);
        }
    }
    #endregion

    #region native call unity callback
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void callSdkApi(string apiName)
    {
        AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS);
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls a parameterless Java method of that name on the current activity.
        currentActivity.Call(apiName); 
    }

    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void log(string msg)
    {
        // print is MonoBehaviour's shortcut for Debug.Log.
        print(msg);
    }

    #endregion

    #region Xiaomi iap
    [System.Diagnostics.Conditional("ENABLE_OPPO")]
    private void OnDidXiaomiIapOrderInfo(string message)
    {
        Debug.Log("OnDidXiaomiIapOrderInfo" + message);
        // The reply must deserialize to an object that has a result; otherwise an exception is
        // thrown before any field below changes, so the previous order values stay.
        var info = Newtonsoft.Json.JsonConvert.DeserializeObject<NmProtocol.Plugin.XiaomiAckIap>(message);
        Debug.Log("PaymentID:" + info.result.PaymentID + ", OrderID:" + info.result.OrderID + ", PayCash:" + info.result.PayCash);
        _paymentID = info.result.PaymentID;
        _orderID = info.result.OrderID;
        _payCash = info.result.PayCash;
    }

    public int GetPaymentID()
    {
        // 0 until an order reply has been stored.
        return _paymentID;
    }

    public string GetOrderID()
    {
        // Empty after buyItem and before an order reply is stored.
        return _orderID;
    }
    #endregion


}
