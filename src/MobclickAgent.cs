/*
 * Forwards session, event and duration reports to a Java analytics class over JNI. The nested
 * holder loads the Java class handle and the current Unity activity once, on the first read of
 * Agent or Context, and every static method shares them. Start and OnApplicationPause send resume
 * and pause as focus changes, and UmengDispose releases both references. The #define applies to
 * this file only, so calls to the ENABLE_UMENG conditional methods made elsewhere are dropped
 * unless that code defines the symbol too.
 */
#define ENABLE_UMENG
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public sealed class MobclickAgent : MonoBehaviour
{
    /// <summary>
    /// The field initializer runs before the static constructor body, so instance_mobclick already
    /// exists when setWrapper is called. Both run on the first access to either field.
    /// </summary>
    private static class SingletonHolder
    {
        internal static AndroidJavaClass instance_mobclick = new AndroidJavaClass("com.umeng.analytics.MobclickAgent");
        internal static AndroidJavaObject instance_context;

        static SingletonHolder()
        {
            // AndroidJavaClass never be null!
            instance_mobclick.CallStatic("setWrapper", WRAPPER_SDK_TYPE, WRAPPER_SDK_VERSION);
            // The UnityPlayer handle is needed only to read currentActivity, so it is disposed at
            // once. The activity it returned stays in instance_context.
            using (var jcu = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                instance_context = jcu.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }

    private const string WRAPPER_SDK_TYPE = "Unity";
    private const string WRAPPER_SDK_VERSION = "1.0";

    /// <summary>
    /// Unless an earlier call has already read Agent, this is where the holder's setup runs.
    /// </summary>
    private void Start()
    { 
        MobclickAgent.setLogEnabled(true);
        MobclickAgent.onResume();
    }

    public void Dispose()
    {
        this.UmengDispose();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            MobclickAgent.onPause();
        }
        else
        {
            MobclickAgent.onResume();
        }
    }

    /// <summary>
    /// Any call made after this reaches the disposed objects, because the holder never reloads its
    /// fields.
    /// </summary>
    [Conditional("ENABLE_UMENG")]
    public void UmengDispose () 
    {
        Agent.Dispose();
        Context.Dispose();
    }

    private static AndroidJavaClass Agent
    {
        get
        {
            return MobclickAgent.SingletonHolder.instance_mobclick;
        }
    }

    private static AndroidJavaObject Context
    {
        get
        {
            return MobclickAgent.SingletonHolder.instance_context;
        }
    }


    [Conditional("ENABLE_UMENG")]
    public static void onResume()
    {
        Agent.CallStatic("onResume", Context);
       
    }

    [Conditional("ENABLE_UMENG")]
    public static void onPause()
    {
        Agent.CallStatic("onPause", Context);

    }

    // tag: event ID
    [Conditional("ENABLE_UMENG")]
    public static void onEvent(string tag)
    {
        Agent.CallStatic("onEvent", Context, tag);

    }

    // tag: event ID , label: event label
    [Conditional("ENABLE_UMENG")]
    public static void onEvent(string tag, string label)
    {
        Agent.CallStatic("onEvent", Context, tag, label);

    }


    // accumulation, acc: event accumulation value
    [Conditional("ENABLE_UMENG")]
    public static void onEvent(string tag, string label, int acc)
    {
        Agent.CallStatic("onEvent", Context, tag, label, acc);

    }

    [Conditional("ENABLE_UMENG")]
    public static void onEvent(string id, Dictionary<string, string> dic)
    {
        Agent.CallStatic("onEvent", Context, id, ToJavaHashMap(dic));

    }

    [Conditional("ENABLE_UMENG")]
    public static void onEventDuration(string id, long duration)
    {
        Agent.CallStatic("onEventDuration", Context, id, duration);

    }

    [Conditional("ENABLE_UMENG")]
    public static void onEventDuration(string id, string label, long duration)
    {
        Agent.CallStatic("onEventDuration", Context, id, label, duration);

    }

    [Conditional("ENABLE_UMENG")]
    public static void onEventDuration(string id, Dictionary<string, string> dic, long duration)
    {
        Agent.CallStatic("onEventDuration", Context, id, ToJavaHashMap(dic), duration);

    }

    /// <summary>
    /// This call, setLogEnabled and setEnableLocation pass no activity. Each maps to a Java method
    /// with a different name: setSessionContinueMillis, setDebugMode and setAutoLocation.
    /// </summary>
    [Conditional("ENABLE_UMENG")]
    public static void setContinueSessionMillis(long milliseconds)
    {
        Agent.CallStatic("setSessionContinueMillis", milliseconds);

    }

    [Conditional("ENABLE_UMENG")]
    public static void setLogEnabled(bool enabled)
    {
        Agent.CallStatic("setDebugMode", enabled);

    }

    // 立即发送
    [Conditional("ENABLE_UMENG")]
    public static void flush ()
    {
        Agent.CallStatic("flush", Context);
    }


    // 地理位置上报功能
    [Conditional("ENABLE_UMENG")]
    public static void setEnableLocation(bool reportLocation)
    {
        Agent.CallStatic("setAutoLocation", reportLocation);
    }

    #region 内部方法

    /// <summary>
    /// Copies the dictionary into a new java.util.HashMap by calling put over raw JNI. The method
    /// ID is looked up once, and one two-slot argument array is reused for each entry. Keys and
    /// values are wrapped as java.lang.String only for the call. The map keeps its own references,
    /// so disposing the wrappers leaves the entries in place. An empty dictionary gives an empty
    /// map, and a null one throws at the foreach.
    /// </summary>
    private static AndroidJavaObject ToJavaHashMap(Dictionary<string, string> dic)
    {
        AndroidJavaObject hashmapJavaObj = new AndroidJavaObject("java.util.HashMap");

        var put = AndroidJNIHelper.GetMethodID(hashmapJavaObj.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] args = new object[2];
        foreach (var kvp in dic)
        {
            using (var k = new AndroidJavaObject("java.lang.String", kvp.Key))
            {
                using (var v = new AndroidJavaObject("java.lang.String", kvp.Value))
                {
                    args[0] = k;
                    args[1] = v;

                    AndroidJNI.CallObjectMethod(hashmapJavaObj.GetRawObject(), put, AndroidJNIHelper.CreateJNIArgArray(args));
                }
            }
        }
        return hashmapJavaObj;
    }

    #endregion
}
