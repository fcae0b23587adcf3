using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>
/// A PvE net battle from the lobby (match, ready screen, the battle server's battle) to the result and back.
/// The search's cancel, the defence record of a raid and its revenge.
/// Cards are named as the Player names them: hand1.., field1.., enemy1.. (BattleCards).
/// </summary>
public class NetBattleTests
{
	static NetDualManager Dm { get { return NetGame._gm._net_dm; } }

	[Fact]
	public void APveBattleFromTheLobbyEndsOnTheResultAndCountsTheReward()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player, a => { ServerStart.InProcess.PhaseDelay = 0; UnityEngine.Random.seed = 7; a.Heroes[0].hero_exp = 90; });
		ServerStart.InProcess.TurnLimit = 8;
		int gold = account.Gold, stamina = account.Stamina;
		player.Execute("click Pve_Button");
		TestGame.Until(() => GamePlayer.Find("UIMatch_Panel") != null, 30, "the ready screen");
		Account enemy = ServerStart.InProcess.Accounts.Values.First(a => a.Login.StartsWith("npc:"));
		Assert.Equal(enemy.Nickname, TestGame.Label("Enem_Nick_Label").text);
		Assert.True(GamePlayer.Find("Reward_BG") != null);
		player.Execute("click StartBtn");
		TestGame.Until(() => GamePlayer.Find("UIRedraw_Panel") != null, 60, "the opening hand");
		Assert.Equal(stamina - 2, account.Stamina);
		player.Execute("click OKBtn");
		TestGame.Until(() => Dm.GetPhase() != TURNPHASE.TP_NONE, 600, "the first turn");

		// the same moves as the campaign: release what glows, swipe awake cards up to attack, block, else Next
		for (int i = 0; i < 3000 && GamePlayer.Find("UIBt_Result_Panel") == null; i++)
		{
			player.Wait(0.3f);
			List<string> cards = BattleCards.Lines();
			string glow = cards.FirstOrDefault(l => l.Contains(" glow") && !l.Contains(" attack"));
			string attacker = cards.FirstOrDefault(l => l.StartsWith("enemy") && l.Contains(" attack") && !l.Contains(" block"));
			string name = glow == null ? null : glow.Split(' ')[0];
			TURNPHASE phase = Dm.GetPhase();
			if (Dm.GetOffense() == OFF_DEF.PLAYER && phase == TURNPHASE.TP_RELEASE && Dm._offer_hand_card != null)
			{
				string offered = BattleCards.All().FirstOrDefault(p => p.Value.transform == Dm._offer_hand_card).Key;
				if (offered != null && name != null && !name.StartsWith("hand"))
					player.Execute("drag " + offered + " onto " + name);
				player.Execute("release");
			}
			else if (Dm.GetOffense() == OFF_DEF.PLAYER && phase == TURNPHASE.TP_RELEASE && name != null && name.StartsWith("hand"))
			{
				// a card still turning over from its draw opens no view yet
				player.Execute("click " + name);
				if (GamePlayer.Find("CloseBtn") == null)
					continue;
				player.Execute(GamePlayer.Find("ReleaseBTN") != null ? "click ReleaseBTN" : "click CloseBtn");
				player.Wait(2f);
			}
			else if (Dm.GetOffense() == OFF_DEF.PLAYER && (phase == TURNPHASE.TP_DROP || phase == TURNPHASE.TP_ATTCK) && name != null)
			{
				player.Execute("drag " + name + " 0 150");
				player.Execute("release");
			}
			else if (Dm.GetDefense() == OFF_DEF.PLAYER && phase == TURNPHASE.TP_DEFENSE && name != null && attacker != null)
			{
				player.Execute("drag " + name + " onto " + attacker.Split(' ')[0]);
				player.Execute("release");
			}
			// the attack phase is left to pass when its time is up
			else if (phase == TURNPHASE.TP_RELEASE || phase == TURNPHASE.TP_DEFENSE)
				player.Execute("click Next_Button");
		}

		int result = Registry._battle_end_result;
		Assert.Equal(enemy.Nickname, ServerStart.InProcess.Records(account)[0].opp_nickname);
		Assert.Equal(1, account.PveWin + account.PveLose + account.PvpDraw);
		Assert.Equal(result == 1 ? 1 : 0, account.PveWin);
		Assert.NotEqual(gold, account.Gold);
		// any result takes the hero's 90 experience to level 2: kept, and its gems mailed
		Assert.Equal((2, 101, Registry._avatarinfo.GetLevelByGem(0, 2)), (account.Heroes[0].hero_level, account.Mails.Last().item_index, account.Mails.Last().item_value));
		player.Execute("click OKBtn");
		player.Execute("click OKBTN");
		TestGame.Until(() => GamePlayer.Find("Pve_Button") != null, 60, "the lobby again");
		Assert.Equal(GameScene._Scene_OutGame, Registry._scene);
		Assert.Equal(account.Gold, Registry._playerInfo.GetPlayerGold());
		Assert.Equal(account.PveWin, Registry._playerInfo.GetPlayerPveWin());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMatchWithoutStaminaShowsTheStaminaPopup()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		account.Stamina = 1;
		player.Execute("click Pve_Button");
		TestGame.Until(() => GamePlayer.Find("UIPopup_Panel") != null, 30, "the stamina popup");
		player.Wait(1);
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_NOTENOUGH_STAMINA), TestGame.Label("PopupLabel").text);
		Assert.Null(GamePlayer.Find("UIMatch_Panel"));
	}

	[Fact]
	public void AShortDeckStaysLockedOnTheReadyScreenAfterAnotherDeckIsChosen()
	{
		LobbyTests.Lobby(out GamePlayer player, a => { a.DeckCount = 3; a.Decks[1].AddRange(a.Cards.Take(10)); a.Decks[2].AddRange(a.Cards.Take(30)); });
		player.Execute("click Pve_Button");
		TestGame.Until(() => GamePlayer.Find("UIMatch_Panel") != null, 30, "the ready screen");
		player.Execute("click DeckBTN_3");
		player.Execute("click OKBtn");
		TestGame.Until(() => Registry._playerInfo._use_deck == 2, 10, "deck 3 in use");
		player.Execute("click DeckBTN_2");
		Assert.Equal("btn_decklock", GamePlayer.Find("Deck2BG").GetComponent<UISprite>().spriteName);
		Assert.Null(GamePlayer.Find("UIPopup_Panel"));
	}

	[Fact]
	public void CancelOnTheSearchingViewTakesThePlayerOutOfThePvpQueue()
	{
		LobbyTests.Lobby(out GamePlayer player);
		player.Execute("click Pvp_Button");
		TestGame.Until(() => ServerStart.InProcess.PvpWaiting.Count == 1, 10, "the PvP queue");
		player.Execute("click SearchCancel_Button");
		TestGame.Until(() => GamePlayer.Find("UIPopup_Panel") != null, 10, "the cancel's answer");
		player.Wait(1);
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_BATTLE_CANCEL), TestGame.Label("PopupLabel").text);
		Assert.Null(GamePlayer.Find("CancelBtn"));
		Assert.Empty(ServerStart.InProcess.PvpWaiting);
		Assert.Null(GamePlayer.Find("UISearching_Panel"));
	}

	/// <summary>The game started again on a device (its data folder: its UC user), against the running server stand-in.</summary>
	static GamePlayer OnDevice(string device, GameServer server)
	{
		Engine.Reset();
		Engine.DataPath = device;
		var player = new GamePlayer { RealTime = false, Server = server.Host + ":" + server.LobbyPort + ":" + server.BattlePort + ":" + server.WebPort };
		player.Start();
		LoginTests.SignInAndStart(player);
		TestGame.Until(() => GamePlayer.Find("HeroName_Label") != null && TestGame.Label("HeroName_Label").text != "", 60, "the lobby home");
		return player;
	}

	/// <summary>A PvE battle from the ready screen to its result, the stored side's library emptied so that it loses at its first draw.</summary>
	static void WinAgainstTheStoredDeck(GamePlayer player, GameServer server)
	{
		player.Execute("click StartBtn");
		TestGame.Until(() => GamePlayer.Find("UIRedraw_Panel") != null, 60, "the opening hand");
		lock (server.Gate)
			server.Rooms[Registry._uid].Sides[1].Library.Clear();
		player.Execute("click OKBtn");
		TestGame.Until(() => GamePlayer.Find("UIBt_Result_Panel") != null, 600, "the result");
	}

	[Fact]
	public void ARaidWonOnAnotherAccountsDeckLeavesItALostDefenceWhoseRevengeRunsOnce()
	{
		Account first = LobbyTests.Lobby(out GamePlayer player);
		GameServer server = ServerStart.InProcess;
		server.PhaseDelay = 0;
		string device = Engine.DataPath;
		Assert.Empty(server.Records(first));
		// a second player, on its own device, raids the first account's deck and wins
		player = OnDevice(device + "-2", server);
		Account second = server.AccountByUid(Registry._uid);
		player.Execute("click Pve_Button");
		TestGame.Until(() => GamePlayer.Find("UIMatch_Panel") != null, 30, "the ready screen");
		Assert.Equal(first.Nickname, TestGame.Label("Enem_Nick_Label").text);
		WinAgainstTheStoredDeck(player, server);
		GameServerStandIn.Record defence = Assert.Single(server.Records(first));
		Assert.Equal((2, 0, second.Nickname), (defence.match_type, defence.match_result, defence.opp_nickname));
		Assert.Equal(0, second.BattleScore);

		// back on the first device: the lost defence offers the revenge, against the raider at its place on the rank board
		player = OnDevice(device, server);
		Assert.Equal(first.Uid, Registry._uid);
		player.Execute("click Icon_Avatar");
		TestGame.Until(() => GamePlayer.Find("UIMyInfo_List_Panel") != null, 10, "my info");
		Assert.Equal(second.Nickname, TestGame.Label("MyInfoLabel").text);
		player.Execute("click BTN_Plunder");
		TestGame.Until(() => GamePlayer.Find("UIMatch_Panel") != null, 30, "the revenge's ready screen");
		Assert.Equal(second.Nickname, TestGame.Label("Enem_Nick_Label").text);
		Assert.Equal("排名 : 11", TestGame.Label("Enem_Rank_Label").text);
		WinAgainstTheStoredDeck(player, server);
		player.Execute("click OKBtn");
		player.Execute("click OKBTN");
		TestGame.Until(() => GamePlayer.Find("Pve_Button") != null, 60, "the lobby again");

		// avenged: the same record asks in vain
		player.Execute("click Icon_Avatar");
		TestGame.Until(() => GamePlayer.Find("BTN_Plunder") != null, 10, "my info");
		player.Execute("click BTN_Plunder");
		TestGame.Until(() => GamePlayer.Find("UIPopup_Panel") != null, 30, "the revenge's refusal");
		player.Wait(1);
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_MATCH_REVENGE), TestGame.Label("PopupLabel").text);
		Assert.Empty(Engine.Exceptions);
	}
}
