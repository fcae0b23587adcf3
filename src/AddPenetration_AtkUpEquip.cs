/*
 * Applies an ability from this card to a target card. The target's loop effect and any buff or
 * debuff card are cleared, passive index 11 is added to its Passive with this card's Unique as the
 * source, and val is added to its Temp_Attack. An effect is then played, chosen by effectindex.
 * The three ExecuteAbility overloads are the same except for the library type that plays effects:
 * CardLibrary, TutorialLib or NetCardLibrary. If the effect loops, this card also shows a
 * shieldup_loop through that library type on its parent.
 */
using UnityEngine;


public class AddPenetration_AtkUpEquip : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        
	}
	
	/// <summary>
	/// Awake, Start and Update have empty bodies; the component does its work only inside
	/// ExecuteAbility.
	/// </summary>
	void Start () {

    }

    void Update()
    {

    }


    /// <summary>
    /// CardLibrary overload. A null selectCard means no change; otherwise both Card and Passive
    /// must be on the target.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, CardLibrary doLib,int val,int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 공증감하기
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // Destroying the old loop first keeps the loop set later from stacking on it. The buff
            // check runs before the debuff check, so at most one of them is cleared.
            if (selectCard.GetComponent<Card>().IsBuff)
            {
                selectCard.GetComponent<Card>().DestroyBuffCard();
                // MemoryBuffCard is reset with (0, 0) after the buff card is destroyed, and the
                // debuff branch does the same with its pair of calls.
                selectCard.GetComponent<Card>().MemoryBuffCard(0,0);
            }
            else if (selectCard.GetComponent<Card>().IsDeBuff)
            {
                selectCard.GetComponent<Card>().DestroyDeBuffCard();
                selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
            }
           

            //공증감해주고 
            int thisuniq = this.GetComponent<Card>().Unique;
            int passiveindex = 11; 
            // Passive 11 is added with this card's Unique as the source and libType forwarded as
            // received.
            selectCard.GetComponent<Passive>().AddPassive(passiveindex, thisuniq, libType);

            // Temp_Attack is increased before SetBattleAttackValue so that call works from the new
            // total: Temp_Attack 2 plus val 5 gives 7.
            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();
            // When IsTurn_AttackBuff is true, Turn_AttackValue is added again through AddAttack
            // after the battle value is set.
            if(selectCard.GetComponent<Card>().IsTurn_AttackBuff)
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);

            int uniqindex = selectCard.GetComponent<Card>().Unique;

            // Whether the effect loops or fires once is looked up in Registry._effectinfo by
            // effectindex.
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                // The handle returned by doLib for the target's loop is saved on the target's
                // Card.
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // The self shieldup_loop plays through the CardLibrary on this transform's parent
                // instead of doLib, so the parent must hold one.
                var lib = this.transform.parent.GetComponent<CardLibrary>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // Fire-once effect: the target alone gets it, and no handle is saved.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);

            }
          

        }
    }

    /// <summary>
    /// TutorialLib overload, following the same order of steps.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, TutorialLib doLib, int val,int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 공증감하기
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



            //공증감해주고 
            int thisuniq = this.GetComponent<Card>().Unique;
            int passiveindex = 11; 
            selectCard.GetComponent<Passive>().AddPassive(passiveindex, thisuniq, libType);

            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();
            if (selectCard.GetComponent<Card>().IsTurn_AttackBuff)
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
            int uniqindex = selectCard.GetComponent<Card>().Unique;


            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // A TutorialLib must be on the parent.
                var lib = this.transform.parent.GetComponent<TutorialLib>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // One-shot effect on the target only.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);

            }

        }
    }

    /// <summary>
    /// NetCardLibrary overload, following the same order of steps.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, NetCardLibrary doLib, int val,int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 공증감하기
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


            //공증감해주고 
            int thisuniq = this.GetComponent<Card>().Unique;
            int passiveindex = 11; 
            selectCard.GetComponent<Passive>().AddPassive(passiveindex, thisuniq, libType);

            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();
            if (selectCard.GetComponent<Card>().IsTurn_AttackBuff)
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
            int uniqindex = selectCard.GetComponent<Card>().Unique;

            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // A NetCardLibrary must be on the parent.
                var lib = this.transform.parent.GetComponent<NetCardLibrary>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // One-shot effect on the target only.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);
            }
        }
    }
}
