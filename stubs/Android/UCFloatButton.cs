// Stand-in for the UC game SDK's float button (drawn by the SDK over the game): a root object UCFloatButton that a touch logs out.
using UnityEngine;

namespace AndroidStandIn
{
	/// <summary>Shown by showFloatButton(x, y, true), gone with destroyFloatButton; a touch is the float
	/// menu's logout: the SDK logs the user out and calls back Logout.</summary>
	public class UCFloatButton : MonoBehaviour
	{
		public const string Name = "UCFloatButton";
		internal UCGameSdk Sdk;

		internal static void Show(UCGameSdk sdk, bool visible)
		{
			Engine.Post(delegate
			{
				GameObject button = GameObject.Find(Name);
				if (button != null && !visible)
					Destroy(button);
				else if (button == null && visible)
				{
					button = new GameObject(Name);
					button.AddComponent<BoxCollider>();
					button.AddComponent<UCFloatButton>().Sdk = sdk;
					DontDestroyOnLoad(button);
				}
			});
		}

		void OnClick()
		{
			Sdk.CallStatic("logout", null);
		}
	}
}
