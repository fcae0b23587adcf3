/*
 * Static JNI wrapper that forwards push-notification setup and web view commands to two Java
 * classes. Each class handle is created on first use, by InitGPN or by the five-argument Init, and
 * stays in a static field for the rest of the run. Every web view method reuses the handle that
 * Init stores, so Init must run before any of them; otherwise the field is still null and the call
 * throws NullReferenceException. The name argument is passed unchanged as the first argument of
 * every web view call.
 */
using UnityEngine;

public sealed class NmPlugin4AOS : MonoBehaviour 
{
 
	/// <summary>
	/// Set only by the five-argument Init, and every web view method below depends on it.
	/// </summary>
	private static AndroidJavaClass _plugin4AOSClass = null;
	
	private static  AndroidJavaClass _plugin4GPNClass;

	/// <summary>
	/// Has no body and sets up neither Java class, so calling it does not meet the Init requirement
	/// of the web view methods.
	/// </summary>
	public static void Init()
	{
	}

	public static void InitPlugin(string message)
	{
	}

	/// <summary>
	/// NmPluginManager passes its own game object's name here, and that object also defines
	/// onReceiveRegId. The handle is created once, but the Java init runs on every call.
	/// </summary>
	public static void InitGPN(string gameobjectName)
	{
		if(_plugin4GPNClass == null)
		{
			_plugin4GPNClass = new AndroidJavaClass("com.brivomex.gpn.NmGPN");
		}
		_plugin4GPNClass.CallStatic("_NmInitGPN",gameobjectName);
	}
	
    /// <summary>
    /// 初始化WebView插件
    /// </summary>
	public static void Init(string name,int top,int left, int bottom,int right)
	{
		// Repeated calls reuse the stored handle but call _NmWebViewInit again each time. The
		// edges are sent in top, left, bottom, right order, the same order ChangeSize uses.
		if(_plugin4AOSClass == null)
		{
			_plugin4AOSClass = new AndroidJavaClass("com.brivomex.unitywebview.NmUnityWebView");
		}
		_plugin4AOSClass.CallStatic ("_NmWebViewInit",name,top, left, bottom, right);
	}
	
    /// <summary>
    /// 改变WebView插件的尺寸
    /// </summary>
    public static void ChangeSize(string name,int top,int left, int bottom,int right)
    {
        _plugin4AOSClass.CallStatic ("_NmWebViewChangeSize",name,top, left, bottom, right);
    }
	
    /// <summary>
    /// 加载指定的页面
    /// </summary>
    public static void Load(string name,string url)
    {
        _plugin4AOSClass.CallStatic("_NmWebViewLoad",name,url);
    }

    /// <summary>
    ///加载指定的HTML页面
    /// </summary>
    public static void LoadHTMLString(string name,string htmlString, string baseUrl)
    {
        _plugin4AOSClass.CallStatic("_NmWebViewLoadHTMLString",name,htmlString,baseUrl);
    }
    /// <summary>
    /// 当前的URL
    /// </summary>
    public static string GetCurrentUrl(string name)
    {
        // This is the only call that returns a value, and the Java result is read back as a C#
        // string.
        return _plugin4AOSClass.CallStatic<string>("_NmWebViewGetCurrentUrl",name);
    }

    /// <summary>
    /// 重新加载当前页面
    /// </summary>
     public static void Reload  (string name)
     {
         _plugin4AOSClass.CallStatic("_NmWebViewReload",name);
     }
     /// <summary>
    /// 取消加载并返回
    /// </summary>
     public static void Stop  (string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewStop",name);
     }
    /// <summary>
    ///返回到前一页面
    /// </summary>
     public static void GoBack  (string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewGoBack",name);
     }
    /// <summary>
    /// 前往后一页面
    /// </summary>
     public static void GoForward(string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewGoForward",name);
     }
    /// <summary>
    /// 显示界面，用于先加载后显示
    /// </summary>
     public static void Show(string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewShow",name);
     }

    /// <summary>
    ///  隐藏界面
    /// </summary>
     public static void Dismiss(string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewDismiss",name);
     }
    /// <summary>
    ///  销毁界面
    /// </summary>
     public static void Destroy(string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewDestroy",name);
     }
    /// <summary>
    /// 清空缓存
    /// </summary>
     public static void CleanCache(string name)
     {    
         _plugin4AOSClass.CallStatic ("_NmWebViewCleanCache",name);
     }
    /// <summary>
    /// 清空Cookie
    /// </summary>
     public static void CleanCookie(string name)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewCleanCookie",name);
     }
    /// <summary>
    /// 透明背景
    /// </summary>
     public static void TransparentBackground(string name,bool transparent)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewTransparentBackground", name, transparent);
     }

     #region 工具栏

     public static void SetBackButtonEnable(string name, bool enable)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewSetBackButtonEnable",name,enable);
     }
     public static void SetBounces(string name, bool enable)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewSetBounces",name,enable);
     }

    /// <summary>
    /// 缩放
    /// </summary>
     public static void SetZoomEnable(string name, bool enable)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewSetZoomEnable",name,enable);
     }
    /// <summary>
    ///  执行任意Javascript
    /// </summary>
     public static void EvaluatingJavaScript(string name, string javaScript)
     {
         _plugin4AOSClass.CallStatic ("_NmWebViewEvaluatingJavaScript",name,javaScript);
     }
     #endregion
}
