/*
 * Plays a new account through both tutorial lesson battles with a scripted player. Act reads the
 * tutorial duel's phase, the popup message and the screen lines, and returns one Player command or
 * null. PlayLesson calls Act repeatedly, executes its command, releases after a drag and waits,
 * until an OKBtn appears, then checks for a win. lookedAt and refused are kept across calls by
 * ref. After the lessons the test checks the tutorial stage, the reward mail and the collected
 * messages.
 */
using System.Collections.Generic;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// One thing a person does in a lesson battle: reads the message on, taps or plays the card the
	/// message names (else any affordable creature), attacks with every card that can, blocks an
	/// attacker, closes the card view, or presses Next. Null while there is nothing to do yet.
	/// </summary>
	static string Act(GamePlayer player, ref int lookedAt, ref string refused)
	{
		TutorialDual dual = TutorialScene._t_manager._t_dm;
		if (TutorialStage.getInstance().CheckClickConversation())
			return TutorialScene._t_ui_stage.ShowText() ? null : "click popup";
		List<string> screen = GamePlayer.ScreenLines();
		GameObject popup = GamePlayer.Find("popupLabel");
		string message = popup != null ? popup.GetComponent<UILabel>().text.Replace("\n", "") : "";
		string next = GamePlayer.Find("Next_Button") != null ? "click Next_Button" : null;
		// An open card view is closed before anything else.
		if (GamePlayer.Find("CloseBtn") != null)
			return "click CloseBtn";
		// While the phase is still changing over, nothing is done.
		if (dual.GetPhase() != dual.GetOldPhase())
			return null;
		// This finds the hand card whose second field appears in the message, for example its name
		// being quoted by the lesson.
		string hand = screen.Find(l => l.StartsWith("hand") && message.Contains(l.Split(' ')[1]));
		// Glowing hand cards showing " 0/0" are skipped, which leaves creatures as the fallback.
		string glowing = screen.Find(l => l.StartsWith("hand") && l.EndsWith("glow") && !l.Contains(" 0/0"));
		string field = screen.Find(l => l.StartsWith("field") && l.EndsWith("glow"));
		string attacker = screen.Find(l => l.StartsWith("enemy") && l.Contains(" attack"));
		switch (dual.GetPhase())
		{
		case TURNPHASE.TP_RELEASE when dual.GetOffense() == OFF_DEF.PLAYER:
			// On the first release phase of each turn, one wait is made and the turn count is
			// remembered, so the next call acts.
			if (lookedAt != dual.Turn_Count)
			{
				lookedAt = dual.Turn_Count;
				return "wait 1";
			}
			if (hand != null && message.Contains("点一下"))
				return "click " + hand.Split(' ')[0];
			// once a lesson names the card to play, another glowing card is tried first: it stays in hand
			string other = screen.Find(l => l.StartsWith("hand") && l.EndsWith("glow") && !message.Contains(l.Split(' ')[1]));
			// refused is set once, so exactly one other glowing card is tried and must stay in the
			// hand.
			if (hand != null && hand.EndsWith("glow") && other != null && refused == null)
				return "drag " + (refused = other).Split(' ')[0] + " 0 150";
			if (hand != null)
				return hand.EndsWith("glow") ? "drag " + hand.Split(' ')[0] + " 0 150" : null;
			return glowing != null ? "drag " + glowing.Split(' ')[0] + " 0 150" : next;
		case TURNPHASE.TP_DROP when dual.GetOffense() == OFF_DEF.PLAYER:
			// In the drop phase the card is dragged downward, opposite to a play.
			return glowing != null ? "drag " + glowing.Split(' ')[0] + " 0 -150" : null;
		case TURNPHASE.TP_ATTCK when dual.GetOffense() == OFF_DEF.PLAYER:
			return field != null ? "drag " + field.Split(' ')[0] + " 0 150" : next;
		case TURNPHASE.TP_DEFENSE when dual.GetDefense() == OFF_DEF.PLAYER:
			return field != null && attacker != null ? "drag " + field.Split(' ')[0] + " onto " + attacker.Split(' ')[0] : next;
		}
		return null;
	}

	/// <summary>Plays the lesson battle of the tutorial scene to its result, and leaves it for the lobby.</summary>
	static void PlayLesson(GamePlayer player, List<string> messages)
	{
		TestGame.Until(() => TutorialStage.getInstance() != null, 60, "the tutorial scene");
		int lookedAt = -1;
		string refused = null;
		var done = new List<string>();
		// The loop ends when the result's OKBtn appears.
		for (int i = 0; GamePlayer.Find("OKBtn") == null; i++)
		{
			// Any engine exception, or 1,000 steps without a result, fails the test and lists the
			// commands done so far.
			Assert.True(i < 1000 && UnityEngine.Engine.Exceptions.Count == 0, "the lesson battle goes on: " + string.Join(", ", done) + "\n" + string.Join("\n", UnityEngine.Engine.Exceptions));
			// refused is copied before Act, so a change afterwards marks the drag of the refused
			// card.
			string tried = refused;
			string command = Act(player, ref lookedAt, ref refused);
			if (command == "click popup")
				messages.Add(GamePlayer.Find("popupLabel").GetComponent<UILabel>().text.Replace("\n", ""));
			if (command != null)
			{
				done.Add(command);
				player.Execute(command);
			}
			if (command != null && command.StartsWith("drag"))
			{
				player.Execute("release");
				player.Wait(1.5f);
				// The refused card must still be on the screen after its drag.
				if (tried != refused)
					Assert.Contains(refused, GamePlayer.ScreenLines());
			}
			player.Wait(0.3f);
		}
		player.Execute("click OKBtn");
		Assert.True(GamePlayer.Find("ResultTitle").GetComponent<UISprite>().spriteName == "title_win", "lost: " + string.Join(", ", done));
		player.Execute("click OKBTN");
	}

	[Fact]
	public void ANewAccountPlaysBothLessonsAndReachesTheLobbyWithTheReward()
	{
		GamePlayer player = TestGame.Start();
		Account account = LoginTests.SignInAndStart(player);
		var messages = new List<string>();

		PlayLesson(player, messages);
		Assert.Equal(1, account.TutorialStage);
		// This message must already have appeared during the first lesson.
		Assert.Contains("对手的回合结束了。", messages);
		PlayLesson(player, messages);

		TestGame.Until(() => GamePlayer.Find("UIHome_Panel") != null && GamePlayer.Find("UICampaignreward_Panel") != null, 60, "the lobby with the tutorial reward");
		Assert.Equal(2, account.TutorialStage);
		Assert.Equal(2, Registry._tutorial_stage);
		Assert.Equal(GameScene._Scene_OutGame, Registry._scene);
		Assert.Contains(account.Mails, m => m.item_index == GameServer.MailCardPack);
		Assert.Contains("这里显示卡牌的消耗、攻击和防御。", messages);
		// Each of the two lessons ends with one completion message.
		Assert.Equal(2, messages.FindAll(m => m == "教学完成").Count);
		Assert.Empty(UnityEngine.Engine.Exceptions);
	}
}
