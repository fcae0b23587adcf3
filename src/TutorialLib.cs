/*
 * Holds one side's cards and hero stats in a tutorial duel. Every card object is registered under
 * a unique number in a dictionary, and the hand, field and graveyard store only those numbers, so
 * moving a card between zones means moving its number. Draws take numbers from a draw-order list
 * in sequence, attach each card's passive and active abilities, and place the card at a hand slot
 * from Registry. HP and shield changes are clamped, and with mana they are pushed to the
 * TutorialStage UI for the side chosen by LIB_TYPE. Other methods light up cards, pick ability
 * targets, lay out the field, and play drop, destroy and buff effects whose completion is handled
 * in EffectRecv.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialLib : MonoBehaviour {

    /// <summary>
    /// Maps each card's unique number to its GameObject. A number must be registered here through
    /// AddDic before GetCard, GetCardObject or Draw can resolve it, and Dictionary.Add throws on a
    /// duplicate key.
    /// </summary>
    public Dictionary<int, GameObject> _card_lib = new Dictionary<int, GameObject>();

    /// <summary>
    /// Chooses player or opponent behaviour throughout: hand layout, UI side, log names and effect
    /// positions all branch on it. A value that is neither leaves those branches untaken.
    /// </summary>
    LIBTYPE _lib_Type;
    /// <summary>
    /// Draw order of unique numbers. _shuffle_count is the position of the next draw; it only grows
    /// until InitCardLibrary resets it.
    /// </summary>
    List<int> _shuffle_List;
    int _shuffle_count = 0;

    /// <summary>
    /// Fixed six-slot hand. Only the first _hand_count entries are meaningful, and RemoveHand keeps
    /// the rest at 0.
    /// </summary>
    int[] _hand_card = null;
    int _hand_count = 0;

    /// <summary>
    /// Seven-slot field, kept compact the same way as the hand, with _field_count valid entries in
    /// play order.
    /// </summary>
    int[] _field_card = null;
    int _field_count = 0;

    /// <summary>
    /// Graveyard as an unbounded list of unique numbers, in the order the cards were added.
    /// </summary>
    List<int> _die_card = null;


    /// <summary>
    /// Current hero HP and shield, lowered and raised in place by the SetMinus and SetPlus methods.
    /// InitCardLibrary gives them starting values, and InitHeroHPShield overwrites both.
    /// </summary>
    int _origin_Hp;
    int _origin_shield;

    /// <summary>
    /// _origin_Mana is the base set by SetOriginMana. _offer_Mana is the mana currently available
    /// and is what GetMana returns.
    /// </summary>
    int _origin_Mana = 0;
    int _offer_Mana = 0;

    /// <summary>
    /// Last values seen by the CheckX_by_Old methods, so that each change is reported only once.
    /// </summary>
    int _old_hp = 0;
    int _old_mana = 0;
    int _old_leftCount = 0;
    int _old_shield = 0;

    /// <summary>
    /// Deck size used by GetShuffleCount to count the cards left to draw. InitCardLibrary sets it
    /// to 0, so it has to be assigned after Awake for that count to mean anything. Draw's UI count
    /// uses _shuffle_List.Count instead.
    /// </summary>
    public int _battle_DeckCount = 0;

    /// <summary>
    /// Callback given to the first opponent field card laid out by SetRePositionField, or run by
    /// EffectRecv after a summon. Both paths clear it, so it runs at most once per assignment.
    /// </summary>
    public CallBackFun drawFieldCallBackFun;
    /// <summary>
    /// Card Index values that advance the tutorial by one step when that card reaches the field
    /// through AddField, or the player's hand through Draw. Each is reset to 0 after it fires.
    /// </summary>
    public int fieldCardStopIndex;
    public int drawCardStopIndex;
    public LIBTYPE LIB_TYPE
    {
        get
        {
            return _lib_Type;
        }
        set
        {
            _lib_Type = value;
        }
    }
    /// <summary>
    /// Read-outs of the snapshots that the CheckX_by_Old methods write directly to the backing
    /// fields.
    /// </summary>
    public int OldHP
    {
        get
        {
            return _old_hp;
        }
        private set
        {
            _old_hp = value;
        }
    }
    public int OldMana
    {
        get
        {
            return _old_mana;
        }
        private set
        {
            _old_mana = value;
        }
    }

    public int OldShield
    {
        get
        {
            return _old_shield;
        }
        private set
        {
            _old_shield = value;
        }
    }
    public int OldLeftCount
    {
        get
        {
            return _old_leftCount;
        }
        private set
        {
            _old_leftCount = value;
        }
    }

    /// <summary>
    /// Resets every zone and stat as soon as the component loads, so AddDic and Shuffle calls have
    /// to come after Awake.
    /// </summary>
    void Awake()
    {
        InitCardLibrary();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns the unique number of the cheapest hand card whose Index is not 80. Matching cards
    /// are copied to temp, sorted ascending by Registry cost with an exchange sort, and temp[0] is
    /// returned. Example with costs 3, 1, 2: pass i=0 swaps 3 and 1 to give 1, 3, 2, and pass i=1
    /// swaps 3 and 2 to give 1, 2, 3, so the cost-1 card wins. Swaps happen only on a strictly
    /// greater cost, so equally cheap cards keep their hand order. If no card qualifies, temp[0] is
    /// still 0 and 0 is returned.
    /// </summary>
    public int SearchLowCost()
    {
        int cheapest_uniq = 0;
        int[] temp = new int[6];
        int tcount = 0;
        // Only the valid hand slots are scanned. temp has six slots, matching the hand capacity.
        for (int i = 0; i < _hand_count; i++)
        {
            if (GetCardObject(_hand_card[i]).GetComponent<Card>().Index != 80) //아티팩트가 아닌 카드만 찾자.
            {
                temp[tcount] = _hand_card[i];
                tcount++;
            }
        }

        int swap = 0;
        for (int i = 0; i < tcount; i++)
        {
            for (int j = i + 1; j < tcount; j++)
            {
                int cost1 = Registry._cardinfo.GetCost(GetCardObject(temp[i]).GetComponent<Card>().Index);
                int cost2 = Registry._cardinfo.GetCost(GetCardObject(temp[j]).GetComponent<Card>().Index);
                if (cost1 > cost2)
                {
                    swap = temp[i];
                    temp[i] = temp[j];
                    temp[j] = swap;
                }
            }
        }
        //0번째가 제일 코스트가 싼 카드
        cheapest_uniq = temp[0];
        return cheapest_uniq;
    }
    /// <summary>
    /// True when uniq occupies any of the first _hand_count slots.
    /// </summary>
    public bool SearchHand(int uniq)
    {
        bool rtn = false;
        for (int i = 0; i < _hand_count; i++)
        {
            if (_hand_card[i] == uniq)
            {
                rtn = true;
            }
        }
        return rtn;
    }
    public bool SearchField(int uniq)
    {
        bool rtn = false;
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                rtn = true;
            }
        }
        return rtn;
    }
    /// <summary>
    /// Returns the field slot holding uniq, or -1 when it is absent. The scan does not stop early,
    /// so with duplicates the last slot wins.
    /// </summary>
    public int SearchFieldIndex(int uniq)
    {
        int rtn = -1;
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                rtn = i;
            }
        }
        return rtn;
    }  
    #region Draw  News  Card
    /// <summary>
    /// Moves the next card in draw order into the hand and returns its unique number. If that
    /// number is not in the library, it returns 0 and neither counter moves. Neither bound is
    /// checked: _shuffle_count must be below the draw list length and _hand_count below six. The
    /// card animates to the Registry hand slot for its new position, gets its passives and active
    /// skill attached, and the side's remaining-card UI is updated.
    /// </summary>
    public int Draw(CallBackFun callBack = null)
    {
        int rtn = 0;
        GameObject obj = null;
        if (!_card_lib.TryGetValue(_shuffle_List[_shuffle_count], out obj))
        {
            print("library card not found");
            return rtn;
        }
        // The slot is written before _hand_count increments, so the Registry position and rotation
        // arrays are indexed by the same slot.
        _hand_card[_hand_count] = _shuffle_List[_shuffle_count];

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            obj.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Player[_hand_count], callBack);
            obj.GetComponent<Card>().SetRotation(Registry._rot_Hand_Player[_hand_count]);

            // Drawing the card the tutorial is waiting for advances one step. Clearing the index
            // first stops a later matching draw from firing again.
            if (drawCardStopIndex == obj.GetComponent<Card>().Index)
            {
                drawCardStopIndex = 0;
                TutorialStage.getInstance().NextTutorialStep();
            }
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            obj.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Opp[_hand_count]);
        }
        rtn = _hand_card[_hand_count];

        _hand_count++;
        _shuffle_count++;

        this.SetPassiveAttach(obj); //패시브 건다.

        this.SetActiveSkillAttach(obj);

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            // The count shown is the draw list length minus draws made; for example, 20 entries
            // after 3 draws shows 17.
            TutorialScene._t_ui.BattlePlayer.SetLeftCard(_shuffle_List.Count - _shuffle_count);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            TutorialScene._t_ui.BattleEnemy.SetLeftCard(_shuffle_List.Count - _shuffle_count);
        }
        return rtn;
    }
    /// <summary>
    /// Looks up the card's ability list in Registry and attaches each entry to the card's Passive
    /// component. Entries equal to 0 are skipped.
    /// </summary>
    public void SetPassiveAttach(GameObject card)
    {
        ArrayList list = Registry._cardinfo.GetAbility(card.GetComponent<Card>().Index);
        foreach (int index in list)
        {
            if (index != 0)
            {
                card.GetComponent<Passive>().AttachPassive(index);
            }
        }
    }

    /// <summary>
    /// Attaches an active skill only when the card data names a non-zero active ability. The
    /// ability number is stored on ActiveSkill first, then that ability's fun1 is attached with the
    /// flag true.
    /// </summary>
    public void SetActiveSkillAttach(GameObject card)
    {
        CardData data = Registry._cardinfo.GetCardData(card.GetComponent<Card>().Index);

        if (data._active != 0)
        {
            AbilityData ab = Registry._abilityinfo.GetAbilityData(data._active);
            card.GetComponent<ActiveSkill>().AbilityIndex = data._active;
            card.GetComponent<ActiveSkill>().AttachActiveSkill(ab.fun1, true);
        }
    }
    /// <summary>
    /// Each field card whose Passive reports either regeneration flag gets its defense restored
    /// through Card.ReGenerationDefense; other cards are left untouched.
    /// </summary>
    public void ReFieldRegeneration()
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsRegeneration() == true || GetCardObject(_field_card[i]).GetComponent<Passive>().IsRegeneration_EX() == true)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().ReGenerationDefense();

            }
        }
    }
    #endregion
    #region Hero Set HP, Mana, Shield
    /// <summary>
    /// Overwrites current HP and shield directly, without clamping or any UI update.
    /// </summary>
    public void InitHeroHPShield(int hp, int shield)
    {
        _origin_Hp = hp;
        _origin_shield = shield;
    }
    //mana
    public int GetMana()
    {
        return _offer_Mana;
    }
    /// <summary>
    /// Sets the base mana and makes the available mana equal to it, discarding whatever was left,
    /// then shows the value on this side's UI.
    /// </summary>
    public void SetOriginMana(int adjust)
    {
        _origin_Mana = adjust;
        _offer_Mana = _origin_Mana;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, false);
        }

    }
    /// <summary>
    /// Adds adjust, which may be negative, to the available mana with no bound on either side, then
    /// refreshes the UI.
    /// </summary>
    public void SetOfferMana(int adjust)
    {
        _offer_Mana += adjust;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, false);
        }
    }
    /// <summary>
    /// Spends mana with a floor of 0; for example, 3 available minus 5 leaves 0.
    /// </summary>
    public void SetMinusMana(int sub)
    {
        _offer_Mana -= sub;
        if (_offer_Mana <= 0)
        {
            _offer_Mana = 0;
        }

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            TutorialStage.getInstance().UISetMana(_offer_Mana, false);
        }
    }
    // hp
    public int GetHp()
    {
        return _origin_Hp;
    }

    /// <summary>
    /// Lowers HP with a floor of 0 and logs hero damage under "Player" or "Enemy" through the
    /// TutorialDual on the parent transform. It then updates the HP display and plays a damage
    /// tween with the requested amount. For example, 3 HP hit for 5 shows a tween of 5 while HP
    /// becomes 0.
    /// </summary>
    public void SetMinusHp(int sub)
    {
        _origin_Hp -= sub;
        if (_origin_Hp < 0)
        {
            _origin_Hp = 0;
        }

        string player = string.Empty;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            player = "Player";

        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            player = "Enemy";
        }

        this.transform.parent.GetComponent<TutorialDual>().BattleLog(BATTLELOG.BATTLELOG_DAMAGEHERO, player, string.Empty, sub);


        var stage = TutorialStage.getInstance();
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            stage.UISetHP(_origin_Hp, true);//uipanel
            stage.UIHpDamageTween(sub, true);
            // For the player only, HP of 5 or less turns the warning sprite on; SetPlusHP turns it
            // off once HP rises above 5.
            if (_origin_Hp <= 5)
            {
                stage.ViewSprWarnning(true);
            }
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            stage.UISetHP(_origin_Hp, false);
            stage.UIHpDamageTween(sub, false);
        }
    }

    /// <summary>
    /// Heals up to Registry._hp_MAX and updates the UI. When HP is already 0, no healing happens:
    /// the duel phase is set to TP_NONE, a battle-end message is sent with the negated
    /// Registry._uid and the graveyard size, and the method returns.
    /// </summary>
    public void SetPlusHP(int plus)
    {
        if (_origin_Hp == 0)
        {
            this.transform.parent.GetComponent<TutorialDual>().SetPhase(TURNPHASE.TP_NONE);

            TutorialStage stage = TutorialStage.getInstance();

            stage.SendNetwork_BattleEnd(-Registry._uid, GetDieCount());

            return;
        }


        // Clamp example: if _hp_MAX were 20, HP 18 plus 5 would become 20 while the tween still
        // shows +5.
        _origin_Hp += plus;
        if (_origin_Hp > Registry._hp_MAX)
        {
            _origin_Hp = Registry._hp_MAX;
        }
        var stage1 = TutorialStage.getInstance();
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            stage1.UISetHP(_origin_Hp, true);
            stage1.UIHpPlusTween(plus, true);

            if (_origin_Hp > 5)
            {
                stage1.ViewSprWarnning(false);
            }
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            stage1.UISetHP(_origin_Hp, false);
            stage1.UIHpPlusTween(plus, false);
        }
    }

    // shield
    public int GetShield()
    {
        return _origin_shield;
    }
    /// <summary>
    /// Lowers the shield with a floor of 0 and shows the new value with a damage tween of the
    /// requested amount.
    /// </summary>
    public void SetMinusShield(int shield)
    {
        _origin_shield -= shield;
        if (_origin_shield <= 0)
        {
            _origin_shield = 0;
        }
        var stage = TutorialStage.getInstance();

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {

            stage.UISetShield(_origin_shield, true);
            stage.UIShieldDamageTween(shield, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            stage.UISetShield(_origin_shield, false);
            stage.UIShieldDamageTween(shield, false);
        }
    }

    /// <summary>
    /// Raises the shield up to Registry._shield_MAX, then refreshes the UI with a gain tween of the
    /// requested amount.
    /// </summary>
    public void SetPlusShield(int shield)
    {
        _origin_shield += shield;
        if (_origin_shield > Registry._shield_MAX)
        {
            _origin_shield = Registry._shield_MAX;
        }
        var stage = TutorialStage.getInstance();

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            stage.UISetShield(_origin_shield, true);
            stage.UIShieldPlusTween(shield, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            stage.UISetShield(_origin_shield, false);
            stage.UIShieldPlusTween(shield, false);
        }
    }
    //
    public bool CheckHp_by_Old()
    {
        // Each CheckX_by_Old call returns true only on the first call after its value changed, and
        // copies the current value into the snapshot. A repeat call with no change in between
        // returns false. Snapshots start at 0, so any nonzero value reports a change on the first
        // check.
        bool rtn = false;
        if (_old_hp != _origin_Hp)
        {
            _old_hp = _origin_Hp;
            rtn = true;
        }
        return rtn;
    }

    public bool CheckMana_by_Old()
    {
        bool rtn = false;
        if (_old_mana != _offer_Mana)
        {
            _old_mana = _offer_Mana;
            rtn = true;
        }
        return rtn;
    }

    public bool CheckCount_by_Old()
    {
        bool rtn = false;
        // Compares against GetShuffleCount, which is the deck size minus draws, not against the
        // draw list length.
        if (_old_leftCount != GetShuffleCount())
        {
            _old_leftCount = GetShuffleCount();
            rtn = true;
        }
        return rtn;
    }
    public bool CheckShield_by_Old()
    {
        bool rtn = false;
        if (_old_shield != _origin_shield)
        {
            _old_shield = _origin_shield;
            rtn = true;
        }
        return rtn;
    }
    #endregion
    #region UniqNumber Access Card Game Object
    public void AddDic(int uniq, GameObject obj)
    {
        // Registers a card object under its unique number; a number already present throws.
        _card_lib.Add(uniq, obj);
    }
    /// <summary>
    /// Returns the object for uniq, or null after printing a message. Callers that call
    /// GetComponent on the result right away need uniq to be registered.
    /// </summary>
    public GameObject GetCardObject(int uniq)
    {
        GameObject obj = null;
        if (!_card_lib.TryGetValue(uniq, out obj))
        {
            print("library card not found    " + uniq + " lib Type : " + _lib_Type);
        }
        return obj;
    }

    /// <summary>
    /// Linear search of the library for the first card whose Index matches. When several cards
    /// share an Index, the dictionary's enumeration order decides which is returned. Logs and
    /// returns null when none match. Every library object is expected to carry a Card component.
    /// </summary>
    public Card GetCardByIndex(int index)
    {
        foreach (var item in _card_lib)
        {
            Card card = item.Value.GetComponent<Card>();
            if (card.Index == index)
            {
                return card;
            }
        }
        Debug.Log(string.Format("library card not found : index {0}", index));
        return null;
    }

    /// <summary>
    /// Returns the Card component for uniq. uniq must be registered, because the lookup result is
    /// used directly after the message.
    /// </summary>
    public Card GetCard(int uniq)
    {
        GameObject obj = null;
        if (!_card_lib.TryGetValue(uniq, out obj))
        {
            print("library card component not found    " + uniq + " lib Type : " + _lib_Type);

        }
        return obj.GetComponent<Card>();
    }
    #endregion
    #region Shuffle
    /// <summary>
    /// Returns the live draw list itself, so a caller's changes affect later draws.
    /// </summary>
    public List<int> GetShuffle()
    {
        return _shuffle_List;
    }
    /// <summary>
    /// Cards left to draw, computed as _battle_DeckCount minus draws made; for example, a deck of
    /// 20 after 4 draws gives 16.
    /// </summary>
    public int GetShuffleCount()
    {
        int left = (_battle_DeckCount) - _shuffle_count;
        return left;
    }
    /// <summary>
    /// Rebuilds the draw order from every registered unique number, in the dictionary's enumeration
    /// order. The draw position _shuffle_count is not reset here.
    /// </summary>
    public void Shuffle()
    {
        _shuffle_List.Clear();
        foreach (var item in _card_lib)
        {
            _shuffle_List.Add(item.Key);
        }

    }
    #endregion
    #region Hand
    public int GetHandCount()
    {
        return _hand_count;
    }
    /// <summary>
    /// Returns the backing array; only the first GetHandCount entries are valid.
    /// </summary>
    public int[] GetHandCard()
    {
        return _hand_card;
    }
    /// <summary>
    /// Appends without a capacity check, so _hand_count must be below six beforehand.
    /// </summary>
    public void AddHand(int uniq)
    {
        _hand_card[_hand_count] = uniq;
        _hand_count++;
    }

    /// <summary>
    /// Removes every slot holding uniq and packs the remaining cards forward in order. Example:
    /// hand 5, 9, 7 with count 3, removing 9, leaves 5, 7, 0 with count 2. Removing a number that
    /// is not in the hand leaves the hand unchanged.
    /// </summary>
    public void RemoveHand(int uniq)
    {
        int[] temp = new int[6];
        int tempcount = 0;
        for (int i = 0; i < _hand_count; i++)
        {
            if (_hand_card[i] != uniq)
            {
                temp[tempcount] = _hand_card[i];
                tempcount++;
            }
        }

        // Zeroing the whole old range also clears the tail slot that falls out of use.
        for (int i = 0; i < _hand_count; i++)
        {
            _hand_card[i] = 0;
        }

        for (int i = 0; i < tempcount; i++)
        {
            _hand_card[i] = temp[i];
        }
        _hand_count = tempcount;
    }
    #endregion
    #region Field
    public int GetFieldCount()
    {
        return _field_count;
    }
    public int[] GetFieldCard()
    {
        return _field_card;
    }
    /// <summary>
    /// Appends to the field, where the count must be below seven. If the card's Index equals
    /// fieldCardStopIndex, the tutorial advances once and the index is cleared. GetCard requires
    /// uniq to be registered.
    /// </summary>
    public void AddField(int uniq)
    {
        _field_card[_field_count] = uniq;
        _field_count++;

        if (fieldCardStopIndex == GetCard(uniq).Index)
        {
            TutorialStage.getInstance().NextTutorialStep();
            fieldCardStopIndex = 0;
        }
    }

    public void RemoveField(int uniq)
    {
        // Same compaction as RemoveHand, over the seven field slots.
        int[] temp = new int[7];
        int tempcount = 0;
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] != uniq)
            {
                temp[tempcount] = _field_card[i];
                tempcount++;
            }
        }

        for (int i = 0; i < _field_count; i++)
        {
            _field_card[i] = 0;
        }

        for (int i = 0; i < tempcount; i++)
        {
            _field_card[i] = temp[i];
        }
        _field_count = tempcount;
    }
    #endregion
    #region Die

    /// <summary>
    /// Adds the card to the graveyard and clears any buff or debuff it carries. The buff check
    /// comes first, so a card flagged with both loses only its buff. Adding the same number twice
    /// stores it twice.
    /// </summary>
    public void AddDie(int uniq, bool notbuff = false)
    {
        _die_card.Add(uniq);
        GameObject obj = GetCardObject(uniq);
        if (obj != null)
        {
            if (obj.GetComponent<Card>().IsBuff == true)
            {
                obj.GetComponent<Card>().DestroyBuffCard();
                obj.GetComponent<Card>().MemoryBuffCard(0,0);
            }
            else if (obj.GetComponent<Card>().IsDeBuff == true)
            {
                obj.GetComponent<Card>().DestroyDeBuffCard();
                obj.GetComponent<Card>().MemoryDeBuffCard(0,0);
            }
        }
    }

    public void RemoveDie(int uniq)
    {
        // List.Remove drops only the first occurrence of uniq.
        _die_card.Remove(uniq);
    }

    public int GetDieCount()
    {
        return _die_card.Count;
    }
    #endregion

    /// <summary>
    /// Moves every hand card to the Registry slot for its current position, so it belongs after
    /// RemoveHand has compacted the hand. Player cards also get the matching slot rotation.
    /// </summary>
    public void SetRePositionHand()
    {
        for (int i = 0; i < _hand_count; ++i)
        {
            Vector3 nextPos = Vector3.zero;
            if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
            {
                nextPos = Registry._pos_Hand_Player[i];
                Vector3 rot = Registry._rot_Hand_Player[i];
                GetCard(_hand_card[i]).SetRotation(rot);
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
            {
                nextPos = Registry._pos_Hand_Opp[i];
            }

            GetCard(_hand_card[i]).SetNextPosHand(nextPos);
        }
    }

    /// <summary>
    /// Lays out the field cards in a row 5 units apart, centred on x = -2.5, at height 5.83. The
    /// row sits at z 4.23 for the player or 11.57 for the opponent. Both parity branches reduce to
    /// x = 5*i - 2.5*count. With 3 cards, -17.5 + 4*2.5 gives -7.5, -2.5 and 2.5; with 2 cards, -15
    /// + 4*2.5 gives -5 and 0.
    /// </summary>
    public void SetRePositionField()
    {
        for (int i = 0; i < _field_count; ++i)
        {
            Vector3 nextPos = Vector3.zero;
            if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
            {
                nextPos.y = 5.83f;
                nextPos.z = 4.23f;
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
            {
                nextPos.y = 5.83f;
                nextPos.z = 11.57f;
            }

            int check = _field_count % 2;
            if (check == 0)
            {
                nextPos.x = -15.0f + (6 - _field_count) * 2.5f + 5.0f * i;
            }
            else if (check == 1)
            {
                nextPos.x = -17.5f + (7 - _field_count) * 2.5f + 5.0f * i;
            }

            // Only the first opponent card moved receives the pending callback. It is cleared at
            // once so later cards and later layouts do not repeat it.
            if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
            {
                GetCard(_field_card[i]).SetNextPos(nextPos, drawFieldCallBackFun);
                drawFieldCallBackFun = null;
            }
            else
            {
                GetCard(_field_card[i]).SetNextPos(nextPos);
            }
        }
    }
    /// <summary>
    /// Plays a hand card onto the field. AddField runs first so any tutorial step fires, RemoveHand
    /// then closes the gap in the hand, and both zones are laid out again.
    /// </summary>
    public void SetFieldPos(int carduniq)
    {
        this.AddField(carduniq);
        this.RemoveHand(carduniq);

        this.SetRePositionHand();
        this.SetRePositionField();
    }
    /// <summary>
    /// Returns a graveyard card to the field and lays out the field again; the hand is not touched.
    /// </summary>
    public void SetFieldPosToDie(int uniq)
    {
        this.AddField(uniq);
        this.RemoveDie(uniq);

        this.SetRePositionField();
    }
    //라이브러리
    public void InitCardLibrary()
    {
        // Resets all zones, counters and stats to their starting state: six empty hand slots,
        // seven empty field slots, an empty graveyard and draw list, HP 8, shield 12, zero mana
        // and zero snapshots. The card dictionary is kept.
        _battle_DeckCount = 0;
        _die_card = new List<int>();
        _die_card.Clear();

        _hand_card = new int[6] { 0, 0, 0, 0, 0, 0 };
        _hand_count = 0;

        _field_card = new int[7] { 0, 0, 0, 0, 0, 0, 0 };
        _field_count = 0;

        _die_card = new List<int>();

        _shuffle_count = 0;
        _shuffle_List = new List<int>();

        _origin_Hp = 8;
        _origin_shield = 12;
        _origin_Mana = 0;
        _offer_Mana = 0;

        _old_hp = 0;
        _old_shield = 0;
        _old_mana = 0;
        _old_leftCount = 0;
    }
    /// <summary>
    /// Converts a world position to screen pixels through Camera.main; the z of the result is the
    /// distance from the camera.
    /// </summary>
    public Vector3 WorldToUI(Vector3 wpos)
    {
        Vector3 rpos = Camera.main.WorldToScreenPoint(wpos);
        return rpos;
    }
    #region Turn Phase
    /// <summary>
    /// Start-of-turn reset for field cards: clears each card's block list and its block, attack and
    /// damage flags, then turns every field glow off.
    /// </summary>
    public void InitTurnPhase_Library()
    {
        for (int i = 0; i < _field_count; i++)
        {
            GetCard(_field_card[i]).ClearBlockList();
            GetCard(_field_card[i]).IsBlock = false;
            GetCard(_field_card[i]).IsAttack = false;
            GetCard(_field_card[i]).IsDamage = false;
        }
        this.OffAllGlow();
    }
    /// <summary>
    /// Puts every registered card, in any zone, back on the layer named "CARD".
    /// </summary>
    public void ReturnLayer()
    {
        int cardlayer = LayerMask.NameToLayer("CARD");

        foreach (var item in _card_lib)
        {
            item.Value.layer = cardlayer;
        }
       
    }
    /// <summary>
    /// Clears turn-limited attack buffs on field cards. The buff's loop effect is removed only if
    /// the card is neither buffed nor jailed, then its turn attack value is zeroed and the flag
    /// cleared. Every field card then recomputes its attack with SetBattleAttackValue followed by
    /// EndBattleAttackValue.
    /// </summary>
    public void InitBattleTurn()
    {
        for (int i = 0; i < _field_count; ++i)
        {
            if (GetCardObject(_field_card[i]).GetComponent<Card>().IsTurn_AttackBuff == true)
            {
                if (GetCardObject(_field_card[i]).GetComponent<Card>().IsBuff == false && GetCardObject(_field_card[i]).GetComponent<Card>().IsJail == false)
                {
                    //attackvalue 버프에 대한 ux 삭제
                    GetCardObject(_field_card[i]).GetComponent<Card>().DestroyLoopEffect();
                }
                GetCardObject(_field_card[i]).GetComponent<Card>().Turn_AttackValue = 0;
                GetCardObject(_field_card[i]).GetComponent<Card>().IsTurn_AttackBuff = false;
            }

            GetCardObject(_field_card[i]).GetComponent<Card>().SetBattleAttackValue();
            GetCardObject(_field_card[i]).GetComponent<Card>().EndBattleAttackValue();
        }
    }
    #endregion
    #region Attack Select
    /// <summary>
    /// Lights each hero-kind field card that is awake and not limited to defence, and enables its
    /// release path. Returns true if at least one card was lit.
    /// </summary>
    public bool FieldAttack_Possible_GlowOn()
    {
        bool rtn = false;
        int count = 0;
        for (int i = 0; i < _field_count; i++)
        {

            int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;
            if (GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep == true || GetCardObject(_field_card[i]).GetComponent<Passive>().IsOnlyDefence() == true)
            {
                continue;
            }
            if (Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                GetCard(_field_card[i]).ReleaseWay(true);
                count++;
            }
        }

        if (count > 0)
        {
            rtn = true;
        }

        return rtn;
    }

    public void FieldAttack_All_GlowOff() //모든 필드 카드 끝내줘
    {
        for (int i = 0; i < _field_count; i++)
        {
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            GetCard(_field_card[i]).ReleaseWay(false);
        }

    }

    public void Attack_Select_Glow_Off(int uniq) //공격자 하나만 끄게 해줘
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
                GetCard(_field_card[i]).ReleaseWay(false);
            }
        }
    }

    /// <summary>
    /// Picks the side's fixed world end point, converts it to screen space, and gives it to the
    /// matching field card to draw its attack line. Nothing happens if uniq is not on the field.
    /// </summary>
    public void AttackLineView(int uniq)
    {
        Vector3 wpos = Vector3.zero;
        Vector3 epos = Vector3.zero;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            epos.x = -11;
            epos.y = 23.0f;
            epos.z = -7.0f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            epos.x = 9.5f;
            epos.y = 19.0f;
            epos.z = -15;
        }

        wpos = WorldToUI(epos);

        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetViewAttackLine(wpos, true);
                GetCardObject(_field_card[i]).GetComponent<Card>().AttackLinePlayerOrOpp(_lib_Type, wpos);
            }
        }
    }

    /// <summary>
    /// Hides the attack line and clears the selected pose for uniq, whether or not it is on the
    /// field.
    /// </summary>
    public void ClearAttackLine(int uniq)
    {
        GetCardObject(uniq).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    public void DefenseAttackLineRemove(int uniq)
    {
        GetCardObject(uniq).GetComponent<Card>().SetRemoveAttackLine(Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    public void ClearAllLine() //공격, 방어 라인 다 없애버린다.
    {
        for (int i = 0; i < _field_count; i++)
        {
            GetCardObject(_field_card[i]).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
            GetCardObject(_field_card[i]).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
            GetCardObject(_field_card[i]).GetComponent<Card>().PosUnSelect();
        }
    }
    #endregion
    /// <summary>
    /// Lights field cards that can be chosen as blockers: hero kind, awake, not limited to attack,
    /// and not already in the duel manager's defense list. For each lit card, its field slot i goes
    /// to the manager, which shows a defense marker at the card's position. Returns true if any
    /// card was lit.
    /// </summary>
    public bool Defense_Glow_On()
    {
        bool rtn = false;
        bool already_blocking = false;
        bool highlighted = false;
        int count = 0;
        for (int i = 0; i < _field_count; i++)
        {
            foreach (int index in TutorialScene._t_manager._t_dm._defense_list)
            {
                if (_field_card[i] == index)
                {
                    already_blocking = true;
                }
            }
            int index1 = GetCardObject(_field_card[i]).GetComponent<Card>().Index;
            if (already_blocking == false && GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsOnlyAttack() == false && Registry._cardinfo.GetType(index1) == (int)KIND.KIND_HERO)
            {

                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                TutorialScene._t_manager.ViewDefenseUx(i);
                TutorialScene._t_manager.SetViewDefensePos(i, GetCardObject(_field_card[i]).transform.position);
                rtn = true;
                count++;

            }
            // The flag is reset for each card so one card already blocking does not exclude the
            // cards after it.
            already_blocking = false;
        }

        if (count > 0)
        {
            highlighted = true;
        }

        return highlighted;
    }

    public void Defense_Glow_Off()
    {
        for (int i = 0; i < _field_count; i++)
        {
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
        }
    }

    /// <summary>
    /// Sets the debuff glow on uniq only when it is on this field.
    /// </summary>
    public void Debuff_Select_GlowOn(int uniq)
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().DeBuffGlow(true);
            }
        }
    }

    public void Defense_Select_GlowOff(int uniq)
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            }
        }
    }

    /// <summary>
    /// Shows the defense line for uniq, passing otherPos as both of its end points.
    /// </summary>
    public void DefenseLine_View(int uniq, Vector3 otherPos, int otheruniq)
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetViewDefenseLine(otherPos, otherPos, true);
            }
        }
    }

    public void DefenseLine_Clear(int uniq)
    {
        GetCardObject(uniq).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    #region Battle Defense

    /// <summary>
    /// Clears the block list of every field card.
    /// </summary>
    public void ClearBlockList()
    {
        for (int i = 0; i < _field_count; i++)
        {
            this.GetCardObject(_field_card[i]).GetComponent<Card>().ClearBlockList();
        }
    }

    /// <summary>
    /// Records blockuniq in the block list of field card uniq and marks that card as blocked.
    /// </summary>
    public void AddBlockOthers(int uniq, int blockuniq)
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                this.GetCardObject(_field_card[i]).GetComponent<Card>().AddBlockUnique(blockuniq); //hero의 _blockother에 현재 block되는 타겟의 uniqe를 넣어준다.

                this.GetCardObject(_field_card[i]).GetComponent<Card>().IsBlock = true; //내가 block당하고 있는 상황이니까 isblock = true
            }
        }
    }
    #endregion

    /// <summary>
    /// Picks, at random, up to targetnum distinct field cards of kind targetterm other than
    /// exceptuniq, placing them in a six-slot array from slot 0. selectcount receives the number
    /// placed. An empty field returns all nulls and leaves selectcount as passed in.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Field(int targetnum, ref int maxcount, ref int selectcount, int exceptuniq = 0, int targetterm = (int)KIND.KIND_HERO)
    {
        //maxcnout는 배열의 크기, 타겟 대기의 수만큼이다. //selectcount는 실제 타겟으로 지정된 필드 카드의 수만큼이다.
        GameObject[] rtn = new GameObject[6];
        int selectcount1 = 0;
        for (int i = 0; i < 6; i++)
        {
            rtn[i] = null;
        }
        // maxcount is set before the empty check, so callers see 6 even when nothing is found.
        maxcount = 6;

        if (_field_count <= 0)
        {
            return rtn; //공격 대상이 하나도 없으니까.
        }

        List<int> temp = new List<int>();
        int result;

        int target = targetnum;
        // A request larger than the field is cut to the field size; 5 requested with 3 cards
        // becomes 3.
        if (_field_count <= target)
        {
            target = _field_count; //현재 가지고 있는 카드의 수가 타겟의 수보다 작다면
        }

        // The draw budget equals the field size. Every draw of a slot not yet accepted spends one,
        // whether or not it matches, and the loop stops when enough targets are found or the
        // budget reaches 0. Rejected slots are not recorded, so they can be drawn and charged
        // again. Example: with 3 cards, one matching, and targetnum 1, the search ends on the draw
        // that hits the match, or after three non-matching draws with nothing selected.
        int temcount = _field_count; //temcount는 탐색횟수

        while (target > 0)
        {
            // With integer arguments, Random.Range excludes the upper bound, so result is always a
            // valid slot.
            result = UnityEngine.Random.Range(0, _field_count);

            bool reset = false;
            foreach (int index in temp)
            {
                if (result == index)
                {
                    reset = true;
                }
            }

            if (reset == false)
            {
                int uniq = _field_card[result];
                int index1 = GetCard(uniq).Index;

                if (uniq != exceptuniq && Registry._cardinfo.GetType(index1) == targetterm) //자기 자신도 아니고 제외할 타입이 아니면 선정된다.
                {
                    temp.Add(result);

                    target--;
                }
                temcount--;
                if (temcount <= 0)
                {
                    temcount = 0;
                    target = 0;
                }
            }
        }

        for (int i = 0; i < temp.Count; i++)
        {
            int uniq = _field_card[temp[i]];
            rtn[selectcount1] = GetCardObject(uniq);
            selectcount1++;
        }
        selectcount = selectcount1;
        return rtn;
    }
    /// <summary>
    /// Picks hero-kind graveyard cards at random into a three-slot array, with maxcount set to 3.
    /// The request is capped by the graveyard size and by the room left on the seven-slot field.
    /// With 5 field cards, a request of 3 becomes 2; with 7 field cards, it becomes 0 and the loop
    /// is skipped.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Grave(int targetnum, ref int maxcount, ref int selectcount)
    {
        GameObject[] rtn = new GameObject[3];

        int selectcount1 = 0;
        for (int i = 0; i < 3; i++)
        {
            rtn[i] = null;
        }
        maxcount = 3;

        if (_die_card.Count <= 0)
        {
            return rtn;
        }

        List<int> temp = new List<int>();
        List<int> tried = new List<int>();
        int result;
        int target = targetnum;
        if (_die_card.Count <= target)
        {
            target = _die_card.Count;
        }
        if (_field_count + target >= 7) //7장 이상이되면 죽은 카드가 들어오지 못하니까
        {
            target = 7 - _field_count; //7 빼기 현재 카드 수만큼 타겟의 수를 줄여준다.
        }

        // The budget equals the graveyard size, and only draws of indices not yet tried spend
        // it. It works the same way as the field search.
        int targetfindcount = _die_card.Count; //찾는 횟수를 정한다.

        while (target > 0)
        {
            result = UnityEngine.Random.Range(0, _die_card.Count);

            bool reset = false;
            foreach (int index in tried)
            {
                if (result == index)
                {
                    reset = true;
                }
            }

            if (reset == false)
            {
                // Each slot is recorded before the kind check, so every graveyard entry is drawn
                // and charged at most once, and the budget of one draw per entry covers them all.
                tried.Add(result);
                int uniq = _die_card[result];
                int index1 = GetCardObject(uniq).GetComponent<Card>().Index;

                if (Registry._cardinfo.GetType(index1) == (int)KIND.KIND_HERO)
                {
                    temp.Add(result);
                    target--;
                }
                targetfindcount--;
                if (targetfindcount <= 0)
                {
                    targetfindcount = 0;
                    target = 0;
                }
            }
        }

        for (int i = 0; i < temp.Count; i++)
        {
            int uniq = _die_card[temp[i]];
            rtn[selectcount1] = GetCardObject(uniq);
            selectcount1++;
        }
        selectcount = selectcount1;
        return rtn;
    }

    /// <summary>
    /// Unlike the other random pickers, takes the first hero-kind cards in hand order, up to
    /// targetnum, with no randomness. Results fill a five-slot array and maxcount is set to 5.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Hand(int targetnum, ref int maxcount, ref int selectcount)
    {
        GameObject[] rtn = new GameObject[5];

        int selectcount1 = 0;
        for (int i = 0; i < 5; i++)
        {
            rtn[i] = null;
        }
        maxcount = 5;
        if (_hand_count <= 0)
        {
            return rtn;
        }

        List<int> temp = new List<int>();
        int target = targetnum;
        if (_hand_count <= target) //핸드에 들고 있는 카드의 수가 타겟 수보다 작으면 최대한 작게 만들어줘야해
        {
            target = _hand_count;
        }


        for (int i = 0; i < _hand_count; i++) //5개를 돌리면서 타입만 확인해서 맞는 타입만 넣는다.
        {
            int uniq = _hand_card[i];
            int index = this.GetCard(uniq).Index;

            // The target > 0 test stops further picks once enough are taken, while the loop still
            // walks the rest of the hand.
            if (Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO && target > 0)
            {
                temp.Add(i);
                target--;
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            int uniq = _hand_card[temp[i]];
            rtn[selectcount1] = GetCardObject(uniq);
            selectcount1++;
        }
        selectcount = selectcount1;

        return rtn;
    }

    /// <summary>
    /// Places every hero-kind field card, in field order, into a seven-slot array. maxcount is set
    /// to 7 and selectcount to the number filled.
    /// </summary>
    public GameObject[] GetAbilityTarget_All_Field(ref int maxcount, ref int selectcount)
    {
        GameObject[] rtn = new GameObject[7];
        int selectcount1 = 0;
        for (int i = 0; i < 7; i++)
        {
            rtn[i] = null;
        }
        maxcount = 7;
        for (int i = 0; i < _field_count; i++)
        {
            int index = this.GetCard(_field_card[i]).Index;
            if (Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO)
            {
                rtn[selectcount1] = GetCardObject(_field_card[i]);
                selectcount1++;
            }
        }
        selectcount = selectcount1;

        return rtn;
    }
    /// <summary>
    /// Same as GetAbilityTarget_All_Field but for the hand, with six slots.
    /// </summary>
    public GameObject[] GetAbilityTarget_All_Hand(ref int maxcount, ref int selectcount)
    {
        GameObject[] rtn = new GameObject[6];
        int selectcount1 = 0;
        for (int i = 0; i < 6; i++)
        {
            rtn[i] = null;
        }
        maxcount = 6;
        for (int i = 0; i < _hand_count; i++)
        {
            int index = this.GetCard(_hand_card[i]).Index;
            if (Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO)
            {
                rtn[selectcount1] = GetCardObject(_hand_card[i]);
                selectcount1++;
            }
        }
        selectcount = selectcount1;

        return rtn;
    }

    /// <summary>
    /// Returns uniq's object only when it is on this field, otherwise null.
    /// </summary>
    public GameObject GetAbilityTarget_Me(int uniq)
    {
        GameObject rtn = null;
        for (int i = 0; i < _field_count; i++)
        {
            if (_field_card[i] == uniq)
            {
                rtn = GetCardObject(_field_card[i]);
            }
        }
        return rtn;
    }

    #region Effect
    /// <summary>
    /// Ignores both arguments. After 0.3 seconds the coroutine tells the duel manager to apply
    /// battle card damage.
    /// </summary>
    public void AttackEffect(int uniq, int effectKind = 0)
    {
        StartCoroutine(AttackEffectTimeTerm());
    }
    IEnumerator AttackEffectTimeTerm()
    {
        yield return new WaitForSeconds(0.3f);
        TutorialScene._t_manager._t_dm.BattleCardDamage();
    }
    /// <summary>
    /// Handles the end of a card effect, keyed by mode number. Except for modes 3 and 4, the card
    /// is first moved to x = -40 with the side's y and z (z 3.2 for the player, 10.5 for the
    /// opponent), updating both its stored and actual position. Mode 0 then lays out the hand again
    /// and flags a drop selection. Mode 1 lays out the field and runs any pending draw callback
    /// once. Mode 2 lays out the field and reports that the death effect ended. Modes 3, 4 and 6
    /// lay out the field, and 6 also plays the side's mana-return avatar effect.
    /// </summary>
    public void EffectRecv(EFFECT_CARD mode)
    {
        if (mode._mode != 3 && mode._mode != 4) //샤이닝은 z좌표 이동이 없다.
        {
            Vector3 wpos = GetCardObject(mode._carduniq).transform.position;
            wpos.x = -40;
            if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
            {
                wpos.y = 7;
                wpos.z = 3.2f;
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
            {
                wpos.y = 7;
                wpos.z = 10.5f;
            }

            GetCardObject(mode._carduniq).GetComponent<Card>().SetCurPos(wpos);
            GetCardObject(mode._carduniq).transform.position = wpos;
        }

        switch (mode._mode)
        {
            case 0:
                //핸드에서 버릴 때
                GetCardObject(mode._carduniq).GetComponent<Card>().CardGlow(false);
                SetRePositionHand();
                TutorialScene._t_manager._t_dm.IsDrop_Select = true;
                break;
            case 1:
                //소환시 2025
                SetRePositionField();
                if (drawFieldCallBackFun != null)
                {
                    drawFieldCallBackFun();
                    drawFieldCallBackFun = null;
                }
                break;
            case 2:
                //전투씬 딜 받아서 소멸시
                SetRePositionField();
                TutorialScene._t_manager._t_dm.DieEffectEnd();
                break;
            case 3: //샤이닝
            case 4:
                SetRePositionField();

                break;
            case 5:

                break;
            case 6:
                bool player = false;
                if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
                {
                    player = true;
                }
                else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
                {
                    player = false;
                }

                TutorialStage stage = TutorialStage.getInstance();

                stage.AvatarAbilityEffect(player, (int)PASSIVELIST.PASSIVE_SUB_MANARETURN);
                SetRePositionField();
                break;
            case 7:

                break;
        }
    }

    /// <summary>
    /// Discards a hand card: it leaves the hand for the graveyard, the destruction is logged, and a
    /// "drop" effect plays at the card's current position and rotation. The card is then moved to x
    /// = -40 with the side's y and z.
    /// </summary>
    public void SetHandDrop(int uniq)
    {
        this.RemoveHand(uniq);
        this.AddDie(uniq);

        string side_name = string.Empty;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            side_name = "Player";
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            side_name = "Enemy";
        }

        string card_name = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);

        this.transform.parent.GetComponent<TutorialDual>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, side_name, card_name, 0);

        EFFECT_CARD mode;
        mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_DROP;
        mode._carduniq = uniq;
        // The effect position and rotation are read before the card is moved below.
        Vector3 wpos = GetCardObject(uniq).transform.position;

        Vector3 rot = GetCardObject(uniq).transform.localEulerAngles;

        TutorialScene._gEffect.PlayEffect(this.transform, "drop", mode, wpos, rot);

        Vector3 zpos = GetCardObject(uniq).transform.position;
        zpos.x = -40;
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            zpos.y = 7;
            zpos.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            zpos.y = 7;
            zpos.z = 10.5f;
        }

        GetCardObject(uniq).GetComponent<Card>().SetCurPos(zpos);
        GetCardObject(uniq).transform.position = zpos;
    }


    /// <summary>
    /// Moves a field card to the graveyard and plays a "disappear" effect offset +2.3 in x and -3.5
    /// in z from the card, using this library's rotation. No log entry is written and the card
    /// itself is not moved here.
    /// </summary>
    public void ManaCardEffect(int uniq)
    {
        this.RemoveField(uniq);
        this.AddDie(uniq);
        EFFECT_CARD mode;
        mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_MANA;
        mode._carduniq = uniq;
        Vector3 wpos = GetCardObject(uniq).transform.position;
        wpos.x += 2.3f;
        wpos.y = wpos.y;
        wpos.z += -3.5f;


        TutorialScene._gEffect.PlayEffect(this.transform, "disappear", mode, wpos, this.transform.localEulerAngles);


    }

    /// <summary>
    /// Removes a field card after battle: field to graveyard, a destruction log entry, and a
    /// "destroy" effect offset +2.3 in x and -3.5 in z. The card is then moved to x = -40 with the
    /// side's y and z. The effect is tagged with the DIE_BATTLE mode.
    /// </summary>
    public void SetCardDieBattle(int uniq)
    {
        this.RemoveField(uniq);
        this.AddDie(uniq);


        string side_name = string.Empty;

        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            side_name = "Player";
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            side_name = "Enemy";
        }

        string card_name = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);

        this.transform.parent.GetComponent<TutorialDual>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, side_name, card_name, 0);

        EFFECT_CARD mode;
        mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_DIE_BATTLE;
        mode._carduniq = uniq;
        Vector3 wpos = GetCardObject(uniq).transform.position;
        wpos.x += 2.3f;
        wpos.y = wpos.y;
        wpos.z += -3.5f;


        TutorialScene._gEffect.PlayEffect(this.transform, "destroy", mode, wpos, this.transform.localEulerAngles);

        Vector3 zpos = GetCardObject(uniq).transform.position;
        zpos.x = -40;
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            zpos.y = 7;
            zpos.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            zpos.y = 7;
            zpos.z = 10.5f;
        }

        GetCardObject(uniq).GetComponent<Card>().SetCurPos(zpos);
        GetCardObject(uniq).transform.position = zpos;
    }
    /// <summary>
    /// Same steps as SetCardDieBattle, but the effect is tagged with the DIE mode.
    /// </summary>
    public void SetCardDie(int uniq)
    {
        this.RemoveField(uniq);
        this.AddDie(uniq);


        string side_name = string.Empty;
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            side_name = "Player";
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            side_name = "Enemy";
        }

        string card_name = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);

        this.transform.parent.GetComponent<TutorialDual>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, side_name, card_name, 0);

        EFFECT_CARD mode;
        mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_DIE;
        mode._carduniq = uniq;
        Vector3 wpos = GetCardObject(uniq).transform.position;
        wpos.x += 2.3f;
        wpos.y = wpos.y;
        wpos.z += -3.5f;

        TutorialScene._gEffect.PlayEffect(this.transform, "destroy", mode, wpos, this.transform.localEulerAngles);

        Vector3 zpos = GetCardObject(uniq).transform.position;
        zpos.x = -40;
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            zpos.y = 7;
            zpos.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP)
        {
            zpos.y = 7;
            zpos.z = 10.5f;
        }

        GetCardObject(uniq).GetComponent<Card>().SetCurPos(zpos);
        GetCardObject(uniq).transform.position = zpos;
    }
    /// <summary>
    /// Plays a one-shot effect named buffname at the card's offset position. "heal" is tagged with
    /// the SHINING mode and any other name with GRAVESTRENGTHENING.
    /// </summary>
    public void EffectPlay(int uniq, string buffname)
    {
        Vector3 wpos = GetCardObject(uniq).transform.position;
        wpos.x += 2.3f;
        wpos.y = wpos.y;
        wpos.z += -3.5f;

        EFFECT_CARD mode;
        mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_SHINING;
        mode._carduniq = uniq;
        if (buffname == "heal")
        {
            mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_SHINING; //shining은 z좌표 이동이 있으면 안된다. 그래서 단순 이펙트 출력이라는 것을 알려준다.
        }
        else
        {
            mode._mode = (int)EM._EFFECT_CARD_MODE.EFFECTCARD_GRAVESTRENGTHENING; //shining은 z좌표 이동이 있으면 안된다. 그래서 단순 이펙트 출력이라는 것을 알려준다.
        }

        TutorialScene._gEffect.PlayEffect(this.transform, buffname, mode, wpos, this.transform.localEulerAngles);

    }

    /// <summary>
    /// Starts a looping effect at the same offset position and returns the object PlayLoop gives
    /// back.
    /// </summary>
    public GameObject EffectPlayLoop(int uniq, string buffname)
    {
        Vector3 wpos = GetCardObject(uniq).transform.position;
        wpos.x += 2.3f;
        wpos.y = wpos.y;
        wpos.z += -3.5f;
        return TutorialScene._gEffect.PlayLoop(buffname, wpos);


    }
    #endregion

    /// <summary>
    /// Lights every hand card and enables its release path, whatever its cost or side.
    /// </summary>
    public void HandAllGlowOn()
    {
        for (int i = 0; i < _hand_count; i++)
        {

            GetCard(_hand_card[i]).CardGlow(true);
            GetCard(_hand_card[i]).ReleaseWay(true);
        }
    }
    public void HandAllGlowOff()
    {
        for (int i = 0; i < _hand_count; i++)
        {
            GetCard(_hand_card[i]).CardGlow(false);
            GetCard(_hand_card[i]).ReleaseWay(false);
        }
    }

    /// <summary>
    /// Turns hand glows and release paths off for the player side only; an opponent library changes
    /// nothing.
    /// </summary>
    public void OffGlow()
    {
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            for (int i = 0; i < _hand_count; ++i)
            {
                GetCard(_hand_card[i]).CardGlow(false);
                GetCard(_hand_card[i]).ReleaseWay(false);
            }
        }
    }

    /// <summary>
    /// Lights hand cards without enabling their release paths.
    /// </summary>
    public void DropHandAllGlowOn()
    {
        for (int i = 0; i < _hand_count; ++i)
        {
            GetCard(_hand_card[i]).CardGlow(true);
        }
    }
    /// <summary>
    /// Shows both drop objects on each player hand card; DropOffHand hides them again.
    /// </summary>
    public void DropOnHand()
    {
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            for (int i = 0; i < _hand_count; ++i)
            {
                GetCard(_hand_card[i])._dropObj.SetActive(true);
                GetCard(_hand_card[i])._dropWay.SetActive(true);
            }
        }
    }

    public void DropOffHand()
    {
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            for (int i = 0; i < _hand_count; ++i)
            {
                GetCard(_hand_card[i])._dropObj.SetActive(false);
                GetCard(_hand_card[i])._dropWay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For the player only, lights hand cards whose Registry cost is within the available mana. On
    /// the duel's turn counts 0 and 1, only hero and ability-hero cards are lit, but every
    /// affordable card counts toward the result. So the method returns true whenever anything is
    /// affordable, and an opponent library always gets false.
    /// </summary>
    public bool PossibleOnGlow()
    {
        bool rtn = false;
        int count = 0;
        if (_lib_Type == LIBTYPE.LIBTYPE_PLAYER)
        {
            for (int i = 0; i < _hand_count; ++i)
            {
                int index = GetCardObject(_hand_card[i]).GetComponent<Card>().Index;
                int cost = Registry._cardinfo.GetCost(index);
                if (this.GetMana() >= cost) //내가 가진 마나 보다 낮은 코스트인 카드들 GLOW ON
                {
                    int kind = Registry._cardinfo.GetType(index);
                    if (TutorialScene._t_manager._t_dm.Turn_Count == 0 || TutorialScene._t_manager._t_dm.Turn_Count == 1) //초기 턴일 경우에는 영웅만 글로우 온
                    {
                        if (kind == (int)KIND.KIND_HERO || kind == (int)KIND.KIND_ABILITY_HERO)
                        {
                            GetCardObject(_hand_card[i]).GetComponent<Card>().CardGlow(true);
                            GetCardObject(_hand_card[i]).GetComponent<Card>().ReleaseWay(true);
                        }
                        count++;
                    }
                    else
                    {

                        GetCardObject(_hand_card[i]).GetComponent<Card>().CardGlow(true);
                        GetCardObject(_hand_card[i]).GetComponent<Card>().ReleaseWay(true);

                        count++;
                    }

                }
            }
        }
        if (count > 0)
        {
            rtn = true;
        }
        return rtn;
    }

    /// <summary>
    /// Applies the sleep state to uniq on the field unless its Passive reports direct-active.
    /// </summary>
    public void SetSleepCard(int uniq, bool sleep) //전장에 나온 직후 보유 능력 패시브 돌릴 때 읽어서 슬립 수정.
    {
        for (int i = 0; i < _field_count; ++i)
        {
            if (uniq == _field_card[i] && GetCardObject(_field_card[i]).GetComponent<Passive>().IsDirectActive() == false)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(sleep);
            }
        }
    }

    /// <summary>
    /// Wakes every sleeping field card.
    /// </summary>
    public void CheckSleepOff()
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep == true)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(false);
            }
        }
    }

    /// <summary>
    /// Applies the sleep state to uniq on the field unless either alert flag is set on its Passive.
    /// </summary>
    public void AfterAttackSleep(int uniq, bool sleep) //정보능력쓰여진 이후에 sleep을 수정해준다.
    {
        for (int i = 0; i < _field_count; ++i)
        {
            if (uniq == _field_card[i] && GetCardObject(_field_card[i]).GetComponent<Passive>().IsAlert() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsAlert_EX() == false)
            {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(sleep);
            }
        }
    }

    /// <summary>
    /// Turns off the normal, debuff and buff glows and the release path on every field card.
    /// </summary>
    public void OffAllGlow()
    {
        for (int i = 0; i < _field_count; i++)
        {
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            GetCardObject(_field_card[i]).GetComponent<Card>().DeBuffGlow(false);
            GetCardObject(_field_card[i]).GetComponent<Card>().BuffGlow(false);
            GetCard(_field_card[i]).ReleaseWay(false);
        }
    }


    //
    public bool BuffFieldCount(bool mine = true)
    {
        bool has_target = false;
        if (mine == true) //내 필드가 있는지 확인
        {
            int count1 = _field_count - 1;
            if (count1 == 0)
            {
                has_target = false; //버프 없고, 준비도 아니기 때문에 폐기 처리 해준다.(return 차일드의 버프 우아아 버튼을 꺼줄거야 return true 하면 필드가나자나 
                             //false하면 버프카드 없으니까 꺼줘아
            }
            else
            {
                int count = 0;
                for (int i = 0; i < _field_count; i++)
                {
                    if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX() == false)
                    {
                        count++;
                    }
                    //필드에 면역 카드가 아닌 카드가 있는지 찾아본다.
                }
                if (count == 0)
                {
                    has_target = false;
                }
                else
                {
                    has_target = true;
                }
            }

        }
        else //적 컨트롤러의 디버프 카드의 준비 유무
        {
            if (_field_count == 0)
            {
                has_target = false; //필드에 아무것도 없다면 false
            }
            else
            {
                int count = 0;
                for (int i = 0; i < _field_count; i++)
                {
                    if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX() == false &&
                        GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune_EX() == false)
                    {
                        count++;
                    }
                    //필드에 면역 카드가 아닌 카드가 있는지 찾아본다.
                }
                if (count == 0)
                {
                    has_target = false; //다 면역이라면 false
                }
                else
                {
                    has_target = true; //아니라면 true
                }
            }
        }

        return has_target;
    }

    /// <summary>
    /// Lights field cards other than uniq that are of hero kind and not target-immune; for the
    /// other side, magic immunity also excludes a card. Glows are only turned on here, never off.
    /// </summary>
    public void SelectBuffGlow(int uniq, bool mine = true)
    {
        for (int i = 0; i < _field_count; i++)
        {
            if (mine == true)
            {
                if (uniq != _field_card[i]) //내 컨트롤러
                {

                    //디버프일 경우에는 면역 상대를 체크 해준다.
                    int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;

                    if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX() == false //면역 체크
                      && Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO)
                    {
                        GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                    }
                }

            }
            else
            {
                if (uniq != _field_card[i]) //자기 자신을 제외한 카드들 중
                {
                    int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;

                    //타겟 면역과 매직 면역을 체크한다.
                    if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX() == false //타겟 면역 체크
                      && Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO && GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune() == false && GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune_EX() == false && Registry._cardinfo.GetType(index) == (int)KIND.KIND_HERO)
                    {
                        GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                    }
                }
            }
        }
    }
}
