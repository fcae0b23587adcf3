
/// <summary>
/// The server's messages as Network hands them to the game: a PacketHeader with packet_id, and the
/// fields of each reply as the game reads them. "LC" replies come from the lobby server, "BC" from
/// the battle server.
/// </summary>
namespace GlobalProtocol
{
	/// <summary>
	/// Base of every reply class. Network turns a reply's JSON object into one of these with
	/// Newtonsoft's ToObject, matching JSON keys to field names. Renaming a field stops it being
	/// filled, and a key the reply lacks leaves the field at 0 or null.
	/// </summary>
	public class PacketHeader
	{
		/// <summary>
		/// Network.HandOn reads this straight from the JSON to pick the receiver before any reply
		/// class is chosen.
		/// </summary>
		public int packet_id;
	}

	/* Lobby server replies */

	public class LoginResponseLC : PacketHeader
	{
		/// <summary>
		/// Filled from the 3002 reply, which also carries result, avatar and nick_name; HandOn
		/// reads those three from the JSON itself, so they have no fields here.
		/// </summary>
		public int gold;
		public int cash;
		public int battle_score;
		public int pvp_win;
		public int pvp_lose;
		public int pvp_draw;
		public int pvp_win_streak;
		public int pve_win;
		public int pve_lose;
		public int single_stage;
		public short card_possession;
		public long plunder_item_time;
		public long exp_item_time;
		public short stamina;
		public long stamina_use_time;
		public int login_combo;
		public int roulette_count;
		public int tutorial_stage;
	}

	public class BuyItemResponseLC : PacketHeader
	{
		public byte buy_result;
		public int gold;
		public int cash;
		public byte out_card_count;
		/// <summary>
		/// Replaced after conversion by a list padded with default entries to max(15,
		/// out_card_count). For example, 3 cards sent with a count of 3 give 15 entries, the last
		/// 12 default.
		/// </summary>
		public UserCard[] result_card;
		/// <summary>
		/// Arrives as a JSON string and is turned into chars by Network's converter; it is set to
		/// an empty array when absent, so readers never get null.
		/// </summary>
		public char[] nick_name;
	}

	public class BuyCashResponseLC : PacketHeader
	{
		public byte buy_result;
		public byte gem_stone;
		public int cash;
		public int gold;
	}

	public class CarhgeGemResponsLC : PacketHeader
	{
		public int buy_result;
		public int stone;
		public int gem;
		public int first_buy;
	}

	/// <summary>
	/// Outside the NetGame scene, HandOn's 3058 case reads these same keys by name, so both paths
	/// depend on the field names.
	/// </summary>
	public class UseGoldResponseLC : PacketHeader
	{
		public int use_result;
		public int result_gold;
	}

	public class UserChargeStaminaResponseLC : PacketHeader
	{
		public byte charge_result;
		public short stamina;
		public int result_gem;
	}

	public class UserStaminaResponseLC : PacketHeader
	{
		public short stamina;
		public long stamina_time;
	}

	/* Battle server replies */

	public class BattleLoadingCompleteResponseBC : PacketHeader
	{
		/// <summary>
		/// Battle replies are converted whole with no padding, so this array has as many entries as
		/// the server sent, or is null when the key is missing.
		/// </summary>
		public UserCard[] hand_card;
	}

	public class RedrawCardResponseBC : PacketHeader
	{
		public UserCard[] hand_card;
	}

	public class DeckOkResponseBC : PacketHeader
	{
		public int uid;
		public CardPack5 hand_card;
		public int library_count;
		public int guest_uid;
		public CardPack5 guest_hand_card;
		public int guest_library_count;
	}

	public class PlayerInfoResponseBC : PacketHeader
	{
		public int uid;
		public int hp;
		public int mana;
		public int card_count;
		public int shield;
	}

	public class TurnPassResponseBC : PacketHeader
	{
		public int uid;
		public int turn;
	}

	public class DrawCardResponseBC : PacketHeader
	{
		public int uid;
		public int card_index;
		public int card_unique;
	}

	public class DropCardResponseBC : PacketHeader
	{
		public int uid;
		public int card_index;
		public int card_unique;
	}

	public class ReleaseCardResponseBC : PacketHeader
	{
		public int uid;
		public int card_index;
		public int card_unique;
	}

	public class SetAttackResponseBC : PacketHeader
	{
		public int uid;
		public int attack_card_index;
		public int attack_card_unique;
		public int target_card_index;
		public int target_card_unique;
	}

	public class AllAttackResponseBC : PacketHeader
	{
		public int uid;
		public int[] attackuniq;
	}

	public class SetDefenseResponseBC : PacketHeader
	{
		public int uid;
		public int defense_card_index;
		public int defense_card_unique;
		public int target_card_index;
		public int target_card_unique;
	}

	public class BattleOverResponseBC : PacketHeader
	{
		public int over_result;
	}

	public class AbilityTargetResponseBC : PacketHeader
	{
		public int uid;
		public int ability_index;
		public int release_card_index;
		public int release_card_uniq;
		public int libType;
		public int targetcard_count;
		public UserCard[] targetcard;
	}

	/// <summary>
	/// Has no fields: its packet id, 4025, alone carries the notice.
	/// </summary>
	public class OpponentOutNotifyBC : PacketHeader
	{
	}

	public class BattleEndResponseBC : PacketHeader
	{
		public int winner_uid;
		public int reward_point;
		public int reward_gold;
		public int reward_exp;
		public int is_one_day_event;
	}
}
