/*
 * Drives one native web view through the NmPluginManager singleton, using this GameObject's name
 * as the key for every call. Awake makes that name unique by appending a fresh GUID and
 * initializes the view with the serialized margins. OnDestroy destroys the native view and strips
 * the GUID again. Public methods and property setters forward commands, while the private string
 * handlers turn incoming messages into the C# events declared here. Visiblity and LoadWebsite only
 * mirror the last Show/Hide call and the last load result seen here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class NmWebView : MonoBehaviour  {
    public delegate void StartLoadDelegate(NmWebView webView, string loadingUrl);
    public delegate void DidLoadDelegate(NmWebView webView, bool success, string error);
    public delegate void DidReceiveJsEventDelegate(NmWebView webView, NmJsEvent message);
    public delegate void DidFinishEvalJsDelegate(NmWebView webView, string result);
    public delegate bool CloseWebViewDelegate(NmWebView webView);
    public bool LoadWebsite;    
    public bool Visiblity;
    public bool LoadOnStart;
    public bool ShowWhenDidLoad;
    public string UrlAddr;
    bool _bouncesEnable ;
    bool _zoomEnable ;
    [SerializeField]
    NmWebViewMargins _margins = new NmWebViewMargins(0, 0, 0, 0);
    bool _backButtonEnable = true;
    //used to distinguish each happening events
    public string _guid = string.Empty;

    public event DidLoadDelegate OnDidLoad;
    public event StartLoadDelegate OnStartLoad;
    public event DidReceiveJsEventDelegate OnDidReceiveJsEvent;
    public event DidFinishEvalJsDelegate OnDidFinishEvalJs;
    public event CloseWebViewDelegate OnCloseWebView;

    public bool EnableZoom {
        get{
            return _zoomEnable;
        }
        set{
              // Only a change is forwarded, so assigning the current value makes no plugin call;
              // the setters below follow the same rule.
              if (this._zoomEnable != value) {
                  this._zoomEnable = value;
                  NmSingleton<NmPluginManager>.Instance.SetZoomEnable(this.gameObject.name, this._zoomEnable);
              }
        }
    }

    public bool EnableBounces {
        get{
            return _bouncesEnable;
        }
        set{
              if (this._bouncesEnable != value) {
                  this._bouncesEnable = value;
                  NmSingleton<NmPluginManager>.Instance.SetBounces(this.gameObject.name, this._bouncesEnable);
              }
        }
    }
    public bool EnableBackButton {
        get {
            return this._backButtonEnable;
        }
        set {
            if (this._backButtonEnable != value) {
                this._backButtonEnable = value;
                NmSingleton<NmPluginManager>.Instance.SetBackButtonEnable(this.gameObject.name, this._backButtonEnable);
            }
        }
    }


    public NmWebViewMargins Margins {
        get {
            return this._margins;
        }
        set {
            if (this._margins != value) {
                this._margins = value;
                // Argument order is Top, Left, Bottom, Right, matching Init in Awake.
                NmSingleton<NmPluginManager>.Instance.ChangeSize(this.gameObject.name, Margins.Top, Margins.Left, Margins.Bottom, Margins.Right);
            }
        }
    }
    /// <summary>
    /// Asked from the plugin on each read and never cached.
    /// </summary>
    public string CurrentUrl { get { return NmSingleton<NmPluginManager>.Instance.GetCurrentUrl(this.gameObject.name);} }

	void Awake() {
        // Resetting the name first drops any earlier suffix, so the key becomes "NmWebView"
        // followed by a 36-character GUID string.
        this.gameObject.name = "NmWebView";
        this._guid = Guid.NewGuid().ToString();
        this.gameObject.name += this._guid;
        // Runs before Start, so a LoadOnStart load targets a view that is already initialized.
        NmSingleton<NmPluginManager>.Instance.Init(this.gameObject.name, Margins.Top, Margins.Left, Margins.Bottom, Margins.Right);
    }
	void Start () {
        if(LoadOnStart) {
            this.Load();
        }

    }
    void OnDestroy() {
        NmSingleton<NmPluginManager>.Instance.Destroy(gameObject.name);
        // Removing the GUID restores "NmWebView" if the name was not changed after Awake; the
        // GameObject itself can outlive this component.
        gameObject.name = gameObject.name.Replace(this._guid, string.Empty);
    }
    void WebViewDone(string message) {
        // With no listener the view closes; with several listeners, only the last handler's return
        // value decides. The message text is not used.
        bool shouldClose = true;
        if(this.OnCloseWebView != null) {
            shouldClose = this.OnCloseWebView(this);
        }
        if(shouldClose) {
            this.Hide();
            // Destroy(this) removes only this component, which makes Unity call OnDestroy and so
            // the native Destroy; the GameObject stays.
            Destroy(this);
        }
    }

    IEnumerator LoadFromJarPackage(string jarFilePath) {
        WWW stream = new WWW(jarFilePath);

        // Waits for the request to finish. On error the failure goes to OnDidLoad and the
        // coroutine ends; otherwise the text is loaded as HTML with an empty base URL, and no
        // success is reported here.
        yield return stream;
        if (stream.error != null) {
            if(this.OnDidLoad != null) {
                this.OnDidLoad(this, false, stream.error);
            }
            yield break;
        }
        LoadHTMLString(stream.text, string.Empty);
    }

    void DidLoad(string message){
        // An empty message means success and any other text is the error; a null message also
        // takes the failure branch, with a null error.
        if (string.Equals (message, string.Empty)) {
            if(this.OnDidLoad != null) {
                this.OnDidLoad(this, true, null);
            }
            // LoadWebsite records the last outcome, and the view is shown only on success and only
            // when ShowWhenDidLoad is set.
            LoadWebsite = true;
            if(ShowWhenDidLoad) {
                this.Show();
            }
        }else {
            Debug.LogWarning("Web page load failed: " + gameObject.name + "; url: " + UrlAddr + "; error:" + message);
            if(this.OnDidLoad != null) {
                this.OnDidLoad(this, false, message);
            }
            LoadWebsite = false;
        }
    }

    void StartLoad(string url) {
        if(this.OnStartLoad != null) {
            this.OnStartLoad(this, url);
        }
    }

    void DidFinishEvalJs(string result) {
        if(this.OnDidFinishEvalJs != null) {
            this.OnDidFinishEvalJs(this, result);
        }
    }

    void DidReceiveJsEvent(string jsMsg) {
        // Parsed even when nobody listens, so a malformed message still logs an error.
        NmJsEvent m = new NmJsEvent(jsMsg);
        if(this.OnDidReceiveJsEvent != null) {
            this.OnDidReceiveJsEvent(this, m);
        }
    }

    public void Load() {
        //if this.URL is null or empty then load "about:blank"
        var str = string.IsNullOrEmpty(this.UrlAddr) ? "about:blank" : this.UrlAddr;
        NmSingleton<NmPluginManager>.Instance.Load(this.gameObject.name, str);
	}

    public void Load(string aUrl) {
        // Stored so that later Load() calls and the failure warning in DidLoad use this URL.
        this.UrlAddr = aUrl;
        this.Load ();
    }

    public void LoadHTMLString(string htmlString, string baseUrl) {
        NmSingleton<NmPluginManager>.Instance.LoadHTMLString(this.gameObject.name, htmlString, baseUrl);
    }

    public void Reload() {
        NmSingleton<NmPluginManager>.Instance.Reload(this.gameObject.name);
    }

    public void Stop() {
        NmSingleton<NmPluginManager>.Instance.Stop(this.gameObject.name);
    }

    public void Show() {
        NmSingleton<NmPluginManager>.Instance.Show(this.gameObject.name);
        Visiblity = true;
    }

    public void EvaluatingJavaScript(string javaScript) {
        NmSingleton<NmPluginManager>.Instance.EvaluatingJavaScript(this.gameObject.name, javaScript);
    }

    public void Hide() {
        Visiblity = false;
        NmSingleton<NmPluginManager>.Instance.Dismiss(this.gameObject.name);
    }

    public void CleanCache() {
        NmSingleton<NmPluginManager>.Instance.CleanCache(this.gameObject.name);
    }

    public void CleanCookie() {
        NmSingleton<NmPluginManager>.Instance.CleanCookie(this.gameObject.name);
    }

    public void ShowToolBar(bool animate) {
        NmSingleton<NmPluginManager>.Instance.ShowToolBar(this.gameObject.name, animate);
    }

    public void HideToolBar(bool animate) {
        NmSingleton<NmPluginManager>.Instance.HideToolBar(this.gameObject.name, animate);
    }

    public void GoBack() {
        NmSingleton<NmPluginManager>.Instance.GoBack(this.gameObject.name);
    }
    public void GoForward() {
        NmSingleton<NmPluginManager>.Instance.GoForward(this.gameObject.name);
    }

    public void SetTransparentBackground(bool transparent = true) {
        // Calling it with no argument makes the background transparent.
        NmSingleton<NmPluginManager>.Instance.TransparentBackground(this.gameObject.name, transparent);
    }

}
