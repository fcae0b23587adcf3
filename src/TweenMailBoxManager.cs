/*
 * On start, looks for the children named "UIMailBox_List_Panel" and "tween" and, if found, puts
 * their TweenScale into the base class's two tween slots. The first of these overrides the root
 * tween Init stored. It then plays the pop-up scale animation.
 */
using UnityEngine;

public class TweenMailBoxManager : TweenPopUpManager
{
	private GameObject listPanel = null;
	private GameObject tweenGameObject = null;
	
	// Use this for initialization
	void Start ()
	{
		Init();
		Transform[] findObject = GetComponentsInChildren<Transform>();
		foreach ( var _find in findObject){
			if(_find.gameObject.name == "UIMailBox_List_Panel"){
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
