/*
 * Flips a UISprite through frames named spriteName plus a two-digit index, so spriteName "fx" with
 * spriteCount 3 shows fx00, fx01, fx02, with frames spaced aniTime/(spriteCount-1) seconds apart.
 * The UITweener style picks the mode. Once stops on the last frame. Loop restarts at frame 0.
 * PingPong walks back and forth. A nonzero checkDelayTime marks a pause of endDelayTime seconds at
 * the end of a pass, after which Update restarts through InitVar or InitPinPong.
 */
using UnityEngine;

public class SpriteEffect : MonoBehaviour {

	private enum PINPONG_TYPE
	{
		START,
		BACK,
	}

	[HideInInspector]public float endDelayTime;
	[HideInInspector]public float startDelayTime;
	[HideInInspector]public string spriteName = string.Empty;
	[HideInInspector]public int spriteCount = 1;
	[HideInInspector]public float aniTime = 1f;

	[HideInInspector]public UITweener.Style style;

	UISprite	sprite;

	float 	startTime;
	float 	changeTime;

	int 	curIndex;

	float 	checkTime;

	float   checkDelayTime;
	PINPONG_TYPE pinpong_type;

	void Awake(){
		sprite = gameObject.GetComponent<UISprite>();
	}

	void Start () {
		// Frame spacing: aniTime 1 and spriteCount 5 give 0.25 seconds, so the last frame, index
		// 4, shows at 1 second.
		changeTime = aniTime / (spriteCount - 1);
		Play();
	}

	public void Play()
	{
		InitVar();
	}

	private void InitVar()
	{
		curIndex = 0;

		// Only Once uses startDelayTime, by pushing the start time into the future so no frame
		// advances until it passes.
		if (style == UITweener.Style.Once)
			startTime = Time.time + startDelayTime;
		else
			startTime = Time.time;

		pinpong_type = PINPONG_TYPE.START;

		// checkTime is the elapsed time at which the next frame shows, and Update adds changeTime
		// after each step, so frame n shows at n*changeTime.
		checkTime = changeTime;
		sprite.spriteName =  string.Format("{0}{1:D2}", spriteName, curIndex);
		checkDelayTime = 0f;
	}

	private void InitPinPong()
	{
		// Each call reverses direction and starts the new pass on the end frame the sprite turned
		// on.
		if (pinpong_type == PINPONG_TYPE.START)
		{
			curIndex = spriteCount - 1;
			pinpong_type = PINPONG_TYPE.BACK;
		}
		else
		{
			curIndex = 0;
			pinpong_type = PINPONG_TYPE.START;
		}

		startTime = Time.time;
		checkTime = changeTime;
		sprite.spriteName =  string.Format("{0}{1:D2}", spriteName, curIndex);
		checkDelayTime = 0f;
	}
	
	void Update () {
		// checkDelayTime holds the Time.time at which the end pause began, and Update does nothing
		// else until endDelayTime has passed. Only Loop and PingPong set it.
		if (checkDelayTime != 0f)
		{
			if (Time.time - checkDelayTime >= endDelayTime)
			{
				if(style == UITweener.Style.Loop)
				{
					InitVar();
				} else if (style == UITweener.Style.PingPong) {
					InitPinPong();
				}
			}
			return;
		}
		
		if (Time.time - startTime >= checkTime)
		{
			checkTime += changeTime;

			if(style == UITweener.Style.PingPong)
			{
				if (pinpong_type == PINPONG_TYPE.START)
				{
					sprite.spriteName = string.Format("{0}{1:D2}", spriteName, ++curIndex);
					// The forward pass ends on index spriteCount-1; the backward pass ends on
					// index 0.
					if (curIndex + 1 == spriteCount)
					{
						if (endDelayTime <= 0f)
						{
							InitPinPong();
						} else
						{
							checkDelayTime = Time.time;
						}
					}
				} else if (pinpong_type == PINPONG_TYPE.BACK)
				{
					sprite.spriteName = string.Format("{0}{1:D2}", spriteName, --curIndex);
					if (curIndex == 0)
					{
						if (endDelayTime <= 0f)
						{
							InitPinPong();
						} else
						{
							checkDelayTime = Time.time;
						}
					}
				}
			} else
			{	
				sprite.spriteName = string.Format("{0}{1:D2}", spriteName, ++curIndex);
				if (curIndex + 1 == spriteCount)
				{
					if(style == UITweener.Style.Loop)
					{
						if (endDelayTime <= 0f)
						{
							InitVar();
						} else
						{
							checkDelayTime = Time.time;
						}
					}
					else
					{
						// Once leaves the last frame shown and disables the component so Update
						// stops.
						enabled = false;
					}
				}
			}
		}
	}
}
