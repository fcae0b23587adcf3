// Stand-in for the web view plugin (Java class com.brivomex.unitywebview.NmUnityWebView): loads the page over HTTP and reports it loaded.
using System.Net.Http;
using UnityEngine;

namespace AndroidStandIn
{
	public class NmUnityWebView : IJavaClass
	{
		static readonly HttpClient http = new HttpClient();

		public object CallStatic(string method, object[] args)
		{
			if (method == "_NmWebViewLoad")
			{
				string name = (string)args[0], url = (string)args[1];
				// the view's object hears DidLoad in the next frame: an empty message is a loaded page, else the error
				string error = string.Empty;
				try { http.GetAsync(url).Result.EnsureSuccessStatusCode(); }
				catch (System.Exception e) { error = e.Message; }
				AndroidJava.UnitySendMessage(name, "DidLoad", error);
			}
			// _NmWebViewInit, _NmWebViewChangeSize, _NmWebViewShow, _NmWebViewDismiss, _NmWebViewDestroy...: accepted
			return null;
		}

		public object Call(AndroidJavaObject self, string method, object[] args) { return CallStatic(method, args); }

		public object GetStatic(string field) { return null; }
	}
}
