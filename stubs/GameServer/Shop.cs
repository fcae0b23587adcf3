// Stand-in for the game's lobby server: the shop (card packs, item packs, nickname, heroes, stones and gems, stamina), answered from the account and the data sheets.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Gems a stamina point costs.</summary>
		const int StaminaGemPrice = 5;
		/// <summary>The most card slots an account may have (the game's Registry._UserMax).</summary>
		const int CardPossessionMax = 200;
		/// <summary>The accounts (uid) that have bought gems once.</summary>
		readonly HashSet<int> gemBuyers = new HashSet<int>();

		/// <summary>The row of a sheet whose first column is index, or null.</summary>
		Dictionary<string, string> Row(string sheet, int index)
		{
			return Sheet(sheet).FirstOrDefault(r => r.Values.First() == index.ToString());
		}

		static int Int(Dictionary<string, string> row, string column)
		{
			return int.Parse(row[column]);
		}

		/// <summary>The price a shop event sets for an offer of the given event type, or the list price.</summary>
		int Price(int eventType, int index, int price)
		{
			foreach (PriceEvent e in PriceEvents)
				if (e.type == eventType && e.index == index)
					price = e.apply_value;
			return price;
		}

		/// <summary>Takes a stone or gem price: 0, 1 (not enough stones) or 2 (not enough gems).</summary>
		static int Pay(Account a, int stone, int gem)
		{
			if (stone > 0 && a.Gold < stone)
				return 1;
			if (stone <= 0 && gem > 0 && a.Cash < gem)
				return 2;
			if (stone > 0)
				a.Gold -= stone;
			else
				a.Cash -= gem;
			return 0;
		}

		static long Booster(long until)
		{
			return Math.Max(until, Now()) + 24 * 3600;
		}

		/// <summary>A card pack: its drop number of cards drawn from the collectible CardTables rows.</summary>
		[Packet(3017)]
		void BuyCardPack(Session s, JObject req)
		{
			Account a = s.Account;
			var pack = Row("CardpackTables", (int)req["pack_index"]);
			if (pack == null)
			{
				s.Send(3018, new { result = 4 });
				return;
			}
			int count = Int(pack, "dropnumber");
			int result = a.Cards.Count + count > a.CardPossession ? 3 : 0;
			if (result == 0)
				result = Pay(a, Price(4, Int(pack, "index"), Int(pack, "stone_price")), Price(4, Int(pack, "index"), Int(pack, "gem_price")));
			var cards = new List<Card>();
			var rare = new List<int>();
			if (result == 0)
			{
				var pool = Sheet("CardTables").Where(r => r["grade"] != "Hero" && r["type"] != "Mana" && r["cardguide"] != "0").ToList();
				for (int i = 0; i < count; i++)
				{
					var row = pool[random.Next(pool.Count)];
					cards.Add(NewCard(a, int.Parse(row["id"])));
					if (row["grade"] != "Normal")
						rare.Add(int.Parse(row["id"]));
				}
			}
			Log("shop: " + a.Uid + " buys card pack " + req["pack_index"] + ": result " + result);
			s.Send(3018, new { result, gold = a.Gold, cash = a.Cash, card_count = cards.Count, cards });
			// a card above Normal is told to everyone in the lobby, after the buyer's answer
			foreach (int card in rare)
				Notice(0, a.Nickname, card);
		}

		/// <summary>An item pack, applied to the account: 1 record reset, 2/3 card slots, 4 a deck, 5/6 boosters,
		/// 7 package A (its cards), 8 package B (both boosters), 9 the nickname.</summary>
		[Packet(3019)]
		void BuyItem(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["item_index"];
			string nick = ((string)req["nick_name"] ?? "").Trim();
			var item = Row("ItemPack", index);
			var cards = new List<Card>();
			int result = item == null ? 4 : 0;
			if (result == 0 && (index == 2 || index == 3) && a.CardPossession + (index == 2 ? 10 : 20) > CardPossessionMax)
				result = 4;
			if (result == 0 && index == 4 && a.DeckCount >= 3)
				result = 4;
			var packCards = new List<int>();
			if (result == 0 && index == 7)
			{
				foreach (string column in new[] { "component_card1", "component_card2", "component_card3" })
					if (Int(item, column) != 0)
						packCards.Add(Int(item, column));
				if (a.Cards.Count + packCards.Count > a.CardPossession)
					result = 4;
			}
			if (result == 0 && index == 9 && (nick.Length == 0 || Accounts.Values.Any(o => o != a && o.Nickname == nick)))
				result = 5;
			if (result == 0)
				result = Pay(a, Price(3, index, Int(item, "stone_price")), Price(3, index, Int(item, "gem_price")));
			if (result == 0)
			{
				switch (index)
				{
				case 1: a.PvpWin = a.PvpLose = a.PvpDraw = 0; break;
				case 2: a.CardPossession += 10; break;
				case 3: a.CardPossession += 20; break;
				case 4: a.DeckCount++; break;
				case 5: a.PlunderItemTime = Booster(a.PlunderItemTime); break;
				case 6: a.ExpItemTime = Booster(a.ExpItemTime); break;
				case 7: foreach (int id in packCards) cards.Add(NewCard(a, id)); break;
				case 8: a.PlunderItemTime = Booster(a.PlunderItemTime); a.ExpItemTime = Booster(a.ExpItemTime); break;
				case 9: a.Nickname = nick; break;
				}
			}
			Log("shop: " + a.Uid + " buys item " + index + ": result " + result);
			s.Send(3020, new { buy_result = result, gold = a.Gold, cash = a.Cash, out_card_count = cards.Count, result_card = cards, nick_name = index == 9 && result == 0 ? nick : "" });
		}

		/// <summary>A hero, for stones (price_type 0) or gems (1).</summary>
		[Packet(3021)]
		void BuyAvatar(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["avatar_index"];
			var hero = Row("AvataTables", index);
			int result = hero == null || a.Avatars[index] == 1 ? 3 : 0;
			if (result == 0 && (int)req["price_type"] == 0)
				result = Pay(a, Int(hero, "stone_price"), 0);
			else if (result == 0)
				result = Pay(a, 0, Price(2, index, Int(hero, "gem_price")));
			if (result == 0)
				a.Avatars[index] = 1;
			Log("shop: " + a.Uid + " buys hero " + index + ": result " + result);
			s.Send(3022, new { result, gold = a.Gold, cash = a.Cash });
		}

		/// <summary>The hero in use: one the account owns.</summary>
		[Packet(3023)]
		void UseAvatar(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["avatar_index"];
			int result = index >= 0 && index < a.Avatars.Length && a.Avatars[index] == 1 ? 0 : 1;
			if (result == 0)
				a.Avatar = index;
			s.Send(3024, new { result });
		}

		/// <summary>Stones for gems (type 1, a BuyStone row, plus its stone event bonus).</summary>
		[Packet(3031)]
		void BuyCash(Session s, JObject req)
		{
			Account a = s.Account;
			int type = (int)req["type"];
			var offer = type == 1 ? Row("BuyStone", (int)req["index"]) : null;
			int result = offer == null ? 1 : Pay(a, 0, Int(offer, "costgem"));
			if (result == 0)
				a.Gold += Int(offer, "givestone") + Price(1, (int)req["index"], 0);
			Log("shop: " + a.Uid + " buys stones " + req["index"] + ": result " + result);
			s.Send(3032, new { buy_result = result, gem_stone = type, cash = a.Cash, gold = a.Gold });
		}

		/// <summary>Gems of an order that buy_init issued and UC's pay server reported paid, once: a CashTables
		/// row, plus its gem event bonus.</summary>
		[Packet(3033)]
		void ChargeGem(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["gem_index"];
			var offer = Row("CashTables", index);
			bool paid;
			if (offer == null || !orders.TryGetValue((string)req["order_id"], out paid) || !paid)
			{
				s.Send(3034, new { buy_result = 1, stone = a.Gold, gem = a.Cash, first_buy = 0 });
				return;
			}
			orders.Remove((string)req["order_id"]);
			a.Cash += Int(offer, "get_cash") + Price(0, index, 0);
			int first = gemBuyers.Add(a.Uid) ? 1 : 0;
			Log("shop: " + a.Uid + " charges gems " + index + " (order " + req["order_id"] + ")");
			s.Send(3034, new { buy_result = 0, stone = a.Gold, gem = a.Cash, first_buy = first });
		}

		/// <summary>Stamina for gems, up to 10: 1 not enough gems, 2 full.</summary>
		[Packet(3037)]
		void ChargeStamina(Session s, JObject req)
		{
			Account a = s.Account;
			int count = (int)req["count"];
			int result = count <= 0 || a.Stamina + count > 10 ? 2 : Pay(a, 0, count * StaminaGemPrice) == 0 ? 0 : 1;
			if (result == 0)
				a.Stamina += count;
			s.Send(3038, new { charge_result = result, stamina = a.Stamina, result_gem = a.Cash });
		}
	}
}
