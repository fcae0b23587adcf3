// Stand-in for the Java classes of the Android build: registers each class's C# stand-in with the engine's Java bridge.
using UnityEngine;

namespace AndroidStandIn
{
	public static class AndroidStandIns
	{
		/// <summary>Called by the Player at start: from then on the game's AndroidJavaClass calls reach these.</summary>
		public static void Register()
		{
			AndroidJava.Register(UCGameSdk.ClassName, new UCGameSdk());
			AndroidJava.Register("com.unity3d.player.UnityPlayer", new UnityPlayer());
			AndroidJava.Register("com.umeng.analytics.MobclickAgent", new AcceptAll());
			AndroidJava.Register("com.brivomex.gpn.NmGPN", new AcceptAll());
			AndroidJava.Register("com.brivomex.unitywebview.NmUnityWebView", new NmUnityWebView());
		}
	}
}
