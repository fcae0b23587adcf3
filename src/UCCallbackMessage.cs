#define ENABLE_UC

using UnityEngine;
using System.Diagnostics;
using LitJson;

#if UNITY_EDITOR || UNITY_ANDROID
public class UCCallbackMessage : MonoBehaviour
{
	[Conditional("ENABLE_UC")]
	public void OnUCGameSdkCallback(string jsonstr)
	{
		log("UCCallbackMessage - OnUCGameSdkCallback message: jsonstr=" + jsonstr);
		
		JsonData jsonObj = JsonMapper.ToObject(jsonstr);
		string callbackType = (string) jsonObj["callbackType"];
		int code = (int)jsonObj["code"];
		JsonData data = jsonObj["data"];

        log(callbackType);
		
		switch (callbackType) {
            case "InitSDK":
                {
			        if (null != PluginUC.Instance)
                    {
                        PluginUC.Instance.DoInitResult(code, (string)data);
                    }
			    }
		        break;

		    case "Login":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoLoginResult(code, (string)data);
			    }
			    break;
			
		    case "Logout":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoLogoutResult(code, (string)data);
			    }
			    break;
			
		    case "FloatMenu":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoFloatMenu(code, (string)data);
			    }
			    break;
			
		    case "UserCenter":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoUserCenter(code, (string)data);
			    }
			    break;
			
		    case "EnterUI":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoEnterUI(code, (string)data);
			    }
			    break;
			
		    case "Pay":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoPayCallback(code, data);
			    }
			    break;
			
		    case "UPointCharge":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoUPointCharge(code, (string)data);
			    }
			    break;
			
		    case "IsUCVip":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoIsUCVipResult(code, (bool)data);
			    }
			    break;
			
		    case "GetUCVipInfo":
			    if (null != PluginUC.Instance)
                {
				    PluginUC.Instance.DoGetUCVipInfoResult(code, data);
			    }
			    break;

			default:
				break;
		}
	}
	
	[Conditional("ENABLE_UC")]
	private void log(string msg)
	{
		print(msg);
	}
}
#endif
