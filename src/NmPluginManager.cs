/*
 * Exposes the Android plugin wrapper as an instance API on a singleton component and adds push
 * registration on top. Almost every method passes its arguments unchanged to the static of the
 * same name in NmPlugin4AOS, so the rule that Init must come before the other web view calls still
 * applies. When the Java side hands back a registration ID, onReceiveRegId posts it with the user
 * ID to the push server through NmHTTP. A few toolbar and display queries have no Java counterpart
 * and return fixed values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public sealed class NmPluginManager : NmSingleton<NmPluginManager> 
{
	/// <summary>
	/// Rebuilt on each read from Registry.WebUrl(), so each registration uses the base URL current
	/// at that moment.
	/// </summary>
	private static string _pnUrl { get { return Registry.WebUrl() + "/pushserver/reg_device_key"; } }

	/// <summary>
	/// NmPlugin4AOS.Init() has an empty body, so no Java class is set up here. The web view class
	/// is set up only when Init(name, ...) is called.
	/// </summary>
	void Start()
	{
		NmPlugin4AOS.Init();
	}

    /// <summary>
    /// Returns false only for NotReachable; carrier data and local-area reachability both count as
    /// true.
    /// </summary>
    public bool reachableNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }
	
	public void InitPlugin(string message) {
		NmPlugin4AOS.InitPlugin(message);
	}

	/// <summary>
	/// Hands the Java push setup the name of the game object this component sits on, the same
	/// object that carries onReceiveRegId below.
	/// </summary>
	public void InitPushNotification ()
	{
		NmPlugin4AOS.InitGPN(gameObject.name);
	}
	
	/// <summary>
	/// Builds three form fields: UID, where the empty-string concatenation turns Registry._uid into
	/// text; type, fixed to aos; and key, set to the received ID. The JSON form is used only for
	/// the log line, while NmHTTP.Post gets the dictionary itself along with the string
	/// registerRegId.
	/// </summary>
	public void onReceiveRegId(string msg)
	{
		Debug.Log("onReceiveRegId: " + msg);

        var param = new Dictionary<string, string>();
        param.Add("UID", "" + Registry._uid);
        param.Add("type", "aos");
        param.Add("key", msg);

        Debug.Log("send regId - " + JsonConvert.SerializeObject(param, Formatting.None));
      	NmSingleton<NmHTTP>.Instance.Post(_pnUrl,"registerRegId", param);
	}

	/// <summary>
/// 初始化WebView插件
/// </summary>
	public void Init(string name,int top,int left, int bottom,int right)
	{
		NmPlugin4AOS.Init (name,top, left, bottom, right);
	}
	
    /// <summary>
    /// 改变WebView插件的尺寸
    /// </summary>
    public void ChangeSize(string name,int top,int left, int bottom,int right)
    {
        NmPlugin4AOS.ChangeSize(name,top, left, bottom, right);
    }
	
    /// <summary>
    /// 加载指定的页面
    /// </summary>
    public void Load(string name,string url)
    {
        NmPlugin4AOS.Load(name, url);
    }

    /// <summary>
    ///加载指定的HTML页面
    /// </summary>
    public void LoadHTMLString(string name, string htmlString, string baseUrl)
    {
        NmPlugin4AOS.LoadHTMLString(name, htmlString, baseUrl);
    }
    /// <summary>
    /// 重新加载当前页面
    /// </summary>
     public void Reload  (string name)
     {
         NmPlugin4AOS.Reload(name);
     }
     /// <summary>
    /// 取消加载并返回
    /// </summary>
     public void Stop  (string name)
     {
         NmPlugin4AOS.Stop(name);
     }
     /// <summary>
    /// 显示界面，用于先加载后显示
    /// </summary>
     public void Show(string name)
     {
         NmPlugin4AOS.Show(name);
     }

    /// <summary>
    ///  执行任意Javascript
    /// </summary>
     public void EvaluatingJavaScript(string name, string javaScript)
     {
         NmPlugin4AOS.EvaluatingJavaScript(name, javaScript);
     }
    /// <summary>
    ///  隐藏界面
    /// </summary>
     public void Dismiss(string name)
     {
         NmPlugin4AOS.Dismiss(name);
     }

    /// <summary>
    /// 清空缓存
    /// </summary>
     public void CleanCache(string name)
     {
         NmPlugin4AOS.CleanCache(name);
     }
    /// <summary>
    /// 清空Cookie
    /// </summary>
     public void CleanCookie(string name)
     {
         NmPlugin4AOS.CleanCookie(name);
     }

    /// <summary>
    ///  销毁界面
    /// </summary>
     public void Destroy(string name)
     {
         NmPlugin4AOS.Destroy(name);
     }
    /// <summary>
    /// 透明背景
    /// </summary>
     public void TransparentBackground(string name,bool transparent)
     {
         NmPlugin4AOS.TransparentBackground(name,transparent);
     }

     #region 工具栏
    /// <summary>
    /// 显示工具条
    /// </summary>
     public void ShowToolBar(string name,bool animate)
     {
     }
    /// <summary>
    /// 隐藏工具条
    /// </summary>
     public void HideToolBar(string name,bool animate)
     {
     }

    /// <summary>
    /// 后退
    /// </summary>
     public void GoBack(string name)
     {
         NmPlugin4AOS.GoBack(name);
     }
    /// <summary>
    /// 前进
    /// </summary>
     public void GoForward(string name)
     {
         NmPlugin4AOS.GoForward(name);
     }
    /// <summary>
    /// 当前的URL
    /// </summary>
     public string GetCurrentUrl(string name)
     {
         return NmPlugin4AOS.GetCurrentUrl(name);
     }

    /// <summary>
    /// 工具栏中是否显示后台按钮
    /// </summary>
     public void SetBackButtonEnable(string name, bool enable)
     {
         NmPlugin4AOS.SetBackButtonEnable(name,enable);

     }
     /// <summary>
     /// Returns IntPtr.Zero for any name, and no native handle is fetched.
     /// </summary>
     public IntPtr GetIntPtr(string name)
     {
        return new IntPtr();
     }

     public void SetBounces(string name,bool bounces)
     {
         NmPlugin4AOS.SetBounces(name,bounces);
     }

    /// <summary>
    /// 缩放
    /// </summary>
     public void SetZoomEnable(string name, bool enable)
     {
         NmPlugin4AOS.SetZoomEnable(name, enable);
     }
     /// <summary>
     /// This query and DetectRetinaDisplay return false in every case without asking the Java side.
     /// </summary>
     public bool ToolBarStatus()
     {
         return false;
     }

     public bool DetectRetinaDisplay()
     {
         return false;
     }
     #endregion

}
