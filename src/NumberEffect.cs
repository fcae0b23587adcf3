/*
 * Counts a UILabel's number from a start value to a target over ShowTime seconds, after an
 * optional StartDelayTime, then runs an optional callback once. ShowEffect may be called before
 * Start has fetched the label; in that case setLabel makes Start write the first value instead.
 * FixedUpdate does the counting, and OnDisable jumps the label straight to the target.
 */
using UnityEngine;

public class NumberEffect : MonoBehaviour {

	public float StartDelayTime;

	private float DefaultStartDelayTime;
	private UILabel label;
	private int startNum;
	private int destNum;
	private int _cur;
	private bool show;
	private float startTime;
  	
	public float ShowTime = 1f;
	private bool start;
    private int moveNumber;
    private bool setLabel;
    private CallBackFun callBack;

    void Start () {
		label = gameObject.GetComponent<UILabel>();
		start = true;
		startTime = Time.time;
		// The inspector delay is kept here because FixedUpdate zeroes StartDelayTime once the
		// delay has passed, and ShowEffect restores it for each new run.
		DefaultStartDelayTime = StartDelayTime;
        if (setLabel == true)
        {
            label.text = _cur.ToString();
            if (moveNumber != 0)
                show = true;
            setLabel = false;
        }
    }
	void Update () {
	}

	public void ShowEffect(int _startNum, int _destNum, CallBackFun _callBack = null){
		_cur = _startNum;
		startNum = _startNum;
		destNum = _destNum;
		moveNumber = _destNum - _startNum;
        callBack = _callBack;

        // A run with no distance to cover still plays when a callback is given, so the callback
        // fires after the delay plus ShowTime.
        if (moveNumber != 0 || _callBack != null)
            show = true;
        if (start == true)
        {
            startTime = Time.time;
            label.text = _cur.ToString();
            StartDelayTime = DefaultStartDelayTime;
        }
        else
        {
            setLabel = true;
        }
	}
	void OnDisable(){
		show = false;
		label.text = destNum.ToString ();
	}

	void FixedUpdate(){
		if(!start)
			return;

		if(show){
			// During the delay phase startTime is reset when the delay ends, so the counting phase
			// measures its time from there.
			if(StartDelayTime != 0){
				float newTime = Time.time - startTime;
				
				if(newTime >= StartDelayTime){
					StartDelayTime = 0;
					startTime = Time.time;
				}
			}
			else{
				float newTime = Time.time - startTime;
				
				if(newTime >= ShowTime){
					show = false;
					label.text = destNum.ToString();
                    if (callBack != null)
                    {
                        callBack();
                        // The callback is cleared so it runs once per ShowEffect call.
                        callBack = null;
                    }
                    return;
				}
				
				int tempCur = 0;
				// Linear step with truncation: 0 to 100 over ShowTime 1 at newTime 0.25 gives 0 +
				// (int)25 = 25; counting 100 down to 0 at the same time gives 100 + (int)(-25) =
				// 75.
				tempCur = startNum + (int)(moveNumber * newTime / ShowTime);

				if(tempCur != _cur){
					_cur = tempCur;
					label.text = _cur.ToString();
				}
			}
		}
	}
}
