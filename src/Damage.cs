/*
 * Breaks through the defense of chosen cards and settles whether each one dies. Each overload
 * calls DamageDefence with val and plays the fire effect named in the Registry effect table entry
 * for effectindex. When GetDefense then reports zero or less, it asks the library to kill the card
 * by its Unique. A card whose Passive reports either immortal flag survives the first such hit by
 * setting the _die_Switch on its Immortal component, and dies on the next one. The overloads
 * differ in the library used (CardLibrary, TutorialLib or NetCardLibrary) and in taking an array
 * with a count or a single card.
 */
using UnityEngine;


/***************************************************

    * 본 능력은 능동형 효과입니다.
    1. 대상의 방어량을 파괴하는 기능

********************************************/

public class Damage : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ExecuteAbility(GameObject[] selectCards, CardLibrary dolib, int place, int maxcount, int val, int effectindex)
    {
        // The table is read once per call, but the effect entry itself is fetched again for every
        // card.
        EffectTable et = Registry._effectinfo;

        // maxcount bounds the visit and must not exceed the array length. Null slots are skipped,
        // and a count of zero does nothing.
        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                // Damage comes first so that the death check below sees the reduced defense.
                selectCards[i].GetComponent<Card>().DamageDefence(val);

                // Only the fire effect name is used here; the loop-or-one-shot choice made by the
                // buff abilities is not consulted.
                string name = et.GetEffectData(effectindex)._ef_fire;
                // The effect plays before the death check, so a card killed by this hit still
                // shows it.
                dolib.EffectPlay(selectCards[i].GetComponent<Card>().Unique, name);

                // The check uses the defense left after this hit: a card that GetDefense reports
                // at exactly 0 counts as broken, the same as one below 0.
                if (selectCards[i].GetComponent<Card>().GetDefense() <= 0)
                {
                    // Either IsImmotal or IsImmotal_EX is enough to send the card to the Immortal
                    // component, which must then be present on it.
                    if (!selectCards[i].GetComponent<Passive>().IsImmotal() && !selectCards[i].GetComponent<Passive>().IsImmotal_EX())
                    {
                        dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                    }
                    else
                    {
                        // Worked case: an immortal card brought to 0 defense with the switch false
                        // only flips it to true and lives. A later hit that again leaves its
                        // defense at 0 or less finds the switch true and calls SetCardDie.
                        if (!selectCards[i].GetComponent<Immortal>()._die_Switch)
                        {
                            // This file never sets the switch back to false, so once set it stays
                            // set.
                            selectCards[i].GetComponent<Immortal>()._die_Switch = true;
                        }
                        else
                        {
                            dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 튜토리얼
    /// </summary>
    public void ExecuteAbility(GameObject[] selectCards, TutorialLib dolib, int place, int maxcount, int val, int effectindex)
    {
        // TutorialLib array form with the same order of damage, effect and death check.
        EffectTable et = Registry._effectinfo;

        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                selectCards[i].GetComponent<Card>().DamageDefence(val);

                string name = et.GetEffectData(effectindex)._ef_fire;
                dolib.EffectPlay(selectCards[i].GetComponent<Card>().Unique, name);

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
            }
        }
    }

    /// <summary>
    /// 발사체 전용
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, CardLibrary dolib, int val, int effectindex)
    {
        // Single-card form; a null card means no damage, no effect and no death check.
        EffectTable et = Registry._effectinfo;

        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().DamageDefence(val);

            string name = et.GetEffectData(effectindex)._ef_fire;
            dolib.EffectPlay(selectCards.GetComponent<Card>().Unique, name);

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
        }
    }

    /// <summary>
    /// 튜토리얼 발사체
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, TutorialLib dolib, int val, int effectindex)
    {
        // Single-card TutorialLib form with the same steps.
        EffectTable et = Registry._effectinfo;

        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().DamageDefence(val);

            string name = et.GetEffectData(effectindex)._ef_fire;
            dolib.EffectPlay(selectCards.GetComponent<Card>().Unique, name);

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
        }
    }

    /// <summary>
    /// 네트워크 씬
    /// </summary>
    public void ExecuteAbility(GameObject[] selectCards, NetCardLibrary dolib, int place, int maxcount, int val, int effectindex)
    {
        // NetCardLibrary array form; death requests go through the network library's SetCardDie.
        EffectTable et = Registry._effectinfo;

        for (int i = 0; i < maxcount; ++i)
        {
            if (selectCards[i] != null)
            {
                selectCards[i].GetComponent<Card>().DamageDefence(val);

                string name = et.GetEffectData(effectindex)._ef_fire;
                dolib.EffectPlay(selectCards[i].GetComponent<Card>().Unique, name);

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
            }
        }
    }

    /// <summary>
    /// 네트워크 발사체
    /// </summary>
    public void ExecuteAbility(GameObject selectCards, NetCardLibrary dolib, int val, int effectindex)
    {
        // Single-card NetCardLibrary form with the same immortal handling.
        EffectTable et = Registry._effectinfo;

        if (selectCards != null)
        {
            selectCards.GetComponent<Card>().DamageDefence(val);

            string name = et.GetEffectData(effectindex)._ef_fire;
            dolib.EffectPlay(selectCards.GetComponent<Card>().Unique, name);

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
        }
    }
}
