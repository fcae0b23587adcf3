using UnityEngine;

/// <summary>
/// The opening-hand redraw window of every battle (UI/3/Prefabs/UIRedraw, UIRedraw_Panel): the
/// five dealt cards, the time left, the redraw price and the OK button. Declared here with the members
/// the game calls; the bodies are written by issue 6.
/// </summary>
public class UIRedraw : MonoBehaviour {

	public bool _inputRedrawPossible;

	public void SetFirstRedraw(bool first)
	{
		// Written by issue 6.
	}

	public void ClearDrawItem()
	{
		// Written by issue 6.
	}

	public void SetDrawItem(int unique, int cardIndex)
	{
		// Written by issue 6.
	}

	public void SetLeftTime(int seconds)
	{
		// Written by issue 6.
	}

	public void ViewPlayerGold(int gold)
	{
		// Written by issue 6.
	}

	public void ClickOk()
	{
		// Written by issue 6.
	}
}
