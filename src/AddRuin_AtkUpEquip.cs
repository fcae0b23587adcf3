/*
 * Applies a lasting attack bonus from this card to one target card. Three overloads differ only in
 * the library type that plays the visuals: CardLibrary, TutorialLib or NetCardLibrary. Each call
 * first clears the target's loop effect and any remembered buff or debuff. It then registers a
 * passive that names this card as its source, raises the target's Temp_Attack by val and refreshes
 * its battle attack. Last, it plays a looping or a one-shot effect chosen by effectindex through
 * Registry._effectinfo. When the effect loops, this card also gets its own loop through the
 * library found on its parent transform.
 */
using UnityEngine;

public class AddRuin_AtkUpEquip : MonoBehaviour {

	public AddRuin_AtkUpEquip() {}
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
	/// A null or destroyed selectCard makes the call do nothing, because Unity's overloaded null
	/// check treats both the same. Otherwise selectCard must carry both Card and Passive
	/// components, and this GameObject must carry a Card.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, CardLibrary doLib, int val, int effectindex)
	{
		if (selectCard != null)
		{
			selectCard.GetComponent<Card>().DestroyLoopEffect();
			// Buff is checked before debuff and only one branch runs, so a card flagged as both
			// keeps its debuff record. The (0, 0) call resets the remembered buff source and type.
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
			
				// unique is this card's own id, not the target's, so the passive added below is
				// tied to the card granting the bonus. The index 10 is passed to AddPassive
				// unchanged.
				int unique = GetComponent<Card>().Unique;
				int libidx = 10;
				
				selectCard.GetComponent<Passive>().AddPassive(libidx, unique, libType);
				
				// The bonus stacks on any existing temporary attack: Temp_Attack 1 with val 2
				// becomes 3.
				selectCard.GetComponent<Card>().Temp_Attack += val;
				
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				
				// Turn_AttackValue is added again after SetBattleAttackValue, so a turn-limited
				// attack buff stays on top of whatever that call sets.
				if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
				}
				
				int unique2 = selectCard.GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					// The target's loop is played through doLib. The self loop below uses the
					// CardLibrary on this card's parent, which must exist or the call fails with a
					// null reference.
					selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique2, loopname));
					CardLibrary templib = this.transform.parent.GetComponent<CardLibrary>();
					int curunique = this.transform.GetComponent<Card>().Unique;
					this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shieldup_loop"));
				}
				else
				{
					// A non-looping effect plays once, on the target only; this card gets no
					// effect of its own.
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique2, firename);
				}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Tutorial variant with the same order of steps, using TutorialLib for both the target's
	/// effect and the self loop.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, TutorialLib doLib, int val, int effectindex)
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
			
				int unique = GetComponent<Card>().Unique;
				int libidx = 10;
				
				selectCard.GetComponent<Passive>().AddPassive(libidx, unique, libType);
				
				selectCard.GetComponent<Card>().Temp_Attack += val;
				
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				
				if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
				}
				
				int unique2 = selectCard.GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique2, loopname));
					TutorialLib templib = this.transform.parent.GetComponent<TutorialLib>();
					int curunique = this.transform.GetComponent<Card>().Unique;
					this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shieldup_loop"));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique2, firename);
				}
		}
	}
	
	
	
	
	
	/// <summary>
	/// Network variant with the same order of steps, using NetCardLibrary for both the target's
	/// effect and the self loop.
	/// </summary>
	public void ExecuteAbility(GameObject selectCard, int libType, NetCardLibrary doLib, int val, int effectindex)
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
			
				int unique = GetComponent<Card>().Unique;
				int libidx = 10;
				
				selectCard.GetComponent<Passive>().AddPassive(libidx, unique, libType);
				
				selectCard.GetComponent<Card>().Temp_Attack += val;
				
				selectCard.GetComponent<Card>().SetBattleAttackValue();
				
				if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
				}
				
				int unique2 = selectCard.GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique2, loopname));
					NetCardLibrary templib = this.transform.parent.GetComponent<NetCardLibrary>();
					int curunique = this.transform.GetComponent<Card>().Unique;
					this.transform.GetComponent<Card>().SetLoopEffect(templib.EffectPlayLoop(curunique, "shieldup_loop"));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique2, firename);
				}
		}
	}
}
