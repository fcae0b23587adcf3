/*
 * Fetches a JSON descriptor over HTTP, reads an event page URL from it, and shows that page in an
 * NmWebView component added to the same GameObject. InitEventWebView waits on the request, then
 * either builds the view through CreateEventWebView or reports a failed load through OnDidLoad.
 * OnDidLoad shows the view on success and, in the out-game scene, tells the current StageLobby
 * that loading has ended, whether it succeeded or not. The view is torn down by CloseEventWebView
 * or by a JavaScript "close" event, and its reference is dropped when its own close callback names
 * it. _nmWebView is the state all these paths check and clear.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NmProtocol.Plugin;

public class EventWebView: MonoBehaviour
{
    private NmWebView   _nmWebView = null;
    /// <summary>
    /// The field initializer runs when the component is created, so it uses whatever base address
    /// Registry.WebUrl() returns at that moment.
    /// </summary>
    private string      _urlInfo = Registry.WebUrl() + "/event/nightwatche.json";
    /// <summary>
    /// Stays empty until a descriptor with a result is read; an empty value means there is no page
    /// to show.
    /// </summary>
    private string      _eventUrl = string.Empty;

    public bool IsLoaded
    {
        // Both properties report false when no view exists, rather than throwing.
        get { return (null != _nmWebView) ? _nmWebView.LoadWebsite : false; }
    }

    public bool IsVisiblity
    {
        get { return (null != _nmWebView) ? _nmWebView.Visiblity : false; }
    }

    public void InitEventWebView()
    {
        Debug.Log("InitEventWebView()");
        // GetResponse blocks the calling thread until the response arrives or the 5000 ms timeout
        // ends in a WebException.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_urlInfo);
        request.Timeout = 5000;
        try
        {
            using (HttpWebResponse rstr = (HttpWebResponse)request.GetResponse())
            { 
                using(StreamReader sr = new StreamReader(rstr.GetResponseStream()))
                {
                    string s = sr.ReadToEnd();
                    EventUrl url = JsonConvert.DeserializeObject<EventUrl>(s);
                    // A descriptor without a result leaves _eventUrl as it was, so a repeated call
                    // keeps a URL read by an earlier call.
                    if (url != null && url.result != null)
                    {
                        _eventUrl = url.result.Url;
                    }
                    Debug.Log("eventUrl : " + _eventUrl);
                }
            }
        }
        catch (WebException e)
        {
            Debug.Log("event info error : " + e.Message);
        }

        // The failure branch of OnDidLoad never touches its webView argument, so passing null is
        // harmless.
        if (!string.IsNullOrEmpty(_eventUrl))
        {
            CreateEventWebView();
        }        
        else
        {
            // no page to load: reported as a failed load
            OnDidLoad(null, false, "no event url");
        }
    }

    //! 이벤트 웹뷰 생성하기
    public void CreateEventWebView()
    {
        // An existing view is reused, so the handlers are attached only once however often this
        // runs.
        if (null == _nmWebView)
        {
            _nmWebView = gameObject.AddComponent<NmWebView>();

            _nmWebView.OnDidReceiveJsEvent += OnDidReceiveJsEvent;
            _nmWebView.OnDidLoad += OnDidLoad;
            _nmWebView.OnCloseWebView += OnCloseWebView;
            _nmWebView.OnDidFinishEvalJs += OnDidFinishEvalJs;

        }

        _nmWebView.Margins = new NmWebViewMargins(0, 0, 0, 0);

        // Loading finishes later; its outcome arrives through OnDidLoad.
        _nmWebView.Load(_eventUrl);  // URL 로드 한다.    
    }

    public void CloseEventWebView()
    {
        if (null != _nmWebView)
        {
            _nmWebView.Hide();

            // Unity's Destroy takes effect at the end of the frame, so the reference is still
            // usable for unsubscribing below.
            Destroy(_nmWebView);

            _nmWebView.OnDidReceiveJsEvent -= OnDidReceiveJsEvent;
            _nmWebView.OnDidLoad -= OnDidLoad;
            _nmWebView.OnCloseWebView -= OnCloseWebView;
            _nmWebView.OnDidFinishEvalJs -= OnDidFinishEvalJs;

            // With the field cleared, IsLoaded and IsVisiblity report false and CreateEventWebView
            // will build a new view.
            _nmWebView = null;
        }
    }

	void OnDidLoad(NmWebView webView, bool success, string error)
    {
		if(success) {
            webView.Show();

            // The cast expects the current out-game stage component to be a StageLobby.
            if (Registry._scene == GameScene._Scene_OutGame)
            {
                print(" out game ");
				StageLobby stawgLobby = (StageLobby) OutGame._stage.GetCurComponent();
				stawgLobby.WebLoadEnd();
            }
		} else {
			Debug.Log ("error : " + error);

			// The lobby's home waits for this load: a failed one lets it go on without the page.
			if (Registry._scene == GameScene._Scene_OutGame)
			{
				StageLobby stawgLobby = (StageLobby) OutGame._stage.GetCurComponent();
				stawgLobby.WebLoadEnd();
			}
		}
    }

    void OnDidReceiveJsEvent(NmWebView webView, NmJsEvent jsEvent)
    {		
        // Every event is logged. Only the exact, case-sensitive path "close" tears the sender
        // down, with the same steps as CloseEventWebView.
        Debug.Log("EventWebView - " + jsEvent.message);

        // close
        if (string.Equals(jsEvent.path, "close"))
        {
            Debug.Log("EventWebView::close");
            webView.Hide();

            Destroy(webView);

            webView.OnDidReceiveJsEvent -= OnDidReceiveJsEvent;
            webView.OnDidLoad -= OnDidLoad;
            webView.OnCloseWebView -= OnCloseWebView;
            webView.OnDidFinishEvalJs -= OnDidFinishEvalJs;

            _nmWebView = null;
        }
	}

    //! 웹뷰의 자바스크립트 함수 호출하기
	public void CallJsFunction(string fname, string message)
    {    
        Debug.Log("CallJsFunction function name: " + fname + "(" + message +")");
        // The call text is "fname(message)" verbatim. For example, "setScore" and "10" give
        // setScore(10), and string arguments must carry their own quotes. The result comes back
        // through OnDidFinishEvalJs.
        _nmWebView.EvaluatingJavaScript(fname + "(" + message + ")");
    }    
  
    void OnDidFinishEvalJs(NmWebView webView, string result) {
	    Debug.Log("OnDidFinishEvalJs result: " + result);

	}
	
	/// <summary>
	/// Returns true only for the view this component holds. It clears the reference but neither
	/// destroys the view nor unsubscribes.
	/// </summary>
	bool OnCloseWebView(NmWebView webView) {
		if(webView == _nmWebView) {
            _nmWebView = null;
            return true;
		}
		return false;
	}
	
	/// <summary>
	/// Calls to this method are compiled out unless ENABLE_EventWebView_TEST is defined.
	/// </summary>
	[System.Diagnostics.ConditionalAttribute("ENABLE_EventWebView_TEST")]
	void testGUI() {
		string[] functions = { "CreateEventWebView", "CloseBandWebVeiw", "Back", "Foward", "Stop", "Reload"};
		int rows = 4; //세로. 
		int columns = 4; //가로.
		int x0 = 0;     //그래픽 가로초기 값.
	    // Buttons fill a 4×4 grid below y0. On a 1080×1920 screen, y0 is 1066 and cells are
	    // 270×213. Button j sits at column j%4, row j/4, so j=4 starts the second row.
	    int y0 = (int) (Screen.height/1.8); //그래픽 세로초기 값.
		int width = (Screen.width-x0) / columns;
		int height = (Screen.height-y0) / rows;
		
		int w = width;
		int h = height;
		
		int j = 0;

		if(GUI.Button(new Rect (x0 + j % columns * w, y0 + j / columns * h, width, height), functions [j])) {
		    InitEventWebView();
		}

        j = j + 1;
        if (GUI.Button(new Rect(x0 + j % columns * w,
                                y0 + j / columns * h,
                                width, height), functions[j]))
        {
            CloseEventWebView();
        }

        j = j + 1;
        if (GUI.Button(new Rect(x0 + j % columns * w,
                                y0 + j / columns * h,
                                width, height), functions[j]))
        {
            // These buttons act on the current view, so one must exist.
            _nmWebView.GoBack();
        }

        j = j + 1;
        if (GUI.Button(new Rect(x0 + j % columns * w,
                                y0 + j / columns * h,
                                width, height), functions[j]))
        {
            _nmWebView.GoForward();
        }
        
        j = j + 1;
        if (GUI.Button(new Rect(x0 + (j % columns) * w,
                                y0 + (j / columns) * h,
                                width, height), functions[j]))
        {
            _nmWebView.Stop();
        }
        
        j = j + 1;
        if (GUI.Button(new Rect(x0 + j % columns * w,
                                y0 + j / columns * h,
                                width, height), functions[j]))
        {
            _nmWebView.Reload();
        }
	}
	
	void OnGUI() {
	}   
}
