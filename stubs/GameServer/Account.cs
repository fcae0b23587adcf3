// Stand-in for the game's servers: one account per login, kept in memory.
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>A card of an account: the game's UserCard.</summary>
	public class Card
	{
		public int card_id;
		public int card_unique;
	}

	/// <summary>A mail of an account: the game's UserMail.</summary>
	public class Mail
	{
		public int mail_index;
		public int is_open;
		public int sender_id;	// mail2 sheet index (who sent it)
		public int text_id;		// mail1 sheet index (what it says)
		public int event_id;
		public int item_index;	// 100 gold, 101 cash, 10/11/12 stamina, or an ItemPack index
		public int item_value;
		public long send_time;	// Unix seconds
	}

	/// <summary>The level and experience of one hero: the game's HeroData.</summary>
	public class Hero
	{
		public int hero_level;
		public int hero_exp;
	}

	public class Account
	{
		public string Login;
		public int Uid;
		public string Nickname;
		public int Gold;			// stones, in the game's words
		public int Cash;			// gems
		public int Stamina;
		public long StaminaUseTime;
		public int BattleScore;
		public int PvpWin, PvpLose, PvpDraw, PvpWinStreak, PveWin, PveLose;
		public int SingleStage;		// the campaign stage reached
		public int CardPossession;	// card slots
		public long PlunderItemTime, ExpItemTime;
		public int LoginCombo;		// 1..7
		public int RouletteCount;	// 1: the daily roulette is shown at the lobby
		public int TutorialStage;	// below 2: the lobby sends the player to the tutorial
		public int Avatar;			// the hero in use (AvataTables index)
		public byte[] Avatars = new byte[30];		// 1: owned
		public Hero[] Heroes = new Hero[30];
		public List<Card> Cards = new List<Card>();
		public List<Card>[] Decks = { new List<Card>(), new List<Card>(), new List<Card>() };
		public int UseDeck;
		public int DeckCount;		// decks open, 1..3
		public List<Mail> Mails = new List<Mail>();
		public int NextUnique, NextMail;
	}

	public partial class GameServer
	{
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
	}
}
