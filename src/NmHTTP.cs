/*
 * Sends HTTP GET and POST requests through Unity's WWW and sends each finished response to a
 * handler chosen by an action name. Awake fills the dispatcher with the handler methods, keyed by
 * their method names, so requests must start after Awake. Each request runs a WaitForRequest
 * coroutine that waits for the download to finish, logs transport errors and reads the character
 * at index 5 of the text. If it is "0", the full text goes to the named handler, which logs it and
 * raises the matching event; any other value is only examined in debug builds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Diagnostics;
using System.Threading;

public sealed class NmHTTP : NmSingleton<NmHTTP>
{
    private System.Diagnostics.Stopwatch _swTime = null;
    /// <summary>
    /// Callers of Get and Post must pass one of the registered method names, such as
    /// xiaomiIapVerify, as actionName.
    /// </summary>
    private DispatchTable<string> _dispatcher = new DispatchTable<string>();

    public delegate void    DidXiaomiIapOrderInfoDelegate(string message);
    public delegate void    DidXiaomiIapVerifyDelegate(string message);
    public delegate void    DiducLoginIapVerifyDelegate(string message);
    
    public event DidXiaomiIapOrderInfoDelegate   OnDidXiaomiIapOrderInfo;
    public event DidXiaomiIapVerifyDelegate      OnDidXiaomiIapVerify;
    public event DiducLoginIapVerifyDelegate     OnDiducLoginIapVerify;
    
    private void printError(int errorCode) {
		UnityEngine.Debug.Log ("error code : " + errorCode);
	}
    
	private void initPlugin() {
		_dispatcher.AddAction(xiaomiIapOrderInfo);
		_dispatcher.AddAction(xiaomiIapVerify);
		_dispatcher.AddAction(ucLoginIapVerify);
		_dispatcher.AddAction(deviceId);
	}
    
	private void deviceId(string jsonValue) {
		UnityEngine.Debug.Log ("deviceId"+ jsonValue);
	}
    private void xiaomiIapOrderInfo(string message) {
		UnityEngine.Debug.Log ("xiaomiIapOrderInfo"+ message);
		OnDidXiaomiIapOrderInfo(message);
	}

	private void xiaomiIapVerify(string message) {
		UnityEngine.Debug.Log ("xiaomiIapVerify"+ message);
		OnDidXiaomiIapVerify(message);
	}
	private void ucLoginIapVerify(string message) {
		UnityEngine.Debug.Log ("ucLoginIapVerify"+ message);
		OnDiducLoginIapVerify(message);
        
	}

	//! domain awake
    void Awake()
    {

        initCommon();
        initPlugin();

        _swTime = System.Diagnostics.Stopwatch.StartNew();


        // Make the current thread sleep 
        // so that some time passes while the Watch runs.
        //  Thread.Sleep is a static method that suspends 
        // the current thread from executing any further 
        // statements until the suppended thread resumes.
        System.Threading.Thread.Sleep(1);

        long nanoseconds = _swTime.ElapsedTicks;
       		
        System.Console.WriteLine(String.Format("It took {0} milliseconds", _swTime.ElapsedMilliseconds));

        System.Console.WriteLine("Time elapsed: {0}", _swTime.Elapsed);

        // Converts ticks to milliseconds: with a Frequency of 10,000,000 ticks per second, 15,000
        // ticks gives 1.5 ms.
        System.Console.WriteLine("elapsed StopWatch:\t{0} ms", nanoseconds * 1000.0 / Stopwatch.Frequency);
	}
    
	//! web client get
    public WWW Get(string url, string actionName)
    {
        WWW www = new WWW(url);
        // The caller gets the same WWW the coroutine waits on, and the handler runs later, once
        // the download finishes.
        StartCoroutine(WaitForRequest(www,actionName));
		return www;
	}
    
	//! web client post form
	public WWW Post(string url, string actionName, Dictionary<string, string> post)
    {
		WWWForm form = new WWWForm();
        foreach(KeyValuePair<string, string> post_arg in post)
        {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForRequest(www,actionName));
		return www;
	}
    
    
	//! web client post
	public WWW Post(string url, string actionName, string jsonString)
    {
        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "text/json");
        // The length is the UTF-8 byte count, which matches the array sent below because both use
        // the same encoding.
        headers.Add("Content-Length", Encoding.UTF8.GetByteCount(jsonString));

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] data = encoding.GetBytes(jsonString);
        
        WWW www =  new WWW (url, data, headers);
        
        StartCoroutine(WaitForRequest(www,actionName));
		return www;
    }
    
	//! web client resopnse
    private IEnumerator WaitForRequest(WWW www, string actionName)
    {
		yield return www;
		if (www.error != null || !string.IsNullOrEmpty(www.error))
        {
			UnityEngine.Debug.LogError(www.error);
			yield break;
		}	
        
        // Takes the one character at index 5, and Substring throws ArgumentOutOfRangeException if
        // the text is shorter than six characters.
        string result = www.text.Substring(5,1);
        if(result == "0") {
            // An action name that is not in the table makes Dispatch throw
            // InvalidOperationException.
            _dispatcher.Dispatch(actionName, www.text);
		} else {
            if(UnityEngine.Debug.isDebugBuild) {
                UnityEngine.Debug.Log (www.text);
                // For example, if characters 5 to 9 are "-1002", the parse gives -1002, which is
                // negative, so printError logs it.
                string errorCode = www.text.Substring(5,5);

                //음수체크.
                int numErrorCode = 1;
                // If conversion fails, numErrorCode keeps its starting value 1, which is not
                // negative, so nothing is reported.
                try     {
                    numErrorCode = System.Convert.ToInt32(errorCode);
                }
                catch (FormatException) {
                    UnityEngine.Debug.Log("The errorCode string is not a sequence of digits.");
                }
                catch (ArgumentNullException) {
                    UnityEngine.Debug.Log("The errorCode string is null.");
                }
                catch (OverflowException) {
                    UnityEngine.Debug.Log("The errorCode number cannot fit in an Int32.");
                }
                finally
                {
                    // Runs whether or not the conversion succeeded.
                    UnityEngine.Debug.Log("Ignore to print the errorcode.");
                }
                
                if(numErrorCode < 0) 	printError(numErrorCode);
            }
        }        
    }

	public void AddToTime(int hours, int minutes, int seconds)
    {
		TimeSpan ts = new TimeSpan(hours, minutes, seconds);
		
		_swTime.Elapsed.Add(ts);
	}
    
    private void initCommon() {
        _dispatcher.AddAction(registerRegId);
	}   
    private void registerRegId(string jsonValue) {
        UnityEngine.Debug.Log ("NmHTTP::registerRegId - " + jsonValue);
	}
}
