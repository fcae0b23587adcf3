/*
 * Works like the mail box version but looks for "UIMyInfo_List_Panel" and "tween". Any TweenScale
 * it finds goes into the two base tween slots before the pop-up scale animation plays.
 */
using UnityEngine;

public class TweenMyInfoBoxManager : TweenPopUpManager
{
	GameObject listPanel = null;
	GameObject tweenGameObject = null;

	// Use this for initialization
	void Start () {
		Init();
		Transform[] findObject = GetComponentsInChildren<Transform>();
		foreach ( var _find in findObject){
			if(_find.gameObject.name == "UIMyInfo_List_Panel"){
				listPanel = _find.gameObject;
				tweenScale[0] = listPanel.GetComponent<TweenScale>();
			}
			else if (_find.gameObject.name == "tween"){
				tweenGameObject = _find.gameObject;
				tweenScale[1] = tweenGameObject.GetComponent<TweenScale>();
			}
		}
		ShowScale();
	}
}
