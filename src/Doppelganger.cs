using UnityEngine;
using System;

/// <summary>
/// Ability that turns the card it is attached to into a copy of the selected card, by index.
/// </summary>
public class Doppelganger : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    
    
	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	/// <param name="selectCard">Select card.</param>
	/// <param name="effectindex">Effect index.</param>
	public void ExecuteAbility (GameObject selectCard, int effectindex)
	{
		if (selectCard != null) {
			// The owning card takes the target's index; the effect then plays on the owner, not on
			// the target.
			gameObject.GetComponent<Card> ().ChangeCardInfo (selectCard.GetComponent<Card> ().Index);
		
			// 이펙트 실행
			string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;

			// Tutorial scenes look up TutorialLib on the parent; every other scene expects a
			// CardLibrary on the parent.
			if (Registry._scene == GameScene._Scene_Tutorial) {
				TutorialLib dolib = transform.parent.GetComponent<TutorialLib> ();
				dolib.EffectPlay (GetComponent<Card> ().Unique, eName);
			} else {
				CardLibrary dolib = transform.parent.GetComponent<CardLibrary> ();
				dolib.EffectPlay (GetComponent<Card> ().Unique, eName);
			}
		}
	}

	/// <summary>
	/// Array form copies only the first element; the effect library is chosen by scene as in the single form.
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCard, int effectindex)
	{
		if (selectCard [0] != null) {
			gameObject.GetComponent<Card> ().ChangeCardInfo (selectCard [0].GetComponent<Card> ().Index);
			
			// 이펙트 실행
			string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
			if (Registry._scene == GameScene._Scene_Tutorial) {
				TutorialLib dolib = transform.parent.GetComponent<TutorialLib> ();
				dolib.EffectPlay (GetComponent<Card> ().Unique, eName);
			} else {
				CardLibrary dolib = transform.parent.GetComponent<CardLibrary> ();
				dolib.EffectPlay (GetComponent<Card> ().Unique, eName);
			}
		}
	}
}
