/*
 * Raises a card's temporary attack by val2 and restores its defense by val1, redraws its value
 * display, then plays the effect registered under an effect index. Looping effects are started
 * through the library and handed to the card with SetLoopEffect. One-shot fire effects are played
 * by the library using the card's Unique id. Array overloads walk maxcount slots and skip nulls,
 * single overloads skip a null object, and the battle, tutorial and network variants share these
 * steps.
 */
using UnityEngine;

public class Heal_AtkUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility( GameObject[] selectCards, CardLibrary doLib, int place, int maxcount, int val1, int val2, int effectindex )
	{
		// Indices 0 to maxcount-1 are read, so the array must have at least maxcount slots; for
		// example, maxcount 3 with {A, B, null} buffs A and B.
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				// Temp_Attack is additive: a card at 2 with val2 of 3 ends at 5, and a negative
				// val2 lowers it.
				selectCards[i].GetComponent<Card>().Temp_Attack += val2;
				selectCards[i].GetComponent<Card>().HealDefense( val1 );

				// The redraw follows both stat changes, so one refresh covers attack and defense.
				selectCards[i].GetComponent<Card>().SetValueTexture();

				// The id is read once and used by whichever effect branch runs.
				int CardID = selectCards[i].GetComponent<Card>().Unique;

				// 루프 이펙트 처리
				if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
				{
					string name = Registry._effectinfo.GetEffectLoopName( effectindex );
					// The loop handle returned by the library is stored on the card, whereas the
					// fire effect below is not stored.
					selectCards[i].GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
				}
				else
				{
					string name = Registry._effectinfo.GetEffectFireName( effectindex );
					// Non-looping effects are fire-and-forget: the library plays them by card id
					// and name.
					doLib.EffectPlay( CardID, name );
				}
			}
		}
	}
	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject[] selectCards, TutorialLib doLib, int place, int maxcount, int val1, int val2, int effectindex)
	{
		// This is the tutorial array form, with the same slot bounds and null skipping.
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				selectCards[i].GetComponent<Card>().Temp_Attack += val2;
				selectCards[i].GetComponent<Card>().HealDefense(val1);

				selectCards[i].GetComponent<Card>().SetValueTexture();

				int CardID = selectCards[i].GetComponent<Card>().Unique;

				// 루프 이펙트 처리
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string name = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(CardID, name));
				}
				else
				{
					string name = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(CardID, name);
				}
			}
		}
	}

	/// <summary>
	/// This is the single-card form, keeping the same order: attack, defense, redraw, effect.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, CardLibrary doLib, int val1, int val2, int effectindex )
	{
		if( selectCards != null )
		{
			selectCards.GetComponent<Card>().Temp_Attack += val2;
			selectCards.GetComponent<Card>().HealDefense( val1 );
			selectCards.GetComponent<Card>().SetValueTexture();

			int CardID = selectCards.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCards.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
			}
			else
			{
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}
	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject selectCards, TutorialLib doLib, int val1, int val2, int effectindex)
	{
		// This is the tutorial single form, with the same order of steps.
		if (selectCards != null)
		{
			selectCards.GetComponent<Card>().Temp_Attack += val2;
			selectCards.GetComponent<Card>().HealDefense(val1);
			selectCards.GetComponent<Card>().SetValueTexture();

			int CardID = selectCards.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string name = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(CardID, name));
			}
			else
			{
				string name = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(CardID, name);
			}
		}
	}

	/// <summary>
	/// This is the network array form; only the library that starts effects differs.
	/// </summary>
	public void ExecuteAbility( GameObject[] selectCards, NetCardLibrary doLib, int place, int maxcount, int val1, int val2, int effectindex )
	{
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				selectCards[i].GetComponent<Card>().Temp_Attack += val2;
				selectCards[i].GetComponent<Card>().HealDefense( val1 );

				selectCards[i].GetComponent<Card>().SetValueTexture();

				int CardID = selectCards[i].GetComponent<Card>().Unique;

				// 루프 이펙트 처리
				if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
				{
					string name = Registry._effectinfo.GetEffectLoopName( effectindex );
					selectCards[i].GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
				}
				else
				{
					string name = Registry._effectinfo.GetEffectFireName( effectindex );
					doLib.EffectPlay( CardID, name );
				}
			}
		}
	}
	/// <summary>
	/// This is the network single form; a null object does nothing.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, NetCardLibrary doLib, int val1, int val2, int effectindex )
	{
		if( selectCards != null )
		{
			selectCards.GetComponent<Card>().Temp_Attack += val2;
			selectCards.GetComponent<Card>().HealDefense( val1 );
			selectCards.GetComponent<Card>().SetValueTexture();

			int CardID = selectCards.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCards.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
			}
			else
			{
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}
}
