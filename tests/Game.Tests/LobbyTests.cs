using System.IO;
using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>The rest of the lobby: mail, rank, my info, roulette, options, notices, help, the UC float button.</summary>
public class LobbyTests
{
	/// <summary>Signs in a new account past the tutorial and waits for the home, set up once the event
	/// page has loaded.</summary>
	internal static Account Lobby(out GamePlayer player, System.Action<Account> setUp = null)
	{
		player = TestGame.Start();
		// Set before the sign-in, because the account is created during SignInAndStart.
		ServerStart.InProcess.NewAccountsPastTutorial = true;
		Account account = LoginTests.SignInAndStart(player, setUp);
		// The home counts as up only once the hero name label exists and has text, within 60
		// seconds of game time.
		TestGame.Until(() => GamePlayer.Find("HeroName_Label") != null && TestGame.Label("HeroName_Label").text != "", 60, "the lobby home");
		return account;
	}

	/// <summary>
	/// Tests use this both for panels that should be open and for panels that should have closed.
	/// </summary>
	static bool Shown(string name)
	{
		return GamePlayer.Find(name) != null;
	}

	[Fact]
	public void AcceptingAMailAppliesItsGiftAndDropsIt()
	{
		GamePlayer player;
		Account account = Lobby(out player);
		player.Execute("click Mail_Button");
		// A new account starts with three mails, and the gift label shows the first of them.
		Assert.Equal(3, GamePlayer.ActiveObjects().Count(go => go.name == "MailBoxItem(Clone)"));
		Assert.Equal("礼物 : 500 金币", TestGame.Label("Gift_Label").text);
		player.Execute("click Accept_Button");
		// 1,500 is the gold the account started with plus the mail's 500, so waiting on the label
		// also waits for the client's refresh.
		TestGame.Until(() => TestGame.Label("Gold_Label").text == "1,500", 10, "the gold of the mail");
		Assert.Equal(1500, account.Gold);
		Assert.Equal(2, account.Mails.Count);
		Assert.Equal(2, GamePlayer.ActiveObjects().Count(go => go.name == "MailBoxItem(Clone)"));
		player.Execute("click MailClose_Button");
		Assert.False(Shown("UIMailBox_List_Panel"));
	}

	[Fact]
	public void ANicknameMailRenamesThePlayer()
	{
		GamePlayer player;
		// Only the mail sent here is left, so Accept_Button acts on it.
		Account account = Lobby(out player, a => { a.Mails.Clear(); ServerStart.InProcess.SendMail(a, 2, 5, 9, 1, GameServer.Now()); });
		player.Execute("click Mail_Button");
		player.Execute("click Accept_Button");
		player.Execute("type NickName_Label 新名字");
		player.Execute("click OKBtn");
		TestGame.Until(() => TestGame.Label("Name_Label").text == "新名字", 10, "the new name");
		Assert.Equal("新名字", account.Nickname);
		Assert.Empty(account.Mails);
	}

	[Fact]
	public void AMailWhoseGiftCannotBeTakenIsRefused()
	{
		GamePlayer player;
		Account account = Lobby(out player, a => {
			// Possession is capped at the cards already owned, so the card pack from the mail has
			// no room.
			a.CardPossession = a.Cards.Count;
			a.Mails.Clear();
			ServerStart.InProcess.SendMail(a, 1, 5, GameServer.MailCardPack, 1, GameServer.Now());
		});
		player.Execute("click Mail_Button");
		Assert.Equal("礼物 : 卡包 普通卡包", TestGame.Label("Gift_Label").text);
		player.Execute("click Accept_Button");
		TestGame.Until(() => Shown("UIPopup_Panel"), 10, "the refusal");
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_ACCEPT_CARDMAIL), TestGame.Label("PopupLabel").text);
		// A refused mail is not dropped.
		Assert.Single(account.Mails);
	}

	[Fact]
	public void TheRankBoardShowsTheTopRankersAndMyRank()
	{
		GamePlayer player;
		Lobby(out player);
		player.Execute("click Btn_Rank");
		TestGame.Until(() => Shown("TopRank0_Label") && TestGame.Label("TopRank0_Label").text != "", 10, "the rank list");
		Assert.Equal("1. 龙之心  2400", TestGame.Label("TopRank0_Label").text);
		Assert.Equal("10", TestGame.Label("MyRank_Label").text);
		Assert.Equal("0 / 0 / 0", TestGame.Label("MyRecord_Label").text);
	}

	[Fact]
	public void TheDailyRouletteStopsOnTheServersSlotAndMailsTheReward()
	{
		GamePlayer player;
		Account account = Lobby(out player);
		Assert.True(Shown("UIDaily_Panel"));
		player.Execute("click But_Spin");
		TestGame.Until(() => Shown("RewardPopup"), 60, "the wheel to stop");
		// The spin uses up the daily count, and the reward comes as a fourth mail after the
		// starting three.
		Assert.Equal(0, account.RouletteCount);
		Assert.Equal(4, account.Mails.Count);
		player.Execute("click RewardOK_Button");
		Assert.False(Shown("UIDaily_Panel"));
		// The client's mail count catches up with the server's separately from the popup, so it is
		// polled.
		TestGame.Until(() => Registry._playerInfo._userMail_Count == 4, 10, "the mail refresh");
	}

	[Fact]
	public void AHeroLevelUpShowsItsGemRewardAndATapOnItsIconKeepsIt()
	{
		GamePlayer player;
		// The experience is set before the sign-in, so the level-up reward panel opens with the
		// home; the expected gems are looked up for hero 0 at level 2.
		Lobby(out player, a => a.Heroes[0].hero_exp = 100);
		TestGame.Until(() => Shown("UICampaignreward_Panel"), 10, "the level-up reward");
		string gems = Registry._avatarinfo.GetLevelByGem(0, 2).ToString();
		Assert.Equal(gems, TestGame.Label("CampaignReward/Label").text);
		// The icon tap must leave the gem count as it was.
		player.Execute("click CampaignReward/0");
		Assert.Equal(gems, TestGame.Label("CampaignReward/Label").text);
	}

	[Fact]
	public void TheOptionsSwitchTheMusicAndKeepIt()
	{
		GamePlayer player;
		Lobby(out player);
		player.Execute("click Option_Button");
		Assert.Equal("版本 1.0.0", TestGame.Label("Version_Label").text);
		player.Execute("click Toggle_BGM");
		Assert.Equal("0", Registry._info_bgm);
		Assert.Contains(GamePlayer.ScreenLines(), l => l.EndsWith("Toggle_BGM (off) [toggle_bgm]"));
		// The music setting is saved at once as the first line of LoginInfo.txt in this device's
		// data folder.
		Assert.Equal("0", File.ReadAllLines(Path.Combine(Engine.DataPath, "LoginInfo.txt"))[0]);
		player.Execute("click Toggle_BGM");
		Assert.Equal("1", Registry._info_bgm);
		player.Execute("click Credit_Tab");
		Assert.True(Shown("Credit_Label"));
		Assert.False(Shown("Toggle_BGM"));
		player.Execute("click OptionClose_Button");
		Assert.False(Shown("UIOption_Panel"));
	}

	[Fact]
	public void TheEventPageOpensFromTheHomeAndTheServersNoticeRunsOnTheTicker()
	{
		GamePlayer player;
		Lobby(out player);
		player.Execute("click EventNotice_Button");
		// The first click creates exactly one EventWebView root, still hidden until its page
		// loads.
		Assert.Single(Engine.RootObjects, go => go.GetComponent<EventWebView>() != null && !go.GetComponent<EventWebView>().IsVisiblity);
		TestGame.Until(() => Engine.RootObjects.Any(go => go.GetComponent<EventWebView>() != null && go.GetComponent<EventWebView>().IsVisiblity), 10, "the event page");
		// A server notice naming a player and card 1001 runs on the ticker as a line about that
		// card, with the player's nickname beside it.
		ServerStart.InProcess.Notice(0, "龙之心", 1001);
		TestGame.Until(() => Shown("Notice_Label") && TestGame.Label("Notice_Label").text != "", 10, "the notice");
		Assert.Equal("获得了卡牌【民兵】！", TestGame.Label("Notice_Label").text);
		Assert.Equal("龙之心", TestGame.Label("NickName_Label").text);
	}

	[Fact]
	public void TheHomeComesUpWhenTheEventInfoCannotBeHad()
	{
		// Port 0 lets the OS pick a free port, and stopping the listener at once leaves a port
		// where connections are refused.
		var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		closed.Start();
		int closedPort = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		// the web server goes away after the sign-in: the lobby's event info request is refused
		Lobby(out _, account => Registry._server_WebPort = closedPort);
		// Lobby has already waited for the home, so passing here means the home came up without a
		// logged exception.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheFirstLoginPlaysTheIntroAndTheHelpOverlaysShowOnce()
	{
		// The game is started directly rather than through Lobby, so that the first login's intro
		// is reached by the start button.
		GamePlayer player = TestGame.Start();
		ServerStart.InProcess.NewAccountsPastTutorial = true;
		TestGame.Until(() => Shown("GameStartBtn"), 60, "the start button");
		player.Execute("click GameStartBtn");
		TestGame.Until(() => Shown("title_label") && TestGame.Label("title_label").text == "序章", 60, "the intro");
		TestGame.Until(() => Shown("SkipButton"), 10, "the intro's talk");
		// A talk line may sit in either the left or the right label.
		Assert.NotEqual("", TestGame.Label(Shown("SayContentLabel") ? "SayContentLabel" : "RightSayContentLabel").text);
		player.Execute("click SkipButton");
		TestGame.Until(() => !Shown("UIInsertCut_Panel"), 10, "the intro to end");
		Assert.True(Shown("Explain"));
		player.Execute("click Btn_Rank");
		Assert.True(Shown("UIOutGameTutorial"));
		player.Execute("click panel");
		Assert.False(Shown("UIOutGameTutorial"));
		// After the rank overlay is dismissed once, going to battle and back to rank must not show
		// it again.
		player.Execute("click Btn_Battle");
		player.Execute("click Btn_Rank");
		Assert.False(Shown("UIOutGameTutorial"));
	}

	[Fact]
	public void ALostBattleLeadsToTheGetStrongerPrompt()
	{
		GamePlayer player;
		// The setUp marks a battle that just ended in a loss (result 0), which is what makes the
		// home open the get-stronger prompt.
		Lobby(out player, account => { Registry._is_battle = true; Registry._battle_end_result = 0; });
		Assert.True(Shown("UIStronger_Panel"));
		Assert.Equal("购买卡包获得更强的卡牌", TestGame.Label("Explain_Label").text);
		player.Execute("click Stronger_OK_Button");
		Assert.True(Shown("UIShop_Panel"));
	}

	[Fact]
	public void LoggingOutThroughTheFloatButtonSignsInAgainToTheLobby()
	{
		GamePlayer player = TestGame.Start();
		ServerStart.InProcess.NewAccountsPastTutorial = true;
		bool loggedOut = false;
		var ucUsers = new System.Collections.Generic.List<string>();
		// With |=, the logout flag stays true once seen, and every UC sign-in line is collected to
		// compare users later.
		System.Action<string> log = line => { loggedOut |= line.Contains("log out result"); if (line.Contains("web login lolo")) ucUsers.Add(line); };
		Engine.LogWritten += log;
		TestGame.Until(() => Shown("GameStartBtn") && Shown("UCFloatButton"), 60, "the start button and the float button");
		player.Execute("click UCFloatButton");
		Assert.True(loggedOut);
		TestGame.Until(() => !Shown("UILoading_Size") && Shown("UCFloatButton"), 60, "the sign-in again");
		Account account = LoginTests.SignInAndStart(player);
		// The handler is removed before the assertions, so later log lines do not reach this
		// test's list.
		Engine.LogWritten -= log;
		Assert.True(Shown("UIHome_Panel"));
		Assert.Equal(account.Uid, Registry._uid);
		// the same UC user signs in again on this device (each sign-in logs its UC id twice)
		Assert.True(ucUsers.Count == 4 && ucUsers.Distinct().Count() == 1, string.Join("\n", ucUsers));
	}
}
