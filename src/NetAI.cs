/*
 * Drives the computer side of a networked card battle. Each phase call starts a coroutine that
 * reads the AI's own cards from _lib_Opp and the player's cards from _lib_Player through
 * NetGame._gm._net_dm. The coroutine looks up base stats in Registry._cardinfo and reports its
 * choice through the current StageNetBattle's SendNetwork_ methods. AIThink clears the shared
 * candidate lists and dispatches on the phase name, so InitAI must have run first to create them.
 * Releasing repeats one card at a time, while blocking runs as a chain: flying, basic, dead, group
 * and sacrifice blocks. AnalyzeStatus's danger level decides which later links of that chain run,
 * and the phases end by setting turn_over_.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetAI : MonoBehaviour
{
    /// <summary>
    /// The integer behind each name follows declaration order, from 0 for SUPER to 4 for STUPID, so
    /// reordering the members changes what any stored or cast number means.
    /// </summary>
    public enum AILevel
    {
        SUPER,// 여기 자리 옮기면 안됩니다. 0: SUPER
        HIGH,//1: HIGH
        NORMAL,//2: NORMAL
        EASY,//3: EASY
        STUPID//4: STUPID
    };
    /// <summary>
    /// Danger levels ordered from worst to calmest. AnalyzeStatus sets the level, and
    /// WhichCardBlock, CheckFlyingBlock and AvailableBlockCardList read it.
    /// </summary>
    public enum BLOCKSTATUS
    {
        Emergency,
        HighRisk,
        Risk,
        Warning,
        Safe,
        Peace
    }


    /// <summary>
    /// Each decision coroutine sets this to true when it starts.
    /// </summary>
    private bool is_thinking_ = false;  //AI의 생각중 여부 확인
    /// <summary>
    /// AIThink resets this to false, and the last step of a phase's coroutine chain sets it to
    /// true.
    /// </summary>
    private bool turn_over_ = false;    //페이즈 진행 후 턴종료 여부 확인
    /// <summary>
    /// Picks the shorter first delay in WhichCardRelease. AIThink sets it again for each "Main"
    /// phase, and the first release pass clears it.
    /// </summary>
    public bool is_first_release_ = true; //첫번재 릴리즈 여부 확인
    /// <summary>
    /// In WhichCardAttack this collects the player's field cards that could block: nonzero base
    /// attack, awake and not defence-only.
    /// </summary>
    public ArrayList should_defense_card_;    //방어해야하는 카드 리스트
    /// <summary>
    /// Filled with the AI's own field cards that may attack. GetMaxAttCard removes entries from it
    /// as attackers are chosen.
    /// </summary>
    public ArrayList avail_attack_card_;      //공격가능한 카드 리스트
    /// <summary>
    /// The four release lists are refilled from the affordable hand cards on every release pass,
    /// split by card type.
    /// </summary>
    public ArrayList release_card_creature_;  //소환가능한 카드 리스트
    public ArrayList release_card_enchant_;   //놓을 수 있는 부착형 카드 리스트
    public ArrayList release_card_equip_;   //장착형 카드 리스트
    public ArrayList release_card_mana_;      //놓을 수 있는 마나 리스트
    [HideInInspector]
    public AILevel level_ = AILevel.NORMAL;

    /// <summary>
    /// Starts at Peace and keeps its last value between block phases until AnalyzeStatus overwrites
    /// it.
    /// </summary>
    public BLOCKSTATUS block_status_ = BLOCKSTATUS.Peace;
    //AI Thinking == True 생각하고 있으면 True
    public bool IsThinking
    {
        get { return is_thinking_; }
        set { is_thinking_ = value; }
    }

    //페이즈 진행 후 턴종료 여부
    public bool TurnOver
    {
        get { return turn_over_; }
        set { turn_over_ = value; }
    }

    private void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Creates the six candidate lists. AIThink and the release pass call Clear on them, so this
    /// must run before the first AIThink.
    /// </summary>
    public void InitAI()
    {
        release_card_creature_ = new ArrayList();
        release_card_enchant_ = new ArrayList();
        release_card_equip_ = new ArrayList();
        release_card_mana_ = new ArrayList();
        avail_attack_card_ = new ArrayList();
        should_defense_card_ = new ArrayList();
    }
    /// <summary>
    /// Resets the per-phase state and starts one decision coroutine. The type must match one of the
    /// four case labels exactly; any other string starts nothing and leaves turn_over_ false.
    /// </summary>
    public void AIThink(string type)
    {
        should_defense_card_.Clear();    //방어해야하는 카드 리스트 초기화
        avail_attack_card_.Clear();      //공격가능한 카드 리스트 초기화
        turn_over_ = false;
        release_card_creature_.Clear();
        release_card_enchant_.Clear();
        release_card_equip_.Clear();
        release_card_mana_.Clear();
        switch (type)
        {
            case "Drop":
                StartCoroutine(WhichCardDrop());
                break;
            case "Main":
                is_first_release_ = true;
                StartCoroutine(WhichCardRelease());
                break;
            case "Attack":
                StartCoroutine(WhichCardAttack());
                break;
            case "Block":
                StartCoroutine(WhichCardBlock());
                break;
        }
    }
    /// <summary>
    /// Pauses 1 s after a release has been sent and then runs another release pass, so the AI keeps
    /// playing one card per pass until a pass finds nothing.
    /// </summary>
    IEnumerator ReWhichCardRelease()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(WhichCardRelease());
    }

    /// <summary>
    /// Counts the AI's field cards whose registry type is 1, the type the release pass treats as
    /// creatures. It is recomputed on each call, so it reflects cards released in earlier passes.
    /// </summary>
    public int GetAI_FieldCardCreature_Count()
    {
        int ai_fc_count = 0;
        NetCardLibrary n_library = NetGame._gm._net_dm._lib_Opp;
        for (int i = 0; i < n_library.GetFieldCount(); i++)
        {
            if (Registry._cardinfo.GetType(n_library.GetCard(n_library.GetFieldCard()[i]).Index) == 1)
            {
                ai_fc_count++;
            }
        }
        return ai_fc_count;
    }
    /// <summary>
    /// One release pass. It either sends exactly one card through a Release*Card method, which
    /// schedules the next pass, or sets turn_over_ when the field is full or nothing in hand is
    /// playable.
    /// </summary>
    IEnumerator WhichCardRelease()
    {
        is_thinking_ = true;//인공지능 생각중 여부 true
        if (is_first_release_)
        {
            yield return new WaitForSeconds(1.0f);  //생각중임을 보여줄 딜레이
            is_first_release_ = false;
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        // With seven or more cards already on the AI's field, the pass releases nothing and ends
        // the phase.
        if (NetGame._gm._net_dm._lib_Opp.GetFieldCount() >= 7)
        {
            turn_over_ = true;
            yield break;
        }
        release_card_creature_.Clear();
        release_card_enchant_.Clear();
        release_card_equip_.Clear();
        release_card_mana_.Clear();
        NetCardLibrary npc_hand = NetGame._gm._net_dm._lib_Opp; //npc손패를 임시저장
        // Sorts each hand card by registry type: 1 creature, 2 enchant, 3 equip, 4 mana. Only
        // cards whose cost is within the current mana are sorted. Mana is read again for every
        // card, and the next pass rescans after a release.
        for (int i = 0; i < npc_hand.GetHandCount(); i++)
        {
            GameObject card_obj = npc_hand.GetCardObject(npc_hand.GetHandCard()[i]);
            int card_index = card_obj.GetComponent<Card>().Index;   //카드인덱스를 임시저장
            if (Registry._cardinfo.GetCost(card_index) <= NetGame._gm._net_dm._lib_Opp.GetMana())
            {

                if (Registry._cardinfo.GetType(card_index) == 1)
                {
                    release_card_creature_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 2)
                {

                    // Enchant and equip cards need at least two creatures already on the field
                    // (count greater than 1), otherwise they are left out of this pass.
                    if (GetAI_FieldCardCreature_Count() > 1)
                        release_card_enchant_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 3)
                {
                    if (GetAI_FieldCardCreature_Count() > 1)
                        release_card_equip_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 4)
                {
                    release_card_mana_.Add(card_obj);
                }
            }
        }
        // On turn count 0 or 1 only mana and creature cards are considered. Enchant and equip
        // candidates found above are ignored.
        if (NetGame._gm._net_dm.Turn_Count == 1 || NetGame._gm._net_dm.Turn_Count == 0)
        {
            if (release_card_creature_.Count + release_card_mana_.Count != 0)
            {
                if (release_card_mana_.Count != 0)
                {
                    ReleaseManaCard();
                }
                else if (release_card_creature_.Count != 0)
                {
                    ReleaseCreatureCard();
                }
            }

            else
            {
                turn_over_ = true;
            }

        }
        else
        {
            // Fixed priority: mana first, then creature, then enchant, then equip. For example, a
            // hand with an affordable mana card and an affordable creature releases the mana card
            // now and the creature on the next pass.
            if (release_card_creature_.Count + release_card_enchant_.Count + release_card_equip_.Count + release_card_mana_.Count != 0)
            {
                if (release_card_mana_.Count != 0)
                {
                    ReleaseManaCard();
                }
                else if (release_card_creature_.Count != 0)
                {
                    ReleaseCreatureCard();
                }
                else if (release_card_enchant_.Count != 0)
                {
                    ReleaseEnchantCard();
                }
                else if(release_card_equip_.Count != 0)
                {
                    ReleaseEquipCard();
                }

            }
            else
            {
                turn_over_ = true;
            }
        }
    }
    /// <summary>
    /// Picks the card with the highest base attack. The list must not be empty, because max_att_card is
    /// dereferenced afterward. The callers guarantee this through their Count checks.
    /// </summary>
    public void ReleaseCreatureCard()
    {
        // Ties keep the earlier card in the list, because only a strictly higher base attack
        // replaces the current pick.
        GameObject max_att_card = null;
        foreach (GameObject rc_card in release_card_creature_)
        {
            if (max_att_card == null)
            {
                max_att_card = rc_card;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(rc_card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max_att_card.GetComponent<Card>().Index))
                {
                    max_att_card = rc_card;
                }
            }
        }
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        int rel_index = max_att_card.GetComponent<Card>().Index;
        int rel_unique = max_att_card.GetComponent<Card>().Unique;
        stg.SendNetwork_Release(rel_index, rel_unique);

        // Chains into the next release pass. This is the only way the release loop continues.
        StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Works like ReleaseCreatureCard over the enchant list: it sends the enchant with the highest
    /// registry attack and then starts the next pass. The caller must ensure the list is not empty.
    /// </summary>
    public void ReleaseEnchantCard()
    {
        GameObject max_att_card = null;
        foreach (GameObject rc_card in release_card_enchant_)
        {
            if (max_att_card == null)
            {
                max_att_card = rc_card;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(rc_card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max_att_card.GetComponent<Card>().Index))
                {
                    max_att_card = rc_card;
                }
            }
        }
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        int rel_index = max_att_card.GetComponent<Card>().Index;
        int rel_unique = max_att_card.GetComponent<Card>().Unique;
        stg.SendNetwork_Release(rel_index, rel_unique);

        StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Works like ReleaseCreatureCard over the equip list. It needs a non-empty list and sends the
    /// equip card with the highest registry attack.
    /// </summary>
    public void ReleaseEquipCard()
    {
        GameObject max_att_card = null;
        foreach (GameObject rc_card in release_card_equip_)
        {
            if (max_att_card == null)
            {
                max_att_card = rc_card;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(rc_card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max_att_card.GetComponent<Card>().Index))
                {
                    max_att_card = rc_card;
                }
            }
        }
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        int rel_index = max_att_card.GetComponent<Card>().Index;
        int rel_unique = max_att_card.GetComponent<Card>().Unique;
        stg.SendNetwork_Release(rel_index, rel_unique);

        StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Works like ReleaseCreatureCard over the mana list. Among mana cards it also ranks by
    /// registry attack, keeping the first on ties. The caller's Count check keeps max_att_card from
    /// being null.
    /// </summary>
    public void ReleaseManaCard()
    {
        GameObject max_att_card = null;
        foreach (GameObject rc_card in release_card_mana_)
        {
            if (max_att_card == null)
            {
                max_att_card = rc_card;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(rc_card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max_att_card.GetComponent<Card>().Index))
                {
                    max_att_card = rc_card;
                }
            }
        }
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        int rel_index = max_att_card.GetComponent<Card>().Index;
        int rel_unique = max_att_card.GetComponent<Card>().Unique;
        stg.SendNetwork_Release(rel_index, rel_unique);

        StartCoroutine(ReWhichCardRelease());
    }


    /// <summary>
    /// Discards one hand card after a 1 s delay and ends the phase in the same pass.
    /// </summary>
    IEnumerator WhichCardDrop()
    {
        is_thinking_ = true;        //인공지능 생각중 여부 true
        yield return new WaitForSeconds(1.0f);  //생각중임을 보여줄 딜레이
        // The float in 0–6 is truncated to an int and used directly as a position in the AI's
        // hand.
        int drop_index = (int)UnityEngine.Random.Range(0.0f, 6.0f); //체력과 관계없이 랜덤으로 버림
        GameObject dropCard = NetGame._gm._net_dm._lib_Opp.GetCardObject(NetGame._gm._net_dm._lib_Opp.GetHandCard()[drop_index]); //드랍할 카드를 하나 임시저장
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        int uniq = dropCard.GetComponent<Card>().Unique;
        int index = dropCard.GetComponent<Card>().Index;
        stg.SendNetwork_Drop(index, uniq);
        turn_over_ = true;
    }

    IEnumerator ReWhichCardAttack()
    {
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(WhichCardAttack());
    }

    /// <summary>
    /// Decides attacks after a 0.5 s delay. It compares how many AI attackers are ready with how
    /// many player cards could block them. Every path ends the phase, including the one where
    /// nothing is ready.
    /// </summary>
    IEnumerator WhichCardAttack()
    {
        is_thinking_ = true;        //인공지능 생각중 여부 true
        yield return new WaitForSeconds(0.5f);  //생각중임을 보여줄 딜레이
        NetCardLibrary npc_library = NetGame._gm._net_dm._lib_Opp;
        
        for (int i = 0; i < npc_library.GetFieldCount(); i++)
        {
            GameObject card_obj = npc_library.GetCardObject(npc_library.GetFieldCard()[i]);
            // A missing card object stops the scan, so field cards after it are not considered.
            if (card_obj == null)
                break;
            // An attacker needs a nonzero registry attack, must be awake and must not be limited
            // to defence.
            if (Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) != 0 && !card_obj.GetComponent<Card>().IsSleep && !card_obj.GetComponent<Passive>().IsOnlyDefence())
            {
                avail_attack_card_.Add(card_obj);
            }
        }
        if (avail_attack_card_.Count != 0)
        {
            NetCardLibrary player_library = NetGame._gm._net_dm._lib_Player;
            for (int i = 0; i < player_library.GetFieldCount(); i++)
            {
                GameObject card_obj = player_library.GetCardObject(player_library.GetFieldCard()[i]);
                if (card_obj == null)
                    break;
                if (Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) != 0 && !card_obj.GetComponent<Card>().IsSleep && !card_obj.GetComponent<Passive>().IsOnlyDefence())
                {
                    should_defense_card_.Add(card_obj);
                }
            }
            // Three cases, by attacker count against blocker count: more attackers, an equal
            // number, or fewer attackers.
            if (avail_attack_card_.Count > should_defense_card_.Count)
            {
                // Only the surplus attacks. For example, 5 ready attackers against 2 possible
                // blockers gives attack_count 3, and the three strongest are tried in turn.
                int attack_count = avail_attack_card_.Count - should_defense_card_.Count;
                // Set before the loop and only overwritten inside the defender loop. With no
                // possible blockers, each tried attacker attacks.
                bool be_win = true;
                for (int i = 0; i < attack_count; i++)
                {
                    GameObject attack_card = GetMaxAttCard(avail_attack_card_);
                    // Each pass overwrites be_win, so the attacker's fate depends on the
                    // comparison with the last defender in should_defense_card_. A tie counts as a
                    // win: for example, attack 4 against defence 4 gives be_win true.
                    foreach (GameObject defense_card in should_defense_card_)
                    {
                        if (attack_card == null || defense_card == null)
                            break;

                        if (attack_count >= 1)
                        {
                            if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                            {
                                be_win = false;
                            }
                            else
                            {
                                be_win = true;
                            }
                        }
                        else
                        {
                            if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) >= Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                            {
                                be_win = false;
                            }
                            else
                            {
                                be_win = true;
                            }
                        }
                    }
                    // The last argument is sent as 0 for every attack this method makes.
                    if (be_win)
                    {
                        int sindex = attack_card.GetComponent<Card>().Index;
                        int suniq = attack_card.GetComponent<Card>().Unique;
                        int isattack = 0;
                        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                        stg.SendNetwok_Attack(sindex, suniq, isattack);
                    }
                }
            }
            else if (avail_attack_card_.Count == should_defense_card_.Count)
            {
                // Integer division, so 3 against 3 tries one attacker and 4 against 4 tries two.
                // Each try uses the strongest attacker left and removes it from the list whether
                // or not it attacks.
                int attack_count = avail_attack_card_.Count / 2;
                for (int i = 0; i < attack_count; i++)
                {
                    GameObject attack_card = GetMaxAttCard(avail_attack_card_);
                    // The attack goes out as soon as any one defender's registry defence is at
                    // most the attacker's registry attack. The break stops a second send for the
                    // same attacker.
                    foreach (GameObject defense_card in should_defense_card_)
                    {
                        if (attack_card == null || defense_card == null)
                            break;
                        if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                        {
                            int sindex = attack_card.GetComponent<Card>().Index;
                            int suniq = attack_card.GetComponent<Card>().Unique;
                            int isattack = 0;
                            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                            stg.SendNetwok_Attack(sindex, suniq, isattack);
                            break;
                        }
                    }
                }
            }
            else
            {
                // When the player has more possible blockers, only the single strongest attacker
                // is considered. It uses the same at-most test against any defender.
                GameObject attack_card = GetMaxAttCard(avail_attack_card_);
                foreach (GameObject defense_card in should_defense_card_)
                {
                    if (attack_card == null || defense_card == null)
                        break;
                    if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                    {
                        int sindex = attack_card.GetComponent<Card>().Index;
                        int suniq = attack_card.GetComponent<Card>().Unique;
                        int isattack = 0;
                        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                        stg.SendNetwok_Attack(sindex, suniq, isattack);
                        break;
                    }
                }
            }
        }
        // Reached on every path, including when no attacker was ready, so the phase always ends
        // once this coroutine runs.
        turn_over_ = true;
    }

    IEnumerator ReWhichCardBlock()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(WhichCardBlock());
    }
    /// <summary>
    /// AnalyzeStatus runs before the delay, so block_status_ is fixed before the flags are chosen.
    /// The later stages also read it directly.
    /// </summary>
    IEnumerator WhichCardBlock()
    {
        AnalyzeStatus();
        is_thinking_ = true;        //인공지능 생각중 여부 true
        yield return new WaitForSeconds(0.5f);
        bool dead_block = false;
        bool group_block = false;
        bool sacrificed_block = false;
        // Emergency and HighRisk enable every stage, Risk enables dead and group blocks, Warning
        // and Safe enable only dead blocks, and Peace runs only the flying and basic stages.
        switch (block_status_)
        {
            case BLOCKSTATUS.Emergency:
                dead_block = true;
                group_block = true;
                sacrificed_block = true;
                break;
            case BLOCKSTATUS.HighRisk:
                dead_block = true;
                group_block = true;
                sacrificed_block = true;
                break;
            case BLOCKSTATUS.Risk:
                dead_block = true;
                group_block = true;
                break;
            case BLOCKSTATUS.Warning:
                dead_block = true;
                break;
            case BLOCKSTATUS.Safe:
                dead_block = true;
                break;
            case BLOCKSTATUS.Peace:
                break;
        }
        // The flying stage always runs first and always hands on to BasicBlock, whatever the
        // flags.
        StartCoroutine(CheckFlyingBlock(dead_block, group_block, sacrificed_block));
    }
    /// <summary>
    /// Takes the AI defender's unique and the player attacker's unique, looked up in the Opp and
    /// Player libraries respectively.
    /// </summary>
    IEnumerator SetBlock(int defense_card, int attack_card)
    {
        GameObject defense_card_obj = NetGame._gm._net_dm._lib_Opp.GetCardObject(defense_card);
        GameObject attack_card_obj = NetGame._gm._net_dm._lib_Player.GetCardObject(attack_card);
        // These flags are set before the first yield, so they take effect as soon as
        // StartCoroutine returns. Later checks in the same stage skip this pair, and neither card
        // is assigned twice.
        defense_card_obj.GetComponent<Card>().IsBlock = true;
        attack_card_obj.GetComponent<Card>().IsBlock = true;
        // The network send happens 0.1 s later, after the caller has already moved on.
        yield return new WaitForSeconds(0.1f);
        int sindex = defense_card_obj.GetComponent<Card>().Index;
        int suniq = defense_card_obj.GetComponent<Card>().Unique;
        int tindex = attack_card_obj.GetComponent<Card>().Index;
        int tuniq = attack_card_obj.GetComponent<Card>().Unique;
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwok_Defense(sindex, suniq, tindex, tuniq);
    }
    /// <summary>
    /// Flying attackers can only be met by flying or anti-air creatures. The lower the risk, the
    /// stricter the stat check for blocking. Emergency blocks with no check at all. Each flier takes
    /// the first defender that qualifies.
    /// </summary>
    IEnumerator CheckFlyingBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        GameObject defense_card = null;
        // Each entry of _attack_list is a player card unique. Only attackers with either flying
        // passive are handled here; the others are left to the later stages.
        foreach (int card_unique in NetGame._gm._net_dm._attack_list)
        {
            Card attack_card = NetGame._gm._net_dm._lib_Player.GetCard(card_unique);
            if (attack_card.GetComponent<Passive>().IsFlying() || attack_card.GetComponent<Passive>().IsFlying_EX())
            {
                for (int i = 0; i < NetGame._gm._net_dm._lib_Opp.GetFieldCount(); i++)
                {
                    defense_card = NetGame._gm._net_dm._lib_Opp.GetCardObject(NetGame._gm._net_dm._lib_Opp.GetFieldCard()[i]);
                    int defenseType = Registry._cardinfo.GetType(defense_card.GetComponent<Card>().Index);
                    if (defense_card.GetComponent<Passive>().IsFlying() || defense_card.GetComponent<Passive>().IsFlying_EX() || defense_card.GetComponent<Passive>().IsAntiAircraft() || defense_card.GetComponent<Passive>().IsAntiAircraft_EX())
                    {
                        // A candidate must be a type-1 card that is awake and not already
                        // blocking. SetBlock's immediate IsBlock flag keeps one defender from
                        // taking two fliers.
                        if (!defense_card.GetComponent<Card>().IsSleep && !defense_card.GetComponent<Card>().IsBlock && defenseType == 1)
                        {
                            if (block_status_ == BLOCKSTATUS.Peace || block_status_ == BLOCKSTATUS.Safe || block_status_ == BLOCKSTATUS.Warning)
                            {
                                // Both sides use the registry value plus the temporary bonus. For
                                // example, defender 2+1=3 against attacker 3+0=3 is refused in
                                // Peace, Safe or Warning (3 > 3 fails) but accepted in Risk or
                                // HighRisk (3 >= 3).
                                if (defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) > attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                    break;
                                }
                            }
                            else if (block_status_ == BLOCKSTATUS.Risk || block_status_ == BLOCKSTATUS.HighRisk)
                            {
                                if (defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) >= attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                    break;
                                }
                            }
                            else if (block_status_ == BLOCKSTATUS.Emergency)
                            {
                                StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                break;
                            }
                        }
                    }
                }
            }
        }
        // A short pause before the next stage, which lets the SetBlock coroutines started here set
        // their flags first.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BasicBlock(dead_block, group_block, sacrificed_block));
    }
    /// <summary>
    /// Tries blocks the defender should survive, meaning its defence total is strictly above the
    /// attacker's attack total. Fliers are excluded because the flying stage handled them.
    /// </summary>
    IEnumerator BasicBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        ArrayList block_list = AvailableBlockCardList();
        // The count is taken once because GetMinDefCardObject removes each pick from block_list.
        for (int i = 0, block_count = block_list.Count; i < block_count; i++)
        {
            // Defenders are tried from lowest defence up. Each one takes the first unblocked
            // attacker in _attack_list order that it outlasts. For example, defenders with defence
            // 2 and 5 against one attacker with attack 3: the 2 fails and the 5 blocks.
            GameObject defense_card = GetMinDefCardObject(block_list);
            foreach (int card_unique in NetGame._gm._net_dm._attack_list)
            {
                Card attack_card = NetGame._gm._net_dm._lib_Player.GetCard(card_unique);
                if (attack_card == null)
                {
                    continue;
                }
                // An attacker already met by a blocker is skipped, so in this stage each attacker
                // gets at most one blocker.
                if (attack_card.IsBlock == false && attack_card.GetComponent<Passive>().IsFlying() == false && attack_card.GetComponent<Passive>().IsFlying_EX() == false)
                {
                    int index = defense_card.GetComponent<Card>().Index;
                    int cardtype = Registry._cardinfo.GetType(index);
                    if (cardtype == 1 && !defense_card.GetComponent<Card>().IsSleep && defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) > attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                    {
                        StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                        break;
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        // The dead_block flag decides whether the chain goes on or the phase ends here.
        if (dead_block)
        {
            StartCoroutine(DeadBlock(group_block, sacrificed_block));
        }
        else
        {
            turn_over_ = true;
        }
    }
    /// <summary>
    /// Uses the free defenders left after BasicBlock for blocks they are not expected to survive,
    /// where defence total is at most attack total. This trades cards to stop damage.
    /// </summary>
    IEnumerator DeadBlock(bool group_block, bool sacrificed_block)
    {
        ArrayList block_list = AvailableBlockCardList();
        for (int i = 0, block_count = block_list.Count; i < block_count; i++)
        {
            GameObject defense_card = GetMinDefCardObject(block_list);
            foreach (int card_unique in NetGame._gm._net_dm._attack_list)
            {
                Card attack_card = NetGame._gm._net_dm._lib_Player.GetCard(card_unique);
                if (attack_card == null)
                {
                    continue;
                }
                if (attack_card.IsBlock == false && attack_card.GetComponent<Passive>().IsFlying() == false && attack_card.GetComponent<Passive>().IsFlying_EX() == false)
                {
                    int index = defense_card.GetComponent<Card>().Index;
                    int cardtype = Registry._cardinfo.GetType(index);
                    // This is the exact opposite of BasicBlock's test, so a defender is never
                    // picked here for a block it could have survived against the same attacker.
                    if (cardtype == 1 && !defense_card.GetComponent<Card>().IsSleep && defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                    {
                        StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                        break;
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        if (group_block)
        {
            StartCoroutine(GroupBlock(sacrificed_block));
        }
        else
        {
            turn_over_ = true;
        }
    }
    /// <summary>
    /// Stacks up to three of the weakest-attacking free defenders on the strongest unblocked
    /// attacker. It stops once their combined attack reaches that attacker's defence total. Every
    /// exit goes to SacrificeBlock if the flag is set, otherwise it ends the phase.
    /// </summary>
    IEnumerator GroupBlock(bool sacrificed_block)
    {
        GameObject max_att_card = null;
        // May return a flier. The flying test further down sends the chain onward without blocking
        // in that case.
        max_att_card = GetMaxAttCardDefense(NetGame._gm._net_dm._attack_list);
        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // The target's defence total (registry defence plus temporary defence) is the amount the
        // blockers' attacks must reach.
        int attack_card_defense = Registry._cardinfo.GetDef(max_att_card.GetComponent<Card>().Index) + max_att_card.GetComponent<Card>().Temp_Defense;
        ArrayList avail_block_list = AvailableBlockCardList();
        // At least two free defenders are needed to start a group.
        if (avail_block_list.Count < 2)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        // The lowest attacker is committed first. If its attack alone already reaches the target's
        // defence, no second card is added.
        GameObject first_card = GetMinAttCard(avail_block_list);
        if (first_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }

        if (max_att_card.GetComponent<Passive>().IsFlying() == false && max_att_card.GetComponent<Passive>().IsFlying_EX() == false && first_card.GetComponent<Card>().IsSleep == false)
        {
            StartCoroutine(SetBlock(first_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        else
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        int first_card_attack = Registry._cardinfo.GetAtt(first_card.GetComponent<Card>().Index) + first_card.GetComponent<Card>().Temp_Attack;
        // For example, target defence 7 against blocker attacks 2, 3 and 4: 7 <= 2 fails, so a
        // second blocker is needed.
        if (attack_card_defense <= first_card_attack)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        // Second pick from the same shrinking list. In the 2, 3, 4 example this is the 3, leaving
        // one card in the list.
        GameObject second_card = GetMinAttCard(avail_block_list);
        if (second_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        int second_card_attack = Registry._cardinfo.GetAtt(second_card.GetComponent<Card>().Index) + second_card.GetComponent<Card>().Temp_Attack;

        // Gives up when no card would remain for a third pick and two attacks still fall short.
        // The first blocker stays committed in that case.
        if (avail_block_list.Count < 1 && (attack_card_defense > first_card_attack + second_card_attack)) //마지막 병력
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // Two attacks are enough, so the second card joins the block and the group ends. In the
        // example, 7 <= 2+3 fails and the code falls through.
        if (attack_card_defense <= first_card_attack + second_card_attack) //마지막이 아닌 경우
        {
            StartCoroutine(SetBlock(second_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }

        // Two are not enough yet, but a third card remains, so the second card joins now.
        if (max_att_card.GetComponent<Passive>().IsFlying() == false && max_att_card.GetComponent<Passive>().IsFlying_EX() == false && second_card.GetComponent<Card>().IsSleep == false)
        {
            StartCoroutine(SetBlock(second_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        else
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        // In the example the third card is the 4. Because 7 > 2+3+4 fails, it joins, and the three
        // attacks total 9.
        GameObject third_card = GetMinAttCard(avail_block_list);
        if (third_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }

        int third_card_attack = Registry._cardinfo.GetAtt(third_card.GetComponent<Card>().Index) + third_card.GetComponent<Card>().Temp_Attack;
        // Even three attacks fall short, so the third card is not sent. The first two blockers
        // stay committed.
        if (attack_card_defense > first_card_attack + second_card_attack + third_card_attack) // 마지막 병력
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        if (max_att_card.GetComponent<Passive>().IsFlying() == false && max_att_card.GetComponent<Passive>().IsFlying_EX() == false && third_card.GetComponent<Card>().IsSleep == false)
        {
            StartCoroutine(SetBlock(third_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        // Ends the group stage whether or not the third card was sent.
        if (sacrificed_block)
        {
            StartCoroutine(SacrificeBlock());
        }
        else
        {
            turn_over_ = true;
        }
        yield break;
    }
    /// <summary>
    /// The last resort. It throws the lowest-defense free card in front of the strongest attacker,
    /// whatever the outcome. A flier is met only by a flying or anti-air card.
    /// </summary>
    IEnumerator SacrificeBlock()
    {
        // Attackers already blocked are skipped when finding the strongest, so the sacrifice goes
        // to the strongest attacker still unmet.
        yield return new WaitForSeconds(0.1f);
        GameObject max_att_card = null;
        max_att_card = GetMaxAttCardDefense(NetGame._gm._net_dm._attack_list);

        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            turn_over_ = true;
            yield break;
        }
        ArrayList avail_block_list = AvailableBlockCardList();
        if (max_att_card.GetComponent<Passive>().IsFlying() || max_att_card.GetComponent<Passive>().IsFlying_EX())
        {
            // Iterates backward so that RemoveAt does not shift entries that have not been checked
            // yet.
            for (int i = avail_block_list.Count - 1; i >= 0; i--)
            {
                Passive passive = ((GameObject)avail_block_list[i]).GetComponent<Passive>();
                if (!passive.IsFlying() && !passive.IsFlying_EX() && !passive.IsAntiAircraft() && !passive.IsAntiAircraft_EX())
                {
                    avail_block_list.RemoveAt(i);
                }
            }
        }
        GameObject defense_card = GetMinDefCardObject(avail_block_list);
        if (defense_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            turn_over_ = true;
            yield break;
        }
        // The phase ends right after the SetBlock coroutine starts. Its network send follows 0.1 s
        // later.
        StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        turn_over_ = true;
        yield break;
    }

    /// <summary>
    /// Sets block_status_ from the AI's hit points left after this attack and from how that
    /// remainder compares with the player's hit points.
    /// </summary>
    public void AnalyzeStatus()
    {
        float total_attack = 0;
        float npc_hp = 0;
        float player_hp = 0;
        float attack_list_npc_hp = 0;
        npc_hp = NetGame._gm._net_dm._lib_Opp.GetHP();
        player_hp = NetGame._gm._net_dm._lib_Player.GetHP();

        // Attack totals are registry attack plus temporary attack, with negatives counted as 0 so
        // they cannot lower the threat.
        foreach (int card_unique in NetGame._gm._net_dm._attack_list)
        {
            GameObject card_obj = NetGame._gm._net_dm._lib_Player.GetCardObject(card_unique);
            int attack_value = Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) + card_obj.GetComponent<Card>().Temp_Attack;
            if (attack_value < 0)
            {
                attack_value = 0;
            }
            total_attack += attack_value;
        }
        attack_list_npc_hp = npc_hp - total_attack;
        float npc_player_hp = attack_list_npc_hp - player_hp;
        // The first matching rung wins. For example, AI hp 20 against attacks 4 and 6 leaves 10,
        // which is Risk. AI hp 30 against 5 leaves 25, and with player hp 20 the difference 5 is
        // Peace. A difference strictly between -3 and -2, or between 4 and 5, matches no rung and
        // keeps the previous status.
        if (total_attack >= npc_hp)
        {
            block_status_ = BLOCKSTATUS.Emergency;
        }
        else if (attack_list_npc_hp <= 5 || npc_player_hp <= -7)
        {
            block_status_ = BLOCKSTATUS.HighRisk;
        }
        else if (attack_list_npc_hp <= 10 || npc_player_hp <= -5)
        {
            block_status_ = BLOCKSTATUS.Risk;
        }
        else if (npc_player_hp <= -3)
        {
            block_status_ = BLOCKSTATUS.Warning;
        }
        else if (npc_player_hp >= -2 && npc_player_hp <= 4)
        {
            block_status_ = BLOCKSTATUS.Safe;
        }
        else if (npc_player_hp >= 5)
        {
            block_status_ = BLOCKSTATUS.Peace;
        }
    }

    /// <summary>
    /// Returns a new list of the AI's type-1 field cards that are awake and not yet blocking,
    /// whatever the status. Callers may remove entries from it freely.
    /// </summary>
    public ArrayList AvailableBlockCardList()
    {
        ArrayList block_list = new ArrayList();
        for (int i = 0; i < NetGame._gm._net_dm._lib_Opp.GetFieldCount(); i++)
        {
            GameObject defense_card_obj = NetGame._gm._net_dm._lib_Opp.GetCardObject(NetGame._gm._net_dm._lib_Opp.GetFieldCard()[i]);
            int card_type = Registry._cardinfo.GetType(defense_card_obj.GetComponent<Card>().Index);
            if (block_status_ == BLOCKSTATUS.Peace || block_status_ == BLOCKSTATUS.Safe || block_status_ == BLOCKSTATUS.Warning)
            {
                if (defense_card_obj.GetComponent<Card>().IsBlock == false && defense_card_obj.GetComponent<Card>().IsSleep == false && card_type == 1)
                {
                    block_list.Add(defense_card_obj);
                }
            }
            else
            {
                if (defense_card_obj.GetComponent<Card>().IsBlock == false && defense_card_obj.GetComponent<Card>().IsSleep == false && card_type == 1)
                {
                    block_list.Add(defense_card_obj);
                }
            }
        }
        return block_list;
    }
    /// <summary>
    /// Ties on defence keep the earlier card, because only a strictly smaller total replaces the
    /// pick. Sleeping or already-blocking entries are skipped even when they are in the list.
    /// </summary>
    private GameObject GetMinDefCardObject(ArrayList arr)
    {
        GameObject mindef = null;
        int min_defense = 0;
        foreach (GameObject v in arr)
        {
            Card card_info = v.GetComponent<Card>();
            if (card_info.IsSleep || card_info.IsBlock)
            {
                continue;
            }
            int defense = Registry._cardinfo.GetDef(card_info.Index) + card_info.Temp_Defense;
            // min_defense == 0 also acts as "nothing picked yet". A card whose total defense is 0
            // therefore never becomes the lowest, and the next card replaces it.
            if (min_defense == 0)
            {
                mindef = v;
                min_defense = defense;
            }
            else
            {
                if (min_defense > defense)
                {
                    mindef = v;
                    min_defense = defense;
                }
            }

        }
        // Removing the chosen card shrinks the list, so loops over it take the number of
        // blockers before the first call.
        if (mindef != null)
        {
            arr.Remove(mindef);
        }
        return mindef;
    }
    /// <summary>
    /// Picks the card with the smallest Origin_Attack plus Temp_Attack that is free, awake, not
    /// defence-only and has nonzero attack, and removes it from the list. Null means no card
    /// qualifies.
    /// </summary>
    private GameObject GetMinAttCard(ArrayList card_list)
    {
        // Totals above 100 can never be chosen, while negative totals are allowed because only 0
        // is excluded.
        int min = 100;
        GameObject card = null;
        foreach (GameObject card_obj in card_list)
        {
            if (card_obj.GetComponent<Card>().IsBlock == false && card_obj.GetComponent<Card>().IsSleep == false && card_obj.GetComponent<Passive>().IsOnlyDefence() == false && (card_obj.GetComponent<Card>().Origin_Attack + card_obj.GetComponent<Card>().Temp_Attack) != 0)
            {
                // Uses <=, so on ties the later card in the list wins.
                if ((card_obj.GetComponent<Card>().Origin_Attack + card_obj.GetComponent<Card>().Temp_Attack) <= min)
                {
                    min = (card_obj.GetComponent<Card>().Origin_Attack + card_obj.GetComponent<Card>().Temp_Attack);
                    card = card_obj;
                }
            }
        }
        if (card != null)
            card_list.Remove(card);
        return card;
    }
    /// <summary>
    /// Removes the chosen card from the list passed in. In WhichCardAttack this drains
    /// avail_attack_card_, so repeated calls yield attackers in descending strength.
    /// </summary>
    public GameObject GetMaxAttCard(ArrayList card_list)
    {
        int max = 0;
        GameObject card = null;
        foreach (GameObject card_obj in card_list)
        {
            if (card_obj.GetComponent<Card>().IsBlock == false && card_obj.GetComponent<Card>().IsSleep == false && card_obj.GetComponent<Passive>().IsOnlyDefence() == false)
            {
                // The first eligible card sets the baseline, so negative totals still compare
                // correctly. Later ties keep that earlier card.
                if (card == null)
                {
                    max = (card_obj.GetComponent<Card>().Origin_Attack + card_obj.GetComponent<Card>().Temp_Attack);
                    card = card_obj;
                }
                else
                {
                    int attack = (card_obj.GetComponent<Card>().Origin_Attack + card_obj.GetComponent<Card>().Temp_Attack);
                    if (attack > max)
                    {
                        card = card_obj;
                        max = attack;
                    }
                }
            }
        }
        if (card != null)
            card_list.Remove(card);
        return card;
    }
    /// <summary>
    /// Finds the strongest attacker still free, awake and not defence-only, by Origin_Attack plus
    /// Temp_Attack. Unlike GetMaxAttCard it does not remove anything from the list.
    /// </summary>
    public GameObject GetMaxAttCardDefense(ArrayList card_list)
    {
        int max = 0;
        GameObject card_obj = null;
        // Entries are player card uniques, the same values AnalyzeStatus passes to GetCardObject.
        foreach (int card_index in card_list)
        {
            GameObject card = NetGame._gm._net_dm._lib_Player.GetCardObject(card_index);
            if (card.GetComponent<Card>().IsBlock == false && card.GetComponent<Card>().IsSleep == false && card.GetComponent<Passive>().IsOnlyDefence() == false)
            {
                if (card_obj == null)
                {
                    card_obj = card;
                    max = (card.GetComponent<Card>().Origin_Attack + card.GetComponent<Card>().Temp_Attack);
                }
                else
                {
                    int attack = (card.GetComponent<Card>().Origin_Attack + card.GetComponent<Card>().Temp_Attack);
                    if (attack > max)
                    {
                        card_obj = card;
                        max = attack;
                    }
                }
            }
        }
        return card_obj;
    }
}
