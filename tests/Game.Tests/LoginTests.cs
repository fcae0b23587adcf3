/*
 * Drives the client from sign-in through the login to the lobby, with the in-process server
 * answering. SignInAndStart is the shared path into the lobby. It clicks the start button, waits
 * until the server holds an account, lets the caller change that account, then waits for the lobby
 * home or the tutorial and skips the intro when it is offered. The tests check the lobby's labels
 * and Registry against the account, and check that a version mismatch shows a popup and never sets
 * a uid.
 */
using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>setUp changes the new account before the lobby login (a second after the login) reads it.</summary>
	internal static Account SignInAndStart(GamePlayer player, System.Action<Account> setUp = null)
	{
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 60, "the start button after the sign-in");
		player.Execute("click GameStartBtn");
		TestGame.Until(() => ServerStart.InProcess.Accounts.Count > 0, 60, "the login");
		// The wait above makes sure the collection is not empty, so First() cannot throw here.
		Account account = ServerStart.InProcess.Accounts.Values.First();
		// setUp runs after the server has made the account and before the lobby reads it, so its
		// changes show up in the lobby.
		if (setUp != null)
			setUp(account);
		// Either panel ends the wait, because an account still in the tutorial lands on
		// TutorialScene instead of UIHome_Panel.
		TestGame.Until(() => GamePlayer.Find("UIHome_Panel") != null || GamePlayer.Find("TutorialScene") != null, 60, "the lobby home");
		// the first lobby visit tells the story first (the intro flag stays in the saved settings)
		if (GamePlayer.Find("SkipButton") != null)
			player.Execute("click SkipButton");
		return account;
	}

	[Fact]
	public void TheLoginChainEndsOnTheLobbyHomeWithTheAccount()
	{
		Account account = LobbyTests.Lobby(out _);
		Assert.NotNull(GamePlayer.Find("UIHome_Panel"));
		Assert.Equal(account.Uid, Registry._uid);
		Assert.Equal(account.Nickname, TestGame.Label("Name_Label").text);
		// With the n0 format and comma grouping, 1000 gold is expected as "1,000".
		Assert.Equal(string.Format("{0:n0}", account.Gold), TestGame.Label("Gold_Label").text);
		Assert.Equal(string.Format("{0:n0}", account.Cash), TestGame.Label("Cash_Label").text);
		// Only the prefix is compared, since the label carries more after the slash.
		Assert.StartsWith(account.Stamina + "/", TestGame.Label("Activity_Label").text);
		Assert.Equal(account.Cards.Count, Registry._playerInfo._card_Count);
		Assert.Equal(GameScene._Scene_OutGame, Registry._scene);
		Assert.Null(GamePlayer.Find("TutorialScene"));
	}

	[Fact]
	public void AnotherClientVersionShowsTheVersionPopup()
	{
		GamePlayer player = TestGame.Start();
		// The version is set after Start but before the click, so the login sees the other
		// version.
		ServerStart.InProcess.ClientVersion = "9.9.9";
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 60, "the start button after the sign-in");
		player.Execute("click GameStartBtn");
		TestGame.Until(() => GamePlayer.Find("UIPopup_Panel") != null, 60, "the version popup");
		player.Wait(1);
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_VERSION), TestGame.Label("PopupLabel").text);
		// The login never finishes, so the uid keeps its zero.
		Assert.Equal(0, Registry._uid);
	}
}
