using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILogoUC : MonoBehaviour 
{
	private TweenAlpha twa;
	//finish_더블 방지
	private int _finish_count = 0; 
	void Awake () 
	{
		// 오브젝트 설정
		SettingObject();
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// Tween Logo
	public void TweenLogoEnd()
	{
		// First call follows fade-in; the second, after fade-out, hands over to the Pellarex logo.
		if(_finish_count == 0)
		{
			StartCoroutine(delayLogo());
			_finish_count = 1;
		}	
		else if(_finish_count == 1)
		{
			StageLogo cur_stage = (StageLogo)(FirstGame._stage.GetCurComponent());
			// LogoPellarex is a coroutine, so it must be started rather than called.
			StartCoroutine(cur_stage.LogoPellarex());
		}
	}

	/*
	 * 오브젝트 찾는 매서드
	 */
	public void SettingObject()
	{
		// 여기에서 컴포넌트 찾기
		Transform[] tr_List 	= GetComponentsInChildren<Transform>();
		
		// logo
		foreach(Transform tr in tr_List)
		{
			if(tr.gameObject.name == "logo3") 
			{
				twa = tr.gameObject.GetComponent<TweenAlpha>();
			}
		}
	}
	IEnumerator delayLogo()
	{
		yield return new WaitForSeconds(1.5f);
		// Fade-out is forced to 0.7 seconds.
		twa.duration = 0.7f;
		twa.PlayReverse();
	}
}
