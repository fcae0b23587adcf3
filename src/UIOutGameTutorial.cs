/*
 * Shows a tutorial image: Awake finds the Bg texture widget, SetTexture loads an image from
 * Resources named after the lowercased enum value plus _tuto, and a click on this object closes it
 * through OutGame._ui.
 */
using UnityEngine;

public class UIOutGameTutorial : MonoBehaviour
{
	#region Enum
	public enum OUT_GAME_TUTORIAL_TYPE
	{
		DECK,
		RANKING,
		ENCHANT,
		CARDPACK,
		HERO,
		ITEM,
		LOSE_COUNT,
		
		MAX
	}
	#endregion
	
	private UITexture uiTexture;
	private string fileName = "_tuto";
		
	void Awake()
	{
		Transform[] arr = GetComponentsInChildren<Transform>();
		foreach (Transform var in arr)
		{
			if (var.gameObject.name == "Bg")
			{
				uiTexture = var.GetComponent<UITexture>();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetTexture(OUT_GAME_TUTORIAL_TYPE eType)
	{
		// Example: HERO loads Textures/Tutorial/hero_tuto; if no such resource exists the cast
		// gives null and a null texture is set.
		Texture texture = Resources.Load(string.Format("Textures/Tutorial/{0}{1}", eType.ToString().ToLower(), fileName)) as Texture;
		uiTexture.mainTexture = texture;
	}
	
	void OnClick ()
	{
		OutGame._ui.DisableUI("UIOutGameTutorial", false, true);
	}	
}
