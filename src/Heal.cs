/*
 * Restores defense on selected cards and plays the effect registered under an effect index on each
 * healed card. The registry decides whether the effect loops. A looping effect is started through
 * the library, and the handle it returns is stored on the card with SetLoopEffect. A one-shot fire
 * effect is simply played through the library by card id. The overloads cover array and single
 * targets for the battle, tutorial and network libraries, and all of them run the same steps.
 */
using UnityEngine;

public class Heal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility( GameObject[] selectCards, CardLibrary doLib, int place, int maxcount, int val, int effectindex )
	{
		// Indices 0 to maxcount-1 are visited, so the array needs at least maxcount entries; null
		// slots are skipped, so with maxcount 2 and {A, null} only A is healed.
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				// Healing is applied first; the effect choice below does not depend on it.
				selectCards[i].GetComponent<Card>().HealDefense( val );

				// 루프 이펙트 처리
				if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectLoopName( effectindex );
					// The returned loop effect is handed to the card through SetLoopEffect; the
					// library is only asked to start it.
					selectCards[i].GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
				}
				else
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectFireName( effectindex );
					// Fire effects are not stored on the card; the library plays them by card id
					// and name.
					doLib.EffectPlay( CardID, name );
				}
			}
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject[] selectCards, TutorialLib doLib, int place, int maxcount, int val, int effectindex)
	{
		// This is the tutorial array form; effect names still come from the shared Registry.
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				selectCards[i].GetComponent<Card>().HealDefense(val);

				// 루프 이펙트 처리
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(CardID, name));
				}
				else
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(CardID, name);
				}
			}
		}
	}

	/// <summary>
	/// This is the single-card form, with no place or count; a null object is ignored.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, CardLibrary doLib, int val, int effectindex )
	{
		if( selectCards != null )
		{
			selectCards.GetComponent<Card>().HealDefense( val );

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCards.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
			}
			else
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject selectCards, TutorialLib doLib, int val, int effectindex)
	{
		if (selectCards != null)
		{
			selectCards.GetComponent<Card>().HealDefense(val);

			// 루프 이펙트 처리
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(CardID, name));
			}
			else
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(CardID, name);
			}
		}
	}

	/// <summary>
	/// This is the network array form: the steps are identical, and the network library starts the
	/// effects.
	/// </summary>
	public void ExecuteAbility( GameObject[] selectCards, NetCardLibrary doLib, int place, int maxcount, int val, int effectindex )
	{
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				selectCards[i].GetComponent<Card>().HealDefense( val );

				// 루프 이펙트 처리
				if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectLoopName( effectindex );
					selectCards[i].GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
				}
				else
				{
					int CardID = selectCards[i].GetComponent<Card>().Unique;
					string name = Registry._effectinfo.GetEffectFireName( effectindex );
					doLib.EffectPlay( CardID, name );
				}
			}
		}
	}

	/// <summary>
	/// This is the network single form, with the same null check and effect choice.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, NetCardLibrary doLib, int val, int effectindex )
	{
		if( selectCards != null )
		{
			selectCards.GetComponent<Card>().HealDefense( val );

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCards.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );
			}
			else
			{
				int CardID = selectCards.GetComponent<Card>().Unique;
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}
}
