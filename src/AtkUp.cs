/*
 * Raises the attack of one or more chosen cards by a fixed amount and plays the configured effect
 * on each. Every overload runs the same steps for each card: it adds val to Temp_Attack, refreshes
 * the shown values, reapplies the per-turn attack buff if the card holds one, and then picks a
 * looping or one-shot effect from the shared Registry effect table by effectindex. The overloads
 * differ only in the library that plays effects (CardLibrary, TutorialLib or NetCardLibrary), and
 * in taking either an array with a count or a single card. None of them keeps state on this
 * component.
 */
using UnityEngine;



/***************************************************

    * 본 능력은 능동형 효과입니다.
    1. "공격력" 강화 기능

********************************************/

public class AtkUp : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /***************************************************

        * selectCards : 선택한 카드의 정보를 가지는 GameObject 형식의 배열
        * maxcount : selectCards 배열의 길이
        
    ********************************************/

    public void ExecuteAbility(GameObject[] selectCards, CardLibrary doLib, int place, int maxcount, int val, int effectindex)
    {
        // Only the first maxcount slots are visited, so maxcount must not exceed
        // selectCards.Length. A count of zero or less leaves every card untouched, and null slots
        // are skipped rather than ending the loop.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                // The bonus is added with no clamp, so a Temp_Attack of 2 with val 3 becomes 5,
                // and a negative val lowers it instead.
                selectCards[i].GetComponent<Card>().Temp_Attack += val;
                // This runs after the change, so the card's shown numbers already include the new
                // Temp_Attack.
                selectCards[i].GetComponent<Card>().SetValueTexture();

                // A card holding a per-turn attack buff also gets its Turn_AttackValue added
                // through AddAttack on every call. This happens after the Temp_Attack change and
                // the texture refresh.
                if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
                {
                    selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
                }

                // The card's Unique code is what the effect library uses to know which card to
                // play the effect on.
                int unique = selectCards[i].GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    // For looping effects, the handle returned by EffectPlayLoop is passed to the
                    // card through SetLoopEffect, so the card keeps hold of the running effect.
                    // The one-shot branch below stores nothing.
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    doLib.EffectPlay(unique, em_name);
                }
            }
        }
    }

    /// <summary>
    /// 튜토리얼 씬
    /// </summary>
    public void ExecuteAbility(GameObject[] selectCards, TutorialLib doLib, int place, int maxcount, int val, int effectindex)
    {
        // Same steps as the CardLibrary array version; only the effect calls go through
        // TutorialLib.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                selectCards[i].GetComponent<Card>().Temp_Attack += val;
                selectCards[i].GetComponent<Card>().SetValueTexture();

                if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
                {
                    selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
                }

                int unique = selectCards[i].GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    doLib.EffectPlay(unique, em_name);
                }
            }
        }
    }

    /// <summary>
    /// 발사체 전용
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, CardLibrary doLib, int val, int effectindex)
    {
        // Single-target form: one null check replaces the loop and count, and the per-card steps
        // match the array version in the same order.
        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().Temp_Attack += val;
            selectCards.GetComponent<Card>().SetValueTexture();

            if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCards.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
            }
            else
            {
                string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(unique, em_name);
            }
        }
    }

    /// <summary>
    /// 튜토리얼씬
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, TutorialLib doLib, int val, int effectindex)
    {
        // Single-target TutorialLib form with the same order of steps; a null card plays no
        // effect.
        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().Temp_Attack += val;
            selectCards.GetComponent<Card>().SetValueTexture();

            if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCards.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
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
    public void ExecuteAbility(GameObject[] selectCards, NetCardLibrary doLib, int place, int maxcount, int val, int effectindex)
    {
        // Array form that uses NetCardLibrary for effects; maxcount and null handling match the
        // other array versions.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                selectCards[i].GetComponent<Card>().Temp_Attack += val;
                selectCards[i].GetComponent<Card>().SetValueTexture();

                if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
                {
                    selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
                }

                int unique = selectCards[i].GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    doLib.EffectPlay(unique, em_name);
                }
            }
        }
    }

    /// <summary>
    /// 네트워크 발사체
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, NetCardLibrary doLib, int val, int effectindex)
    {
        // Single-target NetCardLibrary form; a null card leaves everything unchanged and plays no
        // effect.
        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().Temp_Attack += val;
            selectCards.GetComponent<Card>().SetValueTexture();

            if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
            }

            int unique = selectCards.GetComponent<Card>().Unique;

            // 이펙트 발생
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
            {
                string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, en_name));
            }
            else
            {
                string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(unique, em_name);
            }
        }
    }
}
