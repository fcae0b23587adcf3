/*
 * Keeps one side's cards and hero stats for a battle: a dictionary from unique card id to card
 * GameObject, a shuffled draw order, a six-slot hand, a seven-slot field and a graveyard list,
 * plus hero HP, shield and mana. Cards are registered with AddDic, Shuffle orders the registered
 * ids, Draw moves the next id into the hand, and methods such as SetFieldPos, SetHandDrop and
 * SetCardDie move ids between hand, field and graveyard before re-laying card positions. Most stat
 * changes push the new value to the current StageBattle UI, with LIB_TYPE choosing the player or
 * opponent widgets. Death and drop methods start an effect whose EFFECT_CARD mode is later handled
 * by EffectRecv, which finishes the layout for that mode. Awake resets all state, so callers set
 * _battle_DeckCount afterwards for the remaining-card counts to mean anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardLibrary : MonoBehaviour
{
	/// <summary>
	/// Side this library belongs to; MINE and OPP pick UI widgets, hand tables and board depths,
	/// and any other value skips those branches entirely.
	/// </summary>
	private LIBTYPE _lib_Type;

	/// <summary>
	/// Draw order of unique ids built by Shuffle; _shuffle_count is both the index of the next id
	/// Draw takes and the number of draws so far.
	/// </summary>
	private List<int> _shuffle_List;

	private int _shuffle_count;

	/// <summary>
	/// Hand ids; only the first _hand_count slots are meaningful, and removals compact the array so
	/// those slots stay contiguous.
	/// </summary>
	private int[] _hand_card;

	private int _hand_count;

	/// <summary>
	/// Field ids, up to seven, kept contiguous in the first _field_count slots in the order they
	/// were added.
	/// </summary>
	private int[] _field_card;

	private int _field_count;

	/// <summary>
	/// Graveyard ids in the order they died; List.Add allows the same id to appear more than once.
	/// </summary>
	private List<int> _die_card;

	/// <summary>
	/// Current hero HP, kept between 0 and Registry._hp_MAX by the damage and heal methods.
	/// </summary>
	private int _origin_Hp;

	private int _origin_shield;

	private int _origin_Mana;

	/// <summary>
	/// Mana currently available; SetOriginMana resets it, SetOfferMana adds to it and SetMinusMana
	/// subtracts with a floor of zero.
	/// </summary>
	private int _offer_Mana;

	/// <summary>
	/// Snapshots compared by the Check*_by_Old methods; each is updated only when a change is
	/// reported.
	/// </summary>
	private int _old_hp;

	private int _old_mana;

	private int _old_leftCount;

	private int _old_shield;

	/// <summary>
	/// Total cards in the battle deck; remaining cards are computed as this minus _shuffle_count.
	/// </summary>
	public int _battle_DeckCount;

	/// <summary>
	/// Every card object of this side keyed by unique id; its keys are what Shuffle permutes and
	/// what every lookup method searches.
	/// </summary>
	private Dictionary<int, GameObject> _card_lib = new Dictionary<int, GameObject>();

	public LIBTYPE LIB_TYPE
	{
		get
		{
			return this._lib_Type;
		}
		set
		{
			this._lib_Type = value;
		}
	}

	public int OldHP
	{
		get
		{
			return this._old_hp;
		}
		private set
		{
			this._old_hp = value;
		}
	}

	public int OldMana
	{
		get
		{
			return this._old_mana;
		}
		private set
		{
			this._old_mana = value;
		}
	}

	public int OldShield
	{
		get
		{
			return this._old_shield;
		}
		private set
		{
			this._old_shield = value;
		}
	}

	public int OldLeftCount
	{
		get
		{
			return this._old_leftCount;
		}
		private set
		{
			this._old_leftCount = value;
		}
	}

	/// <summary>
	/// Awake runs InitCardLibrary, so the lists and arrays exist before any other method is called
	/// on this component.
	/// </summary>
	private void Awake()
	{
		this.InitCardLibrary();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns the id of the cheapest hand card, skipping cards whose Index is 80; if no card
	/// passes the filter, hand_cards[0] is still 0 and 0 is returned.
	/// </summary>
	public int SearchLowCost()
	{
		int result = 0;
		int[] hand_cards = new int[6];
		int count = 0;
		// hand_cards holds 6 entries, matching the hand capacity, so the filtered copy cannot outgrow
		// it.
		for (int i = 0; i < this._hand_count; i++)
		{
			if (this.GetCardObject(this._hand_card[i]).GetComponent<Card>().Index != 80)
			{
				hand_cards[count] = this._hand_card[i];
				count++;
			}
		}
		int temp = 0;
		// Swaps out-of-order pairs so the lowest cost ends up at hand_cards[0]. For costs [3,1,2], one
		// pass over j=0 swaps 3 and 1, then leaves 1 in front. Equal costs keep their hand order.
		for (int j = 0; j < count; j++)
		{
			for (int k = j + 1; k < count; k++)
			{
				// Costs are looked up again for every pair, since the swaps change which ids sit
				// at j and k.
				int cost = Registry._cardinfo.GetCost(this.GetCardObject(hand_cards[j]).GetComponent<Card>().Index);
				int other_cost = Registry._cardinfo.GetCost(this.GetCardObject(hand_cards[k]).GetComponent<Card>().Index);
				if (cost > other_cost)
				{
					temp = hand_cards[j];
					hand_cards[j] = hand_cards[k];
					hand_cards[k] = temp;
				}
			}
		}
		result = hand_cards[0];
		return result;
	}

	/// <summary>
	/// Scans only the first _hand_count slots, so stale ids past the count are never matched.
	/// </summary>
	public bool SearchHand(int uniq)
	{
		bool result = false;
		for (int i = 0; i < this._hand_count; i++)
		{
			if (this._hand_card[i] == uniq)
			{
				result = true;
			}
		}
		return result;
	}

	public bool SearchField(int uniq)
	{
		bool result = false;
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Has no early exit, so if an id appears twice the last matching slot wins; -1 means the id is
	/// not on the field.
	/// </summary>
	public int SearchFieldIndex(int uniq)
	{
		int result = -1;
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// With pveorplayer true the next id in shuffle order is drawn; with false the given uniq is
	/// used instead. Callers keep the hand below six cards and _shuffle_count inside _shuffle_List,
	/// since neither index is bounded here.
	/// </summary>
	public int Draw(int uniq = 0, bool pveorplayer = true)
	{
		int result = 0;
		GameObject gameObject = null;
		if (pveorplayer)
		{
			// On a missing id the method returns 0 before touching the hand or the counters.
			if (!this._card_lib.TryGetValue(this._shuffle_List[this._shuffle_count], out gameObject))
			{
				print("library card not found");
				return result;
			}
			this._hand_card[this._hand_count] = this._shuffle_List[this._shuffle_count];
		}
		else
		{
			if (!this._card_lib.TryGetValue(uniq, out gameObject))
			{
				print("library card not found");
				return result;
			}
			// With uniq 0 the hand slot is not written, so the result is whatever that slot
			// already held.
			if (uniq != 0)
			{
				this._hand_card[this._hand_count] = uniq;
			}
		}
		// The card is positioned from the slot it now occupies, so the tables in Registry are
		// indexed by hand position before _hand_count grows.
		result = this._hand_card[this._hand_count];
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			gameObject.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Player[this._hand_count], null);
			gameObject.GetComponent<Card>().SetRotation(Registry._rot_Hand_Player[this._hand_count]);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			gameObject.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Opp[this._hand_count], null);
		}
		this._hand_count++;
		// _shuffle_count advances in both modes, so a direct draw by uniq also lowers the
		// remaining-card count.
		this._shuffle_count++;
		this.SetPassiveAttach(gameObject);
		this.SetActiveSkillAttach(gameObject);
		if (Registry._enemyInfo._is_PvE)
		{
			if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
			{
				// For example, a 20-card deck after 3 draws shows 17 cards left; this UI update
				// runs only in PvE.
				int leftCount = this._battle_DeckCount - this._shuffle_count;
				StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
				stageBattle.UISetLeftCard(leftCount, true);
			}
			else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
			{
				int leftCount2 = this._battle_DeckCount - this._shuffle_count;
				StageBattle stageBattle2 = InGame._stage.GetCurComponent() as StageBattle;
				stageBattle2.UISetLeftCard(leftCount2, false);
			}
		}
		return result;
	}

	/// <summary>
	/// Attaches every nonzero ability id listed for the card's Index to its Passive component; zero
	/// entries are skipped.
	/// </summary>
	public void SetPassiveAttach(GameObject card)
	{
		ArrayList ability = Registry._cardinfo.GetAbility(card.GetComponent<Card>().Index);
		foreach (int ability_id in ability)
		{
			if (ability_id != 0)
			{
				card.GetComponent<Passive>().AttachPassive(ability_id);
			}
		}
	}

	/// <summary>
	/// Sets AbilityIndex before AttachActiveSkill, so the skill component already knows its ability
	/// when fun1 is attached; cards with _active 0 get no active skill.
	/// </summary>
	public void SetActiveSkillAttach(GameObject card)
	{
		CardData cardData = Registry._cardinfo.GetCardData(card.GetComponent<Card>().Index);
		if (cardData._active != 0)
		{
			AbilityData abilityData = Registry._abilityinfo.GetAbilityData(cardData._active);
			card.GetComponent<ActiveSkill>().AbilityIndex = cardData._active;
			card.GetComponent<ActiveSkill>().AttachActiveSkill(abilityData.fun1, true);
		}
	}

	/// <summary>
	/// Each field card with either regeneration passive gets ReGenerationDefense at this call.
	/// </summary>
	public void ReFieldRegeneration()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsRegeneration() || this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsRegeneration_EX())
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().ReGenerationDefense();
			}
		}
	}

	/// <summary>
	/// Replaces the 8 HP and 12 shield defaults set by InitCardLibrary.
	/// </summary>
	public void InitHeroHPShield(int hp, int shield)
	{
		this._origin_Hp = hp;
		this._origin_shield = shield;
	}

	public int GetMana()
	{
		return this._offer_Mana;
	}

	/// <summary>
	/// Sets a new base and resets available mana to it, discarding any leftover or bonus mana.
	/// </summary>
	public void SetOriginMana(int adjust)
	{
		this._origin_Mana = adjust;
		this._offer_Mana = this._origin_Mana;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle.UISetMana(this._offer_Mana, true);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			StageBattle stageBattle2 = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle2.UISetMana(this._offer_Mana, false);
		}
	}

	/// <summary>
	/// Adds adjust to available mana without clamping, so a negative adjust can take it below zero.
	/// </summary>
	public void SetOfferMana(int adjust)
	{
		this._offer_Mana += adjust;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle.UISetMana(this._offer_Mana, true);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			StageBattle stageBattle2 = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle2.UISetMana(this._offer_Mana, false);
		}
	}

	/// <summary>
	/// Clamps at zero: 3 mana minus 5 leaves 0, not -2.
	/// </summary>
	public void SetMinusMana(int sub)
	{
		this._offer_Mana -= sub;
		if (this._offer_Mana <= 0)
		{
			this._offer_Mana = 0;
		}
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle.UISetMana(this._offer_Mana, true);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			StageBattle stageBattle2 = InGame._stage.GetCurComponent() as StageBattle;
			stageBattle2.UISetMana(this._offer_Mana, false);
		}
	}

	public int GetHp()
	{
		return this._origin_Hp;
	}

	/// <summary>
	/// HP is clamped at zero, but the log and damage tween receive the full sub; for example HP 2
	/// hit for 5 ends at 0 while 5 is logged.
	/// </summary>
	public void SetMinusHp(int sub)
	{
		this._origin_Hp -= sub;
		if (this._origin_Hp < 0)
		{
			this._origin_Hp = 0;
		}
		string myOpp = string.Empty;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			myOpp = "Player";
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			myOpp = "Enemy";
		}
		base.transform.parent.GetComponent<DualManager>().BattleLog(BATTLELOG.BATTLELOG_DAMAGEHERO, myOpp, string.Empty, sub);
		StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			stageBattle.UISetHP(this._origin_Hp, true);
			stageBattle.UIHpDamageTween(sub, true);
			// For the player, HP of 5 or less shows the warning sprite; HP 7 hit for 3 leaves 4
			// and turns it on.
			if (this._origin_Hp <= 5)
			{
				stageBattle.ViewSprWarnning(true);
			}
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			stageBattle.UISetHP(this._origin_Hp, false);
			stageBattle.UIHpDamageTween(sub, false);
		}
	}

	/// <summary>
	/// When HP is already 0 nothing is healed: the phase is set to TP_NONE and a battle-end message
	/// is sent instead, then the method returns.
	/// </summary>
	public void SetPlusHP(int plus)
	{
		if (this._origin_Hp == 0)
		{
			base.transform.parent.GetComponent<DualManager>().SetPhase(TURNPHASE.TP_NONE);
			StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
			if (Registry._enemyInfo._is_PvE)
			{
				// In PvE the message carries the negated Registry._uid, otherwise the enemy uid,
				// together with this side's graveyard count.
				stageBattle.SendNetwork_BattleEnd(-Registry._uid, this.GetDieCount());
			}
			else
			{
				stageBattle.SendNetwork_BattleEnd(Registry._enemyInfo.uid, this.GetDieCount());
			}
			return;
		}
		this._origin_Hp += plus;
		// Healing is capped at Registry._hp_MAX, while the plus tween still shows the requested
		// amount.
		if (this._origin_Hp > Registry._hp_MAX)
		{
			this._origin_Hp = Registry._hp_MAX;
		}
		StageBattle stageBattle2 = InGame._stage.GetCurComponent() as StageBattle;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			stageBattle2.UISetHP(this._origin_Hp, true);
			stageBattle2.UIHpPlusTween(plus, true);
			// The player's warning sprite is hidden again only once HP rises above 5, matching the
			// threshold used in SetMinusHp.
			if (this._origin_Hp > 5)
			{
				stageBattle2.ViewSprWarnning(false);
			}
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			stageBattle2.UISetHP(this._origin_Hp, false);
			stageBattle2.UIHpPlusTween(plus, false);
		}
	}

	public int GetShield()
	{
		return this._origin_shield;
	}

	/// <summary>
	/// Clamps at zero; the damage tween still receives the full amount requested.
	/// </summary>
	public void SetMinusShield(int shield)
	{
		this._origin_shield -= shield;
		if (this._origin_shield <= 0)
		{
			this._origin_shield = 0;
		}
		StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			stageBattle.UISetShield(this._origin_shield, true);
			stageBattle.UIShieldDamageTween(shield, true);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			stageBattle.UISetShield(this._origin_shield, false);
			stageBattle.UIShieldDamageTween(shield, false);
		}
	}

	/// <summary>
	/// Caps the shield at Registry._shield_MAX; the plus tween shows the requested amount.
	/// </summary>
	public void SetPlusShield(int shield)
	{
		this._origin_shield += shield;
		if (this._origin_shield > Registry._shield_MAX)
		{
			this._origin_shield = Registry._shield_MAX;
		}
		StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			stageBattle.UISetShield(this._origin_shield, true);
			stageBattle.UIShieldPlusTween(shield, true);
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			stageBattle.UISetShield(this._origin_shield, false);
			stageBattle.UIShieldPlusTween(shield, false);
		}
	}

	/// <summary>
	/// Reports true once per change and records the new value, so a second call without a change
	/// returns false. Right after InitCardLibrary old_hp is 0 and HP is 8, so the first call
	/// returns true.
	/// </summary>
	public bool CheckHp_by_Old()
	{
		bool result = false;
		if (this._old_hp != this._origin_Hp)
		{
			this._old_hp = this._origin_Hp;
			result = true;
		}
		return result;
	}

	public bool CheckMana_by_Old()
	{
		bool result = false;
		if (this._old_mana != this._offer_Mana)
		{
			this._old_mana = this._offer_Mana;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Compares against the remaining-card count from GetShuffleCount, not against the draw index.
	/// </summary>
	public bool CheckCount_by_Old()
	{
		bool result = false;
		if (this._old_leftCount != this.GetShuffleCount())
		{
			this._old_leftCount = this.GetShuffleCount();
			result = true;
		}
		return result;
	}

	public bool CheckShield_by_Old()
	{
		bool result = false;
		if (this._old_shield != this._origin_shield)
		{
			this._old_shield = this._origin_shield;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each unique id can be registered only once.
	/// </summary>
	public void AddDic(int uniq, GameObject obj)
	{
		this._card_lib.Add(uniq, obj);
	}

	/// <summary>
	/// Returns null and prints a message when the id is not registered; callers chaining
	/// GetComponent need the id to exist.
	/// </summary>
	public GameObject GetCardObject(int uniq)
	{
		GameObject result = null;
		if (!this._card_lib.TryGetValue(uniq, out result))
		{
			print(string.Concat(new object[]
			{
				"library card not found    ",
				uniq,
				" lib Type : ",
				this._lib_Type
			}));
		}
		return result;
	}

	/// <summary>
	/// Unlike GetCardObject this needs the id to be present: a missing id is printed and then
	/// GetComponent is called on the null object, which throws.
	/// </summary>
	public Card GetCard(int uniq)
	{
		GameObject gameObject = null;
		if (!this._card_lib.TryGetValue(uniq, out gameObject))
		{
			print(string.Concat(new object[]
			{
				"library card component not found    ",
				uniq,
				" lib Type : ",
				this._lib_Type
			}));
		}
		return gameObject.GetComponent<Card>();
	}

	/// <summary>
	/// Returns the live list, so changes made by the caller change the draw order.
	/// </summary>
	public List<int> GetShuffle()
	{
		return this._shuffle_List;
	}

	/// <summary>
	/// Returns cards left to draw, not the shuffle index; a deck of 20 with 5 draws gives 15.
	/// </summary>
	public int GetShuffleCount()
	{
		int result = this._battle_DeckCount - this._shuffle_count;
		return result;
	}

	/// <summary>
	/// Rebuilds the draw order as a random permutation of every library id. Each pick is removed
	/// from remaining_ids, so each id appears once. The check against _shuffle_List is only a guard, since a
	/// removed id cannot be picked again.
	/// </summary>
	public void Shuffle()
	{
		// Only the order is rebuilt; _shuffle_count is not reset here, so drawing continues at the
		// same index of the new order.
		this._shuffle_List.Clear();
		List<int> remaining_ids = new List<int>();
		foreach (KeyValuePair<int, GameObject> keyValuePair in this._card_lib)
		{
			remaining_ids.Add(keyValuePair.Key);
		}
		int index = 0;
		while (remaining_ids.Count > 0)
		{
			// UnityEngine.Random.Range with int arguments excludes the maximum, so index always
			// lands inside remaining_ids.
			index = UnityEngine.Random.Range(0, remaining_ids.Count);
			bool already_shuffled = false;
			foreach (int shuffled_id in this._shuffle_List)
			{
				if (remaining_ids[index] == shuffled_id)
				{
					already_shuffled = true;
				}
			}
			if (!already_shuffled)
			{
				this._shuffle_List.Add(remaining_ids[index]);
				remaining_ids.RemoveAt(index);
			}
		}
	}

	public int GetHandCount()
	{
		return this._hand_count;
	}

	/// <summary>
	/// Returns the live array; only the first GetHandCount entries are meaningful.
	/// </summary>
	public int[] GetHandCard()
	{
		return this._hand_card;
	}

	/// <summary>
	/// Writes into the next free slot with no capacity check, so the hand must hold fewer than six
	/// cards.
	/// </summary>
	public void AddHand(int uniq)
	{
		this._hand_card[this._hand_count] = uniq;
		this._hand_count++;
	}

	/// <summary>
	/// Removes every occurrence of uniq while keeping the order of the rest, then zeroes the old
	/// slots. Hand [5,9,7] with uniq 9 becomes [5,7,0] with count 2; an absent id leaves the hand
	/// unchanged.
	/// </summary>
	public void RemoveHand(int uniq)
	{
		int[] kept_cards = new int[6];
		int kept_count = 0;
		for (int i = 0; i < this._hand_count; i++)
		{
			if (this._hand_card[i] != uniq)
			{
				kept_cards[kept_count] = this._hand_card[i];
				kept_count++;
			}
		}
		for (int j = 0; j < this._hand_count; j++)
		{
			this._hand_card[j] = 0;
		}
		for (int k = 0; k < kept_count; k++)
		{
			this._hand_card[k] = kept_cards[k];
		}
		this._hand_count = kept_count;
	}

	public int GetFieldCount()
	{
		return this._field_count;
	}

	public int[] GetFieldCard()
	{
		return this._field_card;
	}

	/// <summary>
	/// Like AddHand, assumes fewer than seven field cards.
	/// </summary>
	public void AddField(int uniq)
	{
		this._field_card[this._field_count] = uniq;
		this._field_count++;
	}

	/// <summary>
	/// Same compaction as RemoveHand over the seven field slots, so field order and slot indexes
	/// shift down after a removal.
	/// </summary>
	public void RemoveField(int uniq)
	{
		int[] kept_cards = new int[7];
		int kept_count = 0;
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] != uniq)
			{
				kept_cards[kept_count] = this._field_card[i];
				kept_count++;
			}
		}
		for (int j = 0; j < this._field_count; j++)
		{
			this._field_card[j] = 0;
		}
		for (int k = 0; k < kept_count; k++)
		{
			this._field_card[k] = kept_cards[k];
		}
		this._field_count = kept_count;
	}

	/// <summary>
	/// Adds the id to the graveyard, then strips an attached buff card or, failing that, a debuff
	/// card and zeroes its remembered values; a card never carries both into the grave.
	/// </summary>
	public void AddDie(int uniq, bool notbuff = false)
	{
		this._die_card.Add(uniq);
		GameObject cardObject = this.GetCardObject(uniq);
		if (cardObject != null)
		{
			if (cardObject.GetComponent<Card>().IsBuff)
			{
				cardObject.GetComponent<Card>().DestroyBuffCard();
				cardObject.GetComponent<Card>().MemoryBuffCard(0, 0);
			}
			else if (cardObject.GetComponent<Card>().IsDeBuff)
			{
				cardObject.GetComponent<Card>().DestroyDeBuffCard();
				cardObject.GetComponent<Card>().MemoryDeBuffCard(0, 0);
			}
		}
	}

	/// <summary>
	/// List.Remove drops only the first occurrence, so an id added twice stays once.
	/// </summary>
	public void RemoveDie(int uniq)
	{
		this._die_card.Remove(uniq);
	}

	public int GetDieCount()
	{
		return this._die_card.Count;
	}

	/// <summary>
	/// Moves each hand card to the Registry position for its slot; player cards also take the slot
	/// rotation, opponent cards keep theirs, and any other LIB_TYPE sends cards to Vector3.zero.
	/// </summary>
	public void SetRePositionHand()
	{
		for (int i = 0; i < this._hand_count; i++)
		{
			Vector3 nextPos = Vector3.zero;
			if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
			{
				nextPos = Registry._pos_Hand_Player[i];
				Vector3 rot = Registry._rot_Hand_Player[i];
				this.GetCard(this._hand_card[i]).SetRotation(rot);
			}
			else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
			{
				nextPos = Registry._pos_Hand_Opp[i];
			}
			this.GetCard(this._hand_card[i]).SetNextPosHand(nextPos);
		}
	}

	/// <summary>
	/// Lays the field in one row with 5 units between cards at a fixed height and a depth chosen by
	/// side.
	/// </summary>
	public void SetRePositionField()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			Vector3 nextPos = Vector3.zero;
			if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
			{
				nextPos.y = 5.83f;
				nextPos.z = 4.23f;
			}
			else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
			{
				nextPos.y = 5.83f;
				nextPos.z = 11.57f;
			}
			// Both branches reduce to x = -2.5 * count + 5 * i, so the row is always centred on x
			// = -2.5; three cards get -7.5, -2.5 and 2.5.
			int parity = this._field_count % 2;
			if (parity == 0)
			{
				nextPos.x = -15f + (6 - this._field_count) * 2.5f + 5f * i;
			}
			else if (parity == 1)
			{
				nextPos.x = -17.5f + (7 - this._field_count) * 2.5f + 5f * i;
			}
			this.GetCard(this._field_card[i]).SetNextPos(nextPos, null);
		}
	}

	/// <summary>
	/// Plays a hand card onto the field; both layouts are redone only after both lists have
	/// changed, so the hand closes its gap and the field recentres.
	/// </summary>
	public void SetFieldPos(int carduniq)
	{
		this.AddField(carduniq);
		this.RemoveHand(carduniq);
		this.SetRePositionHand();
		this.SetRePositionField();
	}

	/// <summary>
	/// Brings a graveyard card back to the field; only the field is laid out again, since the hand
	/// is unchanged.
	/// </summary>
	public void SetFieldPosToDie(int uniq)
	{
		this.AddField(uniq);
		this.RemoveDie(uniq);
		this.SetRePositionField();
	}

	/// <summary>
	/// Resets every list, counter and stat; the old snapshots are zeroed, so the next Check*_by_Old
	/// calls report any nonzero value as a change.
	/// </summary>
	public void InitCardLibrary()
	{
		this._battle_DeckCount = 0;
		this._die_card = new List<int>();
		this._die_card.Clear();
		this._hand_card = new int[6];
		this._hand_count = 0;
		this._field_card = new int[7];
		this._field_count = 0;
		this._shuffle_count = 0;
		this._shuffle_List = new List<int>();
		this._origin_Hp = 8;
		this._origin_shield = 12;
		this._origin_Mana = 0;
		this._offer_Mana = 0;
		this._old_hp = 0;
		this._old_shield = 0;
		this._old_mana = 0;
		this._old_leftCount = 0;
	}

	/// <summary>
	/// Camera.main.WorldToScreenPoint gives pixel coordinates with z as the distance from the
	/// camera.
	/// </summary>
	public Vector3 WorldToUI(Vector3 wpos)
	{
		Vector3 result = Camera.main.WorldToScreenPoint(wpos);
		return result;
	}

	/// <summary>
	/// Clears per-turn block, attack and damage flags and block lists on every field card, then
	/// turns off every field glow.
	/// </summary>
	public void InitTurnPhase_Library()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCard(this._field_card[i]).ClearBlockList();
			this.GetCard(this._field_card[i]).IsBlock = false;
			this.GetCard(this._field_card[i]).IsAttack = false;
			this.GetCard(this._field_card[i]).IsDamage = false;
		}
		this.OffAllGlow();
	}

	/// <summary>
	/// Ends one-turn attack bonuses: the loop effect is destroyed only when the card is neither
	/// buffed nor jailed, and the bonus is then zeroed.
	/// </summary>
	public void InitBattleTurn()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsTurn_AttackBuff)
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsBuff)
				{
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsJail)
					{
						this.GetCardObject(this._field_card[i]).GetComponent<Card>().DestroyLoopEffect();
					}
				}
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().Turn_AttackValue = 0;
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsTurn_AttackBuff = false;
			}
			// Runs for every field card, bonus or not, so each card recalculates its attack after
			// the bonus is cleared.
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetBattleAttackValue();
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().EndBattleAttackValue();
		}
	}

	/// <summary>
	/// Lights field cards that may attack: awake, without the only-defence passive and with card
	/// type 1. Returns true if at least one card was lit.
	/// </summary>
	public bool FieldAttack_Possible_GlowOn()
	{
		bool result = false;
		int lit_count = 0;
		for (int i = 0; i < this._field_count; i++)
		{
			int index = this.GetCardObject(this._field_card[i]).GetComponent<Card>().Index;
			if (!this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsSleep)
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsOnlyDefence())
				{
					if (Registry._cardinfo.GetType(index) == 1)
					{
						this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(true);
						this.GetCard(this._field_card[i]).ReleaseWay(true);
						lit_count++;
					}
				}
			}
		}
		if (lit_count > 0)
		{
			result = true;
		}
		return result;
	}

	public void FieldAttack_All_GlowOff()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(false);
			this.GetCard(this._field_card[i]).ReleaseWay(false);
		}
	}

	public void Attack_Select_Glow_Off(int uniq)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(false);
				this.GetCard(this._field_card[i]).ReleaseWay(false);
			}
		}
	}

	/// <summary>
	/// Each side has a fixed world anchor, turned into a screen point once and handed to the card
	/// whose id matches uniq.
	/// </summary>
	public void AttackLineView(int uniq)
	{
		Vector3 position = Vector3.zero;
		Vector3 world_point = Vector3.zero;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			world_point.x = -11f;
			world_point.y = 23f;
			world_point.z = -7f;
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			world_point.x = 9.5f;
			world_point.y = 19f;
			world_point.z = -15f;
		}
		position = this.WorldToUI(world_point);
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetViewAttackLine(position, true);
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().AttackLinePlayerOrOpp(this._lib_Type, position);
			}
		}
	}

	public void ClearAttackLine(int uniq)
	{
		this.GetCardObject(uniq).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
		this.GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
	}

	public void DefenseAttackLineRemove(int uniq)
	{
		this.GetCardObject(uniq).GetComponent<Card>().SetRemoveAttackLine(Vector3.zero, false);
		this.GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
	}

	public void ClearAllLine()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().PosUnSelect();
		}
	}

	/// <summary>
	/// Lights field cards that may block: not already in the DualManager defense list, awake,
	/// without the only-attack passive and of card type 1. Returns true if any card was lit.
	/// </summary>
	public bool Defense_Glow_On()
	{
		bool isblock = false;
		bool result = false;
		int lit_count = 0;
		for (int i = 0; i < this._field_count; i++)
		{
			foreach (int defender_uniq in InGame._gm._dm._defense_list)
			{
				if (this._field_card[i] == defender_uniq)
				{
					isblock = true;
				}
			}
			int index = this.GetCardObject(this._field_card[i]).GetComponent<Card>().Index;
			if (!isblock)
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsSleep)
				{
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsOnlyAttack())
					{
						if (Registry._cardinfo.GetType(index) == 1)
						{
							this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(true);
							// The field slot index i is passed to the defense UI, so each UI
							// marker lines up with the card in that slot.
							InGame._gm._bs.ViewDefenseUx(i);
							InGame._gm._bs.SetViewDefensePos(i, this.GetCardObject(this._field_card[i]).transform.position);
							lit_count++;
						}
					}
				}
			}
			// isblock is reset for each card, so a card found in the defense list does not skip
			// the cards after it.
			isblock = false;
		}
		if (lit_count > 0)
		{
			result = true;
		}
		return result;
	}

	public void Defense_Glow_Off()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(false);
		}
	}

	public void Debuff_Select_GlowOn(int uniq)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().DeBuffGlow(true);
			}
		}
	}

	public void Defense_Select_GlowOff(int uniq)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(false);
			}
		}
	}

	/// <summary>
	/// Both line endpoints receive otherPos.
	/// </summary>
	public void DefenseLine_View(int uniq, Vector3 otherPos, int otheruniq)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetViewDefenseLine(otherPos, otherPos, true);
			}
		}
	}

	public void DefenseLine_Clear(int uniq)
	{
		this.GetCardObject(uniq).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
		this.GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
	}

	public void ClearBlockList()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().ClearBlockList();
		}
	}

	/// <summary>
	/// Records blockuniq on the matching field card and flags it as blocking; the list is emptied
	/// again by ClearBlockList or InitTurnPhase_Library.
	/// </summary>
	public void AddBlockOthers(int uniq, int blockuniq)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().AddBlockUnique(blockuniq);
				this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsBlock = true;
			}
		}
	}

	/// <summary>
	/// Returns a six-slot array where the first selectcount entries are field cards of type
	/// targetterm other than exceptuniq. An empty field returns early, leaving selectcount at the
	/// caller's value.
	/// </summary>
	public GameObject[] GetAbilityTarget_Random_Field(int targetnum, ref int maxcount, ref int selectcount, int exceptuniq = 0, int targetterm = 1)
	{
		GameObject[] targets = new GameObject[6];
		int target_count = 0;
		for (int i = 0; i < 6; i++)
		{
			targets[i] = null;
		}
		maxcount = 6;
		if (this._field_count <= 0)
		{
			return targets;
		}
		List<int> picked_uniqs = new List<int>();
		int[] candidates = new int[7];
		for (int j = 0; j < 7; j++)
		{
			candidates[j] = 0;
		}
		int candidate_count = 0;
		for (int k = 0; k < this._field_count; k++)
		{
			int uniq = this._field_card[k];
			int index = this.GetCard(uniq).Index;
			if (uniq != exceptuniq && Registry._cardinfo.GetType(index) == targetterm)
			{
				candidates[candidate_count] = uniq;
				candidate_count++;
			}
		}
		// With more candidates than needed, each pick is removed from candidates and the pool shrinks.
		// For example, 4 candidates and targetnum 2 ends after two picks.
		if (candidate_count <= targetnum)
		{
			for (int l = 0; l < candidate_count; l++)
			{
				picked_uniqs.Add(candidates[l]);
			}
		}
		else
		{
			int pick_index = 0;
			int pool_count = candidate_count;
			while (pool_count > 0)
			{
				pick_index = UnityEngine.Random.Range(0, pool_count);
				bool skip = false;
				for (int m = 0; m < picked_uniqs.Count; m++)
				{
					if (candidates[pick_index] == picked_uniqs[m])
					{
						skip = true;
					}
				}
				if (candidates[pick_index] == 0)
				{
					skip = true;
				}
				if (!skip)
				{
					picked_uniqs.Add(candidates[pick_index]);
					int rest_count = 0;
					int[] rest = new int[7];
					for (int n = 0; n < pool_count; n++)
					{
						// rest keeps every entry not equal to the picked id, so any duplicate of
						// that id leaves the pool too.
						if (candidates[pick_index] != candidates[n])
						{
							rest[rest_count] = candidates[n];
							rest_count++;
						}
					}
					for (int slot = 0; slot < 7; slot++)
					{
						candidates[slot] = 0;
					}
					for (int slot = 0; slot < rest_count; slot++)
					{
						candidates[slot] = rest[slot];
					}
					pool_count = rest_count;
				}
				// Setting pool_count to 0 ends the loop as soon as targetnum ids have been picked.
				if (picked_uniqs.Count >= targetnum)
				{
					pool_count = 0;
				}
			}
		}
		for (int pick = 0; pick < picked_uniqs.Count; pick++)
		{
			int uniq = picked_uniqs[pick];
			targets[target_count] = this.GetCardObject(uniq);
			target_count++;
		}
		selectcount = target_count;
		return targets;
	}

	/// <summary>
	/// Picks up to targetnum random type-1 cards from the graveyard into a three-slot array; the
	/// indices are stored and turned into objects at the end.
	/// </summary>
	public GameObject[] GetAbilityTarget_Random_Grave(int targetnum, ref int maxcount, ref int selectcount)
	{
		GameObject[] targets = new GameObject[3];
		int target_count = 0;
		for (int i = 0; i < 3; i++)
		{
			targets[i] = null;
		}
		maxcount = 3;
		if (this._die_card.Count <= 0)
		{
			return targets;
		}
		List<int> picked_indices = new List<int>();
		List<int> tried = new List<int>();
		int targets_left = targetnum;
		// targets_left is capped by graveyard size and by free field slots: field 5, targetnum 3,
		// graveyard 4 gives 3, then 5 + 3 >= 7 reduces it to 2.
		if (this._die_card.Count <= targets_left)
		{
			targets_left = this._die_card.Count;
		}
		if (this._field_count + targets_left >= 7)
		{
			targets_left = 7 - this._field_count;
		}
		// tries_left drops once per distinct index tried, so the loop stops once every graveyard entry has
		// been checked, even if too few type-1 cards were found.
		int tries_left = this._die_card.Count;
		while (targets_left > 0)
		{
			int index = UnityEngine.Random.Range(0, this._die_card.Count);
			bool already_tried = false;
			// tried stores every graveyard index already checked, so a repeated random index is
			// skipped without counting as a try.
			foreach (int tried_index in tried)
			{
				if (index == tried_index)
				{
					already_tried = true;
				}
			}
			if (!already_tried)
			{
				tried.Add(index);
				int uniq = this._die_card[index];
				int card_index = this.GetCardObject(uniq).GetComponent<Card>().Index;
				if (Registry._cardinfo.GetType(card_index) == 1)
				{
					picked_indices.Add(index);
					targets_left--;
				}
				tries_left--;
				if (tries_left <= 0)
				{
					tries_left = 0;
					targets_left = 0;
				}
			}
		}
		for (int pick = 0; pick < picked_indices.Count; pick++)
		{
			int uniq = this._die_card[picked_indices[pick]];
			targets[target_count] = this.GetCardObject(uniq);
			target_count++;
		}
		selectcount = target_count;
		return targets;
	}

	/// <summary>
	/// Takes the first type-1 hand cards in hand order, up to targetnum or the hand size; no random
	/// choice is made.
	/// </summary>
	public GameObject[] GetAbilityTarget_Random_Hand(int targetnum, ref int maxcount, ref int selectcount)
	{
		GameObject[] targets = new GameObject[5];
		int target_count = 0;
		for (int i = 0; i < 5; i++)
		{
			targets[i] = null;
		}
		maxcount = 5;
		if (this._hand_count <= 0)
		{
			return targets;
		}
		List<int> picked_slots = new List<int>();
		int targets_left = targetnum;
		if (this._hand_count <= targets_left)
		{
			targets_left = this._hand_count;
		}
		for (int j = 0; j < this._hand_count; j++)
		{
			int uniq = this._hand_card[j];
			int index = this.GetCard(uniq).Index;
			if (Registry._cardinfo.GetType(index) == 1 && targets_left > 0)
			{
				picked_slots.Add(j);
				targets_left--;
			}
		}
		for (int k = 0; k < picked_slots.Count; k++)
		{
			int uniq = this._hand_card[picked_slots[k]];
			targets[target_count] = this.GetCardObject(uniq);
			target_count++;
		}
		selectcount = target_count;
		return targets;
	}

	/// <summary>
	/// Collects every type-1 field card in field order into a seven-slot array.
	/// </summary>
	public GameObject[] GetAbilityTarget_All_Field(ref int maxcount, ref int selectcount)
	{
		GameObject[] targets = new GameObject[7];
		int target_count = 0;
		for (int i = 0; i < 7; i++)
		{
			targets[i] = null;
		}
		maxcount = 7;
		for (int j = 0; j < this._field_count; j++)
		{
			int index = this.GetCard(this._field_card[j]).Index;
			if (Registry._cardinfo.GetType(index) == 1)
			{
				targets[target_count] = this.GetCardObject(this._field_card[j]);
				target_count++;
			}
		}
		selectcount = target_count;
		return targets;
	}

	/// <summary>
	/// Collects every type-1 hand card in hand order into a six-slot array.
	/// </summary>
	public GameObject[] GetAbilityTarget_All_Hand(ref int maxcount, ref int selectcount)
	{
		GameObject[] targets = new GameObject[6];
		int target_count = 0;
		for (int i = 0; i < 6; i++)
		{
			targets[i] = null;
		}
		maxcount = 6;
		for (int j = 0; j < this._hand_count; j++)
		{
			int index = this.GetCard(this._hand_card[j]).Index;
			if (Registry._cardinfo.GetType(index) == 1)
			{
				targets[target_count] = this.GetCardObject(this._hand_card[j]);
				target_count++;
			}
		}
		selectcount = target_count;
		return targets;
	}

	/// <summary>
	/// Returns the card object only if uniq is on the field; a card in hand or graveyard gives
	/// null.
	/// </summary>
	public GameObject GetAbilityTarget_Me(int uniq)
	{
		GameObject result = null;
		for (int i = 0; i < this._field_count; i++)
		{
			if (this._field_card[i] == uniq)
			{
				result = this.GetCardObject(this._field_card[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns at once; the coroutine calls BattleCardDamage 0.3 seconds later, so damage lands
	/// after this call.
	/// </summary>
	public void AttackEffect(int uniq, int effectKind = 0)
	{
		base.StartCoroutine(this.AttackEffectTimeTerm());
	}

	private IEnumerator AttackEffectTimeTerm()
	{
		yield return new WaitForSeconds(0.3f);
		InGame._gm._dm.BattleCardDamage();
		yield break;
	}

	/// <summary>
	/// Finishes a card effect by mode: 0 after SetHandDrop, 1 after SetCardDie, 2 after
	/// SetCardDieBattle, 3 and 4 after EffectPlay, 6 after ManaCardEffect.
	/// </summary>
	public void EffectRecv(EFFECT_CARD mode)
	{
		// For every mode except 3 and 4 the card is parked at x = -40 at a side-specific height
		// and depth, before the switch, so modes 5, 7 and unknown ones still move the card.
		if (mode._mode != 3 && mode._mode != 4)
		{
			Vector3 curPos = this.GetCardObject(mode._carduniq).transform.position;
			curPos.x = -40f;
			if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
			{
				curPos.y = 7f;
				curPos.z = 3.2f;
			}
			else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
			{
				curPos.y = 7f;
				curPos.z = 10.5f;
			}
			this.GetCardObject(mode._carduniq).GetComponent<Card>().SetCurPos(curPos);
			this.GetCardObject(mode._carduniq).transform.position = curPos;
		}
		switch (mode._mode)
		{
		case 0:
			this.GetCardObject(mode._carduniq).GetComponent<Card>().CardGlow(false);
			this.SetRePositionHand();
			// Mode 0 clears the dropped card's glow, closes the hand gap and sets IsDrop_Select on
			// the DualManager.
			InGame._gm._dm.IsDrop_Select = true;
			break;
		case 1:
			this.SetRePositionField();
			break;
		case 2:
			this.SetRePositionField();
			// Mode 2 differs from mode 1 only by notifying DieEffectEnd after the field is laid
			// out again.
			InGame._gm._dm.DieEffectEnd();
			break;
		case 3:
		case 4:
			this.SetRePositionField();
			break;
		case 5:
			break;
		case 6:
		{
			bool recvHero_is_Mine = false;
			if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
			{
				recvHero_is_Mine = true;
			}
			else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
			{
				recvHero_is_Mine = false;
			}
			StageBattle stageBattle = InGame._stage.GetCurComponent() as StageBattle;
			// Mode 6 plays the avatar ability effect on this side's hero before laying out the
			// field.
			stageBattle.AvatarAbilityEffect(recvHero_is_Mine, 2);
			this.SetRePositionField();
			break;
		}
		case 7:
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Discards a hand card: it is removed from the hand, sent to the graveyard and logged, and a
	/// drop effect with mode 0 is started.
	/// </summary>
	public void SetHandDrop(int uniq)
	{
		this.RemoveHand(uniq);
		this.AddDie(uniq, false);
		string myOpp = string.Empty;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			myOpp = "Player";
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			myOpp = "Enemy";
		}
		string cardname = Registry._cardinfo.GetName(this.GetCardObject(uniq).GetComponent<Card>().Index);
		base.transform.parent.GetComponent<DualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, myOpp, cardname, 0);
		EFFECT_CARD mode;
		mode._mode = 0;
		mode._carduniq = uniq;
		// Position and rotation are read before the card is parked, so the drop effect plays where
		// the card was.
		Vector3 position = this.GetCardObject(uniq).transform.position;
		Vector3 localEulerAngles = this.GetCardObject(uniq).transform.localEulerAngles;
		InGame._gEffect.PlayEffect(base.transform, "drop", mode, position, localEulerAngles);
		Vector3 curPos = this.GetCardObject(uniq).transform.position;
		curPos.x = -40f;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			curPos.y = 7f;
			curPos.z = 3.2f;
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			curPos.y = 7f;
			curPos.z = 10.5f;
		}
		// SetCurPos and the transform get the same parked position so the card's own movement does
		// not pull it back.
		this.GetCardObject(uniq).GetComponent<Card>().SetCurPos(curPos);
		this.GetCardObject(uniq).transform.position = curPos;
	}

	/// <summary>
	/// Moves a field card to the graveyard with a disappear effect and no battle log; parking the
	/// card and laying out the field wait for EffectRecv mode 6.
	/// </summary>
	public void ManaCardEffect(int uniq)
	{
		this.RemoveField(uniq);
		this.AddDie(uniq, false);
		EFFECT_CARD mode;
		mode._mode = 6;
		mode._carduniq = uniq;
		// Effects spawn at the card position offset by 2.3 on x and -3.5 on z, the same offset
		// used by the other effect methods.
		Vector3 position = this.GetCardObject(uniq).transform.position;
		position.x += 2.3f;
		position.y = position.y;
		position.z += -3.5f;
		InGame._gEffect.PlayEffect(base.transform, "disappear", mode, position, base.transform.localEulerAngles);
	}

	/// <summary>
	/// Same as SetCardDie except the effect carries mode 2, so EffectRecv also calls DieEffectEnd.
	/// </summary>
	public void SetCardDieBattle(int uniq)
	{
		this.RemoveField(uniq);
		this.AddDie(uniq, false);
		string myOpp = string.Empty;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			myOpp = "Player";
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			myOpp = "Enemy";
		}
		string cardname = Registry._cardinfo.GetName(this.GetCardObject(uniq).GetComponent<Card>().Index);
		base.transform.parent.GetComponent<DualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, myOpp, cardname, 0);
		EFFECT_CARD mode;
		mode._mode = 2;
		mode._carduniq = uniq;
		Vector3 position = this.GetCardObject(uniq).transform.position;
		position.x += 2.3f;
		position.y = position.y;
		position.z += -3.5f;
		InGame._gEffect.PlayEffect(base.transform, "destroy", mode, position, base.transform.localEulerAngles);
		Vector3 curPos = this.GetCardObject(uniq).transform.position;
		curPos.x = -40f;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			curPos.y = 7f;
			curPos.z = 3.2f;
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			curPos.y = 7f;
			curPos.z = 10.5f;
		}
		this.GetCardObject(uniq).GetComponent<Card>().SetCurPos(curPos);
		this.GetCardObject(uniq).transform.position = curPos;
	}

	/// <summary>
	/// Removes a field card, logs its destruction and plays the destroy effect with mode 1; the
	/// field is laid out again only when EffectRecv runs.
	/// </summary>
	public void SetCardDie(int uniq)
	{
		this.RemoveField(uniq);
		this.AddDie(uniq, false);
		string myOpp = string.Empty;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			myOpp = "Player";
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			myOpp = "Enemy";
		}
		string cardname = Registry._cardinfo.GetName(this.GetCardObject(uniq).GetComponent<Card>().Index);
		base.transform.parent.GetComponent<DualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, myOpp, cardname, 0);
		EFFECT_CARD mode;
		mode._mode = 1;
		mode._carduniq = uniq;
		Vector3 position = this.GetCardObject(uniq).transform.position;
		position.x += 2.3f;
		position.y = position.y;
		position.z += -3.5f;
		InGame._gEffect.PlayEffect(base.transform, "destroy", mode, position, base.transform.localEulerAngles);
		Vector3 curPos = this.GetCardObject(uniq).transform.position;
		curPos.x = -40f;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			curPos.y = 7f;
			curPos.z = 3.2f;
		}
		else if (this._lib_Type == LIBTYPE.LIBTYPE_OPP)
		{
			curPos.y = 7f;
			curPos.z = 10.5f;
		}
		this.GetCardObject(uniq).GetComponent<Card>().SetCurPos(curPos);
		this.GetCardObject(uniq).transform.position = curPos;
	}

	public void EffectPlay(int uniq, string buffname)
	{
		Vector3 position = this.GetCardObject(uniq).transform.position;
		position.x += 2.3f;
		position.y = position.y;
		position.z += -3.5f;
		EFFECT_CARD mode;
		mode._mode = 3;
		mode._carduniq = uniq;
		// The name "heal" selects mode 3 and every other name mode 4; EffectRecv handles both
		// without moving the card.
		if (buffname == "heal")
		{
			mode._mode = 3;
		}
		else
		{
			mode._mode = 4;
		}
		InGame._gEffect.PlayEffect(base.transform, buffname, mode, position, base.transform.localEulerAngles);
	}

	/// <summary>
	/// Starts a looping effect at the usual offset and returns the object PlayLoop gives back; no
	/// EFFECT_CARD mode is involved.
	/// </summary>
	public GameObject EffectPlayLoop(int uniq, string buffname)
	{
		Vector3 position = this.GetCardObject(uniq).transform.position;
		position.x += 2.3f;
		position.y = position.y;
		position.z += -3.5f;
		return InGame._gEffect.PlayLoop(buffname, position);
	}

	public void HandAllGlowOn()
	{
		for (int i = 0; i < this._hand_count; i++)
		{
			this.GetCard(this._hand_card[i]).CardGlow(true);
			this.GetCard(this._hand_card[i]).ReleaseWay(true);
		}
	}

	public void HandAllGlowOff()
	{
		for (int i = 0; i < this._hand_count; i++)
		{
			this.GetCard(this._hand_card[i]).CardGlow(false);
			this.GetCard(this._hand_card[i]).ReleaseWay(false);
		}
	}

	/// <summary>
	/// Only the player's hand glows are cleared; an opponent library does nothing here.
	/// </summary>
	public void OffGlow()
	{
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			for (int i = 0; i < this._hand_count; i++)
			{
				this.GetCard(this._hand_card[i]).CardGlow(false);
				this.GetCard(this._hand_card[i]).ReleaseWay(false);
			}
		}
	}

	public void DropHandAllGlowOn()
	{
		for (int i = 0; i < this._hand_count; i++)
		{
			this.GetCard(this._hand_card[i]).CardGlow(true);
		}
	}

	/// <summary>
	/// Shows the drop marker and drop guide on each player hand card; opponent hands are left
	/// alone.
	/// </summary>
	public void DropOnHand()
	{
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			for (int i = 0; i < this._hand_count; i++)
			{
				this.GetCard(this._hand_card[i])._dropObj.SetActive(true);
				this.GetCard(this._hand_card[i])._dropWay.SetActive(true);
			}
		}
	}

	public void DropOffHand()
	{
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			for (int i = 0; i < this._hand_count; i++)
			{
				this.GetCard(this._hand_card[i])._dropObj.SetActive(false);
				this.GetCard(this._hand_card[i])._dropWay.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Player-only: lights hand cards the current mana can pay for, and returns true if any card is
	/// affordable. An opponent library always returns false.
	/// </summary>
	public bool PossibleOnGlow()
	{
		bool result = false;
		int affordable_count = 0;
		if (this._lib_Type == LIBTYPE.LIBTYPE_MINE)
		{
			for (int i = 0; i < this._hand_count; i++)
			{
				int index = this.GetCardObject(this._hand_card[i]).GetComponent<Card>().Index;
				int cost = Registry._cardinfo.GetCost(index);
				if (this.GetMana() >= cost)
				{
					int type = Registry._cardinfo.GetType(index);
					// On turn counts 0 and 1 only types 1 and 4 light up, but every affordable
					// card still counts, so this can return true with nothing lit.
					if (InGame._gm._dm.Turn_Count == 0 || InGame._gm._dm.Turn_Count == 1)
					{
						if (type == 1 || type == 4)
						{
							this.GetCardObject(this._hand_card[i]).GetComponent<Card>().CardGlow(true);
							this.GetCardObject(this._hand_card[i]).GetComponent<Card>().ReleaseWay(true);
						}
						affordable_count++;
					}
					else
					{
						this.GetCardObject(this._hand_card[i]).GetComponent<Card>().CardGlow(true);
						this.GetCardObject(this._hand_card[i]).GetComponent<Card>().ReleaseWay(true);
						affordable_count++;
					}
				}
			}
		}
		if (affordable_count > 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Cards with the direct-active passive ignore this call and keep their sleep state.
	/// </summary>
	public void SetSleepCard(int uniq, bool sleep)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (uniq == this._field_card[i])
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsDirectActive())
				{
					this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetSleep(sleep);
				}
			}
		}
	}

	/// <summary>
	/// Wakes every sleeping field card except jailed ones, which stay asleep.
	/// </summary>
	public void CheckSleepOff()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsSleep)
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Card>().IsJail)
				{
					this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetSleep(false);
				}
			}
		}
	}

	/// <summary>
	/// Cards with either alert passive keep their state after attacking.
	/// </summary>
	public void AfterAttackSleep(int uniq, bool sleep)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (uniq == this._field_card[i])
			{
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsAlert())
				{
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsAlert_EX())
					{
						this.GetCardObject(this._field_card[i]).GetComponent<Card>().SetSleep(sleep);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns off normal, debuff and buff glows and the release guide on every field card.
	/// </summary>
	public void OffAllGlow()
	{
		for (int i = 0; i < this._field_count; i++)
		{
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(false);
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().DeBuffGlow(false);
			this.GetCardObject(this._field_card[i]).GetComponent<Card>().BuffGlow(false);
			this.GetCard(this._field_card[i]).ReleaseWay(false);
		}
	}

	/// <summary>
	/// Tells whether a buff has a valid target. With mine, a field of exactly one card returns
	/// false and otherwise any card without either target-immune passive counts; an empty field
	/// also returns false, since the loop finds nothing.
	/// </summary>
	public bool BuffFieldCount(bool mine = true)
	{
		bool result = false;
		if (mine)
		{
			int others_count = this._field_count - 1;
			if (others_count == 0)
			{
				result = false;
			}
			else
			{
				int target_count = 0;
				for (int i = 0; i < this._field_count; i++)
				{
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune())
					{
						if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune_EX())
						{
							target_count++;
						}
					}
				}
				if (target_count == 0)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
		}
		else if (this._field_count == 0)
		{
			result = false;
		}
		else
		{
			int target_count = 0;
			for (int j = 0; j < this._field_count; j++)
			{
				if (!this.GetCardObject(this._field_card[j]).GetComponent<Passive>().IsTargetImmune())
				{
					if (!this.GetCardObject(this._field_card[j]).GetComponent<Passive>().IsTargetImmune_EX())
					{
						if (!this.GetCardObject(this._field_card[j]).GetComponent<Passive>().IsMagicImmune())
						{
							if (!this.GetCardObject(this._field_card[j]).GetComponent<Passive>().IsMagicImmune_EX())
							{
								target_count++;
							}
						}
					}
				}
			}
			if (target_count == 0)
			{
				result = false;
			}
			else
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Lights every field card other than uniq that is type 1 and not target immune; when mine is
	/// false, magic-immune cards are also left dark.
	/// </summary>
	public void SelectBuffGlow(int uniq, bool mine = true)
	{
		for (int i = 0; i < this._field_count; i++)
		{
			if (mine)
			{
				if (uniq != this._field_card[i])
				{
					int index = this.GetCardObject(this._field_card[i]).GetComponent<Card>().Index;
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune())
					{
						if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune_EX())
						{
							if (Registry._cardinfo.GetType(index) == 1)
							{
								this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(true);
							}
						}
					}
				}
			}
			else if (uniq != this._field_card[i])
			{
				int index = this.GetCardObject(this._field_card[i]).GetComponent<Card>().Index;
				if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune())
				{
					if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsTargetImmune_EX())
					{
						if (Registry._cardinfo.GetType(index) == 1)
						{
							if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsMagicImmune())
							{
								if (!this.GetCardObject(this._field_card[i]).GetComponent<Passive>().IsMagicImmune_EX())
								{
									if (Registry._cardinfo.GetType(index) == 1)
									{
										this.GetCardObject(this._field_card[i]).GetComponent<Card>().CardGlow(true);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
