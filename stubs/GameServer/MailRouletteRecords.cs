// Stand-in for the game's lobby server, the rest of the lobby: mail open, the daily roulette, the battle records, and the notice push to every lobby client.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>A battle of an account's record: the game's RecordInfo (match_type 0 PvP, 1 PvE, 2 a defence
	/// against a PvE raid; match_result 0 lose, 1 win, 2 draw).</summary>
	public class Record
	{
		public int record_index;
		public int match_type;
		public int match_result;
		public string opp_nickname;
		public int result_value;
		/// <summary>The account met (the raider whom a revenge fights), and whether its revenge was fought: the server's own.</summary>
		[JsonIgnore] public Account Opponent;
		[JsonIgnore] public bool Avenged;
	}

	public partial class GameServer
	{
		/// <summary>Mail gift 13: a card pack (item_value is its CardpackTables index).</summary>
		public const int MailCardPack = 13;
		readonly Dictionary<Account, List<Record>> records = new Dictionary<Account, List<Record>>();
		readonly Random random = new Random();

		/// <summary>Adds a battle to the account's record (the newest first; the game shows ten).</summary>
		Record AddRecord(Account a, int matchType, int matchResult, Account opponent, int value)
		{
			List<Record> list = Records(a);
			var record = new Record { record_index = list.Count == 0 ? 1 : list.Max(r => r.record_index) + 1, match_type = matchType, match_result = matchResult,
				opp_nickname = opponent.Nickname, result_value = value, Opponent = opponent };
			list.Insert(0, record);
			return record;
		}

		/// <summary>The account's records: the battles it played, and the raids on its deck.</summary>
		public List<Record> Records(Account a)
		{
			List<Record> list;
			if (!records.TryGetValue(a, out list))
				records[a] = list = new List<Record>();
			return list;
		}

		/// <summary>Pushes a notice (3055) to every client in the lobby: text 0 is "nick got card X".</summary>
		public void Notice(int textIndex, string nick, int cardIndex)
		{
			lock (Gate)
				foreach (Session s in Sessions)
					if (!s.Battle && s.Account != null)
						s.Send(3055, new { text_index = textIndex, nick_name = nick, card_index = cardIndex });
		}

		[Packet(3041)]
		void MailOpen(Session s, JObject req)
		{
			Account a = s.Account;
			int index = (int)req["mail_index"];
			Mail mail = a.Mails.FirstOrDefault(m => m.mail_index == index);
			string nick = (string)req["nick_name"];
			if (mail == null)
			{
				s.Send(3042, new { result = 102, nick_name = "" });
				return;
			}
			if (mail.item_index == 9)
			{
				if (Accounts.Values.Any(o => o != a && o.Nickname == nick))
				{
					s.Send(3042, new { result = 2, nick_name = "" });
					return;
				}
				a.Nickname = nick;
			}
			else if (mail.item_index == MailCardPack)
			{
				var pack = Sheet("CardpackTables").First(r => r["index"] == mail.item_value.ToString());
				int count = int.Parse(pack["dropnumber"]);
				if (a.Cards.Count + count > a.CardPossession)
				{
					s.Send(3042, new { result = 100, nick_name = "" });
					return;
				}
				var cards = Sheet("CardTables").Where(r => r["type"] != "Mana").ToList();
				for (int i = 0; i < count; i++)
					NewCard(a, int.Parse(cards[random.Next(cards.Count)]["id"]));
			}
			else if (mail.item_index == 100)
				a.Gold += mail.item_value;
			else if (mail.item_index == 101)
				a.Cash += mail.item_value;
			else if (mail.item_index == 10 || mail.item_index == 11 || mail.item_index == 12)
				a.Stamina += mail.item_index == 10 ? 10 : mail.item_index == 11 ? 5 : 1;
			else if (mail.item_index == 5)
				a.PlunderItemTime = Math.Max(a.PlunderItemTime, Now()) + 24 * 3600;
			else if (mail.item_index == 6)
				a.ExpItemTime = Math.Max(a.ExpItemTime, Now()) + 24 * 3600;
			a.Mails.Remove(mail);
			Log("lobby: " + a.Uid + " opened mail " + index + " (gift " + mail.item_index + " x" + mail.item_value + ")");
			s.Send(3042, new { result = 0, nick_name = mail.item_index == 9 ? nick : "" });
		}

		/// <summary>The daily roulette: once a day (roulette_count 1), a slot of the Roulette sheet, whose
		/// reward comes as a mail: gold, gems, stamina or a card pack.</summary>
		[Packet(3039)]
		void SpinRoulette(Session s, JObject req)
		{
			Account a = s.Account;
			if (a.RouletteCount != 1)
			{
				s.Send(3040, new { result = 1, res_index = 0 });
				return;
			}
			a.RouletteCount = 0;
			var slots = Sheet("Roulette");
			var slot = slots[random.Next(slots.Count)];
			int value = int.Parse(slot["value"]);
			int item;
			if (slot["icon"] == "icon_gold")
				item = 100;
			else if (slot["icon"] == "icon_gem")
				item = 101;
			else if (slot["icon"] == "icon_stamina")
				item = value >= 10 ? 10 : value >= 5 ? 11 : 12;
			else
				item = MailCardPack;
			SendMail(a, 1, 3, item, value, Now());
			Log("lobby: " + a.Uid + " spun the roulette: slot " + slot["index"]);
			s.Send(3040, new { result = 0, res_index = int.Parse(slot["index"]) });
		}

		[Packet(3043)]
		void BattleRecords(Session s, JObject req)
		{
			List<Record> list = Records(s.Account).Take(10).ToList();
			s.Send(3044, new { count = list.Count, record = list });
		}
	}
}
