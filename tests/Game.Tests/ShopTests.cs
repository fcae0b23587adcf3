/*
 * Buys things from a new account's lobby and checks the result both on the server's account and in
 * the lobby labels. Run executes Player commands in order. Popup waits for the popup label to show
 * the string table's text for a key. Money checks stones and gems on the account and in the
 * n0-formatted labels. Each test follows one purchase path and its money arithmetic from the
 * starting 1,000 stones and 50 gems. The gem test turns on the SDK's paid answer only inside
 * try/finally, so no later test inherits it.
 */
using AndroidStandIn;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>The shop jobs, each from the lobby of a new account past the tutorial (1,000 stones, 50 gems).</summary>
public class ShopTests
{
	/// <summary>
	/// Executes the commands in the given order.
	/// </summary>
	static void Run(GamePlayer player, params string[] commands)
	{
		foreach (string command in commands)
			player.Execute(command);
	}

	static void Popup(POPUP_KEY key)
	{
		// The text is read once from the popup string table, so the wait compares against that
		// exact string.
		string text = Registry._popString.GetPopupString(key);
		// PopupLabel's existence is checked first because Label asserts the object exists, which
		// would fail the test before the popup appears.
		TestGame.Until(() => GamePlayer.Find("PopupLabel") != null && TestGame.Label("PopupLabel").text == text, 10, "the popup " + key);
	}

	static void Money(Account account, int stones, int gems)
	{
		Assert.Equal(stones, account.Gold);
		Assert.Equal(gems, account.Cash);
		// With comma grouping, n0 turns 2000 into "2,000" and leaves 900 as "900".
		Assert.Equal(string.Format("{0:n0}", stones), TestGame.Label("Gold_Label").text);
		Assert.Equal(string.Format("{0:n0}", gems), TestGame.Label("Cash_Label").text);
	}

	[Fact]
	public void ACardPackForStonesAddsItsThreeCards()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click Btn_Shop", "click panel", "click UIShopItem_Card#1", "click PopupBuyBtn", "click OKBtn");
		TestGame.Until(() => GamePlayer.Find("Shop_Result_Item#3") != null, 10, "three result cards");
		Assert.Null(GamePlayer.Find("Shop_Result_Item#4"));
		// The card pack costs 100 stones (1,000 to 900), and the gems stay at 50.
		Money(account, 900, 50);
		// The 40 starting cards plus the three from the pack make 43.
		Assert.Equal(43, account.Cards.Count);
		Assert.Equal(43, Registry._playerInfo._card_Count);
		Run(player, "click Shop_Result_Item#1");
		Assert.NotNull(GamePlayer.Find("UICardView_Panel"));
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	[Fact]
	public void AnItemPackBoosterShowsOnTheLobbyHome()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click Btn_Shop", "click panel", "click ItemPack_BTN", "click panel", "click UIShopItem_Item#5", "click PopupBuyBtn", "click OKBtn");
		Popup(POPUP_KEY.ITEM_BUY_SUCCESS);
		// The booster costs 300 stones (1,000 to 700).
		Money(account, 700, 50);
		// Buying the booster sets its end time later than the server's clock.
		Assert.True(account.PlunderItemTime > GameServer.Now());
		Run(player, "click OKBtn", "click Btn_Battle");
		Assert.Equal(Registry._cardpack.GetItemName(5), TestGame.Label("Spr_BoosterTime0/BoosterName_Label").text);
		Assert.StartsWith("23 : 59", TestGame.Label("Spr_BoosterTime0/BoosterTime_Label").text);
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	[Fact]
	public void TheNicknameItemRenamesThePlayer()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click Btn_Shop", "click panel", "click ItemPack_BTN", "click panel", "click UIShopItem_Item#9", "click PopupBuyBtn", "click OKBtn",
			"type NickName_Label 新名字", "click UINickName_Panel/OKBtn");
		Popup(POPUP_KEY.ITEM_BUY_SUCCESS);
		Assert.Equal("新名字", account.Nickname);
		Assert.Equal("新名字", TestGame.Label("Name_Label").text);
		Assert.Null(GamePlayer.Find("UINickName_Panel"));
		// The rename is paid in gems: 50 to 30, with stones untouched.
		Money(account, 1000, 30);
	}

	[Fact]
	public void AHeroBoughtWithStonesBecomesTheHeroInUse()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click Btn_Hero", "click panel", "click HeroItem#2", "click MoreInfoBtn");
		Assert.Equal("骑士", TestGame.Label("UIHeroView_Panel/HeroName_Label").text);
		// HP and shield are joined into one string, so a mismatch shows both values.
		Assert.Equal(Registry._avatarinfo.GetHP(1) + "/" + Registry._avatarinfo.GetShield(1), TestGame.Label("HP_Label").text + "/" + TestGame.Label("Shield_Label").text);
		Run(player, "click HeroViewCloseBtn", "click StoneBuyBtn", "click OKBtn");
		Popup(POPUP_KEY.AVATA_CHANGE);
		Run(player, "click OKBtn");
		// The test waits until both the server account and the client's Registry have switched to
		// hero 1.
		TestGame.Until(() => account.Avatar == 1 && Registry._playerInfo._select_avatar == 1, 10, "the new hero in use");
		Assert.Equal("hero01", GamePlayer.Find("Icon_Avatar").GetComponent<UISprite>().spriteName);
		Assert.Equal(1, account.Avatars[1]);
		// The hero costs 500 stones (1,000 to 500).
		Money(account, 500, 50);
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	[Fact]
	public void GemsFailUnpaidAndComeWhenTheSdkAnswersPaid()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click CashPlus_Button", "click GemOffer1", "click OKBtn");
		// Without a paid answer from the SDK the gem purchase fails, and the money stays at 1,000
		// and 50.
		Popup(POPUP_KEY.GEM_BUY_FAIL);
		Money(account, 1000, 50);
		// PayAnswersPaid is static, so the finally block puts it back to the unpaid answer the
		// other tests expect.
		UCGameSdk.PayAnswersPaid = true;
		try
		{
			Run(player, "click OKBtn", "click CashPlus_Button", "click GemOffer1", "click OKBtn");
			Popup(POPUP_KEY.FIRST_BUY_GEM);
		}
		finally
		{
			UCGameSdk.PayAnswersPaid = false;
		}
		// The first gem offer adds 60 gems: 50 + 60 = 110.
		Money(account, 1000, 110);
	}

	[Fact]
	public void StonesAreBoughtWithGems()
	{
		Account account = LobbyTests.Lobby(out GamePlayer player);
		Run(player, "click GoldPlus_Button", "click StoneOffer1", "click OKBtn");
		Popup(POPUP_KEY.BUY_STONE_SUCCESS);
		// The first stone offer trades 10 gems for 1,000 stones, giving 2,000 stones and 40 gems.
		Money(account, 2000, 40);
	}

	[Fact]
	public void StaminaIsRechargedUpToFull()
	{
		// The use time is set to now, so no stamina comes back on its own before the recharge.
		Account account = LobbyTests.Lobby(out GamePlayer player, a => { a.Stamina = 8; a.StaminaUseTime = GameServer.Now(); });
		Run(player, "click StaminaPlus_Button", "click RightBtn", "click RightBtn", "click RightBtn");
		// Starting from 8, three presses still show 2, because 8 + 2 already reaches the full 10.
		Assert.Equal("2", TestGame.Label("Recharge_Label").text);
		Run(player, "click ActivityOkBtn");
		Popup(POPUP_KEY.BUT_STAMINA_SUCCESS);
		Assert.Equal(10, account.Stamina);
		Assert.StartsWith("10/", TestGame.Label("Activity_Label").text);
		// The recharge costs 10 gems (50 to 40).
		Money(account, 1000, 40);
		Run(player, "click OKBtn", "click StaminaPlus_Button");
		// At full stamina, opening the recharge again is refused.
		Popup(POPUP_KEY.ER_STAMINA_BUY_FULL);
	}

	[Fact]
	public void TooFewStonesAndBadNicknamesAreRefused()
	{
		// 50 stones is below the card pack's 100-stone price.
		Account account = LobbyTests.Lobby(out GamePlayer player, a => a.Gold = 50);
		Run(player, "click Btn_Shop", "click panel", "click UIShopItem_Card#1", "click PopupBuyBtn", "click OKBtn");
		Popup(POPUP_KEY.ER_STORE_PEBBLE_LACK);
		Run(player, "click OKBtn");
		// The stone shortage opens the stone purchase view, whose title must be UI text entry 19.
		Assert.Equal(Registry._uitext._uitext_info[19]._text, TestGame.Label("CashStoneTitle").text);
		Assert.Equal(40, account.Cards.Count);
		Run(player, "click CashStoneCloseBtn", "click ItemPack_BTN", "click panel", "click UIShopItem_Item#9", "click PopupBuyBtn", "click OKBtn");
		// Each name is typed into the same open panel, and each one must give the same error text.
		foreach (string name in new[] { "ab", "管理员", "a b c" })
		{
			Run(player, "type NickName_Label " + name, "click UINickName_Panel/OKBtn");
			Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_NICKNAME_CHANGE), TestGame.Label("ErrorMessage_Label").text);
		}
		// The account keeps its generated default name.
		Assert.StartsWith("玩家", account.Nickname);
		// No rename succeeds, so no gems are taken and no stones are spent.
		Money(account, 50, 50);
	}
}
