/*
 * Grants a passive to a target card in two calls. SetPassiveIndex first turns a card id from 3001
 * to 3010 into a passive index kept in _passiveIndex. A later ExecuteAbility then clears the
 * target's loop effect and any buff or debuff card, adds that passive with the caller's SendUniq
 * as the source, and plays an effect. Unlike the equip components in this set, no attack value is
 * changed. The three ExecuteAbility overloads differ only in whether CardLibrary, TutorialLib or
 * NetCardLibrary plays the effects.
 */
using UnityEngine;

public class AddPassive : MonoBehaviour {

    /// <summary>
    /// Stays 0 until SetPassiveIndex gets a listed id, so ExecuteAbility called before that passes
    /// passive 0.
    /// </summary>
    private int _passiveIndex=0;
  
    /// <summary>
    /// Start and Update are empty; state changes only through SetPassiveIndex and ExecuteAbility.
    /// </summary>
    void Start()
    {

    }

    void Update()
    {

    }
    public void SetPassiveIndex(int index)
    {
        // An id outside 3001 to 3010 matches no case and leaves _passiveIndex as it was, whether
        // that is 0 or an earlier result.
        switch (index)
        {
            case 3001:
                _passiveIndex = 3;
                break;
            case 3002:
                _passiveIndex = 4;
                break;
            case 3003:
                _passiveIndex = 5;
                break;
            case 3004:
                // Up to 3003 the index is the id minus 2998, but from 3004 on it is the id minus
                // 2997, so 6 is never produced: 3003 gives 5, 3004 gives 7 and 3010 gives 13.
                _passiveIndex = 7;
                break;
            case 3005:
                _passiveIndex = 8;
                break;
            case 3006:
                _passiveIndex = 9;
                break;
            case 3007:
                _passiveIndex = 10;
                break;
            case 3008:
                _passiveIndex = 11;
                break;
            case 3009:
                _passiveIndex = 12;
                break;
            case 3010:
                _passiveIndex = 13;
                break;
        }
    }

    /// <summary>
    /// CardLibrary overload. A null selectCard does nothing; any other target needs Card and
    /// Passive components.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard,int SendUniq,int libType,CardLibrary doLib,int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 
            selectCard.GetComponent<Card>().DestroyLoopEffect();

            // The loop effect is cleared first so the new loop stored below replaces it. IsBuff
            // wins over IsDeBuff, so only one kind of card is removed per call.
            if (selectCard.GetComponent<Card>().IsBuff)
            {
                selectCard.GetComponent<Card>().DestroyBuffCard();
                // MemoryBuffCard(0, 0) follows DestroyBuffCard, just as MemoryDeBuffCard(0, 0)
                // follows DestroyDeBuffCard below.
                selectCard.GetComponent<Card>().MemoryBuffCard(0,0);
            }
            else if (selectCard.GetComponent<Card>().IsDeBuff)
            {
                selectCard.GetComponent<Card>().DestroyDeBuffCard();
                selectCard.GetComponent<Card>().MemoryDeBuffCard(0, 0);
            }
           

            // _passiveIndex is read at call time, so a SetPassiveIndex call between two
            // ExecuteAbility calls changes what the second one adds. The source is SendUniq from
            // the caller, not this card's Unique.
            selectCard.GetComponent<Passive>().AddPassive(_passiveIndex,SendUniq, libType);
            int uniqindex = selectCard.GetComponent<Card>().Unique;


            // Registry._effectinfo decides from effectindex whether the effect loops or fires
            // once.
            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // This card's own shieldup_loop goes through the CardLibrary on this transform's
                // parent, which must exist, while the target's loop goes through doLib.
                var lib = this.transform.parent.GetComponent<CardLibrary>();
                var selfUniq = transform.GetComponent<Card>().Unique;
                transform.GetComponent<Card>().SetLoopEffect(lib.EffectPlayLoop(selfUniq, "shieldup_loop"));

            }
            else
            {
                // Fire-once effect on the target only, with no handle stored.
                string effname = Registry._effectinfo.GetEffectFireName(effectindex);
                doLib.EffectPlay(uniqindex, effname);

            }
           
        }
    }  

    /// <summary>
    /// TutorialLib overload; the steps and their order match the CardLibrary overload.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int SendUniq, int libType, TutorialLib doLib, int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 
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


            selectCard.GetComponent<Passive>().AddPassive(_passiveIndex, SendUniq, libType);
            int uniqindex = selectCard.GetComponent<Card>().Unique;


            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // The parent must hold a TutorialLib.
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
    /// NetCardLibrary overload; the steps and their order match the other two overloads.
    /// </summary>
    public void ExecuteAbility(GameObject selectCard, int SendUniq, int libType, NetCardLibrary doLib, int effectindex)
    {
        if (selectCard != null)
        {
            //속성 넣어주고 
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


            selectCard.GetComponent<Passive>().AddPassive(_passiveIndex, SendUniq, libType);
            int uniqindex = selectCard.GetComponent<Card>().Unique;


            if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
            {
                string effname = Registry._effectinfo.GetEffectLoopName(effectindex);
                selectCard.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(uniqindex, effname));
                // The parent must hold a NetCardLibrary.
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
