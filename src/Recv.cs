/*
 * Holds the latest reply to each kind of server message so that other code can poll for it. Most
 * groups pair stored values with a "complete" flag. A Set… method writes the values, sometimes
 * also pushing them into the shared Registry player or enemy objects, and raises the flag. The
 * flag stays raised until someone calls the matching Set…Complete(false). InitRecvValue resets a
 * subset of these groups. SendQueue separately stores string entries under keys taken from a
 * counter that only ever goes up.
 */
using System.Collections.Generic;

public class RecvQueue
{
	/// <summary>
	/// Calls InitRecvValue so that a fresh queue starts with the same values that a later reset
	/// produces.
	/// </summary>
	public RecvQueue(){
		InitRecvValue ();
	}

	/// <summary>
	/// Resets only the fields listed below. Other groups, such as deck save, enchant, rank, mail,
	/// daily event, buy cash and the in-game draw, drop and attack flags, keep whatever they last
	/// held across a reset. _match_complete is also left unchanged here, though its result is
	/// cleared.
	/// </summary>
	public void InitRecvValue()
	{
		_version_result = 0;
		_version_check_complete = false;

		// login 
		_login_complete = false;

		// lobbylogin
		_lobbylogin_result = 0;
		_lobbylogin_complete = false;
		
		// recv usercard
		_usercard_complete = false;
		
		// recv userdeck
		_userdeck_complete = false;
		// Starts at -1 rather than 0 and keeps that value until SetUserDeckResult stores the
		// reported one.
		_user_use_deck = -1;
		_user_have_deck_count = 0;
		
		// recv avatar
		_avatarInfo = new int[30];
		_hero_level = new HeroData[30];
		_avatar_complete = false;
		
		// buypack
		_buy_result = 0;
		_buy_gold = 0;
		_buy_cash = 0;
		_buy_complete = false;
		_buy_pack_kind = 0;

		// buy avatar
		_buy_avatar_result = 0;
		_buy_avatar_complete = false;
		_buy_avatar_gold = 0;
		_buy_avatar_cash = 0;
		
		// select avatar
		_select_avatar_result = 0;
		_select_avatar_complete = false;

		// deck_select
		_deck_select_result = 0;
		_deck_select_complete = false;

		// steminal
		stamina = 0;
		stamina_use_time = 0;
		change_stamina = false;
		
		//match
		_match_result = 0;
		_enemyinfo_recv = false;

		// match cancel
		_match_cancel_result = 0;
		_match_cancel_complete = false;

		// acceptroom 
		_match_accept_roomindex = 0;
		_match_accept_complete = false;

		// battleend result
		_battle_over_result = 0;
		_battle_over_complete = false;

		// battle connect
		_battle_connect = 0;
		_battle_connect_complete = false;

		// battle load
		_battle_load_result = 0;
		_battle_load_complete = false;

		// sell
		_sell_complete = false;
		// Unlike the other result codes, the sell result resets to -1 rather than 0.
		_sell_result = -1;

		/////////// ingame recieve queue
		_recv_deckok_complete = false;
		_recv_turnpass_complete = false;
		_recv_campstart_complete = false;
		_recv_camp_start_index = 0;
		_recv_camp_start_result = 0;
		_recv_campend_complete = false;
		_recv_camp_end_result = 0;
		_recv_camp_end_index = 0;
		_recv_camp_end_is_tutorial = 0;

	}

	private int _version_result;
	private bool _version_check_complete;
	/// <summary>
	/// The field initializer means GetVersionURL returns an empty string, not null, before any
	/// version reply arrives. InitRecvValue does not touch this field.
	/// </summary>
	private string _version_down_url = string.Empty;
	/// <summary>
	/// Writes the result code and URL first and raises the flag last, so a reader that sees the
	/// flag finds both values already filled in.
	/// </summary>
	public void SetVersionCheck( int result, string verurl ){
		_version_result = result;
		_version_down_url = verurl;
		SetVersionComplete( true );
	}
	public int VersionResult(){
		return _version_result;
	}
	public string GetVersionURL(){
		return _version_down_url;
	}
	public void SetVersionComplete(bool chk){ _version_check_complete = chk;	}
	public bool GetVersionComplete(){ return _version_check_complete; }

	// login
	private bool _login_complete;
	/// <summary>
	/// This reply carries no payload. It only raises the login flag.
	/// </summary>
	public void SetLoginResult(){ SetLoginComplete (true); }
	public void SetLoginComplete(bool comp){ _login_complete = comp; }
	public bool GetLoginComplete(){ return _login_complete; }


	// lobby login
	private int _lobbylogin_result;
	private bool _lobbylogin_complete;
	/// <summary>
	/// Only the result code is kept in this object. The avatar index and nickname go straight into
	/// Registry._playerInfo, so readers must fetch them from there.
	/// </summary>
	public void SetLobbyLoginResult(int result, int avatar, string nick){
		_lobbylogin_result = result;
		Registry._playerInfo._select_avatar = avatar;
		Registry._playerInfo.SetPlayerName( nick );
		SetLobbyLoginComplete( true );
    }
		/// <summary>
		/// Copies the login response fields into Registry._playerInfo and also sets
		/// Registry._tutorial_stage. There is no complete flag for this step, so nothing here
		/// signals to a poller that it has run.
		/// </summary>
		public void SetPlayerBaseInfo(GlobalProtocol.LoginResponseLC result_packet)
		{
			Registry._playerInfo.SetPlayerGold( result_packet.gold );
			Registry._playerInfo.SetPlayerCash( result_packet.cash );
			Registry._playerInfo.SetBattleScore( result_packet.battle_score );
			Registry._playerInfo.SetPlayerWin( result_packet.pvp_win );
			Registry._playerInfo.SetPlayerLose( result_packet.pvp_lose );
			Registry._playerInfo.SetPlayerSingleStage( result_packet.single_stage );
			// Rank is forced to 0 whatever the packet holds. SetRankResult is the only method in
			// this class that writes a real rank.
			Registry._playerInfo.SetPlayerRank( 0 );
			Registry._playerInfo.SetPlayerDraw( result_packet.pvp_draw );
			Registry._playerInfo.SetPlayerWinStreak( result_packet.pvp_win_streak );
			Registry._playerInfo.SetPlayerPveWin( result_packet.pve_win );
			Registry._playerInfo.SetPlayerPveLose( result_packet.pve_lose );
			Registry._playerInfo.SetCardPossession( result_packet.card_possession );
			Registry._playerInfo.plunder_item_time = result_packet.plunder_item_time;
			Registry._playerInfo.exp_item_time = result_packet.exp_item_time;
			Registry._playerInfo.stamina = result_packet.stamina;
			Registry._playerInfo.stamina_use_time = result_packet.stamina_use_time;
			Registry._playerInfo._combo_Point = result_packet.login_combo;
			Registry._playerInfo._roulette_count = result_packet.roulette_count;
			Registry._tutorial_stage = result_packet.tutorial_stage;
			UnityEngine.Debug.Log(" roulette count : " + result_packet.roulette_count );
		}
	/// <summary>
	/// These daily event fields are public and have no Set…Complete helper, so clearing the flag
	/// means writing the field directly. InitRecvValue does not reset them.
	/// </summary>
	public int _daily_event_result;
	public int _daily_event_res_index;
	public bool _daily_event_complete;

	/// <summary>
	/// Unlike most setters here, this one raises the flag before it stores the values.
	/// </summary>
	public void SetDailyEventResponse(int useresult, int res_index){
		_daily_event_complete = true;

		_daily_event_result = useresult;
		_daily_event_res_index = res_index;
	}

	public void SetLobbyLoginComplete(bool comp){ _lobbylogin_complete = comp; }
	public int GetLobbyLoginResult(){ return _lobbylogin_result; }
	public bool GetLobbyLoginComplete(){ return _lobbylogin_complete; }

	// recv usercard
	private bool _usercard_complete;
	/// <summary>
	/// The user card flag is raised by this method, while the card data arrives through
	/// SetUserCard. A reader depends on both calls having been made.
	/// </summary>
	public void SetUserCardResult(){ SetUserCardComplete (true); }
	public void SetUserCardComplete(bool comp){ _usercard_complete = comp; }
	/// <summary>
	/// Forwards the cards to player info and does not raise any flag.
	/// </summary>
	public void SetUserCard( AllUserCard uc )	{	Registry._playerInfo.AllCardSetting( uc );	}
	public bool GetUserCardComplete(){ return _usercard_complete; }

	// recv userdeck
	private bool _userdeck_complete;
	private int _user_use_deck;
	private int _user_have_deck_count;
	/// <summary>
	/// Stores only the active deck index and the deck count. The deck contents go through
	/// SetUserDeck, which raises no flag.
	/// </summary>
	public void SetUserDeckResult( int use, int count )	{
		_user_use_deck = use;
		_user_have_deck_count = count;
		SetUserDeckComplete( true );	
	}
	public void SetUserDeckComplete(bool comp){ _userdeck_complete = comp; }
	public void SetUserDeck( UserDeck d1, UserDeck d2, UserDeck d3 )	{	Registry._playerInfo.DeckSetting(d1,d2,d3);	}
	public int GetUserUseDeck(){ return _user_use_deck; }
	public int GetUserHaveDeckCount(){ return _user_have_deck_count; }
	public bool GetUserDeckComplete(){ return _userdeck_complete; }
	
	// recv avatar
	private bool _avatar_complete;
	private int[] _avatarInfo;
	private HeroData[] _hero_level;
	/// <summary>
	/// Copies 30 entries from each incoming array into the queue's own arrays, then hands those
	/// arrays to player info. If avatar_data or herodata has fewer than 30 entries, for example 25,
	/// reading index 25 throws IndexOutOfRangeException. In that case neither SettingAvatarInfo nor
	/// the flag is reached.
	/// </summary>
	public void SetAvatarResult( AvatarInfo val ){
		for(int l=0; l< 30; l++){
			_avatarInfo[l] = val.avatar_data[l]; 
			_hero_level[l] = val.herodata[l];
		}
		
		Registry._playerInfo.SettingAvatarInfo( _avatarInfo, _hero_level );
		SetAvatarComplete (true); 
	}
	public void SetAvatarComplete(bool comp){ _avatar_complete = comp; }
	public bool GetAvatarComplete(){ return _avatar_complete; }

	// buy pack
	private int _buy_result;
	private int _buy_gold;
	private int _buy_cash;
	private bool _buy_complete;
	private int _buy_pack_kind;
	public CardPack15 _cardpack_15;
	public int GetBuyResult() { return _buy_result; }
	public int GetBuyGold() { return _buy_gold;  }
	public int GetBuyCash() { return _buy_cash; }
	public int GetBuyPackKind() { return _buy_pack_kind;  }
	public void SetBuyPackComplete(bool comp) { _buy_complete = comp;  }
	public bool GetBuyPackComplete() { return _buy_complete; }
	/// <summary>
	/// The cardcount argument is stored as the pack kind. The flag is raised on every result. For
	/// example, with result 0 and gold 500, the player's gold becomes 500. With result 3, only the
	/// stored fields change and the player's gold and cash are left untouched.
	/// </summary>
	public void BuyPack_Result( int result, int gold, int cash, int cardcount, CardPack15 pack ){
		_buy_result = result;
		_buy_gold = gold;
		_buy_cash = cash;
		_buy_pack_kind = cardcount;
		_cardpack_15 = pack;
		
		// Only a zero result is applied to the player's balances. The gold and cash values are
		// treated as new totals and set, not added.
		if( _buy_result == 0 ){
			Registry._playerInfo.SetPlayerGold( gold );
			Registry._playerInfo.SetPlayerCash( cash );
		}
		SetBuyPackComplete(true);	
	}

	/// <summary>
	/// Keeps the whole response packet. The public flag has no reset in InitRecvValue, so readers
	/// clear it themselves.
	/// </summary>
	public bool _buy_item_response = false;
	public GlobalProtocol.BuyItemResponseLC _result_packet;
	public void BuyItem_Result(GlobalProtocol.BuyItemResponseLC result_packet)
	{
		_result_packet = result_packet;
		_buy_item_response = true;
    }

	/// <summary>
	/// These public fields belong only to the charge reply. _stamina here is a separate field from
	/// the private stamina written by SetStaminaResult.
	/// </summary>
	public bool _charge_stamina_response = false;
	public byte _charge_result = 0;
	public short _stamina = 0;
	public int _result_gem = 0;
	public void ChargeStaminaResult(GlobalProtocol.UserChargeStaminaResponseLC result_packet)
	{
		// The flag is raised before the three values are copied from the packet.
		_charge_stamina_response = true;
		_charge_result = result_packet.charge_result;
		_stamina = result_packet.stamina;
		_result_gem = result_packet.result_gem;
    }

	// buy avatar
	private int _buy_avatar_result;
	private bool _buy_avatar_complete;
	private int _buy_avatar_gold;
	private int _buy_avatar_cash;
	/// <summary>
	/// Follows the same rule as BuyPack_Result. Gold and cash are set on the player only when the
	/// result is 0, and the flag is raised in every case.
	/// </summary>
	public void SetAvatarBuyResult( int result, int gold, int cash ){
		_buy_avatar_result = result;
		_buy_avatar_gold = gold;
		_buy_avatar_cash = cash;
		
		if( _buy_avatar_result == 0 ){
			Registry._playerInfo.SetPlayerGold( gold );
			Registry._playerInfo.SetPlayerCash( cash );
		}
		SetAvatarBuyComplete( true );
	}
	public void SetAvatarBuyComplete(bool comp){ _buy_avatar_complete = comp; }
	public int GetAvatarBuyResult(){ return _buy_avatar_result; }
	public bool GetAvatarBuyComplete(){ return _buy_avatar_complete; }

	// select avatar
	private int _select_avatar_result;
	private bool _select_avatar_complete;
	public void SetAvatarSelectResult( int result ){
		_select_avatar_result = result;
		SetAvatarSelectComplete( true );
	}
	public void SetAvatarSelectComplete(bool comp){ _select_avatar_complete = comp; }
	public int GetAvatarSelectResult(){ return _select_avatar_result; }
	public bool GetAvatarSelectComplete(){ return _select_avatar_complete; }

	// select deck
	private int _deck_select_result;
	private bool _deck_select_complete;
	/// <summary>
	/// Stores the code and raises the flag. The matching getters and Set…Complete appear after the
	/// stamina block.
	/// </summary>
	public void SetDeckSelectResult( int result ){
		_deck_select_result = result;
		SetDeckSelectComplete( true );	
	}

	// user stamina
	private short stamina;
	private long stamina_use_time;
	private bool change_stamina;
	/// <summary>
	/// change_stamina serves as this group's complete flag. It is raised before stamina and its
	/// time are stored, and is cleared through SetChangeUserStamina(false).
	/// </summary>
	public void SetStaminaResult(GlobalProtocol.UserStaminaResponseLC result_packet)
	{
		change_stamina = true;
		stamina = result_packet.stamina;
		stamina_use_time = result_packet.stamina_time;
    }
	public void SetDeckSelectComplete(bool comp){ _deck_select_complete = comp; } 
	public void SetChangeUserStamina(bool comp){	change_stamina = comp;	}
	public bool GetChangeUserStamina(){ return change_stamina;	}
	public short GetStamina()	{	return stamina;	}
	public long GetUseStaminaTime()	{	return stamina_use_time;	}
	public int GetDeckSelectResult(){ return _deck_select_result; }
	public bool GetDeckSelectComplete(){ return _deck_select_complete; }

	// deck save
	private int _deck_save_result;
	private bool _deck_save_complete;
	/// <summary>
	/// The deck save pair is not reset by InitRecvValue, so a raised flag survives a reset.
	/// </summary>
	public void SetDeckSaveResult( int result ){
		_deck_save_result = result;
		SetDeckSaveComplete( true );
	}
	public void SetDeckSaveComplete(bool comp){ _deck_save_complete = comp; }
	public int GetDeckSaveResult(){ return _deck_save_result; }
	public bool GetDeckSaveComplete(){ return _deck_save_complete; }

	// match
	private int _match_result;
	private bool _match_complete;
	/// <summary>
	/// Starts as a two-slot array of default entries. SetMatchResult replaces the reference with
	/// the caller's array.
	/// </summary>
	private UserCard[] _recvhero = new UserCard[2];

	/// <summary>
	/// Stores the caller's array reference itself, so later changes to that array show through
	/// GetPlayerHeroCard.
	/// </summary>
	public void SetMatchResult( int result, UserCard[] herocard ){
		_match_result = result;
		_recvhero = herocard;
		SetMatchComplete( true );
	}
	public int GetMatchResult(){ return _match_result; }
	public void SetMatchComplete(bool comp){ _match_complete = comp; }
	public bool GetMatchComplete(){ return _match_complete; }
	
	public UserCard[] GetPlayerHeroCard(){ return _recvhero; }

	// enemy info recv
	private bool _enemyinfo_recv;
	/// <summary>
	/// The enemy data lives in Registry._enemyInfo. This object keeps only the arrival flag.
	/// </summary>
	public void SetEnemyInfo( BattleReadyUserInfo info, int rank, int level, int money ){
		Registry._enemyInfo.SetEnemyInfo( info, rank, level, money );
		SetEnemyInfoRecv( true );
	}
	public void SetEnemyInfoRecv( bool recv ){ _enemyinfo_recv = recv; }
	public bool GetEnemyInfoRecv(){ return _enemyinfo_recv; }

	// enemy deck change
	private bool _enemy_deck_change_complete;
	/// <summary>
	/// Passes the new deck to Registry._enemyInfo and raises a flag that InitRecvValue never
	/// clears.
	/// </summary>
	public void SetEnemyDeckChange( UserDeck deck ){
		Registry._enemyInfo.ChangeDeck( deck );
		SetEnemyDeckChangeComplete( true );
	}
	public void SetEnemyDeckChangeComplete( bool comp ){ _enemy_deck_change_complete = comp; }
	public bool GetEnemyDeckChangeComplete(){ return _enemy_deck_change_complete; }

	// match cancel result
	private int _match_cancel_result;
	private bool _match_cancel_complete;
	public void SetMatchCancelResult( int result ){
		_match_cancel_result = result;
		SetMatchCancelComplete( true );	
	}
	public void SetMatchCancelComplete( bool comp ){ _match_cancel_complete = comp; }
	public int GetMatchCancelResult(){ return _match_cancel_result; }
	public bool GetMatchCancelComplete(){ return _match_cancel_complete; }

	// acceptroom
	private int _match_accept_roomindex;
	private int _match_accept_mapindex;
	private bool _match_accept_complete;
	/// <summary>
	/// The map index is stored next to the room index, but InitRecvValue resets only the room index
	/// and the flag.
	/// </summary>
	public void SetAcceptRoomIndex( int index, int mapindex ){
		_match_accept_roomindex = index;
		_match_accept_mapindex = mapindex;
		SetAcceptComplete( true );	
	}
	public int GetAcceptRoomIndex(){ return _match_accept_roomindex; }
	public int GetAcceptMapIndex(){ return _match_accept_mapindex; }
	public void SetAcceptComplete( bool comp ){ _match_accept_complete = comp; }
	public bool GetAcceptComplete(){ return _match_accept_complete; }

	// sell
	private int _sell_result;
	private bool _sell_complete;
	private int _sell_stone;
	/// <summary>
	/// Stores the result code and stone value together, then raises the flag.
	/// </summary>
	public void SetSellResult( int result, int stone ){
		_sell_result = result;
		_sell_stone = stone;
		SetSellComplete( true );
	}
	public void SetSellComplete(bool comp){ _sell_complete = comp; }
	public int GetSellStone(){ return _sell_stone; }
	public int GetSellResult(){ return _sell_result; }
	public bool GetSellComplete(){ return _sell_complete; }

	// enchant
	private int _enchant_result;
	private bool _enchant_complete;
	private UserCard _enchant_result_card;
	private int _enchant_stone;
	/// <summary>
	/// Keeps the returned card, result code and stone value until the next enchant reply overwrites
	/// them.
	/// </summary>
	public void SetEnchantResult( int result, UserCard card, int stone ){ 
		_enchant_result = result;
		_enchant_result_card = card;
		_enchant_stone = stone;
		SetEnchantComplete( true );
	}
	public int GetEnchantResult(){return _enchant_result;}
	public UserCard GetEnchantResultCard(){ return _enchant_result_card; }
	public int GetEnchantResultStone(){return _enchant_stone;}
	public void SetEnchantComplete(bool comp){ _enchant_complete = comp; }
	public bool GetEnchantComplete(){ return _enchant_complete; }
	
	// rank
	private bool _rank_complete;
	private TopRanker _toprank;
	private long _rank_resetTimer;

	/// <summary>
	/// Writes myrank into player info, replacing the 0 set during SetPlayerBaseInfo. The top-ranker
	/// data and reset timer stay in this object.
	/// </summary>
	public void SetRankResult(TopRanker rank, int myrank, long resettimer ) {
		_toprank = rank;
		_rank_resetTimer = resettimer;
		Registry._playerInfo.SetPlayerRank( myrank );
		SetRankComplete(true);
	}

	public TopRanker GetRankResult() { return _toprank;  }
	public long GetRankResetTimer() { return _rank_resetTimer; }
	
	public void SetRankComplete(bool comp) { _rank_complete = comp;  }
	public bool GetRankComplete() { return _rank_complete; }

	// battle end result
	private int _battle_over_result;
	private bool _battle_over_complete;
	/// <summary>
	/// Battle over, battle connect and battle load each hold one int result plus a flag, and all
	/// three pairs are cleared by InitRecvValue.
	/// </summary>
	public void SetBattleOverResult(int result) {
		_battle_over_result = result;
		SetBattleOverComplete( true );
	}
	public void SetBattleOverComplete(bool comp) { _battle_over_complete = comp;  }
	public int GetBattleOverResult() { return _battle_over_result; }
	public bool GetBattleOverComplete() { return _battle_over_complete; }

	// battle connect
	private int _battle_connect;
	private bool _battle_connect_complete;
	public void SetBattleConnectResult(int result) {
		_battle_connect = result;
		SetBattleConnectComplete( true );
	}
	public void SetBattleConnectComplete(bool comp) { _battle_connect_complete = comp;  }
	public int GetBattleConnectResult() { return _battle_connect; }
	public bool GetBattleConnectComplete() { return _battle_connect_complete; }

	// battle load
	private int _battle_load_result;
	private bool _battle_load_complete;
	public void SetBattleLoadResult( int result ){
		_battle_load_result = result;
		SetBattleLoadComplete( true );
	}
	public void SetBattleLoadComplete( bool comp ){ _battle_load_complete = comp;   }
	public int GetBattleLoadResult(){ return _battle_load_result; }
	public bool GetBattleLoadComplete(){ return _battle_load_complete; }

	/////// INGAME RECEIVE VALUE  //////////////////////
	// deckok
	private InGameDeckOK _recv_deckok;
	private bool _recv_deckok_complete;
	/// <summary>
	/// Fills the host and guest halves of the stored deck record field by field before raising the
	/// flag. GetDeckOKResponse returns that stored field.
	/// </summary>
	public void SetDeckOKResponse( int uid, CardPack5 pack, int count, int guid, CardPack5 gpack, int gcount ){
		_recv_deckok._recv_uid = uid;
		_recv_deckok._recv_card = pack;
		_recv_deckok._recv_count = count;
		_recv_deckok._recv_guest_uid = guid;
		_recv_deckok._recv_guest_card = gpack;
		_recv_deckok._recv_guest_count = gcount;
		SetDeckOKComplete( true );
	}
	public InGameDeckOK GetDeckOKResponse(){ return _recv_deckok; }
	public void SetDeckOKComplete(bool recv){ _recv_deckok_complete = recv; }
	public bool GetDeckOKComplete(){ return _recv_deckok_complete; }

	// turnpass
	private InGameTurn _recv_turn;
	private bool _recv_turnpass_complete;
	/// <summary>
	/// Overwrites the turn record on each reply, so only the latest turn pass can be read.
	/// </summary>
	public void SetTurnPassResponse( int uid, int turn ){
		_recv_turn._recvuid = uid;
		_recv_turn._recvturn = turn;
		SetTurnPassComplete( true );
	}
	public InGameTurn GetTurnPassResponse(){ return _recv_turn; }
	public void SetTurnPassComplete( bool result ){ _recv_turnpass_complete = result; }
	public bool GetTurnPassComplete(){ return _recv_turnpass_complete; }

	// playerinfo
	private InGamePlayInfo _recv_PlayInfo;
	private bool _recv_playInfo_complete;
	/// <summary>
	/// Stores one player's hp, mana, card count and shield under that player's uid. A later reply
	/// for either player replaces it.
	/// </summary>
	public void SetPlayInfoResponse( int uid, int hp, int mana, int count, int shield ){
		_recv_PlayInfo._recvuid = uid;
		_recv_PlayInfo._recvhp = hp;
		_recv_PlayInfo._recvmana = mana;
		_recv_PlayInfo._recvcard_count = count;
		_recv_PlayInfo._recv_shield = shield;
		SetPlayInfoComplete( true );
	}
	public InGamePlayInfo GetPlayInfo(){ return _recv_PlayInfo; }
	public void SetPlayInfoComplete( bool result ){ _recv_playInfo_complete = result; }
	public bool GetPlayInfoComplete(){ return _recv_playInfo_complete; }

	// draw
	private InGameDraw _recv_Draw;
	private bool _recv_draw_complete;
	/// <summary>
	/// Draw, drop and release each store uid, card index and unique id in their own record. Their
	/// flags are not reset by InitRecvValue.
	/// </summary>
	public void SetDrawResponse(int uid, int index, int uniq){
		_recv_Draw._recvuid = uid;
		_recv_Draw._recvcard_index = index;
		_recv_Draw._recvcard_unique = uniq;
		SetDrawComplete( true );
	}
	public InGameDraw GetDrawResponse(){ return _recv_Draw; }
	public void SetDrawComplete(bool result){ _recv_draw_complete = result; }
	public bool GetDrawComplete(){ return _recv_draw_complete; }

	// drop card
	private InGameDrop _recv_Drop;
	private bool _recv_drop_complete;
	public void SetDropResponse( int uid, int index, int uniq ){
		_recv_Drop._recvuid = uid;
		_recv_Drop._recvcard_index = index;
		_recv_Drop._recvcard_unique = uniq;
		SetDropComplete( true );
	}
	public InGameDrop GetDropResponse(){ return _recv_Drop; }
	public void SetDropComplete(bool result){ _recv_drop_complete = result; }
	public bool GetDropComplete(){ return _recv_drop_complete; }

	// release
	private InGameRelease _recv_Release;
	private bool _recv_release_complete;
	public void SetReleaseResponse( int uid, int index, int uniq ){
		_recv_Release._recvuid = uid;
		_recv_Release._recvcard_index = index;
		_recv_Release._recvcard_unique = uniq;
		SetReleaseComplete( true );
	}
	public InGameRelease GetReleaseResponse(){ return _recv_Release; }
	public void SetReleaseComplete(bool result){ _recv_release_complete = result; }
	public bool GetReleaseComplete(){ return _recv_release_complete; }

	// abilitytarget
	private InGameAbillityTarget _recv_Abillity_Target;
	private bool _recv_abillitytarget_complete;
	/// <summary>
	/// Stores the caller's card array reference along with the ability, card and selection details.
	/// </summary>
	public void SetAbillityTargetResponse( int uid, int abilityindex, int cardindex, int carduniq, int libtype, int count, UserCard[] cards ){
		_recv_Abillity_Target._recvuid = uid;
		_recv_Abillity_Target._recv_abilityindex = abilityindex;
		_recv_Abillity_Target._recv_card_index = cardindex;
		_recv_Abillity_Target._recv_card_uniq = carduniq;
		_recv_Abillity_Target._recv_lib_type = libtype;
		_recv_Abillity_Target._recv_select_count = count;
		_recv_Abillity_Target.selectCards = cards;
		SetAbillityTargetComplete( true );
	}
	public InGameAbillityTarget GetAbillityTargetResponse(){ return _recv_Abillity_Target; }
	public void SetAbillityTargetComplete(bool result){ _recv_abillitytarget_complete = result; }
	public bool GetAbillityTargetComplete(){ return _recv_abillitytarget_complete; }

	// attack card
	private InGameAttack _recv_Attack;
	private bool _recv_attack_complete;
	/// <summary>
	/// Unlike the other in-game replies, attacks also accumulate here. Each SetAttackResponse
	/// appends one entry, and nothing in this class removes entries. GetAttackResponse returns only
	/// the latest record.
	/// </summary>
	public List< InGameAttack > _recv_Attack_List = new List< InGameAttack >();
	public void SetAttackResponse( int uid, int index, int uniq, int targetindex, int tergetuniq ){
		_recv_Attack._recvuid = uid;
		_recv_Attack._recvattack_card_index = index;
		_recv_Attack._recvattack_card_unique = uniq;
		_recv_Attack._recvtarget_card_index = targetindex;
		_recv_Attack._recvtarget_card_unique = tergetuniq;
		// The entry is appended only after all five fields are written for this call.
		_recv_Attack_List.Add( _recv_Attack );
		SetAttackComplete( true );
	}
	public InGameAttack GetAttackResponse(){ return _recv_Attack; }
	public void SetAttackComplete(bool result){ _recv_attack_complete = result; }
	public bool GetAttackComplete(){ return _recv_attack_complete; }
	
	// allattack
	private InGameAllAttack _recv_allAttack;
	private bool _recv_all_attack_complete;
	/// <summary>
	/// Keeps the caller's array of attacking unique ids by reference.
	/// </summary>
	public void SetAllAttackResponse( int uid, int[] attuniq ){
		_recv_allAttack._recvuid = uid;
		_recv_allAttack._recv_attack_uniq = attuniq;
		SetAllAttackComplete( true );
	}
	public InGameAllAttack GetAllAttackStruct(){ return _recv_allAttack; }
	public void SetAllAttackComplete(bool comp){ _recv_all_attack_complete = comp; }
	public bool GetAllAttackComplete(){ return _recv_all_attack_complete; }

	// defense card
	private InGameDefense _recv_Defense;
	private bool _recv_defense_complete;
	public void SetDefenseResponse( int uid, int index, int uniq, int targetindex, int tergetuniq ){
		_recv_Defense._recvuid = uid;
		_recv_Defense._recvdefense_card_index = index;
		_recv_Defense._recvdefense_card_unique = uniq;
		_recv_Defense._recvtarget_card_index = targetindex;
		_recv_Defense._recvtarget_card_unique = tergetuniq;
		SetDefenseComplete( true );
	}
	public InGameDefense GetDefenseResponse(){ return _recv_Defense; }
	public void SetDefenseComplete(bool result){ _recv_defense_complete = result; }
	public bool GetDefenseComplete(){ return _recv_defense_complete; }

	// battleend
	private int _recv_BattleEnd_Winner;
	private int _recv_reward_point;
	private int _recv_reward_gold;
	private int _recv_reward_exp;
	private int _recv_reward_onday;
	private bool _recv_battle_end_complete;
	/// <summary>
	/// The oneday argument is stored in _recv_reward_onday and read back through GetOnedayEvent.
	/// </summary>
	public void SetBattleEndResponse( int winuid, int point, int gold, int exp, int oneday ){
		_recv_BattleEnd_Winner = winuid;
		_recv_reward_point = point;
		_recv_reward_gold = gold;
		_recv_reward_exp = exp;
		_recv_reward_onday = oneday;
		SetBattleEndComplete( true );
	}
	public int GetBattleEndResponse(){ return _recv_BattleEnd_Winner; }
	public int GetRewardResponse_Point(){ return _recv_reward_point; }
	public int GetRewardResponse_Gold(){ return _recv_reward_gold; }
	public int GetRewardResponse_Exp(){ return _recv_reward_exp; }
	public int GetOnedayEvent() { return _recv_reward_onday; }
	public void SetBattleEndComplete(bool result){ _recv_battle_end_complete = result; }
	public bool GetBattleEndComplete(){ return _recv_battle_end_complete; }

	// notify out
	private bool _recv_notify_out_complete;
	/// <summary>
	/// Notify out has no payload setter. Only the flag is set and read.
	/// </summary>
	public void SetNotifyOutComplete(bool result){ _recv_notify_out_complete = result; }
	public bool GetNotifyOutComplete(){ return _recv_notify_out_complete; }

	// campaign response
	private bool _recv_campstart_complete;
	private int _recv_camp_start_index;
	private int _recv_camp_start_result;
	private byte _recv_camp_start_is_tutorial;

	/// <summary>
	/// Stores the tutorial marker as a byte. InitRecvValue resets the index and result, but not
	/// this byte.
	/// </summary>
	public void SetCampaignStartResponse( int index, int result, byte istutorial ){
		_recv_camp_start_index = index;
		_recv_camp_start_result = result;
		_recv_camp_start_is_tutorial = istutorial;
		SetCampaignStartComplete( true );
	}
	public byte GetCampaignIsTutorial(){ return _recv_camp_start_is_tutorial; }
	public int GetCampaignStartResult() { return _recv_camp_start_result;	}
	public int GetCampaignStartIndex() { return _recv_camp_start_index; }
	public void SetCampaignStartComplete( bool comp ){ _recv_campstart_complete = comp; }
	public bool GetCampaignStartComplete(){ return _recv_campstart_complete; }

	// campaign End
	private bool _recv_campend_complete;
	private int _recv_camp_end_result;
	private int _recv_camp_end_index;
	private byte _recv_camp_end_is_tutorial;
	/// <summary>
	/// The argument order here, result then index, is the reverse of SetCampaignStartResponse,
	/// which takes index then result.
	/// </summary>
	public void SetCampaignEndResponse( int result, int index, byte is_tutorial ){
		_recv_camp_end_result = result; 
		_recv_camp_end_index = index;
		_recv_camp_end_is_tutorial = is_tutorial;
		SetCampaignEndComplete( true );
	}
	public int GetCampaignEndResult(){ return _recv_camp_end_result; }
	public int GetCampaignEndIndex(){ return _recv_camp_end_index; }
	public byte GetCampaignEndTutorial(){ return _recv_camp_end_is_tutorial; }
	public void SetCampaignEndComplete(bool comp){ _recv_campend_complete = comp; }
	public bool GetCampaignEndComplete(){ return _recv_campend_complete; }

	// mail response
	private bool _recv_mail_complete;
	/// <summary>
	/// The mail list and its count go to player info. This object keeps only the flag.
	/// </summary>
	public void SetMailResponse( UserMail[] mail, int count ){
		Registry._playerInfo.SetUserMail( mail, count );
		SetMailComplete( true );
	}
	public void SetMailComplete(bool comp){ _recv_mail_complete = comp; }
	public bool GetMailComplete(){ return _recv_mail_complete; }

	private bool _recv_mailopen_complete;
	private int _recv_mailopen_result;
	private string _recv_mailopen_nickname;

	/// <summary>
	/// The nickname is kept as given. It has no default, so it is null until the first mail open
	/// reply.
	/// </summary>
	public void SetMailOpenResult( int result, string nickname ){
		_recv_mailopen_result = result;
		_recv_mailopen_nickname = nickname;
		SetMailOpenComplete( true );
	}
	public int GetMailOpenResult(){ return _recv_mailopen_result; }
	public string GetMailOpenNickName(){ return _recv_mailopen_nickname; }
	public void SetMailOpenComplete(bool comp){ _recv_mailopen_complete = comp; }
	public bool GetMailOpenComplete(){ return _recv_mailopen_complete; }

	// battle record
	private bool _recv_battlerecord_complete;
	/// <summary>
	/// Hands the records and count to player info and then raises the flag.
	/// </summary>
	public void SetBattleRecord( RecordInfo[] record, int count ){
		Registry._playerInfo.SetUserBattleRecord( record, count );
		SetBattleRecordComplete( true );
	}
	public void SetBattleRecordComplete(bool comp){ _recv_battlerecord_complete = comp; }
	public bool GetBattleRecordComplete(){ return _recv_battlerecord_complete; }

	// notice notify
	public void SetNoticeNotify( int textindex, string nickname, int cardindex ){
		// The local is never initialized as a whole. C# counts it as assigned only once every
		// field of the struct is set, so a field added to NoticeItem must also be set here for the
		// Push call to compile.
		NoticeItem card;
		card._text_index = textindex;
		card._nickname = nickname;
		card._cardvalue = cardindex;
		Registry._notice.Push( card );
	}

	// buy cash
	public bool _recv_buy_cash_complete = false;
	public byte _recv_buy_cash_result_type = 0;
	public byte _recv_buy_cash_gem_stone_type = 0;
	public int _recv_buy_cash_gem = 0;
	public int _recv_buy_cash_stone = 0;
	/// <summary>
	/// Raises the flag and records the result type on every reply. The gem, stone and type fields
	/// change only when buy_result is 0, so a failed purchase leaves the previous values in place.
	/// </summary>
	public void SetBuyCash(GlobalProtocol.BuyCashResponseLC result_packet)
	{
		_recv_buy_cash_complete = true;
		_recv_buy_cash_result_type = result_packet.buy_result;
		if(result_packet.buy_result == 0)
		{
			_recv_buy_cash_gem_stone_type = result_packet.gem_stone; 
			// The packet's cash value goes into the gem field, and its gold value goes into the
			// stone field.
			_recv_buy_cash_gem = result_packet.cash;
			_recv_buy_cash_stone = result_packet.gold;
		}
	}

	// user gold
	private bool _recv_UseGold_Complete;
	private int _recv_useType;
	private int _recv_useResultGold;
	/// <summary>
	/// Stores the use type and the resulting gold, then raises the flag. InitRecvValue leaves this
	/// group alone.
	/// </summary>
	public void SetUseGold(int type , int useresult){
		_recv_useType = type;
		_recv_useResultGold = useresult;
		SetUseGoldComplete(true);
	}
	public void SetUseGoldComplete(bool comp ){ _recv_UseGold_Complete = comp;   }
	public bool GetUseGoldComplete(){ return _recv_UseGold_Complete; }
	public int GetUseGoldResultType(){ return _recv_useType; }
	public int GetUseGoldResultGold(){ return _recv_useResultGold; }

	// charge gem
	private bool _recv_chargegem_complete;
	private ChargeGemInfo _recv_charge_geminfo;
	/// <summary>
	/// Copies four packet fields into the stored charge record, then raises the flag read by
	/// GetChargeGemCompete.
	/// </summary>
	public void SetChargeGem(GlobalProtocol.CarhgeGemResponsLC result_packet){
		_recv_charge_geminfo.result = result_packet.buy_result;
		_recv_charge_geminfo.stone = result_packet.stone;
		_recv_charge_geminfo.gem = result_packet.gem;
		_recv_charge_geminfo.firstbuy = result_packet.first_buy;
		SetChargeGemCompete( true );
	}
	public ChargeGemInfo GetChargeInfo(){ return _recv_charge_geminfo;}
	public void SetChargeGemCompete(bool comp ){ _recv_chargegem_complete = comp;    }
	public bool GetChargeGemCompete(){ return _recv_chargegem_complete; }

}


/////////////// send queue
public class SendQueue
{
	public SendQueue(){
		_sendindex = 0;
	}

	private delegate void NetworkFunction();
	/// <summary>
	/// Key counter for _sendQue. The constructor starts it at 0.
	/// </summary>
	private long _sendindex;

	public bool _send_DoFun;
	public Dictionary< long, string > _sendQue = new Dictionary<long, string>();
	/// <summary>
	/// The post-increment uses the current counter as the key and then advances it. The first call
	/// stores under 0 and the second under 1. Since the counter only grows, Dictionary.Add never
	/// sees a repeated key in normal use.
	/// </summary>
	public void AddSendFunction( string func ){
		_sendQue.Add( _sendindex++, func );
	}
	public void DelSendFunction(){
	}

}
