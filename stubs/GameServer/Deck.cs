// Stand-in for the game's lobby server side of the cards: a deck saved, a card sold, three cards merged into one of the next grade (3025, 3027, 3029).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		static readonly string[] Grades = { "Normal", "Rare", "Unique", "Legend" };

		/// <summary>The account's card of that unique number, or null.</summary>
		static Card Owned(Account a, JToken card)
		{
			int unique = (int?)card["card_unique"] ?? 0;
			return a.Cards.FirstOrDefault(c => c.card_unique == unique && unique != 0);
		}

		[Packet(3025)]
		void DeckModify(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["deck_index"];
			// the deck keeps the sent cards that the account owns (the game pads the list with empty ones)
			List<Card> deck = req["deck"].Select(c => Owned(a, c)).Where(c => c != null).ToList();
			a.Decks[index] = deck;
			Log("deck: " + a.Uid + " deck " + index + " saved with " + deck.Count + " cards");
			s.Send(3026, new { result = 0 });
		}

		[Packet(3027)]
		void SellCard(Session s, JObject req)
		{
			Account a = s.Account;
			Card card = Owned(a, req);
			if (card == null)
			{
				s.Send(3028, new { result = 1, gold = a.Gold });
				return;
			}
			var row = Sheet("CardTables").First(r => r["id"] == card.card_id.ToString());
			a.Cards.Remove(card);
			foreach (List<Card> deck in a.Decks)
				deck.Remove(card);
			a.Gold += int.Parse(row["sellprice"]);
			Log("deck: " + a.Uid + " sold card " + card.card_id + ", gold " + a.Gold);
			s.Send(3028, new { result = 0, gold = a.Gold });
		}

		/// <summary>Three owned cards of one grade and special, for the Enchant sheet's cost (result 1: stones
		/// short, 3: a card not owned, 4: not one grade), become the first card of the next grade and the same
		/// type in CardTables.</summary>
		[Packet(3029)]
		void MergeCard(Session s, JObject req)
		{
			Account a = s.Account;
			List<Card> cards = req["cards"].Select(c => Owned(a, c)).ToList();
			var sheet = Sheet("CardTables");
			if (cards.Count != 3 || cards.Any(c => c == null) || cards.Distinct().Count() != 3)
			{
				s.Send(3030, new { result = 3, gold = a.Gold });
				return;
			}
			var rows = cards.Select(c => sheet.First(r => r["id"] == c.card_id.ToString())).ToList();
			int grade = System.Array.IndexOf(Grades, rows[0]["grade"]);
			string special = rows[0]["specialcard"];
			var next = grade + 1 < Grades.Length ? sheet.FirstOrDefault(r => r["grade"] == Grades[grade + 1] && r["type"] == rows[0]["type"]) : null;
			if (rows.Any(r => r["grade"] != rows[0]["grade"] || r["specialcard"] != special) || next == null)
			{
				s.Send(3030, new { result = 4, gold = a.Gold });
				return;
			}
			string specialIndex = special == "None" ? "0" : "1";
			int cost = int.Parse(Sheet("Enchant").First(r => r["special"] == specialIndex && r["grade"] == grade.ToString())["cost"]);
			if (a.Gold < cost)
			{
				s.Send(3030, new { result = 1, gold = a.Gold });
				return;
			}
			a.Gold -= cost;
			foreach (Card c in cards)
			{
				a.Cards.Remove(c);
				foreach (List<Card> deck in a.Decks)
					deck.Remove(c);
			}
			Card made = NewCard(a, int.Parse(next["id"]));
			Log("deck: " + a.Uid + " merged three " + rows[0]["grade"] + " cards into " + made.card_id + ", gold " + a.Gold);
			s.Send(3030, new { result = 0, card = made, gold = a.Gold });
		}
	}
}
