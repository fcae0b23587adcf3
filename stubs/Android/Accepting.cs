// Stand-in for the Java classes that only take calls: com.unity3d.player.UnityPlayer (currentActivity), Umeng's MobclickAgent and the push class NmGPN.
using UnityEngine;

namespace AndroidStandIn
{
	/// <summary>Takes every call and answers nothing (MobclickAgent, NmGPN).</summary>
	public class AcceptAll : IJavaClass
	{
		public object CallStatic(string method, object[] args) { return null; }
		public object Call(AndroidJavaObject self, string method, object[] args) { return null; }
		public object GetStatic(string field) { return null; }
	}

	/// <summary>com.unity3d.player.UnityPlayer: currentActivity is the player's activity.</summary>
	public class UnityPlayer : IJavaClass
	{
		readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

		public object CallStatic(string method, object[] args) { return null; }
		public object Call(AndroidJavaObject self, string method, object[] args) { return null; }
		public object GetStatic(string field) { return field == "currentActivity" ? activity : null; }
	}
}
