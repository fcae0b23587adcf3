// Stand-in for the UC game SDK's Unity bridge (Java class cn.uc.gamesdk.unity3d.UCGameSdk): init and login succeed (the same UC user on one device), pay answers unpaid.
using System;
using System.Collections.Generic;
using System.Net.Http;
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

		static readonly HttpClient http = new HttpClient();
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
				sid = User() + "." + Guid.NewGuid().ToString("N").Substring(0, 12);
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
				{
					// UC's pay server tells the game's (notifyUrl) of the paid order before the game hears of it
					string order = "uc" + (++orders), amount = Convert.ToString(args[1], System.Globalization.CultureInfo.InvariantCulture);
					http.PostAsync((string)args[7], new FormUrlEncodedContent(new Dictionary<string, string> {
						["orderId"] = order, ["orderAmount"] = amount, ["customInfo"] = (string)args[6] })).Result.Dispose();
					Callback("Pay", 0, "{\"orderId\":\"" + order + "\",\"orderAmount\":" + amount + "}");
				}
				else
					Callback("Pay", -500, "null");
				break;
			}
			// setLogLevel, setOrientation, setLoginUISwitch, createFloatButton, notifyZone, setGameUserLoginResult...: accepted, no answer
			return null;
		}

		public object Call(AndroidJavaObject self, string method, object[] args) { return CallStatic(method, args); }

		public object GetStatic(string field) { return null; }

		/// <summary>The UC user signed in on this device: made at the first login, kept in the device's data
		/// folder. A session id is this user and a session of its own.</summary>
		static string User()
		{
			string file = System.IO.Path.Combine(Application.persistentDataPath, "ucsdk-user.txt");
			if (!System.IO.File.Exists(file))
				System.IO.File.WriteAllText(file, "uc" + Guid.NewGuid().ToString("N").Substring(0, 12));
			return System.IO.File.ReadAllText(file);
		}

		static void Callback(string type, int code, string data)
		{
			AndroidJava.UnitySendMessage(CallbackObject, "OnUCGameSdkCallback",
				"{\"callbackType\":\"" + type + "\",\"code\":" + code + ",\"data\":" + data + "}");
		}
	}
}
