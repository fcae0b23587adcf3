/*
 * Drives the card screens through the Player's commands (click, drag onto, release) from a lobby
 * that LobbyTests.Lobby logs into, and checks the outcome in three places: UI labels read through
 * TestGame.Label, the client's Registry._playerInfo, and the server-side Account that Lobby
 * returns. Item turns a command name into its UIDeckItem, so a card's _card_uniq can be read
 * before the card moves and that exact card can be followed afterwards. Server replies arrive
 * later, so TestGame.Until waits on the client state before the asserts read it. Every test ends
 * by checking that Engine.Exceptions stayed empty.
 */
using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>The cards: edit and save a deck, sell a card, enchant three cards, the card guide.</summary>
public class DeckTests
{
	/// <summary>The card the Player's command NAME would take.</summary>
	static UIDeckItem Item(string name)
	{
		return GamePlayer.Find(name).GetComponent<UIDeckItem>();
	}

	/// <summary>
	/// The drag command and the release command form one gesture, so every move in these tests
	/// sends both.
	/// </summary>
	static void Drag(GamePlayer player, string item, string onto)
	{
		player.Execute("drag " + item + " onto " + onto);
		player.Execute("release");
	}

	[Fact]
	public void ASavedDeckKeepsTheCardsMovedInAndOut()
	{
		GamePlayer player;
		Account account = LobbyTests.Lobby(out player);
		player.Execute("click Btn_Deck");
		// The uniq is read before the drag because slot 0 of UIDeckTable holds a different card
		// once this one leaves.
		int outUniq = Item("UIDeckTable/0")._card_uniq;
		Drag(player, "UIDeckTable/0", "EditDeck_Mine_Table");
		// With one card taken out of the full deck, the label drops from 30 to 29, as "29/30".
		Assert.Equal("29/30", TestGame.Label("Deck_Count_Label").text);
		int inUniq = Item("EditDeck_Mine_Table/0")._card_uniq;
		Drag(player, "EditDeck_Mine_Table/0", "UIDeckTable");
		player.Execute("click SaveDeck_Btn");
		player.Execute("click OKBtn");
		// Saving goes through the server, so the test waits until the client deck holds the
		// moved-in card. The server deck is back at 30 after one card out and one card in.
		TestGame.Until(() => Registry._playerInfo._deck_1.ContainsKey(inUniq), 10, "the saved deck");
		Assert.False(Registry._playerInfo._deck_1.ContainsKey(outUniq));
		Assert.Equal(30, account.Decks[0].Count);
		Assert.Contains(account.Decks[0], c => c.card_unique == inUniq);
		Assert.DoesNotContain(account.Decks[0], c => c.card_unique == outUniq);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASoldCardLeavesTheAccountForItsPrice()
	{
		GamePlayer player;
		Account account = LobbyTests.Lobby(out player);
		player.Execute("click Btn_Deck");
		int uniq = Item("EditDeck_Mine_Table/0")._card_uniq;
		player.Execute("click EditDeck_Mine_Table/0");
		player.Execute("click SellButton");
		player.Execute("click OKBtn");
		// The label shows a thousands separator ("1,010") while the account holds the plain number
		// 1010.
		TestGame.Until(() => TestGame.Label("Gold_Label").text == "1,010", 10, "the price of the card");
		Assert.Equal(1010, account.Gold);
		Assert.DoesNotContain(account.Cards, c => c.card_unique == uniq);
		Assert.False(Registry._playerInfo._all_Card.ContainsKey(uniq));
		// After the sale the owned total is 39: one fewer than the 40 cards this account holds in
		// the last test.
		Assert.Equal("39/100", TestGame.Label("Total_Label").text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThreeEnchantedCardsBecomeOneOfTheNextGrade()
	{
		GamePlayer player;
		Account account = LobbyTests.Lobby(out player);
		player.Execute("click Enchant_Button");
		var used = new System.Collections.Generic.List<int>();
		// Index 0 of the owned table is read again on each round, so its uniq is recorded before
		// each drag into slots 1 to 3.
		for (int slot = 1; slot <= 3; slot++)
		{
			used.Add(Item("EditDeck_Mine_Table/0")._card_uniq);
			Drag(player, "EditDeck_Mine_Table/0", "EnchantSlot_" + slot);
		}
		Assert.Equal("100", TestGame.Label("StonePerc_Label").text);
		player.Execute("click EnchantStart_Btn");
		player.Execute("click OKBtn");
		TestGame.Until(() => GamePlayer.Find("EnchantEffect") != null, 10, "the enchant animation");
		player.Wait(1);
		player.Execute("click BackBlack");
		TestGame.Until(() => GamePlayer.Find("EnchantItem/Front/Name_Label") != null, 10, "the turned result card");
		// The enchant result is taken to be the last card added to the account.
		var made = account.Cards.Last();
		Assert.Equal(Registry._cardinfo.GetName(made.card_id), TestGame.Label("EnchantItem/Front/Name_Label").text);
		Assert.Equal(1, Registry._cardinfo.GetGrade(made.card_id));
		TestGame.Until(() => Registry._playerInfo._all_Card.ContainsKey(made.card_unique), 10, "the result card in the owned list");
		Assert.DoesNotContain(account.Cards, c => used.Contains(c.card_unique));
		// The enchant price comes off the account, and the label shows the same figure.
		Assert.Equal(900, account.Gold);
		Assert.Equal("900", TestGame.Label("Gold_Label").text);
		player.Execute("click BackBlack");
		Assert.Null(GamePlayer.Find("UIEnchantResult_Panel"));
		// None of the three cards used in the enchant may still appear on an active deck item.
		Assert.DoesNotContain(GamePlayer.ActiveObjects(), go => go.GetComponent<UIDeckItem>() != null && used.Contains(go.GetComponent<UIDeckItem>()._card_uniq));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheGuidePagesThroughTheSheetByClassAndOwnedCards()
	{
		GamePlayer player;
		LobbyTests.Lobby(out player);
		var guide = Registry._cardinfo._card_info.Values.Where(c => c._cardguide).ToList();
		// There are ten cards per page, so the page count is n/10 rounded up: 25 cards give
		// (25+9)/10 = 3, so "/3".
		System.Func<int, string> pages = n => "/" + (n + 9) / 10;
		player.Execute("click CardGuide_Button");
		Assert.Equal("1" + pages(guide.Count), TestGame.Label("Page_Label").text);
		player.Execute("click Next_Btn");
		Assert.Equal("2" + pages(guide.Count), TestGame.Label("Page_Label").text);
		// Choosing a class goes back to page 1 even though page 2 was open.
		player.Execute("click Class_Group/1");	// the Normal cards
		var normal = guide.Where(c => c._grade == "Normal").ToList();
		Assert.Equal("1" + pages(normal.Count), TestGame.Label("Page_Label").text);
		player.Execute("click Toggle");			// only the owned ones
		// A guide card counts as owned when any owned card has the same card_id.
		var owned = normal.Where(c => Registry._playerInfo._all_Card.Values.Any(u => u.card_id == c._id)).ToList();
		Assert.Equal("1" + pages(owned.Count), TestGame.Label("Page_Label").text);
		Assert.Equal(Registry._cardinfo.GetName(owned[0]._id), TestGame.Label("Card_1/DeckItem/Name_Label").text);
		player.Execute("click Close_Btn");
		Assert.Null(GamePlayer.Find("UICardGuide"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFullDeckAShortDeckAndTooFewCardsToEnchantGiveTheirPopups()
	{
		GamePlayer player;
		Account account = LobbyTests.Lobby(out player);
		player.Execute("click Btn_Deck");
		// Adding a card to a full deck brings up the value-lack popup, and the count stays at
		// 30/30.
		Drag(player, "EditDeck_Mine_Table/0", "UIDeckTable");
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_DECK_EDITING_VALUE_LACK), TestGame.Label("PopupLabel").text);
		Assert.Equal("30/30", TestGame.Label("Deck_Count_Label").text);
		player.Execute("click OKBtn");

		// With one card out, saving brings up the short-deck popup, and the server deck keeps its
		// 30 cards.
		Drag(player, "UIDeckTable/0", "EditDeck_Mine_Table");
		player.Execute("click SaveDeck_Btn");
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_DECK_EDITING_NUMBER_DOWN_LACK), TestGame.Label("PopupLabel").text);
		player.Execute("click OKBtn");
		Assert.Equal(30, account.Decks[0].Count);

		player.Execute("click Enchant_BTN");
		Drag(player, "EditDeck_Mine_Table/0", "EnchantSlot_1");
		player.Execute("click EnchantStart_Btn");
		// A single filled slot is too few to enchant, so the popup appears and all 40 cards stay
		// on the account.
		Assert.Equal(Registry._popString.GetPopupString(POPUP_KEY.ER_ENCHANT_VALUE_LACK), TestGame.Label("PopupLabel").text);
		Assert.Equal(40, account.Cards.Count);
		Assert.Empty(Engine.Exceptions);
	}
}
