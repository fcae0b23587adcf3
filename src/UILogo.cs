using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades the "logo" child in, holds it, fades it out, then asks the current StageLogo to move on.
/// </summary>
public class UILogo : MonoBehaviour 
{

	private TweenAlpha twa;

	//finish_더블 방지
	private int _finish_count = 0; 

	void Awake () 
	{
		// 오브젝트 설정
		SettingObject();

		// 이벤트 설정
		twa.eventReceiver = this.transform.gameObject;
		twa.callWhenFinished = "FinishDoit";
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void TweenLogo()
	{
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
			if(tr.gameObject.name == "logo") 
			{
				twa = tr.gameObject.GetComponent<TweenAlpha>();
			}
		}
	}
	
	/*
	 * twealpha 이벤트 받기
	 */
	public void FinishDoit()
	{
		// The tween calls back after fade-in and again after fade-out; the count tells the two
		// apart, so the reverse is started only once.
		if(_finish_count == 0)
		{
			StartCoroutine(delayLogo());
			_finish_count = 1;
		}	
		else if(_finish_count == 1)
		{
			// Cast assumes the current stage component is a StageLogo.
			StageLogo cur_stage = (StageLogo)(FirstGame._stage.GetCurComponent());
			cur_stage.Logo2Next();
		}
	}
	
	IEnumerator delayLogo()
	{
		// Holds the fully shown logo for 1.5 seconds before fading out.
		yield return new WaitForSeconds(1.5f);
		twa.PlayReverse();
	}

}
