// Stand-in for the UC game SDK's Unity bridge (Java class cn.uc.gamesdk.unity3d.UCGameSdk): init and login succeed, pay answers unpaid.
using System;
using UnityEngine;

namespace AndroidStandIn
{
	public class UCGameSdk : IJavaClass
	{
		public const string ClassName = "cn.uc.gamesdk.unity3d.UCGameSdk";
		/// <summary>The object in the Player's scenes that carries UCCallbackMessage.</summary>
		const string CallbackObject = "UCCallbackMessage";

		/// <summary>Only a test sets this: the next pays answer paid instead of unpaid.</summary>
		public static bool PayAnswersPaid;

		string sid = string.Empty;
		int orders;

		public object CallStatic(string method, object[] args)
		{
			switch (method)
			{
			case "initSDK":
				Callback("InitSDK", 0, "\"init ok\"");
				break;
			case "login":
				sid = "sid" + Guid.NewGuid().ToString("N").Substring(0, 12);
				Callback("Login", 0, "\"login ok\"");
				break;
			case "getSid":
				return sid;
			case "logout":
				sid = string.Empty;
				Callback("Logout", 0, "\"logout ok\"");
				break;
			case "showFloatButton":
				UCFloatButton.Show(this, (bool)args[2]);
				break;
			case "destroyFloatButton":
				UCFloatButton.Show(this, false);
				break;
			case "enterUserCenter":
				Callback("UserCenter", 0, "\"user center closed\"");
				break;
			case "pay":
				if (PayAnswersPaid)
					Callback("Pay", 0, "{\"orderId\":\"uc" + (++orders) + "\",\"orderAmount\":" + Convert.ToString(args[1], System.Globalization.CultureInfo.InvariantCulture) + "}");
				else
					Callback("Pay", -500, "null");
				break;
			}
			// setLogLevel, setOrientation, setLoginUISwitch, createFloatButton, notifyZone, setGameUserLoginResult...: accepted, no answer
			return null;
		}

		public object Call(AndroidJavaObject self, string method, object[] args) { return CallStatic(method, args); }

		public object GetStatic(string field) { return null; }

		static void Callback(string type, int code, string data)
		{
			AndroidJava.UnitySendMessage(CallbackObject, "OnUCGameSdkCallback",
				"{\"callbackType\":\"" + type + "\",\"code\":" + code + ",\"data\":" + data + "}");
		}
	}
}
