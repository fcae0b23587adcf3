using UnityEngine;

/// <summary>
/// The game's connection to the lobby and battle servers (Registry._server_*): each Send* sends one
/// request, and the replies reach the game through the scene's RecvQueue setters and NetRecvQueue.
/// Declared here with the members the game calls; the bodies are written by issue 5 (connection,
/// login and lobby requests) and issue 7 (matching and battle members).
/// </summary>
public class Network : MonoBehaviour {

	/// <summary>
	/// The item index of the last SendItemBuyReqest, read when its reply comes.
	/// </summary>
	public short sendBuyItemIndex;

	public void Connect()
	{
		// Written by issue 5.
	}

	public bool ConnectLobbyServer()
	{
		// Written by issue 5.
		return false;
	}

	public void SendVersionCheck(int verM, int verN, int verL, Market_ID market)
	{
		// Written by issue 5.
	}

	public void SendLogin(string token, Market_ID market)
	{
		// Written by issue 5.
	}

	public void SendLobbyLogin(int uid, Market_ID market)
	{
		// Written by issue 5.
	}

	public void SendUserCard()
	{
		// Written by issue 5.
	}

	public void SendUserDeck()
	{
		// Written by issue 5.
	}

	public void SendAvatarRequest()
	{
		// Written by issue 5.
	}

	public void SendSetMailBoxRequest()
	{
		// Written by issue 5.
	}

	public void SendTopRank()
	{
		// Written by issue 5.
	}

	public void SendSetMailBoxOpenRequst(int mailIndex, string nickname)
	{
		// Written by issue 5.
	}

	public void SendAvatarUseRequest(int avatarIndex)
	{
		// Written by issue 5.
	}

	public void SendBuyAvatarRequest(int avatarIndex, int priceType)
	{
		// Written by issue 5.
	}

	public void SendBuyCardPackRequest(int packIndex)
	{
		// Written by issue 5.
	}

	public void SendItemBuyReqest(int itemIndex, string nickname = null)
	{
		// Written by issue 5.
	}

	public void SendBuyCashRequest(byte gemStoneType, short index)
	{
		// Written by issue 5.
	}

	public void SendChargeGemRequest(Market_ID market, int gemIndex, int paymentId, string orderId)
	{
		// Written by issue 5.
	}

	public void SendDeckModifyRequest(int deckIndex, UserDeck deck)
	{
		// Written by issue 5.
	}

	public void SendDeckUseRequest(int deckIndex)
	{
		// Written by issue 5.
	}

	public void SendMergeCard(CardPack3 cards, int priceType)
	{
		// Written by issue 5.
	}

	public void SendSellCard(int cardIndex, int cardUnique)
	{
		// Written by issue 5.
	}

	public void SendSpinRouletteRequest()
	{
		// Written by issue 5.
	}

	public void SendUserStaminaRequest()
	{
		// Written by issue 5.
	}

	public void SendUserChargeStaminaRequest(short count)
	{
		// Written by issue 5.
	}

	public void SendBattleRecordRequest()
	{
		// Written by issue 5.
	}

	public void SendMatchRequest(int matchType, int recordIndex)
	{
		// Written by issue 7.
	}

	public void SendMatchAccept(int accept)
	{
		// Written by issue 7.
	}

	public void SendMatchCancelRequest()
	{
		// Written by issue 7.
	}

	public void SendCampaignStart(int stage, int tutorial)
	{
		// Written by issue 7.
	}

	public void SendCampaignEndResult(int winLose, int value)
	{
		// Written by issue 7.
	}

	public void ConnectBattleServer()
	{
		// Written by issue 7.
	}

	public void IsReconnect()
	{
		// Written by issue 7.
	}

	public void ShutdownInGame()
	{
		// Written by issue 7.
	}

	public void SendBattleConnectRequest(int uid, int roomIndex)
	{
		// Written by issue 7.
	}

	public void SendBattleLoad()
	{
		// Written by issue 7.
	}

	public void SendDeckOKRequest(CardPack5 hand, int count)
	{
		// Written by issue 7.
	}

	public void SendUseRedrawRequest(int type, int gold)
	{
		// Written by issue 7.
	}

	public void SendRedrawCardRequest()
	{
		// Written by issue 7.
	}

	public void SendTurnPassRequest(TURNPHASE phase)
	{
		// Written by issue 7.
	}

	public void SendDrawCardRequest(int cardIndex, int cardUnique)
	{
		// Written by issue 7.
	}

	public void SendDropCardRequest(int cardIndex, int cardUnique)
	{
		// Written by issue 7.
	}

	public void SendReleaseCardRequest(int cardIndex, int cardUnique)
	{
		// Written by issue 7.
	}

	public void SendAbilityTargetRequest(int abilityIndex, int releaseCardIndex, int releaseCardUnique, int libType, int count, UserCard[] targets)
	{
		// Written by issue 7.
	}

	public void SendSetAttackRequest(int cardIndex, int cardUnique, int type)
	{
		// Written by issue 7.
	}

	public void SendAllAttackRequest(int uid, int[] attackUniques)
	{
		// Written by issue 7.
	}

	public void SendSetDefenseRequest(int cardIndex, int cardUnique, int targetIndex, int targetUnique)
	{
		// Written by issue 7.
	}

	public void SendPlayerInfoRequst(int hp, int mana, int count, int shield)
	{
		// Written by issue 7.
	}

	public void SendSetBattleEndRequest(int uid, int dieCardCount)
	{
		// Written by issue 7.
	}

	public void SendBattleOver()
	{
		// Written by issue 7.
	}
}
