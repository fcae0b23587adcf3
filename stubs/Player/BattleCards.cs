// Stand-in for what a person sees of the battle board: the SmallCard clones named by their place (hand1..6, field1..7, enemy1..7, from the left as the library orders them).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerHost
{
	public static class BattleCards
	{
		// The current battle's player and opponent libraries: hand ids, field ids, card object by id.
		sealed class Side
		{
			public Func<int[]> hand;
			public Func<int> handCount;
			public Func<int[]> field;
			public Func<int> fieldCount;
			public Func<int, GameObject> card;
		}

		static bool Sides(out Side player, out Side opp)
		{
			player = opp = null;
			if (Registry._scene == GameScene._Scene_InGame && InGame._gm != null && InGame._gm._dm != null
				&& InGame._gm._dm._lib_Player != null && InGame._gm._dm._lib_Opp != null)
			{
				CardLibrary p = InGame._gm._dm._lib_Player, o = InGame._gm._dm._lib_Opp;
				player = new Side { hand = p.GetHandCard, handCount = p.GetHandCount, field = p.GetFieldCard, fieldCount = p.GetFieldCount, card = p.GetCardObject };
				opp = new Side { hand = o.GetHandCard, handCount = o.GetHandCount, field = o.GetFieldCard, fieldCount = o.GetFieldCount, card = o.GetCardObject };
				return true;
			}
			if (Registry._scene == GameScene._Scene_NetGame && NetGame._gm != null && NetGame._gm._net_dm != null
				&& NetGame._gm._net_dm._lib_Player != null && NetGame._gm._net_dm._lib_Opp != null)
			{
				NetCardLibrary p = NetGame._gm._net_dm._lib_Player, o = NetGame._gm._net_dm._lib_Opp;
				player = new Side { hand = p.GetHandCard, handCount = p.GetHandCount, field = p.GetFieldCard, fieldCount = p.GetFieldCount, card = p.GetCardObject };
				opp = new Side { hand = o.GetHandCard, handCount = o.GetHandCount, field = o.GetFieldCard, fieldCount = o.GetFieldCount, card = o.GetCardObject };
				return true;
			}
			if (Registry._scene == GameScene._Scene_Tutorial && TutorialScene._t_manager != null && TutorialScene._t_manager._t_dm != null
				&& TutorialScene._t_manager._t_dm._lib_Player != null && TutorialScene._t_manager._t_dm._lib_Opp != null)
			{
				TutorialLib p = TutorialScene._t_manager._t_dm._lib_Player, o = TutorialScene._t_manager._t_dm._lib_Opp;
				player = new Side { hand = p.GetHandCard, handCount = p.GetHandCount, field = p.GetFieldCard, fieldCount = p.GetFieldCount, card = p.GetCardObject };
				opp = new Side { hand = o.GetHandCard, handCount = o.GetHandCount, field = o.GetFieldCard, fieldCount = o.GetFieldCount, card = o.GetCardObject };
				return true;
			}
			return false;
		}

		/// <summary>Every named card now on the board, in screen order.</summary>
		public static List<KeyValuePair<string, GameObject>> All()
		{
			var list = new List<KeyValuePair<string, GameObject>>();
			Side player, opp;
			if (!Sides(out player, out opp))
				return list;
			Add(list, "hand", player.hand(), player.handCount(), player.card);
			Add(list, "field", player.field(), player.fieldCount(), player.card);
			Add(list, "enemy", opp.field(), opp.fieldCount(), opp.card);
			return list;
		}

		static void Add(List<KeyValuePair<string, GameObject>> list, string place, int[] ids, int count, Func<int, GameObject> card)
		{
			for (int i = 0; i < count && i < ids.Length; i++)
			{
				GameObject go = ids[i] != 0 ? card(ids[i]) : null;
				if (go != null)
					list.Add(new KeyValuePair<string, GameObject>(place + (i + 1), go));
			}
		}

		public static GameObject Find(string name)
		{
			foreach (KeyValuePair<string, GameObject> pair in All())
				if (pair.Key == name)
					return pair.Value;
			return null;
		}

		/// <summary>One line a card: its place, name, cost, attack/defence and state.</summary>
		public static List<string> Lines()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, GameObject> pair in All())
			{
				Card card = pair.Value.GetComponent<Card>();
				if (card == null)
					continue;
				string text = pair.Key + " " + Registry._cardinfo.GetName(card.Index) + " cost " + Registry._cardinfo.GetCost(card.Index)
					+ " " + card.GetAttack() + "/" + card.GetDefense();
				if (card.IsGlow) text += " glow";
				if (card.IsSleep) text += " sleep";
				if (card.IsAttack) text += " attack";
				if (card.IsBlock) text += " block";
				lines.Add(text);
			}
			return lines;
		}
	}
}
