// Stand-in for the game's lobby server, the matching: a PvP pair of waiting players or a PvE opponent (another stored account's deck, or the raider a revenge fights), the ready screen's deck change, accept and cancel.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Stamina a match takes (the client takes the same 2 off at the accept).</summary>
		public const int MatchStamina = 2;
		/// <summary>The battle map of every room (0..5, the BattleField maps), or -1 for a random one.</summary>
		public int BattleMap = -1;
		/// <summary>The rooms by index (the uid of the side that starts), from the match to the battle's end.</summary>
		public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
		/// <summary>The lobby connections waiting for a PvP opponent.</summary>
		public readonly List<Session> PvpWaiting = new List<Session>();
		bool closeHooked;

		/// <summary>The hero cards an account brings to a battle (AvataTables' cards for its hero's level), numbered
		/// from its uid so that they meet no card of its own or of another account.</summary>
		public List<Card> HeroCards(Account a, int firstUnique, int step)
		{
			int level = a.Heroes[a.Avatar].hero_level;
			var row = Sheet("AvataTables").First(r => r["index"] == a.Avatar.ToString());
			var ids = level >= 9 ? new[] { row["use_lv9_1"], row["use_lv9_2"] }
				: new[] { row[level < 3 ? "use_lv1" : level < 5 ? "use_lv3" : level < 7 ? "use_lv5" : "use_lv7"] };
			return ids.Select((id, i) => new Card { card_id = int.Parse(id), card_unique = firstUnique + i * step }).ToList();
		}

		/// <summary>The match reply's BattleReadyUserInfo of an account (uid as given: in PvE the asker's own).</summary>
		object ReadyInfo(Account a, int uid, List<Card> heroes)
		{
			return new {
				uid, nick_name = a.Nickname, battle_score = a.BattleScore, avatar = a.Avatar,
				pvp_win = a.PvpWin, pvp_lose = a.PvpLose, pvp_draw = a.PvpDraw, pvp_win_streak = a.PvpWinStreak,
				pve_win = a.PveWin, pve_lose = a.PveLose, deck = a.Decks[a.UseDeck], hero = heroes,
			};
		}

		/// <summary>The stored account a PvE match fights: another account with a full deck in use, else a new one.</summary>
		Account PveOpponent(Account a)
		{
			Account other = Accounts.Values.FirstOrDefault(o => o != a && o.Decks[o.UseDeck].Count >= 30 && o.Login.StartsWith("npc:"))
				?? Accounts.Values.FirstOrDefault(o => o != a && o.Decks[o.UseDeck].Count >= 30);
			if (other == null)
			{
				// a player of the rank list, with its score: it stands on the board as this account
				var ranker = Rankers[random.Next(Rankers.Count)];
				other = NewAccount("npc:" + ranker.Key);
				other.Nickname = ranker.Key;
				other.BattleScore = ranker.Value;
			}
			return other;
		}

		void HookClose()
		{
			if (!closeHooked)
			{
				SessionClosed += Left;
				closeHooked = true;
			}
		}

		[Packet(3045)]
		void Match(Session s, JObject req)
		{
			HookClose();
			Account a = s.Account;
			if (a.Stamina < MatchStamina)
			{
				s.Send(3046, new { result = 6, hero = new Card[0] });
				return;
			}
			// the ready screen starts on the first deck
			a.UseDeck = 0;
			if ((int)req["match_type"] == 0)
			{
				// a revenge (record 1 and up) fights the raider of a lost defence, once
				int recordIndex = (int)req["record_index"];
				Record revenge = Records(a).FirstOrDefault(r => r.record_index == recordIndex);
				if (recordIndex > 0 && (revenge == null || revenge.match_type != 2 || revenge.match_result != 0 || revenge.Avenged))
				{
					s.Send(3046, new { result = 4, hero = new Card[0] });
					return;
				}
				Account other = revenge != null ? revenge.Opponent : PveOpponent(a);
				var room = new Room { Index = a.Uid, Pve = true, Map = Map(), Revenge = revenge };
				room.Sides[0] = new Side { Account = a, Lobby = s, Uid = a.Uid, Heroes = HeroCards(a, a.Uid * 1000, -1) };
				// the client numbers a PvE opponent's heroes 1 and 2 (Enemy.SetEnemyInfo)
				room.Sides[1] = new Side { Account = other, Uid = other.Uid, Heroes = HeroCards(other, 1, 1), Accepted = true };
				Rooms[room.Index] = room;
				Log("match: PvE " + a.Uid + " against " + other.Uid + " (" + other.Nickname + ")");
				s.Send(3046, new { result = 0, hero = room.Sides[0].Heroes, enemy = ReadyInfo(other, a.Uid, new List<Card>()),
					rank = Rank(other), level = other.Heroes[other.Avatar].hero_level, money = other.Gold });
				return;
			}
			Session waiting = PvpWaiting.FirstOrDefault(w => w != s && w.Account != a);
			if (waiting == null)
			{
				if (!PvpWaiting.Contains(s))
					PvpWaiting.Add(s);
				Log("match: " + a.Uid + " waits for a PvP opponent");
				return;
			}
			PvpWaiting.Remove(waiting);
			Account first = waiting.Account;
			first.UseDeck = 0;
			var pvp = new Room { Index = first.Uid, Map = Map() };
			pvp.Sides[0] = new Side { Account = first, Lobby = waiting, Uid = first.Uid, Heroes = HeroCards(first, first.Uid * 1000, -1) };
			pvp.Sides[1] = new Side { Account = a, Lobby = s, Uid = a.Uid, Heroes = HeroCards(a, a.Uid * 1000, -1) };
			Rooms[pvp.Index] = pvp;
			Log("match: PvP " + first.Uid + " against " + a.Uid);
			for (int i = 0; i < 2; i++)
			{
				Side me = pvp.Sides[i], other = pvp.Sides[1 - i];
				me.Lobby.Send(3046, new { result = 0, hero = me.Heroes, enemy = ReadyInfo(other.Account, other.Uid, other.Heroes),
					rank = Rank(other.Account), level = other.Account.Heroes[other.Account.Avatar].hero_level, money = other.Account.Gold });
			}
		}

		int Map()
		{
			return BattleMap >= 0 ? BattleMap : random.Next(6);
		}

		/// <summary>The stamina the client asks for again after a match refused for the lack of it.</summary>
		[Packet(3035)]
		void Stamina(Session s, JObject req)
		{
			s.Send(3036, new { stamina = s.Account.Stamina, stamina_time = s.Account.StaminaUseTime });
		}

		[Packet(3047)]
		void MatchCancel(Session s, JObject req)
		{
			PvpWaiting.Remove(s);
			Log("match: " + s.Account.Uid + " stops its search");
			s.Send(3048, new { result = 0 });
		}

		/// <summary>The room and side of a lobby connection on the ready screen.</summary>
		Room ReadyRoom(Session s, out Side side)
		{
			side = null;
			foreach (Room r in Rooms.Values)
				foreach (Side sd in r.Sides)
					if (sd.Lobby == s && !r.Started)
					{
						side = sd;
						return r;
					}
			return null;
		}

		[Packet(3051)]
		void DeckUse(Session s, JObject req)
		{
			int deck = (int)req["deck_index"];
			Side side;
			Room r = ReadyRoom(s, out side);
			s.Account.UseDeck = deck;
			s.Send(3052, new { result = 0 });
			if (r != null)
			{
				Side other = r.Other(side);
				if (other.Lobby != null)
					other.Lobby.Send(3053, new { deck = s.Account.Decks[deck] });
			}
		}

		[Packet(3049)]
		void MatchAccept(Session s, JObject req)
		{
			Side side;
			Room r = ReadyRoom(s, out side);
			if (r == null || (int)req["accept"] != 0)
			{
				if (r != null)
				{
					Rooms.Remove(r.Index);
					foreach (Side sd in r.Sides)
						if (sd.Lobby != null)
							sd.Lobby.Send(3050, new { room = -1, map = 0 });
				}
				else
					s.Send(3050, new { room = -1, map = 0 });
				return;
			}
			side.Accepted = true;
			if (r.Sides.All(sd => sd.Accepted))
			{
				r.Started = true;
				foreach (Side sd in r.Sides)
				{
					if (sd.Lobby == null)
						continue;
					if (sd.Account.Stamina >= 10)
						sd.Account.StaminaUseTime = Now();
					sd.Account.Stamina -= MatchStamina;
					sd.Lobby.Send(3050, new { room = r.Index, map = r.Map });
				}
			}
		}
	}
}
