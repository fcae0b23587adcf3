using System.Collections.Generic;
using System.Linq;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>
/// A campaign stage from the lobby to the result and back, then the battle rules it rests on.
/// Cards are named as the Player names them: hand1.., field1.., enemy1.. (BattleCards).
/// </summary>
public class CampaignTests
{
	static DualManager Dm { get { return InGame._gm._dm; } }

	/// <summary>The game started and logged in to the lobby (an account past the tutorial).</summary>
	static GamePlayer Lobby()
	{
		LobbyTests.Lobby(out GamePlayer player, a => UnityEngine.Random.seed = 6);
		return player;
	}

	/// <summary>The first card line (BattleCards) at a place whose card has the given name, or null.</summary>
	static string Card(string place, string cardName, string state = "")
	{
		string line = BattleCards.Lines().FirstOrDefault(l => l.StartsWith(place) && l.Split(' ')[1] == cardName && l.Contains(state));
		return line == null ? null : line.Split(' ')[0];
	}

	static void UntilPlayer(TURNPHASE phase, GamePlayer player)
	{
		TestGame.Until(() => Dm.GetPhase() == phase && Dm.GetOffense() == OFF_DEF.PLAYER, 120, "the player's " + phase);
		player.Wait(1f);
	}

	/// <summary>The first glowing card at a place that is not attacking yet, or null.</summary>
	static string Glowing(string place)
	{
		return BattleCards.Lines().Where(l => l.StartsWith(place) && l.Contains(" glow") && !l.Contains(" attack")).Select(l => l.Split(' ')[0]).FirstOrDefault();
	}

	/// <summary>A tap on the hand card, then the card view's release button; waits for the card to land.</summary>
	static void Release(GamePlayer player, string hand)
	{
		player.Execute("click " + hand);
		player.Execute("click ReleaseBTN");
		TestGame.Until(() => Dm._offer_hand_card == null, 10, "the card released");
		player.Wait(0.5f);
	}

	/// <summary>In the player's drop phase (six cards in hand), a glowing hand card dragged up.</summary>
	static void Drop(GamePlayer player, string cardName)
	{
		TestGame.Until(() => Dm.GetPhase() == TURNPHASE.TP_DROP && Card("hand", cardName, " glow") != null, 120, "the drop phase");
		player.Execute("drag " + Card("hand", cardName, " glow") + " 0 150");
		player.Execute("release");
	}

	[Fact]
	public void AStageFromTheLobbyIsWonAndTheNextStageOpens()
	{
		GamePlayer player = Lobby();
		var account = ServerStart.InProcess.AccountByUid(Registry._uid);
		int archers = account.Cards.Count(c => c.card_id == 1002);
		player.Execute("click Campaign_Button");
		player.Execute("click ButtonHumeric");
		player.Execute("click Stage1");
		player.Execute("click StartBtn");
		TestGame.Until(() => GamePlayer.Find("SkipBtn") != null, 10, "the intro talk");
		player.Execute("click TalkArea");
		player.Execute("click SkipBtn");
		TestGame.Until(() => GamePlayer.Find("UIRedraw_Panel") != null, 30, "the opening hand");
		Assert.Equal("0", TestGame.Label("Price_Label").text);
		player.Execute("click RedrawBtn");
		player.Wait(0.5f);
		Assert.False(GamePlayer.Find("UIRedraw_Panel").GetComponent<UIRedraw>()._inputRedrawPossible);
		player.Execute("click OKBtn");

		// the player's side: release what glows (tap, then the view's release button), pick a target
		// when the card asks for one, swipe awake cards up to attack, block with what glows, else Next
		TURNPHASE last = TURNPHASE.TP_NONE;
		float since = 0f;
		for (int i = 0; i < 3000 && GamePlayer.Find("UIBt_Result_Panel") == null; i++)
		{
			player.Wait(0.3f);
			TURNPHASE phase = Dm.GetPhase();
			if (phase != last)
			{
				last = phase;
				since = Time.time;
				continue;
			}
			bool mine = Dm.GetOffense() == OFF_DEF.PLAYER;
			string hand = Glowing("hand"), field = Glowing("field");
			string attacker = BattleCards.Lines().Where(l => l.StartsWith("enemy") && l.Contains(" attack") && !l.Contains(" block")).Select(l => l.Split(' ')[0]).FirstOrDefault();
			if (mine && phase == TURNPHASE.TP_RELEASE && Dm._offer_hand_card != null)
			{
				string offered = BattleCards.All().FirstOrDefault(p => p.Value.transform == Dm._offer_hand_card).Key;
				string target = field ?? Glowing("enemy");
				if (offered != null && target != null)
				{
					player.Execute("drag " + offered + " onto " + target);
					player.Execute("release");
				}
			}
			else if (mine && phase == TURNPHASE.TP_RELEASE && hand != null)
			{
				player.Execute("click " + hand);
				player.Execute(GamePlayer.Find("ReleaseBTN") != null ? "click ReleaseBTN" : "click CloseBtn");
				player.Wait(2f);
			}
			else if (mine && (phase == TURNPHASE.TP_DROP && hand != null || phase == TURNPHASE.TP_ATTCK && field != null))
			{
				player.Execute("drag " + (phase == TURNPHASE.TP_DROP ? hand : field) + " 0 150");
				player.Execute("release");
			}
			else if (!mine && phase == TURNPHASE.TP_DEFENSE && field != null && attacker != null)
			{
				player.Execute("drag " + field + " onto " + attacker);
				player.Execute("release");
			}
			else if (Time.time - since > 1.5f && (phase == TURNPHASE.TP_RELEASE || phase == TURNPHASE.TP_ATTCK || phase == TURNPHASE.TP_DEFENSE))
				player.Execute("click Next_Button");
		}

		Assert.Equal(1, Registry._battle_end_result);
		Assert.Equal("title_win", GamePlayer.Find("Spr_Win").GetComponent<UISprite>().spriteName);
		player.Execute("click OKBtn");
		Assert.Equal("title_win", GamePlayer.Find("ResultTitle").GetComponent<UISprite>().spriteName);
		Assert.Contains("100", TestGame.Label("Reward1").text);
		player.Execute("click OKBTN");
		TestGame.Until(() => GamePlayer.Find("SkipBtn") != null, 30, "the outro talk");
		player.Execute("click SkipBtn");
		TestGame.Until(() => GamePlayer.Find("2_Back") != null, 10, "the region again");
		Assert.Equal(1, Registry._playerInfo.GetPlayerSingleStage());
		Assert.Equal("btn_humelicicon_2_activated", GamePlayer.Find("2_Back").GetComponent<UISprite>().spriteName);
		Assert.Equal(1, account.SingleStage);
		Assert.Equal(archers + 1, account.Cards.Count(c => c.card_id == 1002));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>From the lobby, the battle of stage 1 with these decks, set as StageCampaign sets it.</summary>
	static GamePlayer Battle(int[] playerCards, int[] enemyCards)
	{
		GamePlayer player = Lobby();
		Player info = Registry._playerInfo;
		info._campdeck_Player.Clear();
		info._campdeck_Enemy.Clear();
		for (int i = 0; i < playerCards.Length; i++)
			info._campdeck_Player.Add(100 + i, new UserCard { card_id = playerCards[i], card_unique = 100 + i });
		for (int i = 0; i < enemyCards.Length; i++)
			info._campdeck_Enemy.Add(1 + i, new UserCard { card_id = enemyCards[i], card_unique = 1 + i });
		info._isplay_Campaign = true;
		info._selectStage_Campaign = 0;
		Registry._enemyInfo._is_PvE = true;
		Registry._battle_First = true;
		Registry._battle_Map_Index = Registry._campTable.GetMapIndex(0);
		Registry._scene = GameScene._Scene_InGame;
		Application.LoadLevelAsync("InGameScene");
		TestGame.Until(() => GamePlayer.Find("UIRedraw_Panel") != null, 30, "the opening hand");
		player.Execute("click OKBtn");
		return player;
	}

	static int[] Cards(int id, int count, params int[] more)
	{
		return Enumerable.Repeat(id, count).Concat(more).ToArray();
	}

	[Fact]
	public void ManaGrowsEachTurnAndACardCostingMoreCannotBeReleasedAnAttackHitsTheAvatar()
	{
		// 民兵 2/2 cost 1 and 林地巨人 cost 3 against cards the AI cannot pay for (cost 8)
		GamePlayer player = Battle(Cards(1005, 5, 1001, 1001, 1001), Cards(1302, 8));
		UntilPlayer(TURNPHASE.TP_RELEASE, player);
		Assert.Equal(1, Dm._lib_Player.GetMana());
		string giant = Card("hand", "林地巨人");
		player.Execute("click " + giant);
		Assert.Null(GamePlayer.Find("ReleaseBTN"));
		player.Execute("click CloseBtn");
		player.Execute("drag " + giant + " 0 150");
		player.Execute("release");
		player.Wait(2f);
		Assert.Null(Card("field", "林地巨人"));
		Assert.Equal(1, Dm._lib_Player.GetMana());

		Release(player, Card("hand", "民兵"));
		Assert.NotNull(Card("field", "民兵"));
		Assert.Equal(0, Dm._lib_Player.GetMana());
		Assert.Equal("0", TestGame.Label("UIPlayer_Panel/Mana_Label").text);
		player.Execute("click Next_Button");

		UntilPlayer(TURNPHASE.TP_RELEASE, player);
		Assert.Equal(2, Dm._lib_Player.GetMana());
		player.Execute("click Next_Button");
		UntilPlayer(TURNPHASE.TP_ATTCK, player);
		player.Execute("drag field1 0 150");
		player.Execute("release");
		Assert.NotNull(Card("field", "民兵", " attack"));
		player.Execute("click Next_Button");
		TestGame.Until(() => Dm.GetPhase() == TURNPHASE.TP_END, 20, "the battle's end");
		Assert.Equal(10 - 2, Dm._lib_Opp.GetHp());

		// two attack buffs of one turn on one card add up once each
		global::Card militia = BattleCards.Find(Card("field", "民兵")).GetComponent<global::Card>();
		militia.AddAttack(2);
		militia.AddAttack(1);
		Assert.Equal(2 + 3, militia.GetAttack());
	}
	[Fact]
	public void ABlockerTakesTheAttackAndTheOtherAttackersHitTheAvatar()
	{
		// 盾卫 1/4 (defence only) against 民兵 2/2: the AI attacks with every awake militia
		GamePlayer player = Battle(Cards(1003, 8), Cards(1001, 8));
		Drop(player, "盾卫");
		UntilPlayer(TURNPHASE.TP_RELEASE, player);
		Assert.Equal(2 + 1, Dm._lib_Player.GetMana());
		Release(player, Card("hand", "盾卫"));
		Assert.NotNull(Card("field", "盾卫"));

		TestGame.Until(() => Dm.GetPhase() == TURNPHASE.TP_DEFENSE && Card("field", "盾卫", " glow") != null
			&& Card("enemy", "民兵", " attack") != null, 200, "an attack the guard can block");
		player.Wait(1f);
		int attackers = BattleCards.Lines().Count(l => l.StartsWith("enemy") && l.Contains(" attack"));
		int hpAndShield = Dm._lib_Player.GetHp() + Dm._lib_Player.GetShield();
		string attacker = Card("enemy", "民兵", " attack");
		GameObject blocked = BattleCards.Find(attacker), guard = BattleCards.Find("field1");
		player.Execute("drag field1 onto " + attacker);
		player.Execute("release");
		Assert.NotNull(Card("enemy", "民兵", " block"));
		player.Execute("click Next_Button");
		TestGame.Until(() => Dm.GetPhase() == TURNPHASE.TP_END, 30, "the battle's end");
		Assert.Equal(4 - 2, guard.GetComponent<global::Card>().GetDefense());
		Assert.Equal(2 - 1, blocked.GetComponent<global::Card>().GetDefense());
		Assert.Equal(hpAndShield - 2 * (attackers - 1), Dm._lib_Player.GetHp() + Dm._lib_Player.GetShield());
	}

	[Fact]
	public void AnAbilityHitsTheEnemyAvatarAndTheTurnLimitEndsTheBattle()
	{
		int turns = Registry._TURN_MAXCOUNT;
		Registry._TURN_MAXCOUNT = 5;
		try
		{
			// 暗影箭: 4 damage to the enemy hero, cost 3 (2 on turn 2, and 1 for a dropped card)
			GamePlayer player = Battle(Cards(2019, 8), Cards(1302, 8));
			Drop(player, "暗影箭");
			UntilPlayer(TURNPHASE.TP_RELEASE, player);
			Release(player, Card("hand", "暗影箭"));
			Assert.Equal(10 - 4, Dm._lib_Opp.GetHp());
			Assert.Equal("6", TestGame.Label("Spr_HP/HP_Label").text);

			for (int i = 0; i < 200 && GamePlayer.Find("UIBt_Result_Panel") == null; i++)
			{
				player.Execute("click Next_Button");
				player.Wait(1f);
			}
			Assert.Equal(0, Registry._battle_end_result);
			Assert.Equal(30, Dm._lib_Player.GetHp());
			Assert.Equal(10 - 4, Dm._lib_Opp.GetHp());
		}
		finally
		{
			Registry._TURN_MAXCOUNT = turns;
		}
	}
}
