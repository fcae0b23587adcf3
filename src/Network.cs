using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GlobalProtocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/*
 * Protocol: TCP to Registry._server_Host, one JSON object a line: "packet_id" and the fields below.
 * Lobby requests go to _server_LobbyPort (one connection from Connect() on), battle requests (40xx) to
 * _server_BattlePort (from ConnectBattleServer() to ShutdownInGame()). A UserCard is
 * {card_id, card_unique}; a list may be shorter than the game's array (Network pads it with empty
 * cards); a CardPack5 (4008 hand_card, guest_hand_card) is {card_data[5]}. Nicknames are strings.
 * Every request is answered at once by its reply (id + 1): Update waits up to 2 s for it.
 *
 * request id  fields                                   reply id  fields                                    -> RecvQueue setter
 * 1001 version  ver_m ver_n ver_l market               1002  result url                                   SetVersionCheck
 * 1003 login    token market                           1004  result uid                                   Registry._uid, SetLoginResult
 * 3001 lobby login  uid market                         3002  LoginResponseLC fields + result avatar nick_name
 *                                                            event_info[{type index apply_value}]          Registry._event_info/_event_list_count,
 *                                                                                                          SetPlayerBaseInfo, SetLobbyLoginResult
 * 3003 user cards   -                                  3004  card_data[UserCard <=200]                    SetUserCard, SetUserCardResult
 * 3005 user decks   -                                  3006  use_deck deck_count decks[3][UserCard <=44]  SetUserDeck, SetUserDeckResult
 * 3007 avatars      -                                  3008  avatar_data[30 0/1] herodata[30 {hero_level hero_exp}]  SetAvatarResult
 * 3009 mail box     -                                  3010  count mail[UserMail fields]                  SetMailResponse
 * 3011 top rank     -                                  3012  rank_data[10 {nick_name battle_score}] myrank resettimer  SetRankResult
 * 3013 campaign start  stage is_tutorial               3014  stage result is_tutorial                     SetCampaignStartResponse
 * 3015 campaign end    win_lose is_tutorial            3016  result stage is_tutorial                     SetCampaignEndResponse
 * 3017 buy card pack   pack_index                      3018  result gold cash card_count cards[<=15]      BuyPack_Result
 * 3019 buy item        item_index nick_name            3020  BuyItemResponseLC fields                     BuyItem_Result (sendBuyItemIndex set at send)
 * 3021 buy avatar      avatar_index price_type         3022  result gold cash                             SetAvatarBuyResult
 * 3023 use avatar      avatar_index                    3024  result                                       SetAvatarSelectResult
 * 3025 deck modify     deck_index deck[UserCard]       3026  result                                       SetDeckSaveResult
 * 3027 sell card       card_id card_unique             3028  result gold                                  SetSellResult
 * 3029 merge card      cards[3] price_type             3030  result card{UserCard} gold                   SetEnchantResult
 * 3031 buy cash        type index                      3032  BuyCashResponseLC fields                     SetBuyCash
 * 3033 charge gem      market gem_index payment_id order_id  3034  CarhgeGemResponsLC fields           SetChargeGem
 * 3035 stamina         -                               3036  UserStaminaResponseLC fields                 SetStaminaResult
 * 3037 charge stamina  count                           3038  UserChargeStaminaResponseLC fields           ChargeStaminaResult
 * 3039 spin roulette   -                               3040  result res_index                             SetDailyEventResponse
 * 3041 mail open       mail_index nick_name            3042  result nick_name                             SetMailOpenResult
 * 3043 battle record   -                               3044  count record[RecordInfo fields, nick as string]  SetBattleRecord
 * 3045 match           match_type record_index         3046  result hero[2] (result 0: enemy{BattleReadyUserInfo} rank level money)
 *                                                                                                          SetEnemyInfo (when enemy), SetMatchResult
 * 3047 match cancel    -                               3048  result                                       SetMatchCancelResult
 * 3049 match accept    accept                          3050  room map                                     SetAcceptRoomIndex
 * 3051 deck use        deck_index                      3052  result                                       SetDeckSelectResult
 *      (push)                                          3053  deck[UserCard]                               SetEnemyDeckChange
 *      (push)                                          3055  text_index nick_name card_index              SetNoticeNotify
 * 3057 use gold        type gold                       3058  UseGoldResponseLC                            NetGame: push; InGame: SetUseGold
 * Battle (pushed to NetGame._recvq as the GlobalProtocol class named)
 * 4001 battle connect  uid room                        4002  result
 * 4003 battle load     -                               4004  BattleLoadingCompleteResponseBC (+ result)
 * 4005 battle over     -                               4006  BattleOverResponseBC
 * 4007 deck ok         hand_card[5] library_count      4008  DeckOkResponseBC
 * 4009 player info     hp mana card_count shield       4010  PlayerInfoResponseBC
 * 4011 turn pass       turn                            4012  TurnPassResponseBC
 * 4013 draw card       card_index card_unique          4014  DrawCardResponseBC
 * 4015 drop card       card_index card_unique          4016  DropCardResponseBC
 * 4017 release card    card_index card_unique          4018  ReleaseCardResponseBC
 * 4019 ability target  ability_index release_card_index release_card_uniq libType targetcard_count targetcard[7]
 *                                                      4020  AbilityTargetResponseBC
 * 4021 set attack      attack_card_index attack_card_unique is_attack
 *                                                      4022  SetAttackResponseBC (target_* = is_attack)
 * 4023 set defense     defense_card_index defense_card_unique target_card_index target_card_unique
 *                                                      4024  SetDefenseResponseBC
 *      (push)                                          4025  OpponentOutNotifyBC
 * 4026 battle end      uid die_count                   4027  BattleEndResponseBC
 * 4028 all attack      uid attackuniq[7]               4029  AllAttackResponseBC
 * 4030 redraw          -                               4031  RedrawCardResponseBC
 */

/// <summary>
/// The game's connection to the lobby and battle servers (Registry._server_*): each Send* sends one
/// request, and the replies reach the game through the scene's RecvQueue setters and NetRecvQueue.
/// The connections are static, so they outlive scene changes; the Network component of the scene
/// alive hands the received replies on in its Update.
/// </summary>
public class Network : MonoBehaviour {

	/// <summary>
	/// The item index of the last SendItemBuyReqest, read when its reply comes.
	/// </summary>
	public short sendBuyItemIndex;

	/// <summary>
	/// One TCP connection: lines are written by the game and read on a thread into the inbox.
	/// </summary>
	class Link
	{
		public TcpClient _client;
		public StreamWriter _writer;
		public bool _open;
	}

	static Link _lobby;
	static Link _battle;
	static readonly Queue<JObject> _inbox = new Queue<JObject>();
	// Requests sent since the last reply: Update waits a little for the reply so that it is handed on
	// in the next frame, whatever the frame rate.
	static int _waiting;
	static string _token;

	static readonly JsonSerializer _json = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new CharsConverter() } });

	/// <summary>
	/// The nicknames are strings on the wire and char arrays in the game's structs.
	/// </summary>
	class CharsConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(char[]);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return reader.TokenType == JsonToken.Null ? null : reader.Value.ToString().ToCharArray();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(new string((char[])value).TrimEnd('\0'));
		}
	}

	static readonly Dictionary<int, Type> _battleReplies = new Dictionary<int, Type> {
		{ 3058, typeof(UseGoldResponseLC) }, { 4002, typeof(PacketHeader) },
		{ 4004, typeof(BattleLoadingCompleteResponseBC) }, { 4006, typeof(BattleOverResponseBC) },
		{ 4008, typeof(DeckOkResponseBC) }, { 4010, typeof(PlayerInfoResponseBC) },
		{ 4012, typeof(TurnPassResponseBC) }, { 4014, typeof(DrawCardResponseBC) },
		{ 4016, typeof(DropCardResponseBC) }, { 4018, typeof(ReleaseCardResponseBC) },
		{ 4020, typeof(AbilityTargetResponseBC) }, { 4022, typeof(SetAttackResponseBC) },
		{ 4024, typeof(SetDefenseResponseBC) }, { 4025, typeof(OpponentOutNotifyBC) },
		{ 4027, typeof(BattleEndResponseBC) }, { 4029, typeof(AllAttackResponseBC) },
		{ 4031, typeof(RedrawCardResponseBC) },
	};

	void Update()
	{
		List<JObject> replies = new List<JObject>();
		lock (_inbox)
		{
			if (_waiting > 0 && _inbox.Count == 0)
			{
				Monitor.Wait(_inbox, 2000);
			}
			_waiting = 0;
			while (_inbox.Count > 0)
			{
				replies.Add(_inbox.Dequeue());
			}
		}
		foreach (JObject reply in replies)
		{
			try
			{
				HandOn(reply);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	static Link Open(int port)
	{
		Link link = new Link();
		try
		{
			link._client = new TcpClient(Registry._server_Host, port);
		}
		catch (SocketException e)
		{
			Debug.Log("connect " + Registry._server_Host + ":" + port + " failed: " + e.Message);
			return null;
		}
		link._client.NoDelay = true;
		link._writer = new StreamWriter(link._client.GetStream(), new UTF8Encoding(false));
		link._writer.AutoFlush = true;
		link._open = true;
		Thread reader = new Thread(() => Receive(link));
		reader.IsBackground = true;
		reader.Start();
		return link;
	}

	static void Receive(Link link)
	{
		try
		{
			StreamReader reader = new StreamReader(link._client.GetStream(), Encoding.UTF8);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				JObject reply = JObject.Parse(line);
				lock (_inbox)
				{
					_inbox.Enqueue(reply);
					_waiting = 0;
					Monitor.PulseAll(_inbox);
				}
			}
		}
		catch (IOException) { }
		catch (ObjectDisposedException) { }
		catch (InvalidOperationException) { }
		link._open = false;
	}

	static void Close(Link link)
	{
		if (link != null)
		{
			link._open = false;
			link._client.Close();
		}
	}

	static void Send(Link link, int id, JObject fields)
	{
		if (link == null || !link._open)
		{
			Debug.Log("packet " + id + " not sent: no connection");
			return;
		}
		fields["packet_id"] = id;
		lock (_inbox)
		{
			_waiting++;
		}
		try
		{
			link._writer.WriteLine(fields.ToString(Formatting.None));
		}
		catch (IOException)
		{
			link._open = false;
		}
	}

	static void Lobby(int id, JObject fields)
	{
		Send(_lobby, id, fields);
	}

	static void Battle(int id, JObject fields)
	{
		Send(_battle, id, fields);
	}

	static JToken Cards(UserCard[] cards)
	{
		return cards == null ? new JArray() : JArray.FromObject(cards, _json);
	}

	static T Read<T>(JToken token)
	{
		return token == null || token.Type == JTokenType.Null ? default(T) : token.ToObject<T>(_json);
	}

	static UserCard[] CardList(JToken token, int size)
	{
		UserCard[] cards = new UserCard[size];
		UserCard[] got = Read<UserCard[]>(token) ?? new UserCard[0];
		Array.Copy(got, cards, Math.Min(got.Length, size));
		return cards;
	}

	static string Text(JToken token)
	{
		return token == null || token.Type == JTokenType.Null ? null : (string)token;
	}

	/// <summary>
	/// The queue of the scene the game is in (Registry._scene is set before each level load).
	/// </summary>
	static RecvQueue SceneQueue()
	{
		switch (Registry._scene)
		{
		case GameScene._Scene_First:
			return FirstGame._recvq;
		case GameScene._Scene_OutGame:
			return OutGame._recvq;
		case GameScene._Scene_InGame:
			return InGame._recvq;
		}
		return null;
	}

	static void HandOn(JObject m)
	{
		int id = (int)m["packet_id"];
		Type type;
		if (Registry._scene == GameScene._Scene_NetGame)
		{
			if (_battleReplies.TryGetValue(id, out type) && NetGame._recvq != null)
			{
				NetGame._recvq.Push((PacketHeader)m.ToObject(type, _json));
			}
			return;
		}
		RecvQueue q = SceneQueue();
		if (q == null)
		{
			return;
		}
		int result = (int?)m["result"] ?? 0;
		switch (id)
		{
		case 1002:
			q.SetVersionCheck(result, Text(m["url"]));
			break;
		case 1004:
			Registry._uid = (int)m["uid"];
			q.SetLoginResult();
			break;
		case 3002:
			{
				PriceEventInfo[] events = Read<PriceEventInfo[]>(m["event_info"]) ?? new PriceEventInfo[0];
				Registry._event_info = events;
				Registry._event_list_count = events.Length;
				q.SetPlayerBaseInfo(m.ToObject<LoginResponseLC>(_json));
				q.SetLobbyLoginResult(result, (int)m["avatar"], Text(m["nick_name"]));
			}
			break;
		case 3004:
			{
				AllUserCard all;
				all.card_data = CardList(m["card_data"], 200);
				q.SetUserCard(all);
				q.SetUserCardResult();
			}
			break;
		case 3006:
			{
				UserDeck[] decks = new UserDeck[3];
				JArray list = (JArray)m["decks"];
				for (int i = 0; i < 3; i++)
				{
					decks[i].card_data = CardList(list != null && i < list.Count ? list[i] : null, 44);
				}
				q.SetUserDeck(decks[0], decks[1], decks[2]);
				q.SetUserDeckResult((int)m["use_deck"], (int)m["deck_count"]);
			}
			break;
		case 3008:
			{
				AvatarInfo avatars;
				avatars.avatar_data = new byte[30];
				avatars.herodata = new HeroData[30];
				byte[] have = Read<byte[]>(m["avatar_data"]);
				HeroData[] heroes = Read<HeroData[]>(m["herodata"]);
				Array.Copy(have, avatars.avatar_data, Math.Min(have.Length, 30));
				Array.Copy(heroes, avatars.herodata, Math.Min(heroes.Length, 30));
				q.SetAvatarResult(avatars);
			}
			break;
		case 3010:
			{
				UserMail[] mail = new UserMail[50];
				UserMail[] got = Read<UserMail[]>(m["mail"]);
				Array.Copy(got, mail, Math.Min(got.Length, 50));
				q.SetMailResponse(mail, (int)m["count"]);
			}
			break;
		case 3012:
			{
				TopRanker top;
				top.rank_data = new RankInfo[10];
				RankInfo[] got = Read<RankInfo[]>(m["rank_data"]) ?? new RankInfo[0];
				Array.Copy(got, top.rank_data, Math.Min(got.Length, 10));
				for (int i = 0; i < 10; i++)
				{
					if (top.rank_data[i].nick_name == null)
					{
						top.rank_data[i].nick_name = new char[0];
					}
				}
				q.SetRankResult(top, (int)m["myrank"], (long)m["resettimer"]);
			}
			break;
		case 3014:
			q.SetCampaignStartResponse((int)m["stage"], result, (byte)(int)m["is_tutorial"]);
			break;
		case 3016:
			q.SetCampaignEndResponse(result, (int)m["stage"], (byte)(int)m["is_tutorial"]);
			break;
		case 3018:
			{
				CardPack15 pack;
				pack.card_data = CardList(m["cards"], 15);
				q.BuyPack_Result(result, (int?)m["gold"] ?? 0, (int?)m["cash"] ?? 0, (int?)m["card_count"] ?? 0, pack);
			}
			break;
		case 3020:
			{
				BuyItemResponseLC item = m.ToObject<BuyItemResponseLC>(_json);
				if (item.nick_name == null)
				{
					item.nick_name = new char[0];
				}
				item.result_card = CardList(m["result_card"], Math.Max(15, (int)item.out_card_count));
				q.BuyItem_Result(item);
			}
			break;
		case 3022:
			q.SetAvatarBuyResult(result, (int)m["gold"], (int)m["cash"]);
			break;
		case 3024:
			q.SetAvatarSelectResult(result);
			break;
		case 3026:
			q.SetDeckSaveResult(result);
			break;
		case 3028:
			q.SetSellResult(result, (int)m["gold"]);
			break;
		case 3030:
			q.SetEnchantResult(result, Read<UserCard>(m["card"]), (int)m["gold"]);
			break;
		case 3032:
			q.SetBuyCash(m.ToObject<BuyCashResponseLC>(_json));
			break;
		case 3034:
			q.SetChargeGem(m.ToObject<CarhgeGemResponsLC>(_json));
			break;
		case 3036:
			q.SetStaminaResult(m.ToObject<UserStaminaResponseLC>(_json));
			break;
		case 3038:
			q.ChargeStaminaResult(m.ToObject<UserChargeStaminaResponseLC>(_json));
			break;
		case 3040:
			q.SetDailyEventResponse(result, (int)m["res_index"]);
			break;
		case 3042:
			q.SetMailOpenResult(result, Text(m["nick_name"]));
			break;
		case 3044:
			{
				RecordInfo[] records = new RecordInfo[10];
				RecordInfo[] got = Read<RecordInfo[]>(m["record"]);
				Array.Copy(got, records, Math.Min(got.Length, 10));
				q.SetBattleRecord(records, (int)m["count"]);
			}
			break;
		case 3046:
			if (m["enemy"] != null)
			{
				BattleReadyUserInfo enemy = Read<BattleReadyUserInfo>(m["enemy"]);
				enemy.deck = CardList(m["enemy"]["deck"], 44);
				enemy.hero = CardList(m["enemy"]["hero"], 2);
				q.SetEnemyInfo(enemy, (int)m["rank"], (int)m["level"], (int)m["money"]);
			}
			q.SetMatchResult(result, CardList(m["hero"], 2));
			break;
		case 3048:
			q.SetMatchCancelResult(result);
			break;
		case 3050:
			q.SetAcceptRoomIndex((int)m["room"], (int)m["map"]);
			break;
		case 3052:
			q.SetDeckSelectResult(result);
			break;
		case 3053:
			{
				UserDeck deck;
				deck.card_data = CardList(m["deck"], 44);
				q.SetEnemyDeckChange(deck);
			}
			break;
		case 3055:
			q.SetNoticeNotify((int)m["text_index"], Text(m["nick_name"]), (int)m["card_index"]);
			break;
		case 3058:
			q.SetUseGold((int)m["use_result"], (int)m["result_gold"]);
			break;
		default:
			Debug.Log("packet " + id + " has no receiver");
			break;
		}
	}

	public void Connect()
	{
		// A new login: the old connections and what they left unread go.
		Close(_lobby);
		Close(_battle);
		_battle = null;
		lock (_inbox)
		{
			_inbox.Clear();
		}
		_lobby = Open(Registry._server_LobbyPort);
		if (_lobby != null)
		{
			((StageLogin)FirstGame._stage.GetCurComponent())._server_Connect = true;
		}
	}

	public bool ConnectLobbyServer()
	{
		// The login and the lobby share the connection made by Connect.
		return _lobby != null && _lobby._open;
	}

	public void SendVersionCheck(int verM, int verN, int verL, Market_ID market)
	{
		Lobby(1001, new JObject { ["ver_m"] = verM, ["ver_n"] = verN, ["ver_l"] = verL, ["market"] = (int)market });
	}

	public void SendLogin(string token, Market_ID market)
	{
		_token = token;
		Lobby(1003, new JObject { ["token"] = token, ["market"] = (int)market });
	}

	public void SendLobbyLogin(int uid, Market_ID market)
	{
		Lobby(3001, new JObject { ["uid"] = uid, ["market"] = (int)market });
	}

	public void SendUserCard()
	{
		Lobby(3003, new JObject());
	}

	public void SendUserDeck()
	{
		Lobby(3005, new JObject());
	}

	public void SendAvatarRequest()
	{
		Lobby(3007, new JObject());
	}

	public void SendSetMailBoxRequest()
	{
		Lobby(3009, new JObject());
	}

	public void SendTopRank()
	{
		Lobby(3011, new JObject());
	}

	public void SendSetMailBoxOpenRequst(int mailIndex, string nickname)
	{
		Lobby(3041, new JObject { ["mail_index"] = mailIndex, ["nick_name"] = nickname });
	}

	public void SendAvatarUseRequest(int avatarIndex)
	{
		Lobby(3023, new JObject { ["avatar_index"] = avatarIndex });
	}

	public void SendBuyAvatarRequest(int avatarIndex, int priceType)
	{
		Lobby(3021, new JObject { ["avatar_index"] = avatarIndex, ["price_type"] = priceType });
	}

	public void SendBuyCardPackRequest(int packIndex)
	{
		Lobby(3017, new JObject { ["pack_index"] = packIndex });
	}

	public void SendItemBuyReqest(int itemIndex, string nickname = null)
	{
		sendBuyItemIndex = (short)itemIndex;
		Lobby(3019, new JObject { ["item_index"] = itemIndex, ["nick_name"] = nickname });
	}

	public void SendBuyCashRequest(byte gemStoneType, short index)
	{
		Lobby(3031, new JObject { ["type"] = gemStoneType, ["index"] = index });
	}

	public void SendChargeGemRequest(Market_ID market, int gemIndex, int paymentId, string orderId)
	{
		Lobby(3033, new JObject { ["market"] = (int)market, ["gem_index"] = gemIndex, ["payment_id"] = paymentId, ["order_id"] = orderId });
	}

	public void SendDeckModifyRequest(int deckIndex, UserDeck deck)
	{
		Lobby(3025, new JObject { ["deck_index"] = deckIndex, ["deck"] = Cards(deck.card_data) });
	}

	public void SendDeckUseRequest(int deckIndex)
	{
		Lobby(3051, new JObject { ["deck_index"] = deckIndex });
	}

	public void SendMergeCard(CardPack3 cards, int priceType)
	{
		Lobby(3029, new JObject { ["cards"] = Cards(cards.card_data), ["price_type"] = priceType });
	}

	public void SendSellCard(int cardIndex, int cardUnique)
	{
		Lobby(3027, new JObject { ["card_id"] = cardIndex, ["card_unique"] = cardUnique });
	}

	public void SendSpinRouletteRequest()
	{
		Lobby(3039, new JObject());
	}

	public void SendUserStaminaRequest()
	{
		Lobby(3035, new JObject());
	}

	public void SendUserChargeStaminaRequest(short count)
	{
		Lobby(3037, new JObject { ["count"] = count });
	}

	public void SendBattleRecordRequest()
	{
		Lobby(3043, new JObject());
	}

	public void SendMatchRequest(int matchType, int recordIndex)
	{
		Lobby(3045, new JObject { ["match_type"] = matchType, ["record_index"] = recordIndex });
	}

	public void SendMatchAccept(int accept)
	{
		Lobby(3049, new JObject { ["accept"] = accept });
	}

	public void SendMatchCancelRequest()
	{
		Lobby(3047, new JObject());
	}

	public void SendCampaignStart(int stage, int tutorial)
	{
		Lobby(3013, new JObject { ["stage"] = stage, ["is_tutorial"] = tutorial });
	}

	public void SendCampaignEndResult(int winLose, int value)
	{
		Lobby(3015, new JObject { ["win_lose"] = winLose, ["is_tutorial"] = value });
	}

	public void ConnectBattleServer()
	{
		Close(_battle);
		_battle = Open(Registry._server_BattlePort);
		if (_battle != null)
		{
			((StageMatch)OutGame._stage.GetCurComponent())._battle_server_connect = true;
		}
	}

	public void IsReconnect()
	{
		// After the pay activity the lobby connection may have dropped: connect again and log the
		// account in again, so that the charge request that follows reaches it.
		if (_lobby == null || !_lobby._open)
		{
			Close(_lobby);
			_lobby = Open(Registry._server_LobbyPort);
			SendLogin(_token, Registry._MARKET_ID);
			SendLobbyLogin(Registry._uid, Registry._MARKET_ID);
		}
	}

	public void ShutdownInGame()
	{
		Close(_battle);
		_battle = null;
	}

	public void SendBattleConnectRequest(int uid, int roomIndex)
	{
		Battle(4001, new JObject { ["uid"] = uid, ["room"] = roomIndex });
	}

	public void SendBattleLoad()
	{
		Battle(4003, new JObject());
	}

	public void SendDeckOKRequest(CardPack5 hand, int count)
	{
		Battle(4007, new JObject { ["hand_card"] = Cards(hand.card_data), ["library_count"] = count });
	}

	public void SendUseRedrawRequest(int type, int gold)
	{
		Lobby(3057, new JObject { ["type"] = type, ["gold"] = gold });
	}

	public void SendRedrawCardRequest()
	{
		Battle(4030, new JObject());
	}

	public void SendTurnPassRequest(TURNPHASE phase)
	{
		Battle(4011, new JObject { ["turn"] = (int)phase });
	}

	public void SendDrawCardRequest(int cardIndex, int cardUnique)
	{
		Battle(4013, new JObject { ["card_index"] = cardIndex, ["card_unique"] = cardUnique });
	}

	public void SendDropCardRequest(int cardIndex, int cardUnique)
	{
		Battle(4015, new JObject { ["card_index"] = cardIndex, ["card_unique"] = cardUnique });
	}

	public void SendReleaseCardRequest(int cardIndex, int cardUnique)
	{
		Battle(4017, new JObject { ["card_index"] = cardIndex, ["card_unique"] = cardUnique });
	}

	public void SendAbilityTargetRequest(int abilityIndex, int releaseCardIndex, int releaseCardUnique, int libType, int count, UserCard[] targets)
	{
		Battle(4019, new JObject { ["ability_index"] = abilityIndex, ["release_card_index"] = releaseCardIndex, ["release_card_uniq"] = releaseCardUnique,
			["libType"] = libType, ["targetcard_count"] = count, ["targetcard"] = Cards(targets) });
	}

	public void SendSetAttackRequest(int cardIndex, int cardUnique, int type)
	{
		Battle(4021, new JObject { ["attack_card_index"] = cardIndex, ["attack_card_unique"] = cardUnique, ["is_attack"] = type });
	}

	public void SendAllAttackRequest(int uid, int[] attackUniques)
	{
		Battle(4028, new JObject { ["uid"] = uid, ["attackuniq"] = new JArray(attackUniques ?? new int[0]) });
	}

	public void SendSetDefenseRequest(int cardIndex, int cardUnique, int targetIndex, int targetUnique)
	{
		Battle(4023, new JObject { ["defense_card_index"] = cardIndex, ["defense_card_unique"] = cardUnique,
			["target_card_index"] = targetIndex, ["target_card_unique"] = targetUnique });
	}

	public void SendPlayerInfoRequst(int hp, int mana, int count, int shield)
	{
		Battle(4009, new JObject { ["hp"] = hp, ["mana"] = mana, ["card_count"] = count, ["shield"] = shield });
	}

	public void SendSetBattleEndRequest(int uid, int dieCardCount)
	{
		Battle(4026, new JObject { ["uid"] = uid, ["die_count"] = dieCardCount });
	}

	public void SendBattleOver()
	{
		Battle(4005, new JObject());
	}
}
