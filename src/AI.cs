/*
 * Drives a computer opponent in a card game through Unity coroutines. AIThink resets shared state
 * and starts one decision routine for the Drop, Main, Attack or Block phase. That routine reads
 * both card libraries through InGame._gm._dm and the stat tables in Registry._cardinfo. Main-phase
 * play repeats one card per pass, attacking weighs attacker count against defender count, and
 * blocking runs a chain of stages whose depth comes from the threat level AnalyzeStatus computes.
 * The stages coordinate through the IsBlock flags that SetBlock puts on cards, each routine
 * reports completion by setting turn_over_ (read through TurnOver), and InitAI must run before
 * AIThink.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AI : MonoBehaviour {
	public enum AILevel
	{
		SUPER = 0x00,
		HIGH = 0x01,
		NORMAL = 0x02,
		EASY = 0x03,
		STUPID = 0x04
	}

	/// <summary>
	/// Threat levels written by AnalyzeStatus, from Emergency (the summed attack reaches the AI's
	/// HP) down to Peace. The blocking coroutines read the level to decide how many block stages
	/// run and how strict each matchup test is.
	/// </summary>
	public enum BLOCKSTATUS
	{
		Emergency = 0x00,
		HighRisk = 0x01,
		Risk = 0x02,
		Warning = 0x03,
		Safe = 0x04,
		Peace = 0x05
	}

	[HideInInspector]
	public AILevel level_ = AILevel.NORMAL;
	/// <summary>
	/// Holds the last AnalyzeStatus result. It starts at Peace and keeps its previous value when
	/// none of the AnalyzeStatus thresholds matches.
	/// </summary>
	public BLOCKSTATUS block_status_ = BLOCKSTATUS.Peace;
	private bool is_thinking_;
	/// <summary>
	/// Completion signal exposed through TurnOver: AIThink clears it, and each decision chain sets
	/// it once that phase's choices are made.
	/// </summary>
	private bool turn_over_;
	public bool IsThinking
	{
		get { return is_thinking_; }
		set { is_thinking_ = value; }
	}
	public bool TurnOver
	{
		get { return turn_over_; }
		set { turn_over_ = value; }
	}

    /// <summary>
    /// Filled by WhichCardAttack: the player's field cards that could fight back, and the AI's own
    /// cards able to attack. GetMaxAttCard removes entries from avail_attack_card_ as it picks
    /// them.
    /// </summary>
    public ArrayList should_defense_card_;
    public ArrayList avail_attack_card_;
	
	/// <summary>
	/// While true, the next WhichCardRelease waits 1 s instead of 1.5 s. AIThink sets it for the
	/// Main phase and the first pass clears it.
	/// </summary>
	public bool is_first_release_ = true;



	#region Application:
	private void Awake()
	{
	}


	private void Start()
	{
	}
	
	
	private void Update()
	{
	}
	#endregion



    /// <summary>
    /// Affordable hand cards grouped by their type code (1 to 4), rebuilt from scratch on every
    /// WhichCardRelease pass.
    /// </summary>
    public ArrayList release_card_creature_;
    private int safeCount;
	public ArrayList release_card_enchant_;
    public ArrayList release_card_equip_;
    public ArrayList release_card_mana_;

	/// <summary>
	/// Creates every list that AIThink and the decision coroutines clear and fill. It has to run
	/// before the first AIThink, because calling Clear on a null ArrayList throws.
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
    /// Starts one phase's decision by resetting the shared lists and turn_over_, then launching the
    /// coroutine that matches the phase string. The coroutine runs across frames, so this returns
    /// at once and the result appears later through TurnOver. An unrecognised string starts nothing
    /// and leaves turn_over_ false.
    /// </summary>
    public void AIThink(string type)
    {
        should_defense_card_.Clear();
        avail_attack_card_.Clear();
        safeCount = 0;
        turn_over_ = false;
        release_card_creature_ .Clear();
        release_card_enchant_ .Clear();
        release_card_equip_ .Clear();
        release_card_mana_ .Clear();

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
            default:
                break;
        }
    }
    
	/// <summary>
	/// Paces repeated plays: this 1 s plus the 1.5 s non-first wait inside WhichCardRelease gives
	/// about 2.5 s between consecutive cards.
	/// </summary>
	private IEnumerator ReWhichCardRelease()
	{
		yield return new WaitForSeconds(1.0F);
		StartCoroutine(WhichCardRelease());
	}
    /// <summary>
    /// Plays at most one card per pass, and the Release* method then chains back through
    /// ReWhichCardRelease. The loop keeps playing until the field holds 7 or more cards or nothing
    /// in hand is affordable; either case sets turn_over_.
    /// </summary>
    private IEnumerator WhichCardRelease()
    {
        is_thinking_ = true;
		if(is_first_release_)
		{
			yield return new WaitForSeconds(1.0F);
			is_first_release_ = false;
		}
		else
			yield return new WaitForSeconds(1.5F);

        // Field cap: once 7 or more cards are on the field, no further card is played this phase.
        if (InGame._gm._dm._lib_Opp.GetFieldCount() >= 7)
        {
            turn_over_ = true;
            yield break;
        }

        release_card_creature_.Clear();
        release_card_enchant_.Clear();
        release_card_equip_.Clear();
        release_card_mana_.Clear();

        CardLibrary npc_hand = InGame._gm._dm._lib_Opp;
        // Groups hand cards whose cost fits the current mana. With mana 3, for example, a card
        // costing 3 qualifies and a card costing 4 is left out. Cards whose type code falls
        // outside 1 to 4 land in no list and are never played.
        for (int i = 0; i < npc_hand.GetHandCount(); i++)
        {
            GameObject card_obj = npc_hand.GetCardObject(npc_hand.GetHandCard()[i]);
            int card_index = card_obj.GetComponent<Card>().Index;

            if (Registry._cardinfo.GetCost(card_index) <= InGame._gm._dm._lib_Opp.GetMana())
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

        // On turn 0 or 1 only mana and creature cards are considered; enchant and equip cards wait
        // for later turns.
        if (InGame._gm._dm.Turn_Count == 1 || InGame._gm._dm.Turn_Count == 0)
        {
            if (release_card_creature_.Count + release_card_mana_.Count != 0)
            {
                // Priority is mana, then creature, then enchant, then equip, one card per pass.
                // The Count checks ensure the chosen Release* method gets a non-empty list.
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
    /// Chooses the entry with the largest GetAtt value, keeping the earliest on ties, moves it from
    /// hand to field and schedules the next release pass. The list must be non-empty, otherwise max
    /// stays null and max.transform throws.
    /// </summary>
    public void ReleaseCreatureCard()
    {
        GameObject max = null;
        foreach (GameObject card in release_card_creature_)
        {   // add current object with highest attack
            if (max == null)
            {
                max = card;
                continue;
            }
            if (Registry._cardinfo.GetAtt(card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max.GetComponent<Card>().Index))
            {
                max = card;
            }
        }
        InGame._gm._dm.HandToFieldOpp(max.transform);
		StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Same largest-GetAtt selection as ReleaseCreatureCard, applied to the enchant list; the
    /// caller guarantees at least one entry.
    /// </summary>
    public void ReleaseEnchantCard()
    {
        GameObject max = null;
		foreach (GameObject card in release_card_enchant_)
        {   // add current object with highest attack
            if (max == null)
            {
                max = card;
                continue;
            }
            if (Registry._cardinfo.GetAtt(card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max.GetComponent<Card>().Index))
            {
                max = card;
            }
        }
        InGame._gm._dm.HandToFieldOpp(max.transform);
		StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Same largest-GetAtt selection as ReleaseCreatureCard, applied to the equip list; the caller
    /// guarantees at least one entry.
    /// </summary>
    public void ReleaseEquipCard()
    {
        GameObject max = null;
		foreach (GameObject card in release_card_equip_)
        {   // add current object with highest attack
            if (max == null) 
            {
                max = card;
                continue;
            }
            if (Registry._cardinfo.GetAtt(card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max.GetComponent<Card>().Index)) 
            {
                max = card;
            }
        }
        InGame._gm._dm.HandToFieldOpp(max.transform);
		StartCoroutine(ReWhichCardRelease());
    }
    /// <summary>
    /// Same largest-GetAtt selection as ReleaseCreatureCard, applied to the mana list; the caller
    /// guarantees at least one entry.
    /// </summary>
    public void ReleaseManaCard()
    {
        GameObject max = null;
        foreach (GameObject card in release_card_mana_)
        {   // add current object with highest attack
            if (max == null)
            {
                max = card;
                continue;
            }	
            if (Registry._cardinfo.GetAtt(card.GetComponent<Card>().Index) > Registry._cardinfo.GetAtt(max.GetComponent<Card>().Index))
            {
                max = card;
            }
        }
        InGame._gm._dm.HandToFieldOpp(max.transform);
		StartCoroutine(ReWhichCardRelease());
    }



	
    /// <summary>
    /// Discards one hand card chosen by truncating a random float to a hand position; for example,
    /// 4.7 becomes index 4.
    /// </summary>
    private IEnumerator WhichCardDrop()
    {
        is_thinking_ = true;
        yield return new WaitForSeconds(1.0f);

        int drop_index = (int)UnityEngine.Random.Range(0f, 6f);
        InGame._gm._dm.DropSelectOpp(InGame._gm._dm._lib_Opp.GetHandCard()[drop_index]);
        // turn_over_ is set before the final 0.5 s wait, so the phase already counts as finished
        // while this coroutine is still pending.
        turn_over_ = true;
        yield return new WaitForSeconds(0.5f);
    }




	/// <summary>
	/// Reruns the attack decision after 0.3 s; WhichCardAttack then adds its own 0.5 s wait.
	/// </summary>
	private IEnumerator ReWhichCardAttack()
	{
		yield return new WaitForSeconds(0.3F);
		StartCoroutine(WhichCardAttack());
	}
    /// <summary>
    /// Declares attacks by comparing how many AI cards can attack with how many player cards could
    /// fight back. A surplus sends the difference, a tie sends half, and a deficit sends at most
    /// the single strongest attacker. Attackers are drawn strongest-first through GetMaxAttCard,
    /// which removes each pick so the next pick is a different card.
    /// </summary>
    private IEnumerator WhichCardAttack()
    {
        is_thinking_ = true;
        yield return new WaitForSeconds(0.5f);

        CardLibrary npc_library = InGame._gm._dm._lib_Opp;
        // A card counts as an attacker only if it has nonzero base attack, is not sleeping and
        // lacks the only-defence passive. A null card object ends the scan early.
        for (int i = 0; i < npc_library.GetFieldCount(); i++)
        {
            GameObject card_obj = npc_library.GetCardObject(npc_library.GetFieldCard()[i]);
            if (card_obj == null)
            {
                break;
            }
            if (Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) != 0 && !card_obj.GetComponent<Card>().IsSleep && !card_obj.GetComponent<Passive>().IsOnlyDefence())
            {
                this.avail_attack_card_.Add(card_obj);
            }
        }

        if (this.avail_attack_card_.Count != 0)
        {
            CardLibrary player_library = InGame._gm._dm._lib_Player ;
            // The player's cards go through the same filter and are treated as the cards that
            // could block.
            for (int i = 0; i < player_library.GetFieldCount(); i++)
            {
                GameObject card_obj = player_library.GetCardObject(player_library.GetFieldCard()[i]);
                if (card_obj == null)
                {
                    break;
                }
                if (Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) != 0 && !card_obj.GetComponent<Card>().IsSleep && !card_obj.GetComponent<Passive>().IsOnlyDefence())
                {
                    should_defense_card_.Add(card_obj);
                }
            }
            if (this.avail_attack_card_.Count > this.should_defense_card_.Count)
            {
                
                // Example: 4 attackers against 1 defender gives attack_count 3. With no defenders
                // the inner loop does nothing, be_win stays true and every pick attacks.
                int attack_count = this.avail_attack_card_.Count - this.should_defense_card_.Count;
                bool be_win = true;
                for (int i = 0; i < attack_count; i++)
                {
                    GameObject attack_card = this.GetMaxAttCard(this.avail_attack_card_);
                    // be_win is overwritten for each defender, so the outcome follows the last
                    // defender in the list. With defenders of defense 3 then 5 against an attack
                    // of 4, the first sets true and the second sets false, and the card does not
                    // attack.
                    foreach (GameObject defense_card in should_defense_card_)
                    {
                        if (attack_card == null || defense_card == null)
                        {
                            break;
                        }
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

                    if (be_win == true)
                    {
                        InGame._gm._dm.FieldToAttack_Opp(attack_card.GetComponent<Card>().Unique);
                    }
                }
            }
            else if (this.avail_attack_card_.Count == this.should_defense_card_.Count)
            {
                // Integer half: 3 attackers against 3 defenders sends at most 1, and 1 against 1
                // sends none.
                int attack_count = this.avail_attack_card_.Count / 2;
                for (int i = 0; i < attack_count; i++)
                {
                    GameObject attack_card = GetMaxAttCard(this.avail_attack_card_);
                    // Attacks as soon as any defender's base defense is at most the attacker's
                    // base attack; an attack of 4 goes ahead if some defender has defense 4 or
                    // less.
                    foreach (GameObject defense_card in should_defense_card_)
                    {
                        if (attack_card == null || defense_card == null)
                        {
                            break;
                        }
                        if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                        {
                            InGame._gm._dm.FieldToAttack_Opp(attack_card.GetComponent<Card>().Unique);
                            break;
                        }
                    }
                }
            }
            else
            {
                // With fewer attackers than defenders only the strongest one is considered, using
                // the same at-most test.
                GameObject attack_card = this.GetMaxAttCard(this.avail_attack_card_);
                foreach (GameObject defense_card in should_defense_card_)
                {
                    if (attack_card == null || defense_card == null)
                    {
                        break;
                    }
                    if (Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) <= Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                    {
                        InGame._gm._dm.FieldToAttack_Opp(attack_card.GetComponent<Card>().Unique);
                        break;
                    }
                }
            }
        }
        // Reached on every path, including when no card can attack.
        turn_over_ = true;
    }




	/// <summary>
	/// Reruns blocking after 0.5 s; WhichCardBlock re-evaluates the threat before its own 0.5 s
	/// wait.
	/// </summary>
	private IEnumerator ReWhichCardBlock()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(WhichCardBlock());
	}


    /// <summary>
    /// Entry to a chain of block stages: flying blocks, then basic blocks, then optionally dead,
    /// group and sacrifice blocks, each started by the previous stage after 0.1 s. The threat level
    /// from AnalyzeStatus decides how far the chain goes; under Peace only the flying and basic
    /// stages run.
    /// </summary>
    private IEnumerator WhichCardBlock()
    {
		AnalyzeStatus ();

		is_thinking_ = true;
        yield return new WaitForSeconds(0.5f);

        bool dead_block = false;
        bool group_block = false;
        bool sacrificed_block = false;

        // Each flag enables a later stage. Warning and Safe add dead blocks, Risk also adds group
        // blocks, and Emergency and HighRisk add sacrifice blocks on top.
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
    /// IsBlock is set on both cards before the first yield. Unity runs a started coroutine up to
    /// its first yield immediately, so later checks in the same pass already see the pair as taken
    /// and skip it. The block itself is reported to the game 0.1 s later.
    /// </summary>
    private IEnumerator SetBlock(int defense_card, int attack_card)
    {
        GameObject defense_card_obj = InGame._gm._dm._lib_Opp.GetCardObject(defense_card);
        GameObject attack_card_obj = InGame._gm._dm._lib_Player.GetCardObject(attack_card);

        defense_card_obj.GetComponent<Card>().IsBlock = true;
        attack_card_obj.GetComponent<Card>().IsBlock = true;

        yield return new WaitForSeconds(0.1f);
        InGame._gm._dm.DefenseSelect_Opp(defense_card, attack_card);
    }

    /// <summary>
    /// Handles flying attackers first. Only blockers with flying or anti-aircraft passives are
    /// considered for them, and the later basic and dead stages skip flying attackers.
    /// </summary>
    private IEnumerator CheckFlyingBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        GameObject defense_card = null;

        foreach (int card_unique in InGame._gm._dm._attack_list)
        {
            Card attack_card = InGame._gm._dm._lib_Player.GetCard(card_unique);
            if (attack_card.GetComponent<Passive>().IsFlying() || attack_card.GetComponent<Passive>().IsFlying_EX())
            {
                // The loop stops as soon as SetBlock marks this attacker blocked, so each flyer
                // gets at most one blocker here.
                for (int i = 0; i < InGame._gm._dm._lib_Opp.GetFieldCount() && !attack_card.IsBlock; i++)
                {
                    defense_card = InGame._gm._dm._lib_Opp.GetCardObject(InGame._gm._dm._lib_Opp.GetFieldCard()[i]);
                    int defenseType = Registry._cardinfo.GetType(defense_card.GetComponent<Card>().Index);

                    if (defense_card.GetComponent<Passive>().IsFlying() || defense_card.GetComponent<Passive>().IsFlying_EX() || defense_card.GetComponent<Passive>().IsAntiAircraft() || defense_card.GetComponent<Passive>().IsAntiAircraft_EX())
                    {
                        if (!defense_card.GetComponent<Card>().IsSleep && defense_card.GetComponent<Card>().IsBlock == false && defenseType == 1)
                        {

                            // The matchup test loosens as danger rises, with totals adding
                            // temporary modifiers to registry values. Defense 2+3=5 against attack
                            // 1+4=5 blocks under Risk or HighRisk, which need at least equal, but
                            // not under Peace, Safe or Warning, which need strictly more.
                            // Emergency blocks whatever the numbers.
                            if (this.block_status_ == BLOCKSTATUS.Peace || this.block_status_ == BLOCKSTATUS.Safe || this.block_status_ == BLOCKSTATUS.Warning)
                            {
                                if (defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) > attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                }
                            }
                            else if (this.block_status_ == BLOCKSTATUS.Risk || this.block_status_ == BLOCKSTATUS.HighRisk)
                            {
                                if (defense_card.GetComponent<Card>().Temp_Defense + Registry._cardinfo.GetDef(defense_card.GetComponent<Card>().Index) >= attack_card.Temp_Attack + Registry._cardinfo.GetAtt(attack_card.GetComponent<Card>().Index))
                                {
                                    StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                                }
                            }
                            else if (this.block_status_ == BLOCKSTATUS.Emergency)
                            {
                                StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, card_unique));
                            }
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(this.BasicBlock(dead_block, group_block, sacrificed_block));
    }

    private IEnumerator BasicBlock(bool dead_block, bool group_block, bool sacrificed_block)
    {
        // Blockers come from the AI's awake, unblocked type-1 field cards, tried from lowest total
        // defense upward.
        ArrayList block_list = AvailableBlockCardList();
        // GetMinDefCardObject removes an entry from block_list on every call, so i counts down
        // from the starting Count and every blocker in the list is tried once. A null result
        // would fault on defense_card.
        for (int i = block_list.Count; i > 0; i--)
        {
            GameObject defense_card = GetMinDefCardObject(block_list);
            // Each blocker takes the first unblocked, non-flying attacker whose total attack its
            // total defense strictly exceeds. Defense 5 against attack 4 blocks; defense 4 against
            // attack 4 does not.
            foreach (int card_unique in InGame._gm._dm._attack_list)
            {
                Card attack_card = InGame._gm._dm._lib_Player.GetCard(card_unique);
                if (attack_card == null)
                {
                    continue;
                }

                if (attack_card.IsBlock == false && !attack_card.GetComponent<Passive>().IsFlying() && !attack_card.GetComponent<Passive>().IsFlying_EX())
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

        // The chain ends here unless the status enabled dead blocks.
        if (dead_block)
        {
            StartCoroutine(DeadBlock(group_block, sacrificed_block));
        }
        else
        {
            this.turn_over_ = true;
        }
    }

    /// <summary>
    /// Same lowest-defense-first pass as BasicBlock with the test reversed: a blocker goes in front
    /// of an attacker whose total attack is at least its total defense, e.g. defense 3 against
    /// attack 5. Attackers already blocked by earlier stages are skipped through IsBlock.
    /// </summary>
    private IEnumerator DeadBlock(bool group_block, bool sacrificed_block)
    {
        ArrayList block_list = AvailableBlockCardList();
        for (int i = block_list.Count; i > 0; i--)
        {
            GameObject defense_card = GetMinDefCardObject(block_list);
            foreach (int card_unique in InGame._gm._dm._attack_list)
            {
                Card attack_card = InGame._gm._dm._lib_Player.GetCard(card_unique);
                if (attack_card == null)
                {
                    continue;
                }

                if (attack_card.IsBlock == false && !attack_card.GetComponent<Passive>().IsFlying() && !attack_card.GetComponent<Passive>().IsFlying_EX())
                {
                    int index = defense_card.GetComponent<Card>().Index;
                    int cardtype = Registry._cardinfo.GetType(index);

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
            this.turn_over_ = true;
        }
    }

    /// <summary>
    /// Gangs up to three blockers on the strongest unblocked attacker, adding the weakest-attack
    /// blockers one at a time until their summed attack reaches that attacker's total defense.
    /// Every exit hands over to SacrificeBlock when that stage is enabled, and otherwise ends the
    /// turn.
    /// </summary>
    private IEnumerator GroupBlock(bool sacrificed_block)
    {
        GameObject max_att_card = null;

        max_att_card = GetMaxAttCardDefense(InGame._gm._dm._attack_list);

        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        // The target's total defense, base plus temporary; the blockers' summed attack is measured
        // against it.
        int attack_card_defense = Registry._cardinfo.GetDef(max_att_card.GetComponent<Card>().Index) + max_att_card.GetComponent<Card>().Temp_Defense;

        ArrayList avail_block_list = AvailableBlockCardList();

        // A group needs at least two available blockers.
        if (avail_block_list.Count < 2)
        {
            yield return new WaitForSeconds(0.1f);
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        yield return new WaitForSeconds(0.1f);
        // GetMinAttCard removes each pick from avail_block_list, so the second and third calls
        // return different cards.
        GameObject first_card = GetMinAttCard(avail_block_list);

        if (first_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }
        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && first_card.GetComponent<Card>().IsSleep == false)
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
                this.turn_over_ = true;
            }
            yield break;
        }

        int first_card_attack = Registry._cardinfo.GetAtt(first_card.GetComponent<Card>().Index) + first_card.GetComponent<Card>().Temp_Attack;
        // If the first blocker's attack alone already reaches the target's defense, no helper is
        // added.
        if (attack_card_defense <= first_card_attack)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        yield return new WaitForSeconds(0.1f);
        GameObject second_card = GetMinAttCard(avail_block_list);

        if (second_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        int second_card_attack = Registry._cardinfo.GetAtt(second_card.GetComponent<Card>().Index) + second_card.GetComponent<Card>().Temp_Attack;

        // A Count below 1 after two picks means there were exactly two blockers, so no third
        // helper can close the remaining gap.
        if (avail_block_list.Count < 1 && attack_card_defense > first_card_attack + second_card_attack)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        // When two blockers would already match the attacker's defense, it commits the second card
        // and stops there. Example: defense 6, blocker attacks 2 and 4 sum to 6, so it assigns the
        // second blocker and returns here.
        if (attack_card_defense <= first_card_attack + second_card_attack)
        {
            StartCoroutine(SetBlock(second_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        // Example: target defense 9 and blockers with attack 2 and 3 sum to 5, short of 9, so the
        // second blocker is committed and a third is sought.
        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && second_card.GetComponent<Card>().IsSleep == false)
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
                this.turn_over_ = true;
            }
            yield break;
        }

        yield return new WaitForSeconds(0.1f);
        GameObject third_card = GetMinAttCard(avail_block_list);

        if (third_card == null)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        int third_card_attack = Registry._cardinfo.GetAtt(third_card.GetComponent<Card>().Index) + third_card.GetComponent<Card>().Temp_Attack;

        // Continuing the example, a third blocker with attack 5 brings the sum to 10, which
        // reaches 9, so it joins. With attack 3 the sum would be 8 and the stage stops without it.
        if (attack_card_defense > first_card_attack + second_card_attack + third_card_attack)
        {
            if (sacrificed_block)
            {
                StartCoroutine(SacrificeBlock());
            }
            else
            {
                this.turn_over_ = true;
            }
            yield break;
        }

        if (!max_att_card.GetComponent<Passive>().IsFlying() && !max_att_card.GetComponent<Passive>().IsFlying_EX() && third_card.GetComponent<Card>().IsSleep == false)
        {
            StartCoroutine(SetBlock(third_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));
        }
        if (sacrificed_block)
        {
            StartCoroutine(SacrificeBlock());
        }
        else
        {
            this.turn_over_ = true;
        }
        yield break;
    }

    /// <summary>
    /// Last resort: puts the lowest-defense available blocker in front of the strongest unblocked
    /// attacker whatever the stat matchup, then ends the turn.
    /// </summary>
    private IEnumerator SacrificeBlock()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject max_att_card = null;

        max_att_card = GetMaxAttCardDefense(InGame._gm._dm._attack_list);

        if (max_att_card == null)
        {
            yield return new WaitForSeconds(0.1f);
            this.turn_over_ = true;
            yield break;
        }

        ArrayList avail_block_list = AvailableBlockCardList();

        // A flying attacker can only be met by blockers with flying or anti-aircraft passives, so
        // the other blockers are removed. Iterating backward keeps RemoveAt from shifting entries
        // not yet visited.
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
            this.turn_over_ = true;
            yield break;
        }
        StartCoroutine(SetBlock(defense_card.GetComponent<Card>().Unique, max_att_card.GetComponent<Card>().Unique));

        this.turn_over_ = true;
    }

    /// <summary>
    /// Classifies the incoming attack into block_status_ from the AI's HP, the player's HP and the
    /// summed attack of the attack list. Tests run from most to least dangerous, and the first
    /// match wins.
    /// </summary>
    public void AnalyzeStatus()
    {
        float card_total_attack = 0;
        float opp_life = 0;
        float player_life = 0;

        float conservative = 0f;
        float optimistic = 0f;

        opp_life = InGame._gm._dm._lib_Opp.GetHp();
        player_life = InGame._gm._dm._lib_Player.GetHp();

        foreach (int temp in InGame._gm._dm._attack_list)
        {
            GameObject card_obj = InGame._gm._dm._lib_Player.GetCardObject(temp);
            int card_attack = Registry._cardinfo.GetAtt(card_obj.GetComponent<Card>().Index) + card_obj.GetComponent<Card>().Temp_Attack;

            // A card with a negative total attack counts as 0, so it does not lower the sum.
            if (card_attack < 0)
            {
                card_attack = 0;
            }
            card_total_attack += card_attack;
        }

        // conservative is the AI's HP left after taking every hit, and optimistic subtracts the
        // player's HP from that. Example: AI HP 20, player HP 15, attacks 3 and 4 give total 7,
        // conservative 13 and optimistic -2; no earlier test matches, and -2 falls in the Safe
        // range.
        conservative = (float)opp_life - (float)card_total_attack;
        optimistic = conservative - (float)player_life;

        // Example: a total attack of 20 against AI HP 20 gives Emergency, because the hits would
        // reach the AI's whole HP.
        if (card_total_attack >= opp_life)
        {
            block_status_ = BLOCKSTATUS.Emergency;
            return;
        }
        else if (conservative <= 5 || optimistic <= -7)
        {
            block_status_ = BLOCKSTATUS.HighRisk;
            return;
        }
        else if (conservative <= 10 || optimistic <= -5)
        {
            block_status_ = BLOCKSTATUS.Risk;
            return;
        }
        else if (optimistic <= -3)
        {
            block_status_ = BLOCKSTATUS.Warning;
            return;
        }
        else if (optimistic >= -2 && optimistic <= 4)
        {
            block_status_ = BLOCKSTATUS.Safe;
            return;
        }
        else if (optimistic >= 5)
        {
            block_status_ = BLOCKSTATUS.Peace;
            return;
        }
    }

    /// <summary>
    /// Returns the AI's field cards that are type 1, awake and not already blocking; the filter is
    /// the same for every status.
    /// </summary>
    public ArrayList AvailableBlockCardList()
    {
        ArrayList block_list = new ArrayList();
        for (int i = 0; i < InGame._gm._dm._lib_Opp.GetFieldCount(); i++)
        {
            GameObject defense_card = InGame._gm._dm._lib_Opp.GetCardObject(InGame._gm._dm._lib_Opp.GetFieldCard()[i]);

            int defenseType = Registry._cardinfo.GetType(defense_card.GetComponent<Card>().Index);

            if (block_status_ == BLOCKSTATUS.Peace || block_status_ == BLOCKSTATUS.Safe || block_status_ == BLOCKSTATUS.Warning)
            {
                if (defense_card.GetComponent<Card>().IsBlock == false && defense_card.GetComponent<Card>().IsSleep == false
                    && defenseType == 1)
                {
                    block_list.Add(defense_card);
                }
            }
            else
            {
                if (defense_card.GetComponent<Card>().IsBlock == false && defense_card.GetComponent<Card>().IsSleep == false
                    && defenseType == 1)
                {
                    block_list.Add(defense_card);
                }
            }
        }
        return block_list;
    }

    /// <summary>
    /// Picks the entry with the lowest total defense (registry plus temporary) among awake,
    /// unblocked cards, removes it from arr and returns it. Ties keep the earlier card, and an
    /// empty or fully ineligible list yields null.
    /// </summary>
    private GameObject GetMinDefCardObject(ArrayList arr)
    {
        GameObject result = null;
        int min_defense = 0;

        foreach (GameObject avail_block_card in arr)
        {
            Card card_script = avail_block_card.GetComponent<Card>();
            if (!card_script.IsSleep && !card_script.IsBlock)
            {
                int defense_card_val = Registry._cardinfo.GetDef(card_script.Index) + card_script.Temp_Defense;

                if (min_defense == 0)
                {
                    result = avail_block_card;
                    min_defense = defense_card_val;
                }
                else if (min_defense > defense_card_val)
                {
                    result = avail_block_card;
                    min_defense = defense_card_val;
                }
            }
        }
        if (result != null)
        {
            arr.Remove(result);
        }
        return result;
    }

    /// <summary>
    /// Picks the eligible card with the lowest Origin_Attack plus Temp_Attack and removes it from
    /// card_list. Blocked, sleeping, only-defence and zero-attack cards are skipped. Because the
    /// comparison is &lt;=, the last of equal values wins: attacks 2, 3, 2 pick the third card.
    /// </summary>
    private GameObject GetMinAttCard(ArrayList card_list)
    {
        int min_attack = 100;
        GameObject result = null;
        foreach (GameObject att_card in card_list)
        {
            Card att_card_script = att_card.GetComponent<Card>();
            if (!att_card_script.IsBlock && !att_card_script.IsSleep && !att_card.GetComponent<Passive>().IsOnlyDefence() && att_card_script.Origin_Attack + att_card_script.Temp_Attack != 0)
            {
                if (att_card_script.Origin_Attack + att_card_script.Temp_Attack <= min_attack)
                {
                    min_attack = att_card_script.Origin_Attack + att_card_script.Temp_Attack;
                    result = att_card;
                }
            }
        }
        if (result != null)
        {
            card_list.Remove(result);
        }
        return result;
    }

    /// <summary>
    /// Picks the eligible card with the highest Origin_Attack plus Temp_Attack, removes it from
    /// card_list and returns it. Ties keep the earliest card, and null comes back when nothing
    /// qualifies.
    /// </summary>
    public GameObject GetMaxAttCard(ArrayList card_list)
    {
        int max_attack = 0;
        GameObject result = null;
        foreach (GameObject att_card in card_list)
        {
            Card card_script = att_card.GetComponent<Card>();
            if (!card_script.IsBlock && !card_script.IsSleep && !att_card.GetComponent<Passive>().IsOnlyDefence())
            {
                if (result == null)
                {
                    max_attack = card_script.Origin_Attack + card_script.Temp_Attack;
                    result = att_card;
                }
                else
                {
                    int status_temp = card_script.Origin_Attack + card_script.Temp_Attack;
                    if (status_temp > max_attack)
                    {
                        result = att_card;
                        max_attack = status_temp;
                    }
                }
            }
        }
        if (result != null)
        {
            card_list.Remove(result);
        }
        return result;
    }

    /// <summary>
    /// Same highest-attack pick over the player's cards, but the list holds unique ids resolved
    /// through the player library and nothing is removed. Repeated calls therefore return the same
    /// card until SetBlock marks it blocked.
    /// </summary>
    public GameObject GetMaxAttCardDefense(ArrayList card_list)
    {
        int max_attack = 0;
        GameObject result = null;
        int card = 0;
        foreach (int temp in card_list)
        {
            GameObject att_card = InGame._gm._dm._lib_Player.GetCardObject(temp);
            if (!att_card.GetComponent<Card>().IsBlock && !att_card.GetComponent<Card>().IsSleep && !att_card.GetComponent<Passive>().IsOnlyDefence())
            {
                if (result == null)
                {
                    result = att_card;
                    card = temp;
                    max_attack = att_card.GetComponent<Card>().Origin_Attack + att_card.GetComponent<Card>().Temp_Attack;
                }
                else
                {
                    int status_temp = att_card.GetComponent<Card>().Origin_Attack + att_card.GetComponent<Card>().Temp_Attack;
                    if (status_temp > max_attack)
                    {
                        result = att_card;
                        card = temp;
                        max_attack = status_temp;
                    }
                }
            }
        }
        return result;
    }
}
