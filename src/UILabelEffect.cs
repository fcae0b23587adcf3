/*
 * Animates the object in two phases with tweens added at Start. It moves from StartPos to ShowPos
 * and fades from StartAlpha to ShowAlpha over duration seconds. When that movement finishes,
 * EndShow waits delay seconds, then moves it to EndPos and fades it to EndAlpha.
 */
using UnityEngine;

public class UILabelEffect : MonoBehaviour {

    public Vector3 StartPos = Vector3.zero;
    public Vector3 ShowPos = Vector3.zero;
    public Vector3 EndPos = Vector3.zero;

    public float StartAlpha = 0;
    public float EndAlpha = 0;
    public float ShowAlpha = 1;

    public float duration = 1;
    public float delay = 2;

    TweenPosition tweenPosition;
    TweenAlpha tweenAlpha;

	// Use this for initialization
	void Start () {
        tweenPosition = gameObject.AddComponent<TweenPosition>();
        tweenAlpha = gameObject.AddComponent<TweenAlpha>();

        tweenPosition.from = StartPos;
        tweenPosition.to = ShowPos;
        tweenPosition.duration = duration;
        EventDelegate ed = new EventDelegate(this, "EndShow");
        // The finish callback is found by name, so it must stay equal to the EndShow method name.
        tweenPosition.onFinished.Add(ed);

        tweenAlpha.from = StartAlpha;
        tweenAlpha.to = ShowAlpha;
        tweenAlpha.duration = duration;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void EndShow()
    {
        tweenPosition.enabled = true;
        tweenPosition.from = ShowPos;
        tweenPosition.to = EndPos;
        tweenPosition.delay = delay;
        // Clearing the name stops EndShow from running again when the second move finishes. With
        // the defaults, the object fades in over 1 s, holds for 2 s and fades out over 1 s, with
        // alpha going 0 to 1 to 0.
        tweenPosition.onFinished[0].methodName = string.Empty;
        
        tweenPosition.ResetToBeginning();

        tweenAlpha.enabled = true;
        tweenAlpha.from = ShowAlpha;
        tweenAlpha.to = EndAlpha;
        tweenAlpha.delay = delay;
        tweenAlpha.ResetToBeginning();
    }
}
