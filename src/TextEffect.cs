/*
 * Types a string into a UILabel, adding one visible character every textTime seconds. SettingText
 * moves one character of showText into uiText and returns true only after a visible character, so
 * Update loops it until one appears. As a result, line-start spaces, backslashes and bracketed
 * codes cost no time. ShowTextEffect starts a run, and SkipText builds the whole text at once.
 */
using UnityEngine;

public class TextEffect : MonoBehaviour {

	public float textTime;

	private string showText = string.Empty;
	private string uiText = string.Empty;
	private UILabel uiLabel;
	private bool showEffect;
	private int index;
	private float checkTime;
	private int endIndex;
	private int _maxLength;
	private int curLength;
	private bool bEncoding;

	// Use this for initialization
	void Awake () {
		uiLabel = GetComponent<UILabel>();
	}

	bool SettingText()
	{
		if (index >= endIndex)
			return true;

		// A space at the start of a line (curLength 0) is dropped.
		if (curLength == 0 && showText[index] == ' ') {
						index++;
						return false;
				}

		// A backslash is copied and restarts the line-length count.
		if (showText[index] == '\\')
		{
			curLength = 0;
			uiText = string.Format("{0}{1}", uiText, showText[index++]);
			return false;
		}

		// Characters from '[' through ']' are copied without counting toward line length, so
		// markup inside brackets does not cause wrapping.
		if (showText[index] == '[')
		{
			bEncoding = true;
			uiText = string.Format("{0}{1}", uiText, showText[index++]);
			return false;
		}

		if (showText[index] == ']')
		{
			bEncoding = false;
			uiText = string.Format("{0}{1}", uiText, showText[index++]);
			return false;
		}

		if (bEncoding)
		{
			uiText = string.Format("{0}{1}", uiText, showText[index++]);
			return false;
		}

		// When the count reaches _maxLength, the character is written followed by a newline. With
		// maxLength 3, "abcdef" becomes "abcd\nef".
		if (curLength == _maxLength)
		{
			curLength = 0;
			uiText = string.Format("{0}{1}\n", uiText, showText[index++]);
		}
		else
		{
			uiText = string.Format("{0}{1}", uiText, showText[index++]);
			curLength++;
		}
		return true;
	}

	// Update is called once per frame
	void Update () {
		if (showEffect)
		{
			if (index == endIndex)
			{
				showEffect = false;
				return;
			}

			float checkCurTime = Time.time;

			if (checkCurTime - checkTime > textTime)
			{
				checkTime = checkCurTime;

				while(!SettingText());
				uiLabel.text = uiText;
			}
		}
	}

	public void SkipText()
	{
		CreateText();
		uiLabel.text = uiText;
		showEffect = false;
	}

	void CreateText()
	{
		bEncoding = false;
		curLength = 0;
		uiText = string.Empty;
		index = 0;
		// SettingText consumes exactly one character per call, so endIndex calls use up the whole
		// string.
		for(int i = 0; i < endIndex; ++i)
		{
			SettingText();
		}
	}

	public bool IsShowText()
	{
		return showEffect;
	}

	public bool ShowTextEffect(string text, int maxLength)
	{
		// Passing the text already set returns false and leaves the current run untouched.
		if (text == showText)
			return false;
		index = 0;
		_maxLength = maxLength;
		endIndex = text.Length;
		showEffect = true;
		showText = text;
		uiText = string.Empty;
		uiLabel.text = uiText;
		checkTime = Time.time;
		curLength = 0;

		return true;
	}
}
