/*
 * Puts a lasting attack penalty from this card onto one target card, with overloads for
 * CardLibrary, TutorialLib and NetCardLibrary. Each call removes the target's added passives and
 * loop effect, and clears whichever buff or debuff it remembered. It then records this card as the
 * target's debuff source, lowers Temp_Attack by val and refreshes battle attack. The effect chosen
 * by effectindex plays on the target. A looping effect also puts "shielddown_loop" on this card
 * through the library on its parent.
 */
using UnityEngine;

public class AtkDownEquip : MonoBehaviour {

	public AtkDownEquip() {}
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A null or destroyed selectCard makes the call do nothing. Otherwise selectCard needs Card
	/// and Passive components, and this GameObject needs a Card.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, CardLibrary doLib, int val, int effectindex)
	{
		if (selectCard != null)
		{
			// Passives and the old loop are removed before anything new is set, so the loop
			// started below is not destroyed by this call.
			selectCard.GetComponent<Passive>().DestroyAddPassive();
			selectCard.GetComponent<Card>().DestroyLoopEffect();
				
			// Buff wins over debuff when both flags are set. Only one branch runs, and its Memory
			// call with (0, 0) wipes that record.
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
			// This must follow the (0, 0) reset above, or the reset would overwrite the new record
			// of this card's Unique and libType.
			selectCard.GetComponent<Card>().MemoryDeBuffCard(GetComponent<Card>().Unique, libType);
			// Temp_Attack 2 with val 3 becomes -1; nothing here stops it going negative.
			selectCard.GetComponent<Card>().Temp_Attack -= val;
			
			selectCard.GetComponent<Card>().SetBattleAttackValue();
			
			// Turn_AttackValue is re-added after SetBattleAttackValue, so a running turn buff
			// stays applied on top.
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
			}
		
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				// The self loop uses the component of the same library type on this card's parent,
				// which must exist for the call to succeed.
				CardLibrary templib = this.transform.parent.GetComponent<CardLibrary>();
				int curunique = this.transform.GetComponent<Card>().Unique;
				this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shielddown_loop"));
			}
			else
			{
				// A one-shot effect plays only on the target; this card gets no effect.
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Tutorial variant with the same order of steps, using TutorialLib for both effects.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, TutorialLib doLib, int val, int effectindex)
	{
		if (selectCard != null)
		{
			selectCard.GetComponent<Passive>().DestroyAddPassive();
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
			selectCard.GetComponent<Card>().MemoryDeBuffCard(GetComponent<Card>().Unique, libType);
			selectCard.GetComponent<Card>().Temp_Attack -= val;
			
			selectCard.GetComponent<Card>().SetBattleAttackValue();
			
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
			}
		
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				TutorialLib templib = this.transform.parent.GetComponent<TutorialLib>();
				int curunique = this.transform.GetComponent<Card>().Unique;
				this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shielddown_loop"));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Network variant with the same order of steps, using NetCardLibrary for both effects.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, NetCardLibrary doLib, int val, int effectindex)
	{
		if (selectCard != null)
		{
			selectCard.GetComponent<Passive>().DestroyAddPassive();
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
			selectCard.GetComponent<Card>().MemoryDeBuffCard(GetComponent<Card>().Unique, libType);
			selectCard.GetComponent<Card>().Temp_Attack -= val;
			
			selectCard.GetComponent<Card>().SetBattleAttackValue();
			
			if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
			}
		
			int unique = selectCard.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				NetCardLibrary templib = this.transform.parent.GetComponent<NetCardLibrary>();
				int curunique = this.transform.GetComponent<Card>().Unique;
				this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shielddown_loop"));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
}
