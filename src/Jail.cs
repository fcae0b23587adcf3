/*
 * Jails a target card on behalf of the card this component sits on. The target first loses its
 * loop effect and any attached buff or debuff. It is then set jailed and records this card's
 * Unique id and the given libtype as its debuff source, after which sound 4 plays and the effect
 * for the index is shown. A looping effect is stored on the target and also gives this card a
 * shielddown_loop effect through its parent's library, while a fire effect plays only on the
 * target.
 */
using UnityEngine;

public class Jail : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility(GameObject selectCard, int libtype, CardLibrary doLib, int effectindex)
	{
		if(selectCard != null)
		{
			// Dropping the target's current loop effect first clears the way for the jail loop set
			// below.
			selectCard.GetComponent<Card>().DestroyLoopEffect();

			// Only one of buff or debuff is cleared; IsBuff wins when both are set.
			if( selectCard.GetComponent<Card>().IsBuff )
			{
				selectCard.GetComponent<Card>().DestroyBuffCard();
				selectCard.GetComponent<Card>().MemoryBuffCard( 0, 0 );
			}
			else if( selectCard.GetComponent<Card>().IsDeBuff )
			{
				selectCard.GetComponent<Card>().DestroyDeBuffCard();
				selectCard.GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
			}

			selectCard.GetComponent<Card>().SetJail( true );
			// This must follow the cleanup above, which writes 0,0 into the same debuff record; in
			// the reverse order the jail source would be erased.
			selectCard.GetComponent<Card>().MemoryDeBuffCard( GetComponent<Card>().Unique, libtype );

			// Sound 4 is played through the battle game's sound object; the other overloads use
			// their own mode's sound object.
			InGame._gsound.Play( 4 );

			int CardID = selectCard.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCard.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );

				// The jailer's loop is started by the library on this object's parent, which need
				// not be doLib.
				CardLibrary lib = transform.parent.GetComponent<CardLibrary>();
				int refCardID = transform.GetComponent<Card>().Unique;
				transform.GetComponent<Card>().SetLoopEffect( lib.EffectPlayLoop( refCardID, "shielddown_loop" ) );
			}
			else
			{
				// Non-looping jail effects touch only the target; this card gets no loop.
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject selectCard, int libtype, TutorialLib doLib, int effectindex)
	{
		if (selectCard != null)
		{
			selectCard.GetComponent<Card>().DestroyLoopEffect();

			if (selectCard.GetComponent<Card>().IsBuff)
			{
				selectCard.GetComponent<Card>().DestroyBuffCard();
				selectCard.GetComponent<Card>().MemoryBuffCard(0, 0);
			}
			else if (selectCard.GetComponent<Card>().IsDeBuff)
			{
				selectCard.GetComponent<Card>().DestroyDeBuffCard();
				selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
			}

			selectCard.GetComponent<Card>().SetJail(true);
			selectCard.GetComponent<Card>().MemoryDeBuffCard(GetComponent<Card>().Unique, libtype);

			// The tutorial form plays sound 4 through TutorialScene.
			TutorialScene._gsound.Play(4);

			int CardID = selectCard.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string name = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(CardID, name));

				TutorialLib lib = transform.parent.GetComponent<TutorialLib>();
				int refCardID = transform.GetComponent<Card>().Unique;
				transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(refCardID, "shielddown_loop"));
			}
			else
			{
				string name = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(CardID, name);
			}
		}
	}

	/// <summary>
	/// In the network form, the parent's NetCardLibrary starts the shielddown loop.
	/// </summary>
	public void ExecuteAbility( GameObject selectCard, int libtype, NetCardLibrary doLib, int effectindex )
	{
		if( selectCard != null )
		{
			selectCard.GetComponent<Card>().DestroyLoopEffect();

			if( selectCard.GetComponent<Card>().IsBuff )
			{
				selectCard.GetComponent<Card>().DestroyBuffCard();
				selectCard.GetComponent<Card>().MemoryBuffCard( 0, 0 );
			}
			else if( selectCard.GetComponent<Card>().IsDeBuff )
			{
				selectCard.GetComponent<Card>().DestroyDeBuffCard();
				selectCard.GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
			}

			selectCard.GetComponent<Card>().SetJail( true );
			selectCard.GetComponent<Card>().MemoryDeBuffCard( GetComponent<Card>().Unique, libtype );

			NetGame._gsound.Play( 4 );

			int CardID = selectCard.GetComponent<Card>().Unique;

			// 루프 이펙트 처리
			if( Registry._effectinfo.IsEffectPlayLoop( effectindex ) )
			{
				string name = Registry._effectinfo.GetEffectLoopName( effectindex );
				selectCard.GetComponent<Card>().SetLoopEffect( doLib.EffectPlayLoop( CardID, name ) );

				NetCardLibrary lib = transform.parent.GetComponent<NetCardLibrary>();
				int refCardID = transform.GetComponent<Card>().Unique;
				transform.GetComponent<Card>().SetLoopEffect( lib.EffectPlayLoop( refCardID, "shielddown_loop" ) );
			}
			else
			{
				string name = Registry._effectinfo.GetEffectFireName( effectindex );
				doLib.EffectPlay( CardID, name );
			}
		}
	}
}
