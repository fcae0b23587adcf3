// Stand-in for the game's login and lobby servers: the version check and the login chain (login, lobby login, cards, decks, heroes, mail, rank), answered from the account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>A shop price event sent with the lobby login: the game's PriceEventInfo.</summary>
	public class PriceEvent
	{
		public int type;
		public int index;
		public int apply_value;
	}

	public partial class GameServer
	{
		/// <summary>The client version the server takes ("M.N.L"); another gets the update URL.</summary>
		public string ClientVersion = "1.0.0";
		/// <summary>New accounts start past the tutorial (tutorial_stage 2) instead of before it.</summary>
		public bool NewAccountsPastTutorial;
		/// <summary>The shop's price events, sent to every account at the lobby login.</summary>
		public readonly List<PriceEvent> PriceEvents = new List<PriceEvent>();
		/// <summary>The other players of the rank list: nickname and battle score.</summary>
		public readonly List<KeyValuePair<string, int>> Rankers = new List<KeyValuePair<string, int>> {
			new KeyValuePair<string, int>("龙之心", 2400), new KeyValuePair<string, int>("夜行者", 2100),
			new KeyValuePair<string, int>("铁壁", 1800), new KeyValuePair<string, int>("风语者", 1500),
			new KeyValuePair<string, int>("小刀", 1200), new KeyValuePair<string, int>("白狐", 900),
			new KeyValuePair<string, int>("石头", 600), new KeyValuePair<string, int>("新手村长", 300),
			new KeyValuePair<string, int>("路人甲", 100),
		};

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>A data sheet (tab-separated, a header line of column names): one row a line, by column name.</summary>
		public List<Dictionary<string, string>> Sheet(string name)
		{
			string[] lines = File.ReadAllLines(Path.Combine(DataSheetPath, name + ".txt"));
			string[] columns = lines[0].TrimEnd('\r').Split('\t');
			var rows = new List<Dictionary<string, string>>();
			foreach (string line in lines.Skip(1))
			{
				if (line.Trim().Length == 0)
					continue;
				string[] cells = line.TrimEnd('\r').Split('\t');
				var row = new Dictionary<string, string>();
				for (int i = 0; i < columns.Length && i < cells.Length; i++)
					row[columns[i]] = cells[i];
				rows.Add(row);
			}
			return rows;
		}

		public Account AccountByUid(int uid)
		{
			return Accounts.Values.FirstOrDefault(a => a.Uid == uid);
		}

		public Card NewCard(Account a, int cardId)
		{
			var card = new Card { card_id = cardId, card_unique = a.NextUnique++ };
			a.Cards.Add(card);
			return card;
		}

		/// <summary>A new player: the start values, the Normal cards of CardTables (as many copies as a
		/// deck takes, 40 cards), the first 30 of them as the first deck, the first hero, three mails.</summary>
		Account NewAccount(string login)
		{
			int uid = 1001 + Accounts.Count;
			var a = new Account {
				Login = login, Uid = uid, Nickname = "玩家" + uid, Gold = 1000, Cash = 50, Stamina = 10,
				CardPossession = 100, LoginCombo = 1, RouletteCount = 1, TutorialStage = NewAccountsPastTutorial ? 2 : 0,
				DeckCount = 1, NextUnique = uid * 1000 + 1, NextMail = 1,
			};
			a.Avatars[0] = 1;
			for (int i = 0; i < a.Heroes.Length; i++)
				a.Heroes[i] = new Hero { hero_level = 1 };
			foreach (var row in Sheet("CardTables"))
			{
				if (row["grade"] != "Normal" || row["type"] == "Mana")
					continue;
				for (int n = int.Parse(row["decklimit"]); n > 0 && a.Cards.Count < 40; n--)
					NewCard(a, int.Parse(row["id"]));
			}
			a.Decks[0].AddRange(a.Cards.Take(30));
			long now = Now();
			SendMail(a, 1, 1, 100, 500, now);
			SendMail(a, 2, 3, 101, 10, now);
			SendMail(a, 1, 2, 11, 5, now);
			Accounts[login] = a;
			Log("lobby: new account " + uid + " for " + login);
			return a;
		}

		public Mail SendMail(Account a, int sender, int text, int item, int value, long time)
		{
			var mail = new Mail { mail_index = a.NextMail++, sender_id = sender, text_id = text, item_index = item, item_value = value, send_time = time };
			a.Mails.Add(mail);
			return mail;
		}

		[Packet(1001)]
		void VersionCheck(Session s, JObject req)
		{
			string version = req["ver_m"] + "." + req["ver_n"] + "." + req["ver_l"];
			bool ok = version == ClientVersion;
			s.Send(1002, new { result = ok ? 0 : 1, url = ok ? "" : "http://" + Host + ":" + WebPort + "/download" });
		}

		[Packet(1003)]
		void Login(Session s, JObject req)
		{
			string login = (string)req["token"];
			Account a;
			if (!Accounts.TryGetValue(login, out a))
				a = NewAccount(login);
			s.Account = a;
			s.Send(1004, new { result = 0, uid = a.Uid });
		}

		[Packet(3001)]
		void LobbyLogin(Session s, JObject req)
		{
			Account a = AccountByUid((int)req["uid"]);
			if (a == null)
			{
				s.Send(3002, new { result = 1, avatar = 0, nick_name = "" });
				return;
			}
			s.Account = a;
			s.Send(3002, new {
				result = 0, avatar = a.Avatar, nick_name = a.Nickname, gold = a.Gold, cash = a.Cash,
				battle_score = a.BattleScore, pvp_win = a.PvpWin, pvp_lose = a.PvpLose, pvp_draw = a.PvpDraw,
				pvp_win_streak = a.PvpWinStreak, pve_win = a.PveWin, pve_lose = a.PveLose, single_stage = a.SingleStage,
				card_possession = a.CardPossession, plunder_item_time = a.PlunderItemTime, exp_item_time = a.ExpItemTime,
				stamina = a.Stamina, stamina_use_time = a.StaminaUseTime, login_combo = a.LoginCombo,
				roulette_count = a.RouletteCount, tutorial_stage = a.TutorialStage, event_info = PriceEvents,
			});
		}

		[Packet(3003)]
		void UserCards(Session s, JObject req)
		{
			s.Send(3004, new { card_data = s.Account.Cards });
		}

		[Packet(3005)]
		void UserDecks(Session s, JObject req)
		{
			s.Send(3006, new { use_deck = s.Account.UseDeck, deck_count = s.Account.DeckCount, decks = s.Account.Decks });
		}

		[Packet(3007)]
		void Avatars(Session s, JObject req)
		{
			s.Send(3008, new { avatar_data = s.Account.Avatars.Select(b => (int)b), herodata = s.Account.Heroes });
		}

		[Packet(3009)]
		void MailBox(Session s, JObject req)
		{
			s.Send(3010, new { count = s.Account.Mails.Count, mail = s.Account.Mails });
		}

		/// <summary>The rank board: the players of the rank list (but those a PvE account stands for) and the accounts, the highest battle score first.</summary>
		List<(string nick_name, int battle_score, int uid)> RankBoard()
		{
			return Rankers.Where(r => !Accounts.ContainsKey("npc:" + r.Key)).Select(r => (nick_name: r.Key, battle_score: r.Value, uid: 0))
				.Concat(Accounts.Values.Select(a => (nick_name: a.Nickname, battle_score: a.BattleScore, uid: a.Uid)))
				.OrderByDescending(r => r.battle_score).ToList();
		}

		/// <summary>An account's place on the rank board, zero-based: the game shows it + 1.</summary>
		int Rank(Account a)
		{
			return RankBoard().FindIndex(r => r.uid == a.Uid);
		}

		[Packet(3011)]
		void TopRank(Session s, JObject req)
		{
			var all = RankBoard();
			int myrank = Rank(s.Account);
			s.Send(3012, new {
				rank_data = all.Take(10).Select(r => new { r.nick_name, r.battle_score }),
				myrank, resettimer = Now() + 7 * 24 * 3600,
			});
		}

		[Packet(3013)]
		void CampaignStart(Session s, JObject req)
		{
			CampaignStarted(s, (int)req["stage"]);
			s.Send(3014, new { stage = (int)req["stage"], result = (int)req["is_tutorial"] == 1 || (int)req["stage"] <= s.Account.SingleStage ? 0 : 1, is_tutorial = (int)req["is_tutorial"] });
		}
	}
}
