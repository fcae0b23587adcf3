// Stand-in for the NGUI 3 widgets: they keep their state (text, sprite, alpha, depth, values) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	protected Color mColor = Color.white;
	protected int mDepth = 0;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected Texture mTexture;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	protected float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	protected UIAtlas mAtlas;
	protected string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
	protected string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UIPanel : UIRect
{
	protected float mAlpha = 1f;
	protected Vector4 mClipRange = Vector4.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public void Refresh()
	{
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UIProgressBar : MonoBehaviour
{
	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// Flips its value on a click; the screens set and read it.
/// </summary>
public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;
	protected bool mIsActive = false;
	protected bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (mStarted) mIsActive = value; else startsActive = value; }
	}

	protected virtual void Start()
	{
		mIsActive = startsActive;
		mStarted = true;
	}

	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}
}

/// <summary>
/// Shows normalSprite, hoverSprite or pressedSprite on its target sprite as the pointer presses it.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	protected virtual void OnEnable()
	{
		SetSprite(normalSprite);
	}

	protected virtual void OnPress(bool pressed)
	{
		if (enabled) SetSprite(pressed ? pressedSprite : normalSprite);
	}

	void SetSprite(string sprite)
	{
		if (target == null) target = GetComponent<UISprite>();
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}

/// <summary>
/// Keeps the lines added to it and shows them in its label.
/// </summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 50;
	protected List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}

/// <summary>
/// Plays frameCount frames at framesPerSecond, then stops unless it loops. The frames' sprites live in an
/// atlas that the stand-in has not got, so frameCount says how many there are.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	public int frameCount = 8;
	protected bool mActive = true;
	protected int mIndex = 0;
	protected float mDelta = 0f;

	public bool isPlaying
	{
		get { return mActive; }
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
	}

	protected virtual void Update()
	{
		if (!mActive || frameCount < 1 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			mIndex++;
			if (mIndex >= frameCount)
			{
				mIndex = 0;
				mActive = loop;
			}
		}
	}
}
