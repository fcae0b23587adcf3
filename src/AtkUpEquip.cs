/*
 * Binds this object's card to a chosen card as the source of an attack buff. Each overload first
 * strips the target's added passive, its loop effect, and any buff or debuff it already holds. It
 * then records this card's Unique and libType as the target's buff, adds val to Temp_Attack, and
 * recomputes the target's battle attack. When the effect is a looping one, the "shieldup_loop"
 * effect also plays on this card, using the library component on this object's parent. So this
 * object needs its own Card and must sit under a parent that holds the library type of the
 * overload being called. The three overloads differ only in library type.
 */
using UnityEngine;


/***************************************************

    * 본 능력은 능동형 효과입니다.
    1. "공격력" 강화 부여 기능

********************************************/

public class AtkUpEquip : MonoBehaviour
{
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ExecuteAbility(GameObject selectCard, int libType, CardLibrary doLib, int val, int effectindex)
    {
        if (selectCard != null)
        {
            // Clearing the old passive and loop effect first means the loop effect set below
            // replaces the previous one rather than being added to it.
            selectCard.GetComponent<Passive>().DestroyAddPassive();
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // 담긴 버프값이 있을 경우 제거해준다.
            if (selectCard.GetComponent<Card>().IsBuff == true || selectCard.GetComponent<Card>().IsDeBuff == true)
            {
                // Buff and debuff are cleared one at a time: when both flags are set, only the
                // buff branch runs and the debuff is left in place.
                if (selectCard.GetComponent<Card>().IsBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyBuffCard();
                    // After the held buff card is destroyed, its memory is zeroed. The buff slot
                    // is rewritten with real values a few lines below, while a cleared debuff slot
                    // stays zero.
                    selectCard.GetComponent<Card>().MemoryBuffCard(0, 0);
                }
                else if (selectCard.GetComponent<Card>().IsDeBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyDeBuffCard();
                    selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
                }
            }

            // This must come after the clearing block, or the zeroing above would erase it. It
            // stores the buffing card's Unique together with libType, so the target remembers
            // which card and which library buffed it.
            selectCard.GetComponent<Card>().MemoryBuffCard(this.GetComponent<Card>().Unique, libType);
            selectCard.GetComponent<Card>().Temp_Attack += val;
            // This recomputes the battle attack value, whereas the plain attack ability only
            // refreshes the texture.
            selectCard.GetComponent<Card>().SetBattleAttackValue();

            if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                // The turn attack buff is reapplied on top of the new Temp_Attack, after the
                // battle value has been recomputed.
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCard.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                // The target gets the configured loop effect from doLib, while the caster's own
                // effect below comes from the parent's library rather than from doLib.
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));

                // 버프 능력 이펙트 삽입
                CardLibrary lib = this.transform.parent.GetComponent<CardLibrary>();
                // This card's own Unique is used so that "shieldup_loop" plays on the caster, and
                // the effect's handle is stored on the caster's Card.
                int code = this.transform.GetComponent<Card>().Unique;
                this.transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(code, "shieldup_loop"));
            }
            else
            {
                string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                // The one-shot branch plays only on the target; the caster gets no effect here.
                doLib.EffectPlay(unique, em_name);
            }
        }
    }

    /// <summary>
    /// 튜토리얼
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, TutorialLib doLib, int val, int effectindex)
    {
        // TutorialLib form; the caster's loop effect is taken from a TutorialLib on the parent.
        if (selectCard != null)
        {
            selectCard.GetComponent<Passive>().DestroyAddPassive();
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // 담긴 버프값이 있을 경우 제거해준다.
            if (selectCard.GetComponent<Card>().IsBuff == true || selectCard.GetComponent<Card>().IsDeBuff == true)
            {
                if (selectCard.GetComponent<Card>().IsBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyBuffCard();
                    selectCard.GetComponent<Card>().MemoryBuffCard(0, 0);
                }
                else if (selectCard.GetComponent<Card>().IsDeBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyDeBuffCard();
                    selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
                }
            }

            selectCard.GetComponent<Card>().MemoryBuffCard(this.GetComponent<Card>().Unique, libType);
            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();

            if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCard.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));

                TutorialLib lib = this.transform.parent.GetComponent<TutorialLib>();
                int code = this.transform.GetComponent<Card>().Unique;
                this.transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(code, "shieldup_loop"));
            }
            else
            {
                string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(unique, em_name);
            }
        }
    }

    /// <summary>
    /// 네트워크 씬
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int libType, NetCardLibrary doLib, int val, int effectindex)
    {
        // NetCardLibrary form; the parent must carry a NetCardLibrary for the looping branch to
        // play on the caster.
        if (selectCard != null)
        {
            selectCard.GetComponent<Passive>().DestroyAddPassive();
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // 담긴 버프값이 있을 경우 제거해준다.
            if (selectCard.GetComponent<Card>().IsBuff == true || selectCard.GetComponent<Card>().IsDeBuff == true)
            {
                if (selectCard.GetComponent<Card>().IsBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyBuffCard();
                    selectCard.GetComponent<Card>().MemoryBuffCard(0, 0);
                }
                else if (selectCard.GetComponent<Card>().IsDeBuff == true)
                {
                    selectCard.GetComponent<Card>().DestroyDeBuffCard();
                    selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
                }
            }
            
            selectCard.GetComponent<Card>().MemoryBuffCard(this.GetComponent<Card>().Unique, libType);
            selectCard.GetComponent<Card>().Temp_Attack += val;
            selectCard.GetComponent<Card>().SetBattleAttackValue();
            
            if (selectCard.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                selectCard.GetComponent<Card>().AddAttack(selectCard.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCard.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));

                NetCardLibrary lib = this.transform.parent.GetComponent<NetCardLibrary>();
                int code = this.transform.GetComponent<Card>().Unique;
                this.transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(code, "shieldup_loop"));
            }
            else
            {
                string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(unique, em_name);
            }
        }
    }
}
