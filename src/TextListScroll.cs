using UnityEngine;

/// <summary>
/// The card description list of the battle screen: NewText replaces what the UITextList on this
/// object shows.
/// </summary>
public class TextListScroll : MonoBehaviour {

	public void NewText(string text)
	{
		UITextList list = GetComponent<UITextList>();
		list.Clear();
		list.Add(text);
	}
}
