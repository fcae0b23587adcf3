/*
 * Cuts the attack of chosen cards and damages their defense in a single action. For each card, it
 * lowers Temp_Attack by val2, refreshes the shown values, and applies val1 through DamageDefence.
 * If GetDefense then reports zero or less, it settles death; a card still standing gets the
 * configured looping or one-shot effect instead. Death follows the same rule as the plain damage
 * ability: with no immortal flag the card gets SetCardDie at once, otherwise the Immortal
 * component's _die_Switch lets it survive one broken hit and die on the next. Six overloads cover
 * the main, tutorial and network libraries, each in an array-with-count form and a single-card
 * form.
 */
using UnityEngine;


/***************************************************

    * 본 능력은 능동형 효과입니다.
    1. 방어량 파괴
    2. 공격력 감소

********************************************/

public class Damage_AtkDown : MonoBehaviour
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

    /******************************************
     * 
     * 메인 씬
     * 
     *****************************************/

    public void ExecuteAbility(GameObject[] selectCards, CardLibrary dolib, int place, int maxcount, int val1, int val2, int effectindex)
    {
        // Visits slots 0 to maxcount-1, so maxcount must not exceed selectCards.Length. Null slots
        // are skipped, and a count of zero does nothing.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                // The cut has no lower bound here: a Temp_Attack of 4 with val2 3 becomes 1, and
                // with val2 6 it becomes -2.
                selectCards[i].GetComponent<Card>().Temp_Attack -= val2;
                // The texture is refreshed before the defense hit, so the reduced attack is shown
                // even if the card dies below.
                selectCards[i].GetComponent<Card>().SetValueTexture();

                // val1 and val2 are independent: val1 only feeds DamageDefence, and val2 only
                // feeds the attack cut.
                selectCards[i].GetComponent<Card>().DamageDefence(val1);

                // Reached when defense is zero or less after the hit. This branch plays no effect
                // at all, whereas the plain damage ability plays its effect before the check.
                if (selectCards[i].GetComponent<Card>().GetDefense() <= 0)
                {
                    // Either IsImmotal or IsImmotal_EX sends the card to the switch logic, which
                    // needs an Immortal component on the card.
                    if (!selectCards[i].GetComponent<Passive>().IsImmotal() && !selectCards[i].GetComponent<Passive>().IsImmotal_EX())
                    {
                        // A card with neither immortal flag is handed to SetCardDie by its Unique
                        // as soon as its defense is broken.
                        dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                    }
                    else
                    {
                        // On the first broken hit to an immortal card, the switch goes from false
                        // to true and the card lives. On a later broken hit it is already true, so
                        // SetCardDie is called.
                        if (!selectCards[i].GetComponent<Immortal>()._die_Switch)
                        {
                            // This file never resets the switch to false, so it stays set for
                            // every later hit.
                            selectCards[i].GetComponent<Immortal>()._die_Switch = true;
                        }
                        else
                        {
                            dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                        }
                    }
                }
                else
                {
                    // Only cards left with positive defense get the effect, so an immortal card
                    // saved by the switch above gets none.
                    int unique = selectCards[i].GetComponent<Card>().Unique;

                    // 이펙트 발생
                    if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                    {
                        // A looping effect passes its handle to the card through SetLoopEffect, so
                        // the card keeps the running effect; the one-shot branch stores nothing.
                        string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                        selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                    }
                    else
                    {
                        string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                        dolib.EffectPlay(unique, em_name);
                    }
                }
            }
        }
    }

    /******************************************
     * 
     * 튜토리얼 씬
     * 
     *****************************************/

    public void ExecuteAbility(GameObject[] selectCards, TutorialLib dolib, int place, int maxcount, int val1, int val2, int effectindex)
    {
        // TutorialLib array form in the same order: attack cut, refresh, defense hit, then either
        // the death check or the effect.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                // Here too the cut comes before the defense hit, so a card that dies still loses
                // the attack.
                selectCards[i].GetComponent<Card>().Temp_Attack -= val2;
                selectCards[i].GetComponent<Card>().SetValueTexture();

                selectCards[i].GetComponent<Card>().DamageDefence(val1);

                if (selectCards[i].GetComponent<Card>().GetDefense() <= 0)
                {
                    if (!selectCards[i].GetComponent<Passive>().IsImmotal() && !selectCards[i].GetComponent<Passive>().IsImmotal_EX())
                    {
                        dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                    }
                    else
                    {
                        if (!selectCards[i].GetComponent<Immortal>()._die_Switch)
                        {
                            selectCards[i].GetComponent<Immortal>()._die_Switch = true;
                        }
                        else
                        {
                            dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                        }
                    }
                }
                else
                {
                    int unique = selectCards[i].GetComponent<Card>().Unique;

                    // 이펙트 발생
                    if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                    {
                        string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                        selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                    }
                    else
                    {
                        string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                        dolib.EffectPlay(unique, em_name);
                    }
                }
            }
        }
    }

    /******************************************
     * 
     * 메인 씬 발사체
     * 
     *****************************************/

    public void ExecuteAbility(GameObject selectCards, CardLibrary dolib, int val1, int val2, int effectindex)
    {
        // Single-card form; a null card leaves everything unchanged and plays no effect.
        if (selectCards != null)
        {
            // Same order as the array form, so the attack cut happens even when the hit below
            // kills the card.
            selectCards.GetComponent<Card>().Temp_Attack -= val2;
            selectCards.GetComponent<Card>().SetValueTexture();

            selectCards.GetComponent<Card>().DamageDefence(val1);

            if (selectCards.GetComponent<Card>().GetDefense() <= 0)
            {
                if (!selectCards.GetComponent<Passive>().IsImmotal() && !selectCards.GetComponent<Passive>().IsImmotal_EX())
                {
                    dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                }
                else
                {
                    if (!selectCards.GetComponent<Immortal>()._die_Switch)
                    {
                        selectCards.GetComponent<Immortal>()._die_Switch = true;
                    }
                    else
                    {
                        dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                    }
                }
            }
            else
            {
                // As in the array form, a surviving card is the only one that reaches the effect
                // choice.
                int unique = selectCards.GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    dolib.EffectPlay(unique, em_name);
                }
            }
        }
    }

    /******************************************
     * 
     * 튜토리얼 씬 발사체
     * 
     *****************************************/

    public void ExecuteAbility(GameObject selectCards, TutorialLib dolib, int val1, int val2, int effectindex)
    {
        // Single-card TutorialLib form with the same order of steps.
        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().Temp_Attack -= val2;
            selectCards.GetComponent<Card>().SetValueTexture();

            selectCards.GetComponent<Card>().DamageDefence(val1);

            if (selectCards.GetComponent<Card>().GetDefense() <= 0)
            {
                if (!selectCards.GetComponent<Passive>().IsImmotal() && !selectCards.GetComponent<Passive>().IsImmotal_EX())
                {
                    dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                }
                else
                {
                    if (!selectCards.GetComponent<Immortal>()._die_Switch)
                    {
                        selectCards.GetComponent<Immortal>()._die_Switch = true;
                    }
                    else
                    {
                        dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                    }
                }
            }
            else
            {
                int unique = selectCards.GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    dolib.EffectPlay(unique, em_name);
                }
            }
        }
    }

    /******************************************
     * 
     * 네트워크 씬
     * 
     *****************************************/

    public void ExecuteAbility(GameObject[] selectCards, NetCardLibrary dolib, int place, int maxcount, int val1, int val2, int effectindex)
    {
        // NetCardLibrary array form; death requests and effects both go through the network
        // library.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                // The network form also applies the attack cut before the defense hit.
                selectCards[i].GetComponent<Card>().Temp_Attack -= val2;
                selectCards[i].GetComponent<Card>().SetValueTexture();

                selectCards[i].GetComponent<Card>().DamageDefence(val1);

                if (selectCards[i].GetComponent<Card>().GetDefense() <= 0)
                {
                    if (!selectCards[i].GetComponent<Passive>().IsImmotal() && !selectCards[i].GetComponent<Passive>().IsImmotal_EX())
                    {
                        dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                    }
                    else
                    {
                        if (!selectCards[i].GetComponent<Immortal>()._die_Switch)
                        {
                            selectCards[i].GetComponent<Immortal>()._die_Switch = true;
                        }
                        else
                        {
                            dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                        }
                    }
                }
                else
                {
                    int unique = selectCards[i].GetComponent<Card>().Unique;

                    // 이펙트 발생
                    if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                    {
                        string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                        selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                    }
                    else
                    {
                        string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                        dolib.EffectPlay(unique, em_name);
                    }
                }
            }
        }
    }

    /******************************************
     * 
     * 네트워크 씬 발사체
     * 
     *****************************************/

    public void ExecuteAbility(GameObject selectCards, NetCardLibrary dolib, int val1, int val2, int effectindex)
    {
        // Single-card NetCardLibrary form; a null card leaves everything unchanged.
        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().Temp_Attack -= val2;
            selectCards.GetComponent<Card>().SetValueTexture();

            selectCards.GetComponent<Card>().DamageDefence(val1);

            if (selectCards.GetComponent<Card>().GetDefense() <= 0)
            {
                if (!selectCards.GetComponent<Passive>().IsImmotal() && !selectCards.GetComponent<Passive>().IsImmotal_EX())
                {
                    dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                }
                else
                {
                    if (!selectCards.GetComponent<Immortal>()._die_Switch)
                    {
                        selectCards.GetComponent<Immortal>()._die_Switch = true;
                    }
                    else
                    {
                        dolib.SetCardDie(selectCards.GetComponent<Card>().Unique);
                    }
                }
            }
            else
            {
                // Only reached when defense stayed above zero, so killed or switch-saved cards
                // show no effect here.
                int unique = selectCards.GetComponent<Card>().Unique;

                // 이펙트 발생
                if (Registry._effectinfo.IsEffectPlayLoop(effectindex) == true)
                {
                    string en_name = Registry._effectinfo.GetEffectLoopName(effectindex);
                    selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, en_name));
                }
                else
                {
                    string em_name = Registry._effectinfo.GetEffectFireName(effectindex);
                    dolib.EffectPlay(unique, em_name);
                }
            }
        }
    }
}
