/*
 * Plays a pop-up's entrance as a two-stage scale tween. ShowScale or Show tweens each non-null
 * tweenScale entry from scaleFrom to the overshoot scaleBy, and names ScaleByEnd as its finish
 * handler. ScaleByEnd then tweens back to scaleTo and plays the attached audio. Init must run
 * first to fetch the components. Subclasses may refill tweenScale before calling ShowScale.
 */
using UnityEngine;

public class TweenPopUpManager : MonoBehaviour
{
	private TweenPosition tweenPosition;
	private AudioSource audioSource;

	/// <summary>
	/// Two slots; an entry left null is skipped by every loop.
	/// </summary>
	protected TweenScale[] tweenScale = new TweenScale[2];

	public Vector3 from = new Vector3(0f, 500f, 0f);
	public Vector3 by = new Vector3(0f, -50f, 0f);
	public Vector3 to = new Vector3(0f, 0f, 0f);

	public Vector3 scaleFrom = new Vector3(0.1f, 0.1f, 0.1f);
	public Vector3 scaleBy = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 scaleTo = new Vector3(1f, 1f, 1f);

	public float byDuration = 0.3f;
	public float toDuration = 0.2f;


	public float scaleByDuration = 0.2f;
	public float scaleToDuration = 0.3f;

	// Use this for initialization
	void Start ()
	{
		Init();
		ShowScale();
	}

	protected void Init()
	{
		tweenPosition = GetComponent<TweenPosition>();
		tweenScale[0] = GetComponent<TweenScale>();
		audioSource = GetComponent<AudioSource>();
	}


	// Update is called once per frame
	void Update ()
	{
	}

	public void ToEnd()
	{

	}

	public void ByEnd()
	{
		tweenPosition.from = by;
		tweenPosition.to = scaleTo;
		tweenPosition.duration = toDuration;
		// The tween must already have at least one onFinished entry, because this renames its
		// first handler.
		tweenPosition.onFinished[0].methodName = "ToEnd";
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}

	public void Show()
	{
		gameObject.SetActive(true);

		foreach(var _tween in tweenScale)
		{
			if (_tween == null)
				continue;
			
			_tween.from = scaleFrom;
			_tween.to = scaleBy;
			_tween.duration = scaleByDuration;
			_tween.onFinished[0].methodName = "ScaleByEnd";
			_tween.enabled = true;
			// ResetToBeginning restarts the tween from its new from value.
			_tween.ResetToBeginning();
		}
	}

	public void ScaleByEnd()
	{
		foreach(var _tween in tweenScale)
		{
			if (_tween == null)
				continue;
			_tween.from = scaleBy;
			_tween.to = scaleTo;
			_tween.duration = scaleToDuration;
			// ToEnd has an empty body, so the chain ends here.
			_tween.onFinished[0].methodName = "ToEnd";
			_tween.enabled = true;
			_tween.ResetToBeginning();
		}
		// The sound plays as the settle stage begins, once per ScaleByEnd call.
		audioSource.Play();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowScale()
	{
		gameObject.SetActive(true);
		
		foreach(var _tween in tweenScale)
		{
			if (_tween == null)
				continue;
			
			// Only ShowScale sets ignoreTimeScale to false, so its tweens follow Time.timeScale.
			// Show leaves the configured setting.
			_tween.ignoreTimeScale = false;
			
			_tween.from = scaleFrom;
			_tween.to = scaleBy;
			_tween.duration = scaleByDuration;
			_tween.onFinished[0].methodName = "ScaleByEnd";
			_tween.enabled = true;
			_tween.ResetToBeginning();
		}
	}
}
