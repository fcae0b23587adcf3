/*
 * Drives the opponent side of a tutorial card match. AIThink resets the per-phase lists and starts
 * one of four coroutine chains: discarding, playing cards from hand, declaring attackers, or
 * blocking. All game state is read from TutorialScene._t_manager._t_dm, and card stats come from
 * Registry._cardinfo. Each chain sets is_thinking_ when it starts, and each stopping path sets
 * turn_over_ for the caller to poll. Blocking runs in stages: AnalyzeStatus rates the danger into
 * block_status_, which decides how far the chain CheckFlyingBlock → BasicBlock → DeadBlock →
 * GroupBlock → SacrificeBlock goes, with each stage starting the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;

public class TutorialAI : MonoBehaviour
{
    public enum AILevel
    {
        SUPER,
        HIGH,
        NORMAL,
        EASY,
        STUPID
    }

    /// <summary>
    /// Danger ratings ordered from most to least urgent. AnalyzeStatus assigns them, WhichCardBlock
    /// maps them to blocking stages, and CheckFlyingBlock uses them to pick its stat threshold.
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
    /// Set to true at the start of each decision coroutine and exposed through IsThinking.
    /// </summary>
    private bool is_thinking_;
    public bool IsThinking
    {
        get { return is_thinking_; }
        set { is_thinking_ = value; }
    }

    /// <summary>
    /// AIThink clears this, and the running chain sets it once it stops making moves; outside code
    /// reads it through TurnOver.
    /// </summary>
    private bool turn_over_;
    public bool TurnOver
    {
        get { return turn_over_; }
        set { turn_over_ = value; }
    }

    /// <summary>
    /// Cleared by AIThink; its count is subtracted from the number of attackers WhichCardAttack
    /// declares.
    /// </summary>
    public System.Collections.ArrayList should_defense_card_;
    /// <summary>
    /// Own field cards able to attack this turn, filled by WhichCardAttack; GetMaxAttCard removes
    /// each card as it is chosen.
    /// </summary>
    public System.Collections.ArrayList avail_attack_card_;

    /// <summary>
    /// Hand cards the AI can currently afford, split by the card type number 1 to 4. They are
    /// rebuilt on every pass of WhichCardRelease.
    /// </summary>
    public System.Collections.ArrayList release_card_creature_;
    public System.Collections.ArrayList release_card_enchant_;
    public System.Collections.ArrayList release_card_equip_;
    public System.Collections.ArrayList release_card_mana_;

    private int safeCount;

    /// <summary>
    /// Makes the first play of a main phase wait 1.0s instead of 1.5s; AIThink("Main") sets it back
    /// to true.
    /// </summary>
    public bool is_first_release_ = true;
	[HideInInspector]
    public AILevel level_ = AILevel.NORMAL;

    /// <summary>
    /// Rewritten by AnalyzeStatus at the start of each block phase and read by every blocking
    /// stage.
    /// </summary>
    public BLOCKSTATUS block_status_ = BLOCKSTATUS.Peace;
	
    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    /// <summary>
    /// Must run before the first AIThink, which calls Clear on these lists and would fail on null
    /// ones.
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
    /// Every phase starts from empty lists and turn_over_ false. A type string not listed below
    /// still performs the reset but starts no coroutine, so turn_over_ stays false.
    /// </summary>
    public void AIThink(string type)
    {
        should_defense_card_.Clear();
        avail_attack_card_.Clear();
        safeCount = 0;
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
    /// Adds 1.0s on top of the 1.5s wait inside WhichCardRelease, so plays after the first are
    /// spaced about 2.5s apart.
    /// </summary>
    IEnumerator ReWhichCardRelease()
    {
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(WhichCardRelease());
    }


    /// <summary>
    /// Plays at most one card per pass, then each Release* method restarts this through
    /// ReWhichCardRelease. The loop ends only when the own field holds 7 or more cards, or when
    /// nothing in hand is affordable.
    /// </summary>
    IEnumerator WhichCardRelease()
    {
        is_thinking_ = true;

        if (is_first_release_)
        {
            yield return new WaitForSeconds(1.0f);
            is_first_release_ = false;
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        
        // Field cap: once 7 cards are on the own field, the phase ends without checking the hand.
        if (TutorialScene._t_manager._t_dm._lib_Opp.GetFieldCount() >= 7)
        {
            turn_over_ = true;
            yield break;
        }

        release_card_creature_.Clear();
        release_card_enchant_.Clear();
        release_card_equip_.Clear();
        release_card_mana_.Clear();

        TutorialLib npc_hand = TutorialScene._t_manager._t_dm._lib_Opp;

        // The hand and mana are re-read on every pass, so a card played earlier is not counted
        // again.
        for (int i = 0; i < npc_hand.GetHandCount(); ++i)
        {
            GameObject card_obj = npc_hand.GetCardObject(npc_hand.GetHandCard()[i]);

            int card_index = card_obj.GetComponent<Card>().Index;

            // Only cards whose cost fits the current mana are kept; the type number then picks the
            // list.
            if (Registry._cardinfo.GetCost(card_index) <= TutorialScene._t_manager._t_dm._lib_Opp.GetMana())
            {
                if (Registry._cardinfo.GetType(card_index) == 1)
                {
                    release_card_creature_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 2)
                {
                    release_card_enchant_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 3)
                {
                    release_card_equip_.Add(card_obj);
                }
                else if (Registry._cardinfo.GetType(card_index) == 4)
                {
                    release_card_mana_.Add(card_obj);
                }
            }
        }

        // On turn counts 0 and 1 only mana and creature cards are considered, so affordable type 2
        // and 3 cards wait. The priority is mana, then creature, then enchant, then equip.
        if (TutorialScene._t_manager._t_dm.Turn_Count == 1 || TutorialScene._t_manager._t_dm.Turn_Count == 0)
        {
            if ((release_card_creature_.Count + release_card_mana_.Count) != 0)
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
            if ((release_card_creature_.Count + release_card_enchant_.Count + release_card_equip_.Count + release_card_mana_.Count) != 0)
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
                else if (release_card_equip_.Count != 0)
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
    /// Picks the creature with the highest base attack from the registry. Because the comparison is
    /// strict, ties keep the earlier card: attacks 3, 5, 5 pick the first 5. It is only called with
    /// a non-empty list, since an empty one would leave max_object null.
    /// </summary>
    public void ReleaseCreatureCard()
    {
        GameObject max_object = null;

        foreach (GameObject iter in release_card_creature_)
        {
            if (max_object == null)
            {
                max_object = iter;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(iter.GetComponent<Card>().Index) >
                    Registry._cardinfo.GetAtt(max_object.GetComponent<Card>().Index))
                {
                    max_object = iter;
                }
            }
        }

        TutorialScene._t_manager._t_dm.HandToFieldOpp(max_object.transform);

        StartCoroutine(ReWhichCardRelease());
    }

    /// <summary>
    /// Same selection as ReleaseCreatureCard applied to enchant cards, ranked by their registry
    /// attack value.
    /// </summary>
    public void ReleaseEnchantCard()
    {
        GameObject max_object = null;

        foreach (GameObject iter in release_card_enchant_)
        {
            if (max_object == null)
            {
                max_object = iter;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(iter.GetComponent<Card>().Index) >
                    Registry._cardinfo.GetAtt(max_object.GetComponent<Card>().Index))
                {
                    max_object = iter;
                }
            }
        }

        TutorialScene._t_manager._t_dm.HandToFieldOpp(max_object.transform);

        StartCoroutine(ReWhichCardRelease());
    }

    /// <summary>
    /// Same selection applied to equip cards, ranked by registry attack value, then the next
    /// release pass is scheduled.
    /// </summary>
    public void ReleaseEquipCard()
    {
        GameObject max_object = null;

        foreach (GameObject iter in release_card_equip_)
        {
            if (max_object == null)
            {
                max_object = iter;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(iter.GetComponent<Card>().Index) >
                    Registry._cardinfo.GetAtt(max_object.GetComponent<Card>().Index))
                {
                    max_object = iter;
                }
            }
        }

        TutorialScene._t_manager._t_dm.HandToFieldOpp(max_object.transform);

        StartCoroutine(ReWhichCardRelease());
    }

    /// <summary>
    /// Same selection applied to mana cards. Mana is checked first in WhichCardRelease, so these go
    /// out before any creature.
    /// </summary>
    public void ReleaseManaCard()
    {
        GameObject max_object = null;

        foreach (GameObject iter in release_card_mana_)
        {
            if (max_object == null)
            {
                max_object = iter;
            }
            else
            {
                if (Registry._cardinfo.GetAtt(iter.GetComponent<Card>().Index) >
                    Registry._cardinfo.GetAtt(max_object.GetComponent<Card>().Index))
                {
                    max_object = iter;
                }
            }
        }

        TutorialScene._t_manager._t_dm.HandToFieldOpp(max_object.transform);

        StartCoroutine(ReWhichCardRelease());
    }

    IEnumerator WhichCardDrop()
    {
        is_thinking_ = true;

        yield return new WaitForSeconds(1.0f);

        // The float Range truncated to int gives indices 0 to 5 (6 only if Range returns exactly
        // 6.0), so the hand needs at least six cards for this lookup.
        int drop_index = (int)UnityEngine.Random.Range(0f, 6f);
        TutorialScene._t_manager._t_dm.DropSelectOpp(
            TutorialScene._t_manager._t_dm._lib_Opp.GetHandCard()[drop_index]);
        turn_over_ = true;

        yield return new WaitForSeconds(0.5f);
    }


    IEnumerator ReWhichCardAttack()
    {
        yield return new WaitForSeconds(0.3f);

        StartCoroutine(WhichCardAttack());
    }

    /// <summary>
    /// Collects own field cards that can attack, then declares attackers strongest first.
    /// GetMaxAttCard removes each pick from avail_attack_card_, so the loop never picks the same
    /// card twice.
    /// </summary>
    IEnumerator WhichCardAttack()
    {
        is_thinking_ = true;

        yield return new WaitForSeconds(0.5f);

        TutorialLib npc_library = TutorialScene._t_manager._t_dm._lib_Opp;
        TutorialLib player_library = TutorialScene._t_manager._t_dm._lib_Player;

        for (int i = 0; i < npc_library.GetFieldCount(); ++i)
        {
             GameObject card_obj = npc_library.GetCardObject(npc_library.GetFieldCard()[i]);

            // A missing card object ends the field scan early instead of skipping to the next
            // slot.
            if (card_obj == null)
            {
                break;
            }

            // Cards with zero base attack, sleeping cards and defence-only cards are never
            // declared as attackers.
            if (Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) == 0 ||
                card_obj.GetComponent<Card>().IsSleep || card_obj.GetComponent<Passive>().IsOnlyDefence())
            {
                continue;
            }
            else
            {
                avail_attack_card_.Add(card_obj);
            }
        }

        if (avail_attack_card_.Count != 0)
        {
			for (int i = 0; i < player_library.GetFieldCount(); ++i)
            {
                GameObject card_obj = player_library.GetCardObject(player_library.GetFieldCard()[i]);

                if (card_obj == null)
                {
                    break;
                }
            }

            // Example: 3 eligible attackers and an empty should_defense_card_ give 3 declarations,
            // made in falling order of Origin_Attack + Temp_Attack.
            int attack_count = avail_attack_card_.Count - should_defense_card_.Count;

            for (int i = 0; i < attack_count; ++i)
            {
                GameObject attack_card = GetMaxAttCard(avail_attack_card_);

                TutorialScene._t_manager._t_dm.FieldToAttack_Opp(attack_card.GetComponent<Card>().Unique);
            }
        }

        turn_over_ = true;
        yield break;
    }

    IEnumerator ReWhichCardBlock()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(WhichCardBlock());
    }
    /// <summary>
    /// Rates the danger before the delay, then enables later stages by status. Peace runs only the
    /// flying and basic stages. Warning and Safe add DeadBlock, Risk adds GroupBlock, and Emergency
    /// and HighRisk add SacrificeBlock.
    /// </summary>
    IEnumerator WhichCardBlock()
    {
        AnalyzeStatus();

        is_thinking_ = true;

        yield return new WaitForSeconds(0.5f);

        bool dead_block = false;
        bool group_block = false;
        bool sacrificed_block = false;

        switch(block_status_)
        {
            case BLOCKSTATUS.Emergency:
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
            case BLOCKSTATUS.Safe:
                dead_block = true;
                break;
            case BLOCKSTATUS.Peace:
                break;
        }
        StartCoroutine(CheckFlyingBlock(dead_block, group_block, sacrificed_block));
    }

    /// <summary>
    /// IsBlock is set on both cards before the first yield. StartCoroutine runs a coroutine
    /// synchronously up to its first yield, so loops that call this see the flags at once and skip
    /// those cards. DefenseSelect_Opp follows 0.1s later.
    /// </summary>
    IEnumerator SetBlock(int defense_card, int attack_card)
    {
        GameObject defense_card_obj = TutorialScene._t_manager._t_dm._lib_Opp.GetCardObject(defense_card);
        GameObject attack_card_obj = TutorialScene._t_manager._t_dm._lib_Player.GetCardObject(attack_card);

        defense_card_obj.GetComponent<Card>().IsBlock = true;
        attack_card_obj.GetComponent<Card>().IsBlock = true;

        yield return new WaitForSeconds(0.1f);

        TutorialScene._t_manager._t_dm.DefenseSelect_Opp(defense_card, attack_card);
    }

    /// <summary>
    /// Handles flying attackers first, since only flying or anti-aircraft creatures may block them.
    /// For each such attacker it scans the own field until one blocker is set; the loop condition
    /// reads attack_card.IsBlock, which SetBlock sets at once.
    /// </summary>
    IEnumerator CheckFlyingBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        GameObject defense_card = null;

        foreach (int card_unique in TutorialScene._t_manager._t_dm._attack_list)
        {
            Card attack_card = TutorialScene._t_manager._t_dm._lib_Player.GetCard(card_unique);

            if (attack_card.GetComponent<Passive>().IsFlying() || attack_card.GetComponent<Passive>().IsFlying_EX())
            {
                for (int i = 0; i < TutorialScene._t_manager._t_dm._lib_Opp.GetFieldCount() && !attack_card.IsBlock; ++i)
                {
                    defense_card = TutorialScene._t_manager._t_dm._lib_Opp.GetCardObject(TutorialScene._t_manager._t_dm._lib_Opp.GetFieldCard()[i]);
                    int defenseType = Registry._cardinfo.GetType(defense_card.GetComponent<Card>().Index);

                    if (defense_card.GetComponent<Passive>().IsFlying() || defense_card.GetComponent<Passive>().IsFlying_EX() || defense_card.GetComponent<Passive>().IsAntiAircraft() || defense_card.GetComponent<Passive>().IsAntiAircraft_EX())
                    {
                        if (!defense_card.GetComponent<Card>().IsSleep && !defense_card.GetComponent<Card>().IsBlock && defenseType == 1)
                        {
                            // Calm states block only when the total defense beats the total
                            // attack. Risk states accept a tie, and Emergency blocks regardless.
                            // Example: defense 3+1 against attack 4 blocks under Risk but not
                            // under Peace.
                            if (block_status_ == BLOCKSTATUS.Peace || block_status_ == BLOCKSTATUS.Safe || block_status_ == BLOCKSTATUS.Warning)
                            {
                                if ((defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index)) > (attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index)))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                }
                            }
                            else if (block_status_ == BLOCKSTATUS.Risk || block_status_ == BLOCKSTATUS.HighRisk)
                            {
                                if ((defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index)) >= (attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index)))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                }
                            }
                            else if (block_status_ == BLOCKSTATUS.Emergency)
                            {
                                StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                            }
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        // The status flags are passed along unchanged so that later stages know whether they run.
        StartCoroutine(BasicBlock(dead_block, group_block, sacrificed_block));
    }

    /// <summary>
    /// Runs once per available blocker. Each round takes the lowest-defense blocker, removing it
    /// from block_list, and gives it to the first ground attacker in _attack_list that it outlasts.
    /// A blocker that outlasts none is dropped for this stage. Example: defense 3 against attackers
    /// 2 then 4 blocks the 2.
    /// </summary>
    IEnumerator BasicBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        ArrayList block_list = AvailableBlockCardList();
        GameObject defense_card;

        // block_count is fixed at the start because GetMinDefCardObject shrinks block_list on
        // every round.
        for (int i = 0, block_count = block_list.Count; i < block_count; ++i)
        {
            defense_card = GetMinDefCardObject(block_list);

            foreach (int card_unique in TutorialScene._t_manager._t_dm._attack_list)
            {
                Card attack_card = TutorialScene._t_manager._t_dm._lib_Player.GetCard(card_unique);

                if (attack_card == null)
                    continue;
                
                if (attack_card.IsBlock)
                    continue;

                if (attack_card.GetComponent<Passive>().IsFlying() || attack_card.GetComponent<Passive>().IsFlying_EX())
                    continue;

                int index = defense_card.GetComponent<Card>().Index;
                int cardtype = Registry._cardinfo.GetType(index);

                if (cardtype == 1
                    && defense_card.GetComponent<Card>().IsSleep == false
                    && defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) > attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                {
                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                    break;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        if (dead_block == true)
        {
            StartCoroutine(DeadBlock(group_block, sacrificed_block));
        }
        else
        {
            turn_over_ = true;
        }
    }
    
    /// <summary>
    /// Mirror of BasicBlock with the comparison reversed. Blockers go to ground attackers that meet
    /// or beat their defense, so the blocker is expected to fall. Example: defense 2 against attack
    /// 3 blocks; defense 4 against attack 3 does not.
    /// </summary>
    IEnumerator DeadBlock(bool group_block, bool sacrificed_block)
    {
        ArrayList block_list = AvailableBlockCardList();
        GameObject defense_card;

        for (int i = 0, block_count = block_list.Count; i < block_count; ++i)
        {
            defense_card = GetMinDefCardObject(block_list);

            foreach (int card_unique in TutorialScene._t_manager._t_dm._attack_list)
            {
                Card attack_card = TutorialScene._t_manager._t_dm._lib_Player.GetCard(card_unique);

                if (attack_card == null)
                    continue;

                if (attack_card.IsBlock)
                    continue;

                if (attack_card.GetComponent<Passive>().IsFlying() || attack_card.GetComponent<Passive>().IsFlying_EX())
                    continue;

                int index = defense_card.GetComponent<Card>().Index;
                int cardtype = Registry._cardinfo.GetType(index);

                if (cardtype == 1
                    && defense_card.GetComponent<Card>().IsSleep == false
                    && defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                {
                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                    break;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        if (group_block == true)
        {
            StartCoroutine(GroupBlock(sacrificed_block));
        }
        else
        {
            turn_over_ = true;
        }
    }

    /// <summary>
    /// Gangs up to three of the weakest attackers on the strongest unblocked attacker until their
    /// summed attack reaches its defense. Blockers are committed one at a time, and every early
    /// exit still passes control to SacrificeBlock or ends the turn.
    /// </summary>
    IEnumerator GroupBlock(bool sacrificed_block)
    {
        GameObject max_att_card = null;
        max_att_card = GetMaxAttCardDefense(TutorialScene._t_manager._t_dm._attack_list);

        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // The target's total defense is the registry value plus its temporary bonus; blocker
        // attacks below are summed against it.
        int attack_card_defense = Registry._cardinfo.GetDef(max_att_card.GetComponent<Card>().Index) + max_att_card.GetComponent<Card>().Temp_Defense;
        
        ArrayList avail_block_list = AvailableBlockCardList();

        // A group needs at least two free blockers; with fewer, the stage is skipped.
        if (avail_block_list.Count < 2)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block == true)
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

        // GetMinAttCard removes each pick from avail_block_list, so the first, second and third
        // picks are distinct cards.
        GameObject first_card = GetMinAttCard(avail_block_list);
        if (first_card == null)
        {
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // A flying target or a sleeping first pick ends the stage before anything is committed.
        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && !first_card.GetComponent<Card>().IsSleep)
        {
            StartCoroutine(SetBlock(first_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        else
        {
            if (sacrificed_block == true)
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
        // If the first blocker alone matches the target's defense, no partner is added. Example:
        // defense 3 against attack 3 stops with one blocker.
        if (attack_card_defense <= first_card_attack)
        {
            if (sacrificed_block == true)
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

        GameObject second_card = GetMinAttCard(avail_block_list);
        if (second_card == null)
        {
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }

        // The registry attack plus the temporary bonus is used here, while GetMinAttCard ranked
        // the cards by Origin_Attack plus the temporary bonus.
        int second_card_attack = Registry._cardinfo.GetAtt(second_card.GetComponent<Card>().Index) + second_card.GetComponent<Card>().Temp_Attack;
        // avail_block_list has already lost the two picks by this point, so an empty list here
        // means no third blocker could make up the gap. Example: defense 9 with attacks 2 and 3
        // and no card remaining ends here without adding the second blocker.
        if (avail_block_list.Count < 1 && attack_card_defense > first_card_attack + second_card_attack)
        {
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // When two blockers together meet the defense, the second is committed and the stage
        // ends. Example: defense 4 with attacks 2 and 2 ends here; defense 5 commits the second
        // below and then looks for a third.
        if (attack_card_defense <= first_card_attack + second_card_attack)
        {
            StartCoroutine(SetBlock(second_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        // Reached only when two blockers fall short, so the second is committed and a third is
        // sought. Example: defense 7 with attacks 2 and 2 commits both here.
        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && !second_card.GetComponent<Card>().IsSleep)
        {
            StartCoroutine(SetBlock(second_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        else
        {
            if (sacrificed_block == true)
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

        GameObject third_card = GetMinAttCard(avail_block_list);
        if (third_card == null)
        {
            if (sacrificed_block == true)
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

        // Blockers already committed stay committed if the third cannot close the gap. Example:
        // defense 7 with attacks 2, 2 and 3 reaches exactly 7, so the third is added; with a third
        // attack of 2 it is not.
        if (attack_card_defense > first_card_attack + second_card_attack + third_card_attack)
        {
            if (sacrificed_block == true)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                turn_over_ = true;
            }
            yield break;
        }
        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && !third_card.GetComponent<Card>().IsSleep)
        {
            StartCoroutine(SetBlock(third_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }

        if (sacrificed_block == true)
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
    /// Final stage: throws the lowest-defense free blocker in front of the strongest attacker still
    /// unblocked, whatever the stats. Earlier stages marked their targets through IsBlock, so
    /// GetMaxAttCardDefense skips them. It ends the turn on every path.
    /// </summary>
    IEnumerator SacrificeBlock()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject max_att_card = null;
        max_att_card = GetMaxAttCardDefense(TutorialScene._t_manager._t_dm._attack_list);

        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            turn_over_ = true;
            yield break;
        }

        ArrayList avail_block_list = AvailableBlockCardList();
        // Against a flying target, only flying or anti-aircraft blockers stay in the list. The
        // list is walked backwards so that RemoveAt does not shift entries that have not been
        // checked yet.
        if (max_att_card.GetComponent<Passive>().IsFlying() || max_att_card.GetComponent<Passive>().IsFlying_EX())
        {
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

        StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));

        turn_over_ = true;
        yield break;
    }


    /// <summary>
    /// Adds up the clamped attack of every declared attacker and compares it with the AI's own hp.
    /// hp_offset is the hp left if nothing is blocked; life_offset is that remainder minus the
    /// player's hp. Example: own hp 20, player hp 15, attacks 4 and 3 give sum 7, hp_offset 13 and
    /// life_offset -2, which rates Safe.
    /// </summary>
    public void AnalyzeStatus()
    {
        float attack_sum = 0.0f;
        float hp_offset = 0.0f;
        float life_offset = 0.0f;
        float opp_hp = TutorialScene._t_manager._t_dm._lib_Opp.GetHp();
        float player_hp = TutorialScene._t_manager._t_dm._lib_Player.GetHp();

        foreach (int card_unique in TutorialScene._t_manager._t_dm._attack_list)
        {
            GameObject attack_card = TutorialScene._t_manager._t_dm._lib_Player.GetCardObject(card_unique);
            int attack = Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index) + attack_card.GetComponent<Card>().Temp_Attack;

            // Negative totals from temporary penalties count as 0, so one weak card cannot lower
            // the sum.
            if (attack < 0)
            {
                attack = 0;
            }
            
            attack_sum += attack;
        }


        hp_offset = opp_hp - attack_sum;
        life_offset = hp_offset - player_hp;
        // Damage that would take the AI to 0 or below rates Emergency before any offset is
        // checked.
        if (attack_sum >= opp_hp)
        {
            block_status_ = BLOCKSTATUS.Emergency;
        }
        else
        {
            // Checked from most to least urgent, so the first match wins. A life_offset strictly
            // between -3 and -2 or between 4 and 5, possible only with fractional hp, matches no
            // branch and keeps the previous status.
            if (hp_offset <= 5 || life_offset <= -7)
            {
                block_status_ = BLOCKSTATUS.HighRisk;
            }
            else if (hp_offset <= 10 || life_offset <= -5)
            {
                block_status_ = BLOCKSTATUS.Risk;
            }
            else if (life_offset <= -3)
            {
                block_status_ = BLOCKSTATUS.Warning;
            }
            else if (life_offset >= -2 && life_offset <= 4)
            {
                block_status_ = BLOCKSTATUS.Safe;
            }
            else if (life_offset >= 5)
            {
                block_status_ = BLOCKSTATUS.Peace;
            }
        }
    }

    /// <summary>
    /// Returns a new list of own field creatures (type 1) that are awake and not yet blocking. Both
    /// status branches apply the same filter, so the result does not depend on block_status_.
    /// </summary>
    public ArrayList AvailableBlockCardList()
    {
        ArrayList block_list = new ArrayList();
        for (int i = 0; i < TutorialScene._t_manager._t_dm._lib_Opp.GetFieldCount(); ++i)
        {
            GameObject defense_card = TutorialScene._t_manager._t_dm._lib_Opp.GetCardObject(TutorialScene._t_manager._t_dm._lib_Opp.GetFieldCard()[i]);
            int defenseType = Registry._cardinfo.GetType(defense_card.GetComponent<Card>().Index);
            if (block_status_ == BLOCKSTATUS.Peace || block_status_ == BLOCKSTATUS.Safe || block_status_ == BLOCKSTATUS.Warning)
            {
                if (!defense_card.GetComponent<Card>().IsBlock && !defense_card.GetComponent<Card>().IsSleep && defenseType == 1)
                {
                    block_list.Add(defense_card);
                }
            }
            else
            {
                if (!defense_card.GetComponent<Card>().IsBlock && !defense_card.GetComponent<Card>().IsSleep && defenseType == 1)
                {
                    block_list.Add(defense_card);
                }
            }
        }
        return block_list;
    }

    // # min defense card
    private GameObject GetMinDefCardObject(ArrayList arr)
    {
        // Returns the awake, unblocked card with the lowest total defense and removes it from the
        // caller's list, so repeated calls walk upward. min_defense 0 marks "nothing chosen yet",
        // so a card whose total is 0 is replaced by the next eligible card. Ties keep the earlier
        // card. Returns null when no card qualifies.
        GameObject defense_card = null;
        int min_defense = 0;

        foreach (GameObject iter in arr)
        {
            if (iter.GetComponent<Card>().IsSleep == false && iter.GetComponent<Card>().IsBlock == false)
            {
                if (min_defense == 0)
                {
                    defense_card = iter;
                    min_defense = Registry._cardinfo.GetDef(iter.GetComponent<Card>().Index) + (iter.GetComponent<Card>().Temp_Defense);
                }
				else if (min_defense > Registry._cardinfo.GetDef(iter.GetComponent<Card>().Index) + (iter.GetComponent<Card>().Temp_Defense))
                {
                    defense_card = iter;
					min_defense = Registry._cardinfo.GetDef(iter.GetComponent<Card>().Index) + (iter.GetComponent<Card>().Temp_Defense);
                }
            }
        }

        if (defense_card != null)
        {
            arr.Remove(defense_card);
        }

        return defense_card;
    }

    // # min atk card
    private GameObject GetMinAttCard(ArrayList card_list)
    {
        // Returns the eligible card with the lowest Origin_Attack + Temp_Attack and removes it
        // from the list. Cards totalling 0 and defence-only cards are skipped, and so is anything
        // above 100 because of the starting bound. The <= makes ties go to the later card.
        int min_attack = 100;
        GameObject min_card_obj = null;

        foreach (GameObject iter in card_list)
        {
            if (iter.GetComponent<Card>().IsBlock == false && iter.GetComponent<Card>().IsSleep == false && iter.GetComponent<Passive>().IsOnlyDefence() == false && (iter.GetComponent<Card>().Origin_Attack+iter.GetComponent<Card>().Temp_Attack) != 0)
            {
                if ((iter.GetComponent<Card>().Origin_Attack+iter.GetComponent<Card>().Temp_Attack) <= min_attack)
                {
                    min_attack = iter.GetComponent<Card>().Origin_Attack + iter.GetComponent<Card>().Temp_Attack;
                    min_card_obj = iter;
                }
            }
        }

        if (min_card_obj != null)
        {
            card_list.Remove(min_card_obj);
        }

        return min_card_obj;
    }

    // # max atk card
    public GameObject GetMaxAttCard(ArrayList card_list)
    {
        // Returns the awake, unblocked, non-defence-only card with the highest Origin_Attack +
        // Temp_Attack and removes it from the list. The strict > keeps the earlier card on ties.
        int max_attack = 0;
        GameObject max_card_obj = null;

        foreach (GameObject iter in card_list)
        {
            if (iter.GetComponent<Card>().IsBlock == false && iter.GetComponent<Card>().IsSleep == false && iter.GetComponent<Passive>().IsOnlyDefence() == false)
            {
                if (max_card_obj == null)
                {
                    max_attack = iter.GetComponent<Card>().Origin_Attack + iter.GetComponent<Card>().Temp_Attack;
                    max_card_obj = iter;
                }
                else
                {
                    int attack = iter.GetComponent<Card>().Origin_Attack + iter.GetComponent<Card>().Temp_Attack;
                    if (attack > max_attack)
                    {
                        max_card_obj = iter;
                        max_attack = attack;
                    }
                }
            }
        }
        if (max_card_obj != null)
        {
            card_list.Remove(max_card_obj);
        }
        return max_card_obj;
    }

    // # max atk attacking card
    public GameObject GetMaxAttCardDefense(ArrayList card_list)
    {
        // Takes a list of card unique ids, resolves them against the player's library and returns
        // the strongest attacker that is awake, not defence-only and not yet blocked. Unlike the
        // helpers above, it leaves the list untouched and returns null when no card qualifies.
        int max_attack = 0;
        GameObject max_card_obj = null;
        int max_card_uid = 0;
        foreach (int card_uid in card_list)
        {
            GameObject card = TutorialScene._t_manager._t_dm._lib_Player.GetCardObject(card_uid);
            if (card.GetComponent<Card>().IsBlock == false && card.GetComponent<Card>().IsSleep == false && card.GetComponent<Passive>().IsOnlyDefence() == false)
            {
                if (max_card_obj == null)
                {
                    max_card_obj = card;
                    max_card_uid = card_uid;
                    max_attack = card.GetComponent<Card>().Origin_Attack + card.GetComponent<Card>().Temp_Attack;
                }
                else
                {
                    int attack = card.GetComponent<Card>().Origin_Attack + card.GetComponent<Card>().Temp_Attack;
                    if (attack > max_attack)
                    {
                        max_card_obj = card;
                        max_card_uid = card_uid;
                        max_attack = attack;
                    }
                }
            }
        }
        return max_card_obj;
    }


}
