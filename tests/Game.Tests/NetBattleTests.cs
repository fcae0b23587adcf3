using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7: a PvE net battle from the lobby (match, ready screen, the battle server's battle) to the result and back.
/// Cards are named as the Player names them: hand1.., field1.., enemy1.. (BattleCards).
/// </summary>
public class NetBattleTests
{
	static NetDualManager Dm { get { return NetGame._gm._net_dm; } }

	[Fact]
	public void APveBattleFromTheLobbyEndsOnTheResultAndCountsTheReward()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player, a => { ServerStart.InProcess.PhaseDelay = 0; UnityEngine.Random.seed = 7; });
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
			else if (phase == TURNPHASE.TP_RELEASE || phase == TURNPHASE.TP_ATTCK || phase == TURNPHASE.TP_DEFENSE)
				player.Execute("click Next_Button");
		}

		int result = Registry._battle_end_result;
		Assert.Equal(enemy.Nickname, ServerStart.InProcess.Records(account)[0].opp_nickname);
		Assert.Equal(1, account.PveWin + account.PveLose + account.PvpDraw);
		Assert.Equal(result == 1 ? 1 : 0, account.PveWin);
		Assert.NotEqual(gold, account.Gold);
		player.Execute("click OKBtn");
		player.Execute("click OKBTN");
		TestGame.Until(() => GamePlayer.Find("Pve_Button") != null, 60, "the lobby again");
		Assert.Equal(GameScene._Scene_OutGame, Registry._scene);
		Assert.Equal(account.Gold, Registry._playerInfo.GetPlayerGold());
		Assert.Equal(account.PveWin, Registry._playerInfo.GetPlayerPveWin());
		Assert.Empty(Engine.Exceptions.Where(e => !e.Contains("StageLobby.ClickEventNotice")));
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
}
