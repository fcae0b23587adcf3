/*
 * Strips every temporary modifier from one card or from a set of cards and plays a dispel effect
 * on each. Six overloads cover either one card or an array, for each of CardLibrary, TutorialLib
 * and NetCardLibrary. The sound comes from the static _gsound of InGame, TutorialScene or NetGame
 * to match. For each non-null card the steps run in a fixed order: remove added passives, clear
 * the remembered buff or debuff, and zero Temp_Attack and Temp_Defense. Then it cancels any
 * turn-limited attack buff, drops the old loop effect, plays sound 6 and starts the new effect
 * picked by effectindex.
 */
using UnityEngine;

public class AllMagicDispel : MonoBehaviour {

	public AllMagicDispel() {}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	
	
	/// <summary>
	/// Only the first maxcount slots are visited, so maxcount must not exceed selectCard.Length.
	/// Null or destroyed slots are skipped, which lets callers pass a fixed-size array with gaps.
	/// Each card gets its own sound and effect, so three cards play sound 6 three times.
	/// </summary>
	public void ExcuteAbility(GameObject[] selectCard, CardLibrary doLib, int maxcount, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCard[i] != null)
			{
				selectCard[i].GetComponent<Passive>().DestroyAddPassive();
				// Only one of buff or debuff is cleared per card, and buff takes precedence.
				// MemoryBuffCard(0, 0) or MemoryDeBuffCard(0, 0) wipes the stored source and type.
				if (selectCard[i].GetComponent<Card>().IsBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyBuffCard();
					selectCard[i].GetComponent<Card>().MemoryBuffCard(0, 0);
				}
				else if (selectCard[i].GetComponent<Card>().IsDeBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyDeBuffCard();
					selectCard[i].GetComponent<Card>().MemoryDeBuffCard(0, 0);
				}
				
				// Temporary values are set to zero rather than reduced, so Temp_Attack 3 and
				// Temp_Defense -1 both end at 0, however many effects built them.
				selectCard[i].GetComponent<Card>().Temp_Attack = 0;
				selectCard[i].GetComponent<Card>().Temp_Defense = 0;
				// SetValueTexture refreshes the displayed values right after they are zeroed,
				// before the turn buff branch may reset battle attack.
				selectCard[i].GetComponent<Card>().SetValueTexture();
				
				
				// The turn buff value is zeroed before SetBattleAttackValue and the flag is
				// cleared after. Later abilities check IsTurn_AttackBuff before re-adding
				// Turn_AttackValue through AddAttack, so this cleared flag stops them. A card
				// without the flag keeps its Turn_AttackValue untouched.
				if (selectCard[i].GetComponent<Card>().IsTurn_AttackBuff)
				{
					selectCard[i].GetComponent<Card>().Turn_AttackValue = 0;
					selectCard[i].GetComponent<Card>().SetBattleAttackValue();
					selectCard[i].GetComponent<Card>().IsTurn_AttackBuff = false;
				}
				
				// The old loop is destroyed before the new effect starts; doing it afterwards
				// would remove the loop just set by SetLoopEffect.
				selectCard[i].GetComponent<Card>().DestroyLoopEffect();
				
				InGame._gsound.Play(6);
				
				int unique = selectCard[i].GetComponent<Card>().Unique;
				// IsEffectPlayLoop chooses between two paths. One is a persistent effect stored on
				// the card with SetLoopEffect; the other is a one-shot EffectPlay keyed by the
				// card's Unique.
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCard[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Tutorial variant of the array overload: same steps, with effects from TutorialLib and the
	/// sound from TutorialScene._gsound.
	/// </summary>
	public void ExcuteAbility(GameObject[] selectCard, TutorialLib doLib, int maxcount, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCard[i] != null)
			{
				selectCard[i].GetComponent<Passive>().DestroyAddPassive();
				if (selectCard[i].GetComponent<Card>().IsBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyBuffCard();
					selectCard[i].GetComponent<Card>().MemoryBuffCard(0, 0);
				}
				else if (selectCard[i].GetComponent<Card>().IsDeBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyDeBuffCard();
					selectCard[i].GetComponent<Card>().MemoryDeBuffCard(0, 0);
				}
				
				selectCard[i].GetComponent<Card>().Temp_Attack = 0;
				selectCard[i].GetComponent<Card>().Temp_Defense = 0;
				selectCard[i].GetComponent<Card>().SetValueTexture();
				
				
				if (selectCard[i].GetComponent<Card>().IsTurn_AttackBuff)
				{
					selectCard[i].GetComponent<Card>().Turn_AttackValue = 0;
					selectCard[i].GetComponent<Card>().SetBattleAttackValue();
					selectCard[i].GetComponent<Card>().IsTurn_AttackBuff = false;
				}
				
				selectCard[i].GetComponent<Card>().DestroyLoopEffect();
				
				TutorialScene._gsound.Play(6);
				
				int unique = selectCard[i].GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCard[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Single-card variant for CardLibrary. It runs the same reset sequence as the array overload
	/// once, and does nothing for a null or destroyed card.
	/// </summary>
	public void ExcuteAbility(GameObject selectCard, CardLibrary doLib, int effectindex)
	{
		if (selectCard != null)
		{					
			selectCard.GetComponent<Passive>().DestroyAddPassive();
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
			
			selectCard.GetComponent<Card>().Temp_Attack = 0;
			selectCard.GetComponent<Card>().Temp_Defense = 0;
			selectCard.GetComponent<Card>().SetValueTexture();
			
			
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff)
			{
				selectCard.GetComponent<Card>().Turn_AttackValue = 0;
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				selectCard.GetComponent<Card>().IsTurn_AttackBuff = false;
			}
			
			selectCard.GetComponent<Card>().DestroyLoopEffect();
			
			InGame._gsound.Play(6);
			
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	
	/// <summary>
	/// Single-card tutorial variant, using TutorialLib and TutorialScene._gsound.
	/// </summary>
	public void ExcuteAbility(GameObject selectCard, TutorialLib doLib, int effectindex)
	{
		if (selectCard != null)
		{					
			selectCard.GetComponent<Passive>().DestroyAddPassive();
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
			
			selectCard.GetComponent<Card>().Temp_Attack = 0;
			selectCard.GetComponent<Card>().Temp_Defense = 0;
			selectCard.GetComponent<Card>().SetValueTexture();
			
			
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff)
			{
				selectCard.GetComponent<Card>().Turn_AttackValue = 0;
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				selectCard.GetComponent<Card>().IsTurn_AttackBuff = false;
			}
			
			selectCard.GetComponent<Card>().DestroyLoopEffect();
			
			TutorialScene._gsound.Play(6);
			
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	
	/// <summary>
	/// Network variant of the array overload. The loop bound and null skipping are the same, and
	/// the sound comes from NetGame._gsound.
	/// </summary>
	public void ExcuteAbility(GameObject[] selectCard, NetCardLibrary doLib, int maxcount, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCard[i] != null)
			{
				selectCard[i].GetComponent<Passive>().DestroyAddPassive();
				if (selectCard[i].GetComponent<Card>().IsBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyBuffCard();
					selectCard[i].GetComponent<Card>().MemoryBuffCard(0, 0);
				}
				else if (selectCard[i].GetComponent<Card>().IsDeBuff)
				{
					selectCard[i].GetComponent<Card>().DestroyDeBuffCard();
					selectCard[i].GetComponent<Card>().MemoryDeBuffCard(0, 0);
				}
				
				selectCard[i].GetComponent<Card>().Temp_Attack = 0;
				selectCard[i].GetComponent<Card>().Temp_Defense = 0;
				selectCard[i].GetComponent<Card>().SetValueTexture();
				
				
				if (selectCard[i].GetComponent<Card>().IsTurn_AttackBuff)
				{
					selectCard[i].GetComponent<Card>().Turn_AttackValue = 0;
					selectCard[i].GetComponent<Card>().SetBattleAttackValue();
					selectCard[i].GetComponent<Card>().IsTurn_AttackBuff = false;
				}
				
				selectCard[i].GetComponent<Card>().DestroyLoopEffect();
				
				// Sound index 6 is shared by every overload; only the static owner of _gsound
				// changes with the scene.
				NetGame._gsound.Play(6);
				
				int unique = selectCard[i].GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCard[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Single-card network variant using NetCardLibrary and NetGame._gsound.
	/// </summary>
	public void ExcuteAbility(GameObject selectCard, NetCardLibrary doLib, int effectindex)
	{
		if (selectCard != null)
		{					
			selectCard.GetComponent<Passive>().DestroyAddPassive();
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
			
			selectCard.GetComponent<Card>().Temp_Attack = 0;
			selectCard.GetComponent<Card>().Temp_Defense = 0;
			selectCard.GetComponent<Card>().SetValueTexture();
			
			
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff)
			{
				selectCard.GetComponent<Card>().Turn_AttackValue = 0;
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				selectCard.GetComponent<Card>().IsTurn_AttackBuff = false;
			}
			
			selectCard.GetComponent<Card>().DestroyLoopEffect();
			
			NetGame._gsound.Play(6);
			
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
}
