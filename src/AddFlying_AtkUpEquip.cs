/*
 * Applies an ability from this card to a chosen target card. It clears the target's loop effect
 * and any buff or debuff card, adds passive index 12 to the target's Passive with this card's
 * Unique as the source, raises the target's Temp_Attack by val, and plays an effect. The three
 * ExecuteAbility overloads run the same steps and differ only in which library type plays the
 * effects: CardLibrary, TutorialLib or NetCardLibrary. This GameObject needs a Card, and when the
 * effect loops its parent needs a library of the same type as the one passed in.
 */
using UnityEngine;


public class AddFlying_AtkUpEquip : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        
	}
	
	/// <summary>
	/// Start and Update, like Awake above, have empty bodies, so nothing happens per frame; all
	/// work happens when a caller invokes ExecuteAbility.
	/// </summary>
	void Start () {

    }

    void Update()
    {

    }

    /// <summary>
    /// CardLibrary overload. A null selectCard makes the call do nothing; otherwise selectCard must
    /// carry both a Card and a Passive component.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, CardLibrary doLib,int val,int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 공증감하기
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // The old loop effect is removed first so the SetLoopEffect further down replaces it
            // instead of adding to it. IsBuff is tested before IsDeBuff, so a card flagged as both
            // only loses its buff card.
            if (selectCard.GetComponent<Card>().IsBuff)
            {
                selectCard.GetComponent<Card>().DestroyBuffCard();
                // MemoryBuffCard is given (0, 0) right after DestroyBuffCard; the debuff branch
                // pairs DestroyDeBuffCard with MemoryDeBuffCard the same way.
                selectCard.GetComponent<Card>().MemoryBuffCard(0,0);
            }
            else if (selectCard.GetComponent<Card>().IsDeBuff)
            {
                selectCard.GetComponent<Card>().DestroyDeBuffCard();
                selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
            }
           

            //공증감해주고 
            int thisuniq = this.GetComponent<Card>().Unique;
            int passiveindex = 12; //플라잉 카드넘버
            // The source passed to AddPassive is this card's Unique, not the target's, and libType
            // is forwarded unchanged.
            selectCard.GetComponent<Passive>().AddPassive(passiveindex, thisuniq, libType);

            // Temp_Attack is raised before SetBattleAttackValue runs, so that call already sees
            // the new value; Temp_Attack 1 with val 2 becomes 3, and a negative val lowers it.
            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();
            // Only when IsTurn_AttackBuff is set is Turn_AttackValue added once more through
            // AddAttack, after the battle value has been set.
            if(selectCard.GetComponent<Card>().IsTurn_AttackBuff)
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);

            int uniqindex = selectCard.GetComponent<Card>().Unique;

            // Registry._effectinfo decides from effectindex whether the effect loops or fires
            // once.
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                // The handle returned by doLib is stored on the target, taking the place of the
                // loop cleared at the start.
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // The shieldup_loop effect on this card itself is played through the CardLibrary
                // on this transform's parent, not through doLib, so the parent must hold one.
                var lib = this.transform.parent.GetComponent<CardLibrary>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // One-shot branch: the effect plays on the target only, this card gets no effect,
                // and no loop handle is stored.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);

            }
          

        }
    }

    /// <summary>
    /// Same steps as the CardLibrary overload, with TutorialLib playing the target's effect.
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
            int passiveindex = 12; //플라잉 카드넘버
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
                // The parent must hold a TutorialLib for the self shieldup_loop.
                var lib = this.transform.parent.GetComponent<TutorialLib>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // Fire-once effect on the target only.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);

            }

        }
    }

    /// <summary>
    /// Same steps again, with NetCardLibrary playing the target's effect.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, NetCardLibrary doLib, int val, int effectindex)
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
            int passiveindex = 12; //플라잉 카드넘버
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
                // The parent must hold a NetCardLibrary for the self shieldup_loop.
                var lib = this.transform.parent.GetComponent<NetCardLibrary>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // Fire-once effect on the target only; nothing is played on this card.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);
            }
        }
    }
}
