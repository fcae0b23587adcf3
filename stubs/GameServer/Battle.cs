// Stand-in for the game's battle server: a room's two sides, the deal and redraw, the phases, draws, mana, HP and shield, the echo of every action, the end and its rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>One player of a room; a PvE opponent has no connections.</summary>
	public class Side
	{
		public Account Account;
		public Session Lobby, Battle;
		public int Uid;
		public List<Card> Heroes;
		public List<Card> Library = new List<Card>(), Hand = new List<Card>();
		public int Hp, Shield, Mana;
		public bool Accepted, DeckOk;
	}

	/// <summary>A battle: its index is the uid of the side that starts (Sides[0]).</summary>
	public class Room
	{
		public int Index, Map, Turn, Phase, Offense;
		public bool Pve, Started, Over;
		/// <summary>The lost defence a PvE room avenges, else null.</summary>
		public Record Revenge;
		public readonly Side[] Sides = new Side[2];
		public readonly HashSet<int> Attackers = new HashSet<int>(), Blocked = new HashSet<int>();
		public readonly HashSet<Session> Passed = new HashSet<Session>();
		public Timer Timer;

		public Side Other(Side s) { return Sides[0] == s ? Sides[1] : Sides[0]; }
		public Side Off { get { return Sides[Offense]; } }
		public Side Def { get { return Sides[1 - Offense]; } }
	}

	public partial class GameServer
	{
		// TURNPHASE (src/CardEnum/Packet_EnumDefine.cs)
		const int TpChange = 1, TpStart = 2, TpDrop = 3, TpDraw = 4, TpRelease = 5, TpAttack = 6, TpDefense = 7, TpFight = 8, TpEnd = 9;
		/// <summary>Wall-clock seconds before the server moves on from a phase no client passes (CHANGE, START, DRAW, END).</summary>
		public double PhaseDelay = 0.5;
		/// <summary>The battle is a draw when this many turns have passed (Registry._TURN_MAXCOUNT).</summary>
		public int TurnLimit = 30;

		Dictionary<string, string> CardRow(int id)
		{
			return Sheet("CardTables").First(r => r["id"] == id.ToString());
		}

		Room BattleRoom(Session s, out Side side)
		{
			side = null;
			foreach (Room r in Rooms.Values)
				foreach (Side sd in r.Sides)
					if (sd.Battle == s)
					{
						side = sd;
						return r;
					}
			return null;
		}

		/// <summary>The side a card belongs to (by unique), else the connection's own side.</summary>
		static Side Owner(Room r, int unique, Side fallback)
		{
			foreach (Side sd in r.Sides)
				if (sd.Heroes.Any(c => c.card_unique == unique) || sd.Account.Decks[sd.Account.UseDeck].Any(c => c.card_unique == unique))
					return sd;
			return fallback;
		}

		static void ToRoom(Room r, int id, object fields)
		{
			foreach (Side sd in r.Sides)
				if (sd.Battle != null)
					sd.Battle.Send(id, fields);
		}

		static void Info(Room r, Side sd)
		{
			ToRoom(r, 4010, new { uid = sd.Uid, hp = sd.Hp, mana = sd.Mana, card_count = sd.Library.Count, shield = sd.Shield });
		}

		List<Card> Deal(Side sd)
		{
			sd.Library.AddRange(sd.Hand);
			sd.Hand.Clear();
			sd.Library = sd.Library.OrderBy(c => random.Next()).ToList();
			sd.Hand.AddRange(sd.Library.Take(5));
			sd.Library.RemoveRange(0, 5);
			return sd.Hand;
		}

		[Packet(4001)]
		void BattleConnect(Session s, JObject req)
		{
			HookClose();
			Room r;
			Account a = AccountByUid((int)req["uid"]);
			if (a == null || !Rooms.TryGetValue((int)req["room"], out r) || r.Sides.All(sd => sd.Account != a))
			{
				s.Send(4002, new { result = 1 });
				return;
			}
			s.Account = a;
			Side side = r.Sides.First(sd => sd.Account == a && sd.Lobby != null);
			side.Battle = s;
			foreach (Side sd in r.Sides)
			{
				if (sd.Library.Count + sd.Hand.Count > 0)
					continue;
				sd.Library.AddRange(sd.Account.Decks[sd.Account.UseDeck].Select(c => new Card { card_id = c.card_id, card_unique = c.card_unique }));
				sd.Library.AddRange(sd.Heroes);
				var hero = Sheet("AvataTables").First(row => row["index"] == sd.Account.Avatar.ToString());
				sd.Hp = int.Parse(hero["hp"]);
				sd.Shield = int.Parse(hero["shield"]);
			}
			s.Send(4002, new { result = 0 });
		}

		[Packet(4003)]
		void BattleLoad(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			Deal(side);
			if (r.Pve)
				Deal(r.Sides[1]);
			s.Send(4004, new { result = 0, hand_card = side.Hand });
		}

		[Packet(4030)]
		void Redraw(Session s, JObject req)
		{
			Side side;
			BattleRoom(s, out side);
			s.Send(4031, new { hand_card = Deal(side) });
		}

		[Packet(4007)]
		void DeckOk(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			side.DeckOk = true;
			if (r.Pve)
				r.Sides[1].DeckOk = true;
			if (!r.Sides.All(sd => sd.DeckOk) || r.Phase != 0)
				return;
			Side host = r.Sides[0], guest = r.Sides[1];
			ToRoom(r, 4008, new {
				uid = host.Uid, hand_card = new { card_data = host.Hand }, library_count = host.Library.Count,
				guest_uid = guest.Uid, guest_hand_card = new { card_data = guest.Hand }, guest_library_count = guest.Library.Count,
			});
			// (no longer 0: a second deck ok is not answered) the clients deal both hands half a second after this
			r.Phase = TpChange;
			Later(r, TpStart, 1.5);
		}

		void Later(Room r, int phase, double seconds)
		{
			int from = r.Phase;
			if (r.Timer != null)
				r.Timer.Dispose();
			r.Timer = new Timer(_ =>
			{
				lock (Gate)
					try
					{
						if (!r.Over && r.Phase == from)
							Enter(r, phase);
					}
					catch (Exception e)
					{
						Log("game server stand-in: " + e);
					}
			}, null, (int)(seconds * 1000), Timeout.Infinite);
		}

		void Enter(Room r, int phase)
		{
			r.Phase = phase;
			r.Passed.Clear();
			if (phase == TpChange)
			{
				r.Turn++;
				if (r.Turn >= TurnLimit)
				{
					Finish(r, -1);
					return;
				}
				r.Offense = 1 - r.Offense;
			}
			ToRoom(r, 4012, new { uid = r.Off.Uid, turn = phase });
			switch (phase)
			{
			case TpStart:
				r.Attackers.Clear();
				r.Blocked.Clear();
				r.Off.Mana = 1 + Math.Min(8, (r.Turn + 1) / 2);
				Info(r, r.Off);
				Info(r, r.Def);
				Later(r, TpDrop, PhaseDelay);
				break;
			case TpDraw:
				if (r.Off.Library.Count == 0)
				{
					Finish(r, r.Def.Uid);
					return;
				}
				Card card = r.Off.Library[0];
				r.Off.Library.RemoveAt(0);
				r.Off.Hand.Add(card);
				ToRoom(r, 4014, new { uid = r.Off.Uid, card_index = card.card_id, card_unique = card.card_unique });
				Info(r, r.Off);
				Later(r, TpRelease, PhaseDelay);
				break;
			case TpFight:
				// the attackers no card blocks hit the defender's hero: the shield first
				foreach (int unique in r.Attackers.Where(u => !r.Blocked.Contains(u)))
				{
					int attack = int.Parse(CardRow(CardId(r.Off, unique))["att"]);
					int through = Math.Max(0, attack - r.Def.Shield);
					r.Def.Shield = Math.Max(0, r.Def.Shield - attack);
					r.Def.Hp = Math.Max(0, r.Def.Hp - through);
				}
				Info(r, r.Def);
				break;
			case TpEnd:
			case TpChange:
				Later(r, phase == TpEnd ? TpChange : TpStart, PhaseDelay);
				break;
			}
		}

		static int CardId(Side sd, int unique)
		{
			Card c = sd.Heroes.Concat(sd.Account.Decks[sd.Account.UseDeck]).FirstOrDefault(x => x.card_unique == unique);
			return c == null ? 0 : c.card_id;
		}

		[Packet(4011)]
		void TurnPass(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			if (r == null || r.Over)
				return;
			if (r.Phase == TpFight)
			{
				// every player's client plays the fight out, then passes
				r.Passed.Add(s);
				if (r.Sides.Any(sd => sd.Battle != null && !r.Passed.Contains(sd.Battle)))
					return;
				if (r.Def.Hp <= 0)
					Finish(r, r.Off.Uid);
				else
					Enter(r, TpEnd);
				return;
			}
			// the side that acts in the phase passes it (a PvE client also passes for its NetAI)
			Side acting = r.Phase == TpDefense ? r.Def : r.Off;
			if (acting.Battle != null && acting.Battle != s)
				return;
			switch (r.Phase)
			{
			case TpDrop:
				Enter(r, TpDraw);
				break;
			case TpRelease:
				Enter(r, r.Turn < 2 ? TpChange : TpAttack);
				break;
			case TpAttack:
				Enter(r, TpDefense);
				break;
			case TpDefense:
				Enter(r, TpFight);
				break;
			}
		}

		[Packet(4015)]
		void DropCard(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			int unique = (int)req["card_unique"];
			side = Owner(r, unique, side);
			side.Hand.RemoveAll(c => c.card_unique == unique);
			side.Mana++;
			ToRoom(r, 4016, new { uid = side.Uid, card_index = (int)req["card_index"], card_unique = unique });
			Info(r, side);
		}

		[Packet(4017)]
		void ReleaseCard(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			int unique = (int)req["card_unique"], id = (int)req["card_index"];
			side = Owner(r, unique, side);
			side.Hand.RemoveAll(c => c.card_unique == unique);
			var row = CardRow(id);
			side.Mana = Math.Max(0, side.Mana - int.Parse(row["cost"])) + (row["type"] == "Mana" ? 1 : 0);
			ToRoom(r, 4018, new { uid = side.Uid, card_index = id, card_unique = unique });
			Info(r, side);
		}

		[Packet(4019)]
		void AbilityTarget(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			side = Owner(r, (int)req["release_card_uniq"], side);
			req["uid"] = side.Uid;
			req.Remove("packet_id");
			ToRoom(r, 4020, req);
			// the abilities that hit a hero (choice 4): libType 0 the user's own, 1 the other
			var ability = Sheet("Ability").FirstOrDefault(a => a["index"] == ((int)req["ability_index"]).ToString());
			if (ability == null || ability["choice"] != "4")
				return;
			Side target = (int)req["libType"] == 0 ? side : r.Other(side);
			int v1 = int.Parse(ability["value1"]), v2 = int.Parse(ability["value2"]);
			switch (ability["en_name"])
			{
			case "ManaPlus": target.Mana += v1; break;
			case "ManaMinus": target.Mana = Math.Max(0, target.Mana - v1); break;
			case "HPPlus": target.Hp += v1; break;
			case "HPMinus": target.Hp = Math.Max(0, target.Hp - v1); break;
			case "ShieldPlus": target.Shield += v1; break;
			case "ShieldMinus": target.Shield = Math.Max(0, target.Shield - v1); break;
			case "HPPlus_ShieldPlus": target.Hp += v1; target.Shield += v2; break;
			case "HPMinus_ShieldMinus": target.Hp = Math.Max(0, target.Hp - v1); target.Shield = Math.Max(0, target.Shield - v2); break;
			}
			Info(r, target);
			if (target.Hp <= 0)
				Finish(r, r.Other(target).Uid);
		}

		[Packet(4021)]
		void SetAttack(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			int unique = (int)req["attack_card_unique"], cancel = (int)req["is_attack"];
			side = Owner(r, unique, side);
			if (cancel == 0)
				r.Attackers.Add(unique);
			else
				r.Attackers.Remove(unique);
			ToRoom(r, 4022, new { uid = side.Uid, attack_card_index = (int)req["attack_card_index"], attack_card_unique = unique,
				target_card_index = cancel, target_card_unique = cancel });
		}

		[Packet(4028)]
		void AllAttack(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			int[] uniques = req["attackuniq"].ToObject<int[]>();
			side = Owner(r, uniques.FirstOrDefault(u => u != 0), side);
			r.Attackers.Clear();
			foreach (int u in uniques.Where(u => u != 0))
				r.Attackers.Add(u);
			ToRoom(r, 4029, new { uid = side.Uid, attackuniq = uniques });
		}

		[Packet(4023)]
		void SetDefense(Session s, JObject req)
		{
			Side side;
			Room r = BattleRoom(s, out side);
			side = Owner(r, (int)req["defense_card_unique"], side);
			r.Blocked.Add((int)req["target_card_unique"]);
			req["uid"] = side.Uid;
			req.Remove("packet_id");
			ToRoom(r, 4024, req);
		}

		[Packet(4005)]
		void BattleOver(Session s, JObject req)
		{
			s.Send(4006, new { over_result = 0 });
		}

		/// <summary>The end: winner a uid, 0 or -1 (the turn limit) a draw, -2 the other player left. Each player's
		/// reward (ResultValue) and record are kept on the account and sent with the winner; the stored account
		/// a PvE room fought keeps the defence in its record.</summary>
		void Finish(Room r, int winner, Side leaver = null)
		{
			r.Over = true;
			if (r.Timer != null)
				r.Timer.Dispose();
			Rooms.Remove(r.Index);
			var values = Sheet("ResultValue").First(v => v["battle"] == (r.Pve ? "PvE" : "PvP"));
			if (r.Revenge != null)
				r.Revenge.Avenged = true;
			foreach (Side sd in r.Sides)
			{
				Account a = sd.Account;
				int result = sd == leaver ? 0 : winner == sd.Uid ? 1 : winner <= 0 ? 2 : 0;
				if (sd.Lobby == null)
				{
					AddRecord(a, 2, result, r.Other(sd).Account, 0);
					continue;
				}
				string kind = result == 1 ? "win" : result == 2 ? "draw" : "lose";
				int gold = int.Parse(values["gm_" + kind]), exp = int.Parse(values["exp_" + kind]), point = result == 1 && !r.Pve ? 10 : 0;
				if (result == 2)
					a.PvpDraw++;
				else if (r.Pve)
				{
					if (result == 1) a.PveWin++; else a.PveLose++;
				}
				else if (result == 1)
				{
					a.PvpWin++;
					a.PvpWinStreak++;
				}
				else
				{
					a.PvpLose++;
					a.PvpWinStreak = 0;
				}
				a.Gold += gold;
				a.BattleScore += point;
				// a hero at the top level (9) takes no more experience, as the client counts it; the level its
				// experience reaches (HeroExp's exp2, AvatarTable.CompairExpHero's rule) is kept and its gems mailed
				Hero hero = a.Heroes[a.Avatar];
				if (hero.hero_level != 9)
				{
					hero.hero_exp += exp;
					int level = Sheet("HeroExp").Where(h => hero.hero_exp >= Int(h, "exp2")).Max(h => Int(h, "level"));
					if (level > hero.hero_level)
					{
						hero.hero_level = level;
						SendMail(a, 1, 4, 101, Int(Row("AvataTables", a.Avatar), "result_lv" + level), Now());
					}
				}
				AddRecord(a, r.Pve ? 1 : 0, result, r.Other(sd).Account, gold);
				Log("battle: room " + r.Index + ", " + a.Uid + " " + kind + "s: gold +" + gold + ", exp +" + exp + ", point +" + point);
				if (sd.Battle != null)
					sd.Battle.Send(4027, new { winner_uid = winner, reward_point = point, reward_gold = gold, reward_exp = exp, is_one_day_event = 0 });
			}
		}

		/// <summary>A connection closed: a player who leaves a battle loses it, the other is told (4025, then the end).</summary>
		void Left(Session s)
		{
			PvpWaiting.Remove(s);
			foreach (Room r in Rooms.Values.ToList())
			{
				Side side = r.Sides.FirstOrDefault(sd => sd.Battle == s || (sd.Lobby == s && !r.Started));
				if (side == null)
					continue;
				if (!r.Started)
				{
					Rooms.Remove(r.Index);
					Side other = r.Other(side);
					if (other.Lobby != null)
						other.Lobby.Send(3050, new { room = -1, map = 0 });
					continue;
				}
				side.Battle = null;
				Side stays = r.Other(side);
				if (stays.Battle != null)
					stays.Battle.Send(4025, new { });
				Finish(r, r.Pve ? stays.Uid : -2, side);
			}
		}
	}
}
