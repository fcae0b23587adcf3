/*
 * Runs the lobby scene of a card game as a Unity MonoBehaviour. It switches which UI panels are
 * visible for the home, hero, shop, deck, ranking and card-guide tabs, and it turns clicks into
 * confirmation popups and then into requests sent through OutGame._net. Click handlers store the
 * pending choice in fields such as _buy_shop_item_index, _buy_avatar_index, _edit_deck_index,
 * _enchant_Object and _sell_card_uniq. PopupSubmit later reads those fields to build the request,
 * so a popup has to be opened by the handler that fills them. Every frame, Update polls completion
 * flags on OutGame._recvq, clears each one and applies the reply to Registry._playerInfo and the
 * info bar. Deck editing works on two lists: _edit_deck holds the chosen deck and _all_deck holds
 * owned cards that are in no deck, and a successful save reply copies _edit_deck back into the
 * registry.
 */
#define ENABLE_UC

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageLobby : MonoBehaviour {
	/// <summary>
	/// Current navigation tab. Each tab handler returns early when its own mode is already set, so
	/// a repeated click does not rebuild the panels or restart their coroutines.
	/// </summary>
	NaviMode _navi_Mode = NaviMode.NM_Home;
	
	#region item use
	/// <summary>
	/// Set when the deck screen is entered, either by NaviClick_Deck or by HomeClickEnchant.
	/// ClearNewCard consumes it when the player leaves through another tab or when the object is
	/// destroyed, so Registry._playerInfo.ClearNewCard runs once per visit to the deck screen and
	/// only after that visit.
	/// </summary>
	bool clearNewCard = false;
	#endregion
	
	#region shop function var
	ShopMode _shop_Mode = ShopMode.SM_Card;		//  ショップの表示モード
	/// <summary>
	/// Holds 0 or 1 as passed to ClickItemPopup_Buy. It chooses which popup branch is opened for
	/// the purchase.
	/// </summary>
	int _buy_shop_type = 0;						//  選択したボタンがカードか、アイテムか
	/// <summary>
	/// Stays -1 until ClickItemPopup_Buy stores a choice. The card-pack and item branches of
	/// PopupSubmit return without sending anything while it is still -1.
	/// </summary>
	int _buy_shop_item_index = -1;				//  実際選択したアイテム
	#endregion
	
	#region avatar
	/// <summary>
	/// Hero waiting to be bought, or -1 when none. BuyAndSelectAvatar sets it, PopupSubmit sends
	/// it, and IsAvatarBuy resets it to -1 after every purchase reply.
	/// </summary>
	int _buy_avatar_index = -1;
	/// <summary>
	/// Price currency for the pending hero purchase: 0 is checked against stone (gold) and 1
	/// against gem (cash) in BuyAndSelectAvatar. The value goes unchanged into
	/// SendBuyAvatarRequest.
	/// </summary>
	int _buy_avatar_type = 0;					
	/// <summary>
	/// Hero waiting to become the active one, or -1. It is set by BuyAndSelectAvatar or after a
	/// successful purchase, copied into the registry by IsAvatarSelect on success, and reset to -1
	/// after every select reply.
	/// </summary>
	int _select_avatar_index = -1;
	#endregion
	
	#region gem stone purchase status
	/// <summary>
	/// BuyStone sets this to 1 before opening the stone purchase popup, and PopupSubmit sends it
	/// with _buy_gem_stone_index.
	/// </summary>
	byte _buy_gem_stone_type = 0;				//  0 == gem, 1 == stone
	short _buy_gem_stone_index = -1;			//  what do you buy(cash or stone table index)
	#endregion
	
	#region BattleDeckEdit variables
	/// <summary>
	/// UserCard is filled field by field without a constructor, so it is a value type, and each
	/// entry here is an independent copy of a card id and unique number rather than a reference
	/// into the registry.
	/// </summary>
	public List<UserCard> _edit_deck = new List<UserCard>();		//  編集中のデッキ
	/// <summary>
	/// Rebuilt from the registry by AllHandCardScrollInit. Drag handlers then move entries between
	/// this list and _edit_deck or the enchant slots without touching the registry.
	/// </summary>
	public List<UserCard> _all_deck = new List<UserCard>();		//  デッキに入っていない所有カード
	/// <summary>
	/// Chooses which registry deck (0 to 2, mapping to _deck_1 to _deck_3) is being edited and
	/// which deck IsDeckSave overwrites. FirstEditDeckSetting and a successful save reset it to 0.
	/// </summary>
	int _edit_deck_index = 0;			//  現在編集中のデッキのインデックス
	/// <summary>
	/// Set by any drag into or out of the deck or the enchant slots, and cleared by tab changes and
	/// enchant results. While it is true, CardViewOn hides the sell button so that a card moved but
	/// not yet saved cannot be sold.
	/// </summary>
	bool _is_deck_editing = false;			//  デッキを修正中ならtrue
	#endregion
	
	#region EnchantVariables
	/// <summary>
	/// GetEditOrEnchantType exposes this value to callers. ClickEnchantButton sets it to 1, and
	/// FirstEditDeckSetting and ClickEditDeckButton set it back to 0.
	/// </summary>
	int _deck_edit_enchant_type = 0;		//  0: デッキ編集, 1: 強化
	//  強化のための変数
	public GameObject[] _enchant_Object = new GameObject[3];
	/// <summary>
	/// Occupancy flags that run parallel to _enchant_Object, one per slot 0 to 2. EnchantSlotExist
	/// indexes them directly, so a slot number outside 0 to 2 throws.
	/// </summary>
	public bool[] _enchant_slot = new bool[3];
	/// <summary>
	/// Running count of filled slots, kept by adding and subtracting in DragEnchantMove rather than
	/// by counting _enchant_slot. ViewProb_Enchant waits until it reaches 3.
	/// </summary>
	public int _enchant_Count = 0;
	/// <summary>
	/// Card produced by a successful merge reply in IsEnchant. EnchantResultView adds it to the
	/// owned cards, and InitEnchantVar zeroes its two fields.
	/// </summary>
	public UserCard _enchant_Result;
	/// <summary>
	/// Price type chosen by SendEnchant and passed to SendMergeCard once the popup is confirmed.
	/// </summary>
	public int _enchant_pricetype = 0;
	/// <summary>
	/// Grade and special of the card that raised the slot count to 1. They are read from the card
	/// table in DragEnchantMove and replaced whenever the count comes back to 1 after a removal.
	/// </summary>
	public int firstenchant_cardgrade = 0;
	public string firstenchant_special = string.Empty;
	#endregion
	
	#region cardguide variable
	bool _card_view = false;		//  カードビューが開いているか
	int _sell_card_index = 0;		//  売却ボタンを押したカードのインデックス
	int _sell_card_uniq = 0;		//  売却ボタンを押したカードのユニーク番号
	#endregion
	
	/// <summary>
	/// When this is true on entry to the deck screen, FirstEditDeckSetting switches the window
	/// straight into enchant mode and then clears the flag.
	/// </summary>
	public bool isEnchantStart = false;
	/// <summary>
	/// Does the same for the shop: ShopFirstSetting opens the item-pack list instead of the
	/// card-pack list and then clears the flag.
	/// </summary>
	public bool isShopItemStart = false;
	
	#region rank packet
	/// <summary>
	/// While this is true, UpdateRankSendPacketPossible counts _rank_send_time down. At zero it
	/// restores 300 seconds and clears this flag. This class only clears the flag and never sets
	/// it.
	/// </summary>
	public bool _rank_send = false;							
	public float _rank_send_time = 300f;		//  ランキング要求の再送信禁止時間（秒）
	#endregion
	
	/// <summary>
	/// Live instance of the event web prefab. ClickEventNotice destroys any earlier instance before
	/// it creates a new one, so at most one instance is tracked.
	/// </summary>
	GameObject web;

	/// <summary>
	/// Mail being opened. InfoMailAccept sets it, and ApplyMailDelete uses it to look up the reward
	/// and to delete the mail from the UI and the registry.
	/// </summary>
	int sendmailindex = 0;
	/// <summary>
	/// Blocks a second mail-open request until ApplyMailDelete clears it. The nickname-mail path of
	/// InfoMailAccept never sets it.
	/// </summary>
	bool sendmail_switch = false;
	bool acceptMailChangeNickName = false;		//  ニックネーム変更をしていいかどうか

	/// <summary>
	/// Stays true only on the home tab. Every other tab sets it false, and InfoClick_Mail then
	/// shows an error popup instead of the mailbox.
	/// </summary>
	bool _mail_info_click = true;				//  メールボックスを開けるかどうか
		
	/// <summary>
	/// Reused buffer for deck saves. Its card_data array is reallocated to Registry._DeckMax
	/// entries each time a save is confirmed.
	/// </summary>
	UserDeck _sendDeck;
	
	//============================================
	// 初期化
	//============================================
	
	//  並び替え、比較する機能
	public static int SortByUserCard (UserCard a, UserCard b) {
		// Orders cards by card_id in ascending order. Cards with the same id compare equal, and
		// List.Sort is not stable, so copies of one card can end up in any order relative to each
		// other.
		if (a.card_id > b.card_id) {
			return 1;
		}
		if (a.card_id < b.card_id) {
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Sets up the lobby after the scene loads. First-time players get the intro cut before the
	/// tutorial check. The rest of the home setup runs here or, if the event web page still has to
	/// be shown, later in WebLoadEnd.
	/// </summary>
	void Start() {
		//  最も基本的なＵＩ表示
		OutGame._ui.VisibleUI("UIInfo", true);						//  プレイヤー情報ＵＩ
		OutGame._ui.VisibleUI("UINavi", false);						//  ナビＵＩ
		OutGame._ui.VisibleUI("UIHome", false);						//  ホームＵＩ
		
		//  変数の初期化

		_buy_shop_type = 0;
		// Clears any pending purchase, selection, sale and deck-edit state that a previous lobby
		// visit might have left behind.
		_buy_shop_item_index = -1;
		_buy_avatar_index = -1;
		_buy_avatar_type = 0;
		_select_avatar_index = -1;
		_edit_deck_index = 0;
		_edit_deck.Clear();
		_all_deck.Clear();
		_is_deck_editing = false;
		_deck_edit_enchant_type = 0;
		_sell_card_index = 0;
		_sell_card_uniq = 0;
		
		// Raised every time the lobby starts. This class never reads it.
		Registry._first_lobbyLogin = true;
		
		// Fills the info bar from the registry before any tab is shown, so gold, cash, name and
		// icon are correct from the first frame.
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerName(Registry._playerInfo.GetPlayerName());
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerIcon(Registry._playerInfo._select_avatar);
		
		_mail_info_click = true;
		
		// The string "0" means the intro cut has not been shown yet. The value is set to "1" and
		// saved straight away with WriteLoginInfo, so the cut plays once and not on every login.
		// The tutorial check is put off until EndInsertCut, after the cut finishes.
		if (Registry._info_intromovie == "0") {
			OutGame._ui.VisibleUI("UIInsertCut", false);
			OutGame._ui.GetInsertCut().ShowInsertCut(Registry.insertCutTable.GetIndexByStartStage(0), EndInsertCut);
			
			Registry._info_intromovie = "1";
			
			Registry._loginfo.WriteLoginInfo();
		}
		else {
			// Players who have seen the intro go straight to the tutorial check, which sends a
			// campaign start only while the tutorial stage is below 2.
			CheckTutorialScene();
		}

		
		// If the event web page has not been shown in this session, it is opened and the home
		// setup waits for WebLoadEnd. Otherwise the same setup runs now, and the image-loading
		// panel is hidden 1.5 seconds later.
		if (!Registry._noticeweb) {
			ClickEventNotice();
		}
		else {
			//  デイリーイベント
			if (Registry._playerInfo._roulette_count == 1) {
				// A roulette count of 1 opens the daily event panel. IsDailyuEventRecv sets the
				// count to 0 after a successful spin, so the panel does not come back.
				OutGame._ui.VisibleUI("UIDaily", false);
				OutGame._ui.GetDailyEvnet().SetDay(Registry._playerInfo._combo_Point);
			}
			// Reward and level-up popups are raised before InitHomeHeroView loads the hero model.
			TutorialRewardCheck();
			HeroLevelUpCheck();
			InitHomeHeroView();
			_navi_Mode = NaviMode.NM_Home;
			
			CheckLeadContents();
			
			// The loading panel is hidden on a timer here, while WebLoadEnd hides it at once
			// because the web page has already finished loading by then.
			StartCoroutine(DelayImageLoadOut());
			
			// A mail refresh requested from elsewhere is sent once and the request flag is
			// cleared. The reply is handled by IsMailReRecordRecv.
			if (Registry._request_mail) {
				Registry._request_mail = false;
				SendMailReRecord();
			}
		}
	}
	
	/// <summary>
	/// Called when the event web page finishes loading. Registry._noticeweb limits the setup to the
	/// first call in a session, so reopening the notice later does not repeat rewards or level-up
	/// popups.
	/// </summary>
	public void WebLoadEnd() {
		print (" stage lobby web load end ");
		
		// Mirrors the home setup in Start's else branch. A change to one of the two copies has to
		// be made in the other as well.
		if (!Registry._noticeweb) {
			Registry._noticeweb = true;
		
			OutGame._ui.DisableUI("UIImageLoading", true, true);
			
			//  デイリーイベント
			if (Registry._playerInfo._roulette_count == 1) {
				OutGame._ui.VisibleUI("UIDaily", false);
				OutGame._ui.GetDailyEvnet().SetDay(Registry._playerInfo._combo_Point);
			}
			TutorialRewardCheck();
			HeroLevelUpCheck();
			InitHomeHeroView();
			_navi_Mode = NaviMode.NM_Home;
			
			CheckLeadContents();
			
			if (Registry._request_mail) {
				Registry._request_mail = false;
				SendMailReRecord();
			}
		}
	}
	
	//  戦闘後に案内するコンテンツ
	void CheckLeadContents() {
		// Counts battles and may suggest content, but only right after a battle outside the
		// campaign. Registry._is_battle is cleared below, so returning to the lobby again does not
		// count the same battle twice.
		if (!Registry._playerInfo._isplay_Campaign && Registry._is_battle) {
			
			//  戦闘の回数を数える
			int comp_count = 0;
			// Slot 6 of _info_outs stores the battle count as a string. A missing or non-numeric
			// value parses to 0 and becomes 1 after the increment.
			int.TryParse(Registry._info_outs[6], out comp_count);
			comp_count++;
			Registry._info_outs[6] = comp_count.ToString();
			
			Registry._is_battle = false;
			
			//  戦闘結果が0の場合、案内コンテンツを表示
			if (Registry._battle_end_result == 0) {
				// The range starts at 1 and grows by one for each entry whose _terms is below the
				// battle count. For example, with a count of 5 and terms of 0, 3 and 8, two
				// entries qualify, com_max becomes 3, and the draw below returns 1 or 2.
				int com_index = 1;
				int com_max = 1;
				
				foreach (KeyValuePair<int, LeadContentsItem> cons in Registry._leadcontents._leadcontents_info) {
					LeadContentsItem sub = cons.Value;
					if (comp_count > sub._terms) {
						com_max++;	
					}
				}
				
				// Unity's integer Random.Range excludes the maximum and returns the minimum when
				// both are equal. When no term qualifies, the result is therefore 1.
				int com_ind = UnityEngine.Random.Range(com_index, com_max);
				
				LeadContentsItem contents = new LeadContentsItem();
				// The random number is used as a dictionary key. If no entry has that key, no
				// panel is shown, and the placeholder object created above is discarded.
				if (Registry._leadcontents._leadcontents_info.TryGetValue(com_ind, out contents)) {
					OutGame._ui.VisibleUI("UIStronger", false);
					OutGame._ui.GetStrongerUI().SettingUI(contents);
				}
				
			}
			
			// The updated battle count is written to disk even when no content is shown.
			Registry._loginfo.WriteLoginInfo();
		}
	}
	
	/// <summary>
	/// Waits 1.5 seconds of scaled time and then removes the image-loading panel.
	/// </summary>
	IEnumerator DelayImageLoadOut() {
		yield return new WaitForSeconds(1.5f);
		OutGame._ui.DisableUI("UIImageLoading", true, true);
	}
	
	//  チュートリアルが終わっていなければ開始する
	void CheckTutorialScene()
	{
		// Tutorial stages 0 and 1 still need to be played. The campaign start request carries the
		// stage, and its reply is handled by RecvCampaignStart during Update.
		if (Registry._tutorial_stage < 2)
		{
			OutGame._ui.VisibleUI("UILoading", false);
			OutGame._net.SendCampaignStart(Registry._tutorial_stage, 1);
		}
	}
	
	//  インサートカット終了後、チュートリアルを確認
	void EndInsertCut() {
		// Closes the intro cut panel and only then checks the tutorial, so a tutorial start cannot
		// overlap the cut.
		OutGame._ui.DisableUI("UIInsertCut", false, true);
		CheckTutorialScene();
	}
	
	public void RecvCampaignStart() {
		// Polled every frame. The completion flag is cleared before the reply is examined, so each
		// reply is acted on once.
		if (OutGame._recvq.GetCampaignStartComplete()) {
			OutGame._recvq.SetCampaignStartComplete(false);
			// The scene changes only for a tutorial campaign that succeeded. A failed tutorial
			// reply hides the loading UI, and other replies are just consumed.
			if (OutGame._recvq.GetCampaignIsTutorial() == 1 && OutGame._recvq.GetCampaignStartResult() == 0) {
				// The loading panel shown by CheckTutorialScene stays up while the tutorial scene
				// loads in the background.
				Application.LoadLevelAsync("TutorialScene");
			}
			else if (OutGame._recvq.GetCampaignIsTutorial() == 1) {
				OutGame._ui.DisableUI("UILoading", false, true);
			}
		}
		
	}
	
	/// <summary>
	/// UpdateNetwork_Function checks every reply flag in a fixed order each frame. All reply
	/// handling therefore runs on Unity's main thread, in that order, before the rank timer is
	/// updated.
	/// </summary>
	void Update() {
		//  ネットワークパケットの送受信関数
		UpdateNetwork_Function();
		//  ランキング要求の制限時間
		UpdateRankSendPacketPossible();
	}
	
	/// <summary>
	/// Consumes a pending new-card clear, so leaving the scene from the deck screen still clears
	/// new-card marks. It also closes the deck UI.
	/// </summary>
	void OnDestroy() {
		ClearNewCard();
		OutGame._ui.DisableUI("UIDeck", true, true);
	}
	
	/// <summary>
	/// Does nothing unless the deck screen was visited since the last clear.
	/// </summary>
	void ClearNewCard() {
		if (clearNewCard) {
			clearNewCard = false;
			Registry._playerInfo.ClearNewCard();
		}
	}
	
	//  レベルアップ効果
	public void HeroLevelUpCheck() {
		// Works on the selected hero only. The level stored for that hero is compared with the
		// level the experience table gives for its experience. If they differ, the new level is
		// saved and a level-up popup is shown.
		int cur_level = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_level;
		int hero_exp = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_exp;
		int changelevel = Registry._avatarinfo.CompairExpHero(hero_exp);
		
		if (cur_level != changelevel) {
			Registry._playerInfo.SetHeroLevel(changelevel);
		
			OutGame._ui.VisibleUI("UIcampaignreward", false);
			OutGame._ui.GetCampaignReward().ShowLevelUp(changelevel, Registry._playerInfo._select_avatar);
		}
	}
	
	//  チュートリアルの報酬がある場合
	public void TutorialRewardCheck() {
		// A one-shot flag: the reward popup appears once and the flag is cleared straight away.
		if (Registry._tutorial_reawrd) {
			OutGame._ui.VisibleUI("UIcampaignreward", false);
			OutGame._ui.GetCampaignReward().ShowTutorialReward(Registry._playerInfo._select_avatar);
			
			Registry._tutorial_reawrd = false; 
		}
	}
	
	
	//============================================
	// ナビゲーションクリック
	//============================================
	
	//  ホーム
	public void NaviClick_Battle() {
		// Returns to the home tab. The home UI may not exist, so the mail button is toggled only
		// after a null check.
		if (_navi_Mode == NaviMode.NM_Home) {
			return;
		}
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(true);
		}
		
		ClearNewCard();
		OutGame._ui.VisibleUI("UIHome", true);				// ホームＵＩ
		OutGame._ui.DisableUI("UIAvatar", true, true);		// ヒーローＵＩ
		OutGame._ui.DisableUI("UIShop", true, true);		// ショップＵＩ
		OutGame._ui.DisableUI("UIDeck", true, false);		// デッキＵＩ
		OutGame._ui.DisableUI("UIRank", true, true);		// ランク
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		// The shop, deck, rank and card-guide tabs destroy the hero model, so it is loaded again
		// here.
		InitHomeHeroView();									// 現在のヒーローを表示
		
		// The mailbox can be opened again only from the home tab.
		_mail_info_click = true;
		_navi_Mode = NaviMode.NM_Home;
	}
	
	/// <summary>
	/// 特定のＵＩが最初だけ出てくる関数
	/// </summary>
	void CheckAndShowOutGameTutorial (UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE eType) {
		// The enum value doubles as an index into _info_outs, where "0" means the screen has not
		// been seen. After the screen is shown the entry becomes "1" and is saved, so each
		// tutorial appears once. Slot 6 already holds the battle count, so an enum value must not
		// map to a slot used for other data.
		int index = (int)eType;
		if (Registry._info_outs[index] == "0") {
			OutGame._ui.VisibleUI("UIOutGameTutorial", false);
			OutGame._ui.GetOutGameTutorial().GetComponent<UIOutGameTutorial>().SetTexture(eType);
			
			Registry._info_outs[index] = "1";
			
			Registry._loginfo.WriteLoginInfo();
		}
	}
	
	//  ヒーロー
	public void NaviClick_Hero() {
		// The hero tab keeps the hero model loaded; it does not call HeroDestroy. The hero list is
		// filled one frame later by HeroUIListSetting.
		if (_navi_Mode == NaviMode.NM_Hero) {
			return;
		}
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		}
		
		ClearNewCard();
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.HERO);
		OutGame._ui.VisibleUI("UIAvatar", true);			// ヒーローＵＩ
		OutGame._ui.DisableUI("UIHome", true, true);		// ホームＵＩ
		OutGame._ui.DisableUI("UICommunity", true, true);	// コミュニティＵＩ
		OutGame._ui.DisableUI("UIShop", true, true);		// ショップＵＩ
		OutGame._ui.DisableUI("UIDeck", true, false);		// デッキＵＩ
		OutGame._ui.DisableUI("UIRank", true, true);		// ランク
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		StartCoroutine(HeroUIListSetting());				// ヒーローＵＩ設定
		
		_mail_info_click = false;
		_navi_Mode = NaviMode.NM_Hero;
	}
	
	
	//  ショップ
	public void NaviClick_Shop() {
		// Opens the shop on the card-pack list. _shop_Mode is set after the coroutine starts, but
		// ShopFirstSetting yields before its first real step, so the mode is already SM_Card when
		// the list is built on the next frame.
		if (_navi_Mode == NaviMode.NM_Shop) {
			return;
		}
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		}
		
		ClearNewCard();
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.CARDPACK);
		OutGame._gm.HeroDestroy();
		
		OutGame._ui.VisibleUI("UIShop", true);				// ショップＵＩ
		OutGame._ui.DisableUI("UIHome", true, true);		// ホームＵＩ
		OutGame._ui.DisableUI("UICommunity", true, true);	// コミュニティＵＩ
		OutGame._ui.DisableUI("UIAvatar", true, true);		// ヒーローＵＩ
		OutGame._ui.DisableUI("UIDeck", true, false);		// デッキＵＩ
		OutGame._ui.DisableUI("UIRank", true, true);		// ランク
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		
		StartCoroutine(ShopFirstSetting());					// ショップＵＩ
		
		_shop_Mode = ShopMode.SM_Card;
		_mail_info_click = false;
		_navi_Mode = NaviMode.NM_Shop;
	}
	
	//  デッキ
	public void NaviClick_Deck() {
		// Unlike the other tabs, this does not clear new cards on entry. It marks them to be
		// cleared on exit, so the deck screen can still show them first. The loading panel stays
		// up until FirstEditDeckSetting finishes.
		if (_navi_Mode == NaviMode.NM_Deck) {
			return;
		}
		
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		}
		
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.DECK);
		OutGame._gm.HeroDestroy();
		clearNewCard = true;
		
		OutGame._ui.VisibleUI("UIDeck", true);				// デッキＵＩ
		OutGame._ui.VisibleUI("UILoading", true);
		OutGame._ui.DisableUI("UIHome", true, true);		// ホームＵＩ
		OutGame._ui.DisableUI("UICommunity", true, true);	// コミュニティＵＩ
		OutGame._ui.DisableUI("UIAvatar", true, true);		// ヒーローＵＩ
		OutGame._ui.DisableUI("UIShop", true, true);		// ショップＵＩ
		OutGame._ui.DisableUI("UIRank", true, true);		// ランク
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		InitEnchantVar();									// 強化変数の初期化
		StartCoroutine(FirstEditDeckSetting());				// デッキのＵＩ進入設定
		
		_mail_info_click = false;
		_navi_Mode = NaviMode.NM_Deck;
	}
	
	//  ランキング
	public void NaviClick_Rank() {
		// Shows the ranking tab and asks for top ranks one frame later. The reply reaches
		// SettingUIRank through IsRank.
		if (_navi_Mode == NaviMode.NM_Rank) {
			return;
		}
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		}
		
		ClearNewCard();
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.RANKING);
		OutGame._gm.HeroDestroy();
		OutGame._ui.VisibleUI("UIRank", true);				// ランクＵＩ
		OutGame._ui.DisableUI("UIHome", true, true);		// ホームＵＩ
		OutGame._ui.DisableUI("UICommunity", true, true);	// コミュニティＵＩ
		OutGame._ui.DisableUI("UIAvatar", true, true);		// ヒーローＵＩ
		OutGame._ui.DisableUI("UIShop", true, true);		// ショップＵＩ
		OutGame._ui.DisableUI("UIDeck", true, false);		// デッキＵＩ
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		StartCoroutine(RankInfoSendRequest());				// ランキング情報要求
		_mail_info_click = false;
		_navi_Mode = NaviMode.NM_Rank;
	}
	
	//  ユーザー情報
	public void InfoClick_Player() {
		// The loading panel stays up until IsBattleRecord receives the record and ViewBattleRecord
		// hides it.
		OutGame._ui.VisibleUI("UILoading", true);
		
		OutGame._net.SendBattleRecordRequest();
		
	}
	
	//  gold購入画面
	public void InfoClick_GoldPlus() {
		// Tab 1 of the cash/stone store is the one PopupSubmit opens for a stone shortage, and tab
		// 0 is the one it opens for a cash shortage.
		OutGame._ui.VisibleUI("UICash_Stone", false);
		OutGame._ui.GetCashStone().GetComponent<UICashStone>().FirstSetting(1);
	}
	//  cash 購入画面
	public void InfoClick_CashPlus() {
		OutGame._ui.VisibleUI("UICash_Stone", false);
		OutGame._ui.GetCashStone().GetComponent<UICashStone>().FirstSetting(0);
	}
	//  メール
	public void InfoClick_Mail() {
		// Outside the home tab this shows an error popup. On the home tab the mailbox is rebuilt
		// from the first _userMail_Count entries of the registry's mail array.
		if (!_mail_info_click) {
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_ER_OPEN_MAILBOX, POPUP_KEY.ER_OPEN_MAILBOX);
			return;
		}
		OutGame._ui.VisibleUI("UIMailBox", false);
		OutGame._ui.GetMail().GetComponent<UIMailBox>().ClearDicTable();
		for (int i = 0; i < Registry._playerInfo._userMail_Count; i++) {
			OutGame._ui.GetMail().GetComponent<UIMailBox>().AddListTable ( Registry._playerInfo._userMail[i] );
		}
	}
	
	//  設定
	public void InfoClick_Option() {
		OutGame._ui.VisibleUI("UIOption", false);
	}
	
	//  ホームのヒーロー表示
	public void InitHomeHeroView() {
		// Loads the currently selected hero model and refreshes the player icon and the home
		// labels. GetHomeUI is used here without a null check.
		string _game_avatar_name = Registry._avatarinfo.GetFileName(Registry._playerInfo._select_avatar);
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerIcon(Registry._playerInfo._select_avatar);
		//  ヒーローを読み込む
		OutGame._gm.LoadHero(_game_avatar_name);
		
		OutGame._ui.GetHomeUI().GetComponent<UIHome>().InitLabelHome();
	}
	
	//  キャンペーン開始
	public void StartCampaign() {
		// Hides the lobby panels and the info and navigation bars before handing over to the
		// campaign stage.
		OutGame._gm.HeroDestroy();
		OutGame._ui.DisableUI("UIHome", true, true);
		OutGame._ui.DisableUI("UICommunity", true, true);
		OutGame._ui.DisableUI("UIInfo", false, true);
		OutGame._ui.DisableUI("UINavi", false, true);
		OutGame._stage.ChangeStage("StageCampaign");
	}
	
	#region pvp timer
	//  PVP 検索
	public void SearchPvP() {
		// The first argument is 1 for PvP and 0 for PvE. ClickPlunder also sends 0, with a record
		// index as the second argument. Every match reply is handled in IsMatchResult.
		OutGame._ui.VisibleUI("UISearching", false);				// 対戦を要求するＵＩ
		OutGame._net.SendMatchRequest(1, 0);						// 対戦要求
	}
	//  PVE 検索
	public void SearchPvE() {
		OutGame._ui.VisibleUI("UISearching", false);				// 対戦を要求するＵＩ
		OutGame._net.SendMatchRequest(0, 0);						// 対戦要求
	}
	
	//  中止
	public void SearchCancel() {
		// Removes the home click lock set while the search was running and asks the server to
		// stop. The reply is handled in IsMatchCancel.
		OutGame._ui.DisableUI("UISearching", true, true);
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>()._clickexcept = false;
		}
		OutGame._net.SendMatchCancelRequest();						// 検索中止
	}
	
	//  マッチング終了しました
	public void SendStageMatch() {
		// Called from IsMatchResult once both the match result and the opponent info have arrived.
		// It hides every lobby panel before switching to the match stage.
		OutGame._gm.HeroDestroy();
		OutGame._ui.DisableUI("UIHome", true, true);
		OutGame._ui.DisableUI("UICommunity", true, true);
		OutGame._ui.DisableUI("UISearching", true, true);
		OutGame._ui.DisableUI("UIInfo", false, true);
		OutGame._ui.DisableUI("UINavi", false, true);
		OutGame._ui.DisableUI("UIAvatar", true, true);
		OutGame._ui.DisableUI("UIShop", true, true);
		OutGame._ui.DisableUI("UIRank", true, true);
		OutGame._ui.DisableUI("UICardGuide", true, true);
		OutGame._stage.ChangeStage("StageMatch");
	}
	#endregion
	
	#region homeclickcardguide
	//  カードガイド
	public void HomeClickCardGuide() {
		// Opens the card guide from the home screen and sets the lobby button image to index 0.
		if (_navi_Mode == NaviMode.NM_CARD_GUIDE) {
			return;
		}
		OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		OutGame._gm.HeroDestroy();
		OutGame._ui.DisableUI("UIHome", true, true);
		OutGame._ui.DisableUI("UICommunity", true, true);
		OutGame._ui.DisableUI("UIAvatar", true, true);
		OutGame._ui.DisableUI("UIShop", true, true);
		OutGame._ui.DisableUI("UIRank", true, true);
		OutGame._ui.VisibleUI("UICardGuide", true);
		
		OutGame._ui.GetLobby().GetComponent<UILobby>().ChangeButton_BackImage(0);
		_navi_Mode = NaviMode.NM_CARD_GUIDE;
		
	}
	#endregion

	#region homeclickenchant
	// 強化（合成）クリック関連
	public void HomeClickEnchant() {
		
		// This path ends in deck mode, so the guard checks NM_Deck. The window switches to enchant
		// at once, without FirstEditDeckSetting, and the loading panel is hidden within the same
		// call.
		if (_navi_Mode == NaviMode.NM_Deck) {
			return;
		}
		
		OutGame._ui.GetHomeUI().GetComponent<UIHome>().ShowMailButton(false);
		OutGame._gm.HeroDestroy();
		
		clearNewCard = true;
		OutGame._ui.VisibleUI("UIDeck", true);				// デッキＵＩ
		OutGame._ui.VisibleUI("UILoading", true);
		OutGame._ui.DisableUI("UIHome", true, true);		// ホームＵＩ
		OutGame._ui.DisableUI("UICommunity", true, true);	// コミュニティＵＩ
		OutGame._ui.DisableUI("UIAvatar", true, true);		// ヒーローＵＩ
		OutGame._ui.DisableUI("UIShop", true, true);		// ショップＵＩ
		OutGame._ui.DisableUI("UIRank", true, true);		// ランク
		OutGame._ui.DisableUI("UICardGuide", true, true);	// カードガイド
		_is_deck_editing = false;
		InitEnchantVar();									// 強化変数の初期化

		
		_mail_info_click = false;
		
		OutGame._ui.GetLobby().GetComponent<UILobby>().ChangeButton_BackImage(3);
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().ClickEnchant();
		OutGame._ui.DisableUI("UILoading", true, true);
		
		_navi_Mode = NaviMode.NM_Deck;
	}
	#endregion
	
	//  イベントウェブ表示
	public void ClickEventNotice() {
		// Only one web view object is kept. `web` briefly holds the prefab asset loaded from
		// Resources and is then replaced by the instantiated copy.
		if (web != null) {
			Destroy(web);
			web = null;
		}
		
		web = Resources.Load("Effect/Prefabs/eventweb") as GameObject;
		web = Instantiate(web) as GameObject;
		
		StartCoroutine(DelayWebView());
	}
	
	IEnumerator DelayWebView() {
		yield return new WaitForSeconds(1f);
		// Runs one second after instantiation and then initialises the web view on the instance.
		web.GetComponent<EventWebView>().InitEventWebView();
	}
	
	public void ClickUC_Center() {
		PluginUC.Instance.enterUserCenter();
	}
	
	#region hero
	//  ヒーローＵＩリスト設定
	IEnumerator HeroUIListSetting() {
		// Waits one frame so the hero panel is active. The counter pairs the dictionary's
		// enumeration order with positions in _avatar_have_info, so the ownership flags line up
		// only if the dictionary enumerates in the same order that the ownership array was filled.
		yield return null;		// ワンフレーム
		int countindex = 0;
		
		OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ClearDicTable();
		
		foreach (KeyValuePair<int, AvatarItem> info in Registry._avatarinfo._avatar_info) {
			OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().SetHeroList(info.Value._index, Registry._playerInfo._avatar_have_info[countindex]);
			countindex++;
		}
	}
	
	//  リストで選択したヒーローの表示
	public void ClickByChangeAvatarBG(int index, bool have) {
		OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ChangeHeroMain(index, have);
	}
	
	//  ヒーローの購入・選択
	public void BuyAndSelectAvatar(int index, int type) {
		//  すでに現在選択した英雄を押した
		if (Registry._playerInfo._select_avatar == index) {
			// Choosing the hero that is already selected does nothing.
			return;
		}
		
		// The balance checks run before the ownership test below, so an owned hero also needs
		// enough stone or gem before the select popup opens. Type 0 compares the stone price with
		// gold, and type 1 compares the gem price with cash.
		if (type == 0) {
			int stone_price = Registry._avatarinfo.GetStonePrice(index);
			if (stone_price > Registry._playerInfo.GetPlayerGold()) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STONE_LACK, POPUP_KEY.ER_STORE_PEBBLE_LACK);
				return;
			}
		}
		else if (type == 1) {
			int cash_price = Registry._avatarinfo.GetGemPrice(index);
			if (cash_price > Registry._playerInfo.GetPlayerCash()) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_CASH_LACK, POPUP_KEY.ER_STORE_CASH_LACK);
				return;
			}
		}
		
		// If the ownership value is neither 0 nor 1, the popup opens with PK_None and PKey_MAX.
		PopupKind kind = PopupKind.PK_None;
		POPUP_KEY key = POPUP_KEY.PKey_MAX;
		
		//  未所有なら購入
		if (Registry._playerInfo._avatar_have_info[index] == 0) {
			kind = PopupKind.PK_Avatar_Buy;
			key = POPUP_KEY.AVATAR_EMPLOYMENT;
			_buy_avatar_index = index;
			_buy_avatar_type = type;
		}
		//  所有済みなら選択
		else if (Registry._playerInfo._avatar_have_info[index] == 1) {
			kind = PopupKind.PK_Avatar_Select;
			key = POPUP_KEY.AVATA_CHANGE;
			_select_avatar_index = index;
		}
		
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, key);
	}
	
	//  ヒーロービュー開く
	public void ClickMoreInfoHero(int heroindex) {
		OutGame._ui.VisibleUI("UIHeroView", false);
		OutGame._ui.GetHeroView().GetComponent<UIHeroView>().SetInitHeroView(heroindex);
	}
	
	//  ヒーロービュー閉じる
	public void CloseHeroView() {
		OutGame._ui.DisableUI("UIHeroView", false, true);
	}
	#endregion
	
	#region DeckClickFunction
	//  デッキ編集初期化
	IEnumerator FirstEditDeckSetting() {
		// Always reloads deck 1 (index 0), whichever deck was shown before. The deck is copied
		// from the registry, sorted by card id and shown, and cards are counted by type 1 to 4.
		// Other type values are not counted.
		yield return null;	//  ワンフレーム越え
		//  デッキ1のデータを読み込む
		_edit_deck_index = 0;
		_edit_deck.Clear();
		
		foreach (KeyValuePair<int, UserCard> info1 in Registry._playerInfo._deck_1) {
			UserCard data = new UserCard();
			data.card_id = info1.Value.card_id;
			data.card_unique = info1.Value.card_unique;
			
			_edit_deck.Add(data);
		}
		
		_edit_deck.Sort(SortByUserCard);
		
		//  デッキランクを再計算
		Registry._playerInfo.ReCalculateDeckRank();
		
		//  デッキ編集ウィンドウの初期化
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetSaveViewOff();
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SwitchView(0);
		
		// For example, a deck holding two cards of type 1 and one of type 4 shows counts of 2, 0,
		// 0 and 1.
		int creat = 0;
		int enchan = 0;
		int equip = 0;
		int mana = 0;
		
		OutGame._ui.GetDeck().GetComponent<UIDeck>().ClearDicTable();
		//  デッキのカードを表示
		foreach (UserCard info in _edit_deck) {
			int uniq = info.card_unique;		//  カードのユニーク番号
			int cardindex = info.card_id;
			//  デッキに表示
			OutGame._ui.GetDeck().GetComponent<UIDeck>().InitDeck(uniq, cardindex);
			//  タイプ別にカウント
			if (Registry._cardinfo.GetType(cardindex) == 1) {
				creat++;
			} else if (Registry._cardinfo.GetType(cardindex) == 2) {
				enchan++;
			} else if (Registry._cardinfo.GetType(cardindex) == 3) {
				equip++;
			} else if (Registry._cardinfo.GetType(cardindex) == 4) {
				mana++;
			}
		}
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetDeckCountAll(_edit_deck.Count, Registry._DeckMax);
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().CountLabelType(creat, enchan, equip, mana);
		
		//  所有カードリストの初期化
		StartCoroutine(AllHandCardScrollInit());
		
		_deck_edit_enchant_type = 0;
		OutGame._ui.DisableUI("UILoading", true, true);
		
		// Runs after the loading panel is hidden, so a pending enchant entry switches the fully
		// set-up window into enchant mode.
		if (isEnchantStart) {
			OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().ClickEnchant();
			isEnchantStart = false;
		}
		
	}
	//  デッキに入っていない所有カードのリストを作成（新カードが先頭）
	IEnumerator AllHandCardScrollInit() {
		// Builds the list of owned cards that are not in any deck. Unseen cards come first, in
		// dictionary order, and the rest are sorted by card id. For example, owned ids 5 and 2
		// with new ids 9 and 7 give 9, 7, 2, 5.
		yield return null;	//  ワンフレーム越え
		_all_deck.Clear();
		
		List<UserCard> new_card = new List<UserCard>();
		
		//  どのデッキにも入っていないカードを集める
		foreach (KeyValuePair<int, UserCard> info in Registry._playerInfo._all_Card) {
			// A true value here means the card is in that deck.
			bool in_deck1 = false;
			bool in_deck2 = false;
			bool in_deck3 = false;
			UserCard data = info.Value;
			UserCard tmp;
			// A card is left out if any of the three decks holds it, not only the deck being
			// edited, so a card cannot be placed in two decks from this screen.
			if (Registry._playerInfo._deck_1.TryGetValue(data.card_unique, out tmp)) {
				in_deck1 = true;		//  デッキに入っている
			}
			if (Registry._playerInfo._deck_2.TryGetValue(data.card_unique, out tmp)) {
				in_deck2 = true;
			}
			if (Registry._playerInfo._deck_3.TryGetValue(data.card_unique, out tmp)) {
				in_deck3 = true;
			}
			
			//  どのデッキにも入っていない
			if (!in_deck1 && !in_deck2 && !in_deck3) {
				//  新カードではありません。
				if (!Registry._playerInfo._new_Card.TryGetValue(data.card_unique, out tmp)) {
					_all_deck.Add(data);
				}
				//  新カード
				else {
					new_card.Add(data);
				}
			}
		}
		
		// Only the cards that are not new are sorted. Each new card is then inserted at the next
		// front position, which keeps the new cards in their collected order.
		_all_deck.Sort(SortByUserCard);
		
		//  新カードを先頭に並べる
		int listIndex = 0;
		
		foreach (UserCard card in new_card) {
			_all_deck.Insert(listIndex++, card);
		}
		
		OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().ClearDicTable();
		foreach (UserCard info in _all_deck) {
			int uniq = info.card_unique;
			int cardindex = info.card_id;
			
			OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().InitMineCardList(uniq, cardindex);
		}
		
		// The total-card label and sort button are refreshed after the list has been rebuilt.
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetTotalCardLabel();
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().ChangeButtonImage_Sort(0);
	}
	
	//  デッキ選択
	public void DeckButton_Select (int deuknumber) {
		// Shows a different deck without saving the current edits. An index outside 0 to 2 leaves
		// _edit_deck empty.
		_edit_deck_index = deuknumber;	//  選択したデッキのインデックス
		_edit_deck.Clear();
		
		switch (_edit_deck_index) {
		case 0:
			foreach (KeyValuePair<int, UserCard> info1 in Registry._playerInfo._deck_1) {
				UserCard data;
				data.card_id = info1.Value.card_id;
				data.card_unique = info1.Value.card_unique;
				_edit_deck.Add(data);
			}
			break;
		case 1:
			foreach (KeyValuePair<int, UserCard> info2 in Registry._playerInfo._deck_2) {
				UserCard data;
				data.card_id = info2.Value.card_id;
				data.card_unique = info2.Value.card_unique;
				_edit_deck.Add(data);
			}
			break;
		case 2:
			foreach (KeyValuePair<int, UserCard> info3 in Registry._playerInfo._deck_3) {
				UserCard data;
				data.card_id = info3.Value.card_id;
				data.card_unique = info3.Value.card_unique;
				_edit_deck.Add(data);
			}
			break;
		}
		
		// Same sorting and type counting as FirstEditDeckSetting, so switching decks shows the
		// cards in the same order as entering the screen.
		_edit_deck.Sort(SortByUserCard);
		
		int creat = 0;
		int enchan = 0;
		int equip = 0;
		int mana= 0;
		//  デッキのカードを表示
		OutGame._ui.GetDeck().GetComponent<UIDeck>().ClearDicTable();
		foreach (UserCard info in _edit_deck) {
			int uniq = info.card_unique;		//  カードのユニーク番号
			int cardindex = info.card_id;
			//  デッキに表示
			OutGame._ui.GetDeck().GetComponent<UIDeck>().InitDeck(uniq, cardindex);
			//  タイプ別にカウント
			if (Registry._cardinfo.GetType(cardindex) == 1) {
				creat++;
			} else if (Registry._cardinfo.GetType(cardindex) == 2) {
				enchan++;
			} else if (Registry._cardinfo.GetType(cardindex) == 3) {
				equip++;
			} else if (Registry._cardinfo.GetType(cardindex) == 4) {
				mana++;
			}
		}
		
		//  所有カードリストの初期化
		StartCoroutine(AllHandCardScrollInit());
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetDeckCountAll(_edit_deck.Count, Registry._DeckMax);
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().CountLabelType(creat, enchan, equip, mana);
		
		//  セーブビューオフ
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetSaveViewOff();
	}
	
	//  デッキ編集ウィンドウのTransform
	public Transform GetEditDeckWindowTransform() {
		return OutGame._ui.GetEditDeckWindow().transform;
	}
	
	//  所有カードリストのテーブル
	public GameObject GetAllDeck_Table() {
		return OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().GetTable();
	}
	//  デッキのテーブル
	public GameObject GetDeck_Table() {
		return OutGame._ui.GetDeck().GetComponent<UIDeck>().GetTable();
	}
	
	public int GetDeckCount() {
		return _edit_deck.Count;
	}
	
	//  デッキと所有カードリストの間でカードを移動
	public void DragMoveDeck(UIDragDropDeck.DECK_DROP_TYPE eDeckDropType, GameObject card) {
		// The dragged item's unique number identifies the card in both lists, because copies of
		// the same card id share an id but not a unique number.
		int uniq = card.GetComponent<UIDeckItem>()._card_uniq;		//  カードユニーク番号を保管する
		
		if (eDeckDropType == UIDragDropDeck.DECK_DROP_TYPE.MINE) {
			//  デッキから所有カードリストへ
			foreach (UserCard data in _edit_deck) {
				if (data.card_unique == uniq) {
					// Break runs straight after Remove, which ends the loop before the enumerator
					// moves on. List<T> raises an error if it moves on after the list has changed.
					_edit_deck.Remove(data);
					_all_deck.Add(data);

					OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().AddDeck(card);
					OutGame._ui.GetDeck().GetComponent<UIDeck>().DeleteDeck(uniq);
					OutGame._gsound.Play(16);
					break;
				}
			}
		}
		else if (eDeckDropType == UIDragDropDeck.DECK_DROP_TYPE.DECK) {
			//  所有カードリストからデッキへ
			foreach (UserCard data in _all_deck) {
				if (data.card_unique == uniq) {
					_all_deck.Remove(data);
					_edit_deck.Add(data);
					
					OutGame._ui.GetDeck().GetComponent<UIDeck>().AddDeck(card);
					OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().DeleteDeck(uniq);

					OutGame._gsound.Play(17);
					break;
				}
			}
		}
		
		// The counts and grade are worked out again even when no card matched, and the edited flag
		// is raised either way.
		_is_deck_editing = true;
		//  編集に基づいたカウント
		int creat = 0;
		int enchan = 0;
		int equip = 0;
		int mana = 0;
		int deckgrade = 0;
		
			
		//  タイプ別にカウント、デッキグレードを計算
		foreach (UserCard info in _edit_deck) {
			int cardindex = info.card_id;
			//  タイプ別にカウント
			if (Registry._cardinfo.GetType(cardindex) == 1) {
				creat++;
			} else if (Registry._cardinfo.GetType(cardindex) == 2) {
				enchan++;
			} else if (Registry._cardinfo.GetType(cardindex) == 3) {
				equip++;
			} else if (Registry._cardinfo.GetType(cardindex) == 4) {
				mana++;
			}
			// Card grades 0 to 3 add 2, 4, 6 or 8 to the deck grade, and other grades add nothing.
			// For example, three cards of grades 0, 2 and 3 give 2 + 6 + 8 = 16.
			int cardgrade = Registry._cardinfo.GetGrade(cardindex);
			switch (cardgrade) {
			case 0:
				deckgrade = deckgrade + 2;
				break;
			case 1:
				deckgrade = deckgrade + 4;
				break;
			case 2:
				deckgrade = deckgrade + 6;
				break;
			case 3:
				deckgrade = deckgrade + 8;
				break;
			default:
				break;
			}
		}
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().TempGradeSpr(deckgrade, _edit_deck_index);
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetDeckCountAll(_edit_deck.Count, Registry._DeckMax);
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().CountLabelType(creat, enchan, equip, mana);
		// After a drag the save button is shown, and it stays visible until a deck switch or a
		// reload hides it.
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetSaveViewOn();
	}
	
	//  デッキが満杯の場合の警告
	public void FullDeckWarnning() {
		// Opens the full-deck warning popup. PopupSubmit takes no action for this kind when it is
		// confirmed.
		PopupKind kind = PopupKind.PK_Deck_Edit_Full;
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.ER_DECK_EDITING_VALUE_LACK);
	}
	
	public void NotMatchEnchantGrade() {
		PopupKind kind = PopupKind.PK_None;
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.ER_ENCHNAT_GRADE_LACK);
	}
	
	//  同じカードがデッキに上限枚数以上入っていないか確認
	public bool CheckDeckLimit(int index) {
		
		// Counts how many copies of this card id the deck already holds and allows one more only
		// below the card's limit. For example, with a limit of 3, two copies allow another and
		// three copies do not.
		bool allow = true;
		
		int deck_limit = Registry._cardinfo.GetLimit(index);
		int deck_count = 0;
		
		foreach (UserCard data in _edit_deck) {
			if (data.card_id == index) {
				deck_count += 1;
			}
		}
		
		if (deck_count >= deck_limit) {
			allow = false;
		}
		else if (deck_count < deck_limit) {
			allow = true;
		}
		
		return allow;
	}
	
	//  デッキ保存ボタン
	public void ClickEditDeckSave() {
		//  デッキ1は上限枚数ちょうどでなければ保存不可
		if (_edit_deck_index == 0 && _edit_deck.Count != Registry._DeckMax) {
			// Deck 1 can be saved only when it holds exactly Registry._DeckMax cards. Decks 2 and
			// 3 go to the save popup with any count.
			PopupKind kind = PopupKind.PK_Deck_NotEngough;
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.ER_DECK_EDITING_NUMBER_DOWN_LACK);
		}
		else {
			PopupKind kind = PopupKind.PK_None;
			kind = PopupKind.PK_Deck_Save;
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.DECK_EDITING_SAVE);
		}
	}
	
	//  デッキ編集ボタン
	public void ClickEditDeckButton() {
		// Leaves enchant mode and reloads deck 1 from the registry. Unsaved edits and filled
		// enchant slots are reset.
		_deck_edit_enchant_type = 0;
		_is_deck_editing = false;
		InitEnchantVar();
		StartCoroutine(FirstEditDeckSetting());
	}
	#endregion
	
	#region Enchant Variable Setting
	//  強化ボタン
	public void ClickEnchantButton() {
		//  強化ＵＩチュートリアル
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.ENCHANT);
		
		// Enchant mode clears the deck view and rebuilds the owned-card list from the registry.
		// Cards that were dragged into slots earlier therefore show up in the owned list again.
		OutGame._ui.GetDeck().GetComponent<UIDeck>().ClearDicTable();
		
		StartCoroutine(AllHandCardScrollInit());
		_deck_edit_enchant_type = 1;
		_is_deck_editing = false;
		//  強化変数の初期化
		InitEnchantVar();
	}
	
	//  0: デッキ編集, 1: 強化
	public int GetEditOrEnchantType() {
		return _deck_edit_enchant_type;
	}
	
	//  関連変数初期化
	public void InitEnchantVar() {
		// Only the slot references are cleared here. The slot GameObjects are not destroyed, apart
		// from the consumed ones that EnchantResultView destroys.
		for (int i = 0; i < 3; i++) {
			_enchant_Object[i] = null;
			_enchant_slot[i] = false;
		}
		
		_enchant_Count = 0;
		_enchant_Result.card_id = 0;
		_enchant_Result.card_unique = 0;
	}
	
	public int GetEnchantSlotCount() {
		return _enchant_Count;
	}
	
	/// <summary>
	/// The slot index is used without a range check, so it must be 0, 1 or 2.
	/// </summary>
	public bool EnchantSlotExist(int slot) {
		bool isExist = false;
		isExist = _enchant_slot[slot];
		return isExist;
	}
	
	public void DragEnchantMove(UIDragDropDeck.DECK_DROP_TYPE eDeckDropType, int slotnum, GameObject card) {
		//  ドラッグ中のカードのインデックスとユニーク番号
		int cur_index = card.GetComponent<UIDeckItem>()._card_index;
		// The card index is needed to look up grade and special, and the unique number is needed
		// to find the card in lists and slots.
		int cur_uniq = card.GetComponent<UIDeckItem>()._card_uniq;
		_is_deck_editing = true;
		//  所有カードリストへ戻す
		if (eDeckDropType == UIDragDropDeck.DECK_DROP_TYPE.MINE) {
			// A drop back onto the owned list is handled only when the source slot number is 0.
			// The card is then added back and every slot holding the same unique number is cleared
			// and counted down.
			if (slotnum == 0) {
				UserCard data;
				data.card_id = cur_index;
				data.card_unique = cur_uniq;
				_all_deck.Add(data);
				
				OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().AddDeck(card);
				for (int i = 0; i < 3; i++) {
					if (_enchant_Object[i] != null && _enchant_Object[i].GetComponent<UIDeckItem>()._card_uniq == cur_uniq) {
						_enchant_slot[i] = false;
						_enchant_Object[i] = null;
						_enchant_Count -= 1;
					}
				}
				OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetLabelEnchant();
			}
		}
		//  強化スロットへ
		else if (eDeckDropType == UIDragDropDeck.DECK_DROP_TYPE.ENCHANT) {
			// The slot is marked and counted before the card is removed from _all_deck. If no
			// entry matches, the slot and count still change.
			_enchant_slot[slotnum] = true;
			_enchant_Count += 1;
			//  所有カードリストから除去
			foreach (UserCard data in _all_deck) {
				if (data.card_unique == cur_uniq) {
					_all_deck.Remove(data);
					OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().DeleteDeck(cur_uniq);
					break;
				}
			}
			
			//  スロットにカードを保存
			_enchant_Object[slotnum] = card;
			
			//  最初のスロットで合成を要求するグレード・スペシャルを保存
			if (_enchant_Count == 1) {
				firstenchant_cardgrade = Registry._cardinfo.GetGrade(cur_index);
				firstenchant_special = Registry._cardinfo.GetSpecial(cur_index);
				print(" first : " + firstenchant_cardgrade.ToString() + " spe " + firstenchant_special);
			}
			
			ViewProb_Enchant();
		}
	}
	
	/// <summary>
	/// 強化の確率表示
	/// </summary>
	public void ViewProb_Enchant() {
		// Runs only when all three slots are filled. The odds shown come from the grade and
		// special of the card in slot 0.
		if (GetEnchantSlotCount() < 3) {
			return;
		}
		int cur_index = _enchant_Object[0].GetComponent<UIDeckItem>()._card_index;
		int cardgrade = Registry._cardinfo.GetGrade(cur_index);
		string cardspecial = Registry._cardinfo.GetSpecial(cur_index);
		
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().EndchantCardViewProb(cardgrade, cardspecial);
	}
	
	/// <summary>
	/// Send Enchant
	/// </summary>
	public void SendEnchant(int pricetype) {
		// Stores the chosen price type for PopupSubmit, which builds the merge request only after
		// the popup is confirmed.
		_enchant_pricetype = pricetype;
		PopupKind kind = PopupKind.PK_None;
		kind = PopupKind.PK_Enchant_Card;
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.ENCHANT_CARD);
	}
	
	/// <summary>
	/// Receive Enchant
	/// </summary>
	public void PlayEnchantResult() {
		// Called from IsEnchant on success. The result animation receives the three slot objects
		// that are about to be consumed.
		OutGame._ui.VisibleUI("UIEnchantResult", false);
		OutGame._ui.GetEnchantResult().GetComponent<UIEnchantResult>().PlayEnchant(_enchant_Object);
	}
	
	/// <summary>
	/// Enchant Result
	/// </summary>
	public void PlayEnchantResultView() {
		// Shows the merged card stored by IsEnchant.
		OutGame._ui.GetEnchantResult().GetComponent<UIEnchantResult>().PlayEnchantResult(_enchant_Result.card_id);
	}
	
	/// <summary>
	/// Enchant View
	/// </summary>
	public void EnchantResultView() {
		// Requires all three slots to be filled. Each consumed card is removed from the registry
		// and its object destroyed, the merged card is added, and the owned list is rebuilt on a
		// later frame.
		for (int i = 0; i < 3; i++) {
			int enchant_uniq = _enchant_Object[i].GetComponent<UIDeckItem>()._card_uniq;
			Registry._playerInfo.AllCardDel(enchant_uniq);
			Destroy(_enchant_Object[i]);
		}
		Registry._playerInfo.AllCardAdd(_enchant_Result);
		
		StartCoroutine(AllHandCardScrollInit());
		OutGame._ui.GetDeck().GetComponent<UIDeck>().ClearDicTable();
		InitEnchantVar();
	}
	
	/// <summary>
	/// Enchant Result Close
	/// </summary>
	public void EnchantResultUnView() {
		// Closes the result panel and refreshes the enchant labels for the now-empty slots.
		OutGame._ui.DisableUI("UIEnchantResult", false, true);
		OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetLabelEnchant();
	}
	#endregion

	#region CardGuide Function
	/// <summary>
	/// Filters the owned-card view without changing _all_deck. Type 0 shows everything and types 1
	/// to 4 show only that card type, in the list's current order.
	/// </summary>
	public void DeckSortButton(int type) {
		OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().ClearDicTable();
		foreach (UserCard pinfo in _all_deck) {
			int uniq = pinfo.card_unique;
			int cardindex = pinfo.card_id;
			
			if (type == 0) {
				OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().InitMineCardList(uniq, cardindex);
			} else if (type != 0 && Registry._cardinfo.GetType(cardindex) == type) {
				OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().InitMineCardList(uniq, cardindex);
			}
		}
		
	}
	
	//  カードビューオープン
	public void CardViewOn(int index, int uniq, int type) {
		// Only one card view can be open at a time. The sell button is hidden while edits are
		// unsaved or when the caller passes type 1.
		if (_card_view) {
			return;
		}
		OutGame._ui.VisibleUI("UICardView", false);
		OutGame._ui.GetCardView().GetComponent<UICardView>().SetCardInfo(index, uniq);
		
		if (_is_deck_editing|| type == 1) {
			OutGame._ui.GetCardView().GetComponent<UICardView>().SellButtonView(false);
		} else {
			OutGame._ui.GetCardView().GetComponent<UICardView>().SellButtonView(true);
		}
		_card_view = true;
	}
	
	//  カードビュー閉じる
	public void ClickCardViewClose() {
		// Closes the view and lets CardViewOn open another one.
		OutGame._ui.DisableUI("UICardView", false, true);
		_card_view = false;
	}
	
	//  カード販売（ボタン経由）
	public void CardSellButton(int index, int uniq) {
		// Stores the card for the sell request and for IsCardSell, which later removes it from the
		// registry and the owned list using the unique number.
		_sell_card_index = index;
		_sell_card_uniq = uniq;
		OutGame._ui.DisableUI("UICardView", false, true);
		_card_view = false;
		
		PopupKind kind = PopupKind.PK_None;
		kind = PopupKind.PK_Card_Sell;
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.SELL_CARD);
	}
	#endregion
	
	#region ShopFunction
	//  ショップ初期設定
	IEnumerator ShopFirstSetting() {
		// Waits one frame so the shop panel is active, resets both button rows to index 0, and
		// lists every card pack with type 0 and its _name_kr.
		yield return null;	//  ワンフレーム越え
		OutGame._ui.GetShopUI().GetComponent<UIShop>().ChangeButton_BackImage(0);
		OutGame._ui.GetShopUI().GetComponent<UIShop>().ChangeButton_BackImage_Sort(0);
		//  ショップアイテム処理
		OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
		foreach (KeyValuePair<int, CardPack> info in Registry._cardpack._cardpack_info) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(0, info.Value._index, info.Value._name_kr);
		}
		
		// A pending item-shop entry switches to the item list after the card list has been built.
		if (isShopItemStart) {
			OutGame._ui.GetShopUI().GetComponent<UIShop>().ClickItemPack();
			isShopItemStart = false;
		}
	}
	//  カードパック
	public void ClickCardPack() {
		// Rebuilds the card-pack list only when another list is showing.
		if (_shop_Mode == ShopMode.SM_Card) {
			return;
		}
		OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
		foreach (KeyValuePair<int, CardPack> info in Registry._cardpack._cardpack_info) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(0, info.Value._index, info.Value._name_kr);
		}
		_shop_Mode = ShopMode.SM_Card;
	}
	//  アイテムパック
	public void ClickItemPack() {
		// Item packs use list type 1 and the _kr_name field. The item tutorial is checked first,
		// so it appears once, on the first visit.
		if (_shop_Mode == ShopMode.SM_Item) {
			return;
		}
		CheckAndShowOutGameTutorial(UIOutGameTutorial.OUT_GAME_TUTORIAL_TYPE.ITEM);
		OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
		foreach (KeyValuePair<int, ItemPack> info in Registry._cardpack._itempack_info) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(1, info.Value._index, info.Value._kr_name);
		}
		_shop_Mode = ShopMode.SM_Item;
	}
	//  すべて
	public void Click_SortAll() {
		// The sort buttons below act only while card packs are listed. In item mode they do
		// nothing.
		if (_shop_Mode == ShopMode.SM_Card) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
			foreach (KeyValuePair<int, CardPack> info in Registry._cardpack._cardpack_info) {
				OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(0, info.Value._index, info.Value._name_kr);
			}
		}
	}
	
	//  ジェムで買えるもの
	public void Click_SortCash() {
		// Shows only packs with a gem price above zero. A pack with both prices appears under this
		// filter and under the stone filter.
		if (_shop_Mode == ShopMode.SM_Card) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
			foreach (KeyValuePair<int, CardPack> info in Registry._cardpack._cardpack_info) {
				int gem = Registry._cardpack.GetGemPrice(info.Value._index);
				if (gem > 0) {
					OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(0, info.Value._index, info.Value._name_kr);
				}
			}
		}
	}
	
	//  ストーンで買えるもの
	public void Click_SortStone() {
		// Shows only packs with a stone price above zero.
		if (_shop_Mode == ShopMode.SM_Card) {
			OutGame._ui.GetShopListUI().GetComponent<UIShopList>().ClearDicTable();
			foreach (KeyValuePair<int, CardPack> info in Registry._cardpack._cardpack_info) {
				int stone = Registry._cardpack.GetStonePrice(info.Value._index);
				if (stone > 0) {
					OutGame._ui.GetShopListUI().GetComponent<UIShopList>().AddListTable(0, info.Value._index, info.Value._name_kr);
				}
			}
		}
	}
	
	
	//  ショップの商品選択
	public void SelectShopItem(int type, int index) {
		// Type 0 opens the single card-pack popup and type 1 the item-pack popup. Any other type
		// opens the panel without filling it.
		OutGame._ui.VisibleUI("UIShop_Item_Pop", false);
		if (type == 0) {
			OutGame._ui.GetShopItemSelectObject().GetComponent<UIShop_ItemPopup>().InitSelectItem(type, index);
		} else if (type == 1) {
			OutGame._ui.GetShopItemSelectObject().GetComponent<UIShop_ItemPopup>().InitSelectItemPack(type, index);
		}
	}

	/// <summary>
	/// Stores the choice for PopupSubmit. For shop type 0 the popup kind follows the current list,
	/// card pack or item, and shop type 1 always uses the item popup. The item name is passed as
	/// the popup's sub text.
	/// </summary>
	public void ClickItemPopup_Buy(int shoptype, int itemindex) {
		OutGame._ui.DisableUI("UIShop_Item_Pop", true, true);
		_buy_shop_type = shoptype;
		_buy_shop_item_index = itemindex;
		if (_buy_shop_type == 0) {
			OutGame._ui.VisibleUI("UIPopup", false);
			string sub_name = string.Empty;
			PopupKind pop_kind = PopupKind.PK_None;
			if (_shop_Mode == ShopMode.SM_Card) {
				pop_kind = PopupKind.PK_Shop_CardPack;
				sub_name = Registry._cardpack.GetName(itemindex);
			} else if (_shop_Mode == ShopMode.SM_Item) {
				pop_kind = PopupKind.PK_Shop_Item;
				sub_name = Registry._cardpack.GetItemName(itemindex);
			}
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, pop_kind, POPUP_KEY.STORE_ITEM_BUY, null, sub_name);
		}
		else if (_buy_shop_type == 1) {
			OutGame._ui.VisibleUI("UIPopup", false);
			PopupKind pop_kind = PopupKind.PK_None;
			pop_kind = PopupKind.PK_Shop_Item;
			string sub_name = Registry._cardpack.GetItemName(itemindex);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, pop_kind, POPUP_KEY.STORE_ITEM_BUY, null, sub_name);
		}
	}
	
	public void ClickItemPopup_Close() {
		OutGame._ui.DisableUI("UIShop_Item_Pop", true, true);
	}
	
	/// <summary>
	/// Despite its name, kind is the number of cards to read from the received card-pack buffer.
	/// Each card is listed and added to the owned cards, so kind must not exceed the buffer's
	/// length.
	/// </summary>
	public void ResultCardView(int kind) {
		OutGame._ui.VisibleUI("UIShop_Card_Result", false);
		OutGame._ui.GetShopResultObject().GetComponent<UIShop_Card_Result>().ClearDicTable();
		for (int i = 0; i < kind; i++) {
			int index = OutGame._recvq._cardpack_15.card_data[i].card_id;
			int uniq = OutGame._recvq._cardpack_15.card_data[i].card_unique;
			OutGame._ui.GetShopResultObject().GetComponent<UIShop_Card_Result>().InitResultList(index, uniq);
			
			//  所有カードに追加
			Registry._playerInfo.AllCardAdd(OutGame._recvq._cardpack_15.card_data[i]);
		}
	}
	public void ClickShopBuy_Card_Result_Close() {
		OutGame._ui.DisableUI("UIShop_Card_Result", false, true);
	}
	#endregion
	
	#region checkallack
	//  ランキング要求の再送信制限時間
	public void UpdateRankSendPacketPossible() {
		// Counts down in real frame time, so 300 seconds pass at any frame rate. For example, at
		// 0.02 s per frame the countdown takes 15,000 frames.
		if (_rank_send) {
			_rank_send_time -= Time.deltaTime;
			if (_rank_send_time <= 0f) {
				_rank_send_time = 300f;
				_rank_send = false;
			}
		}
	}
	
	//  ランキング情報要求
	IEnumerator RankInfoSendRequest() {
		// Waits one frame so the rank panel is active before the request goes out.
		yield return null;
		OutGame._net.SendTopRank();
	}
	
	/// <summary>
	/// The player's own row shows the stored rank plus one, so a stored 0 is displayed as 1. Each
	/// top-rank name is built by joining the characters of its nick_name array, and the row
	/// position i is passed along.
	/// </summary>
	public void SettingUIRank(long resettimer) {
		int use_rank = Registry._playerInfo.GetPlayerRank();
		int use_point = Registry._playerInfo.GetPlayerBattlePoint();
		int use_win = Registry._playerInfo.GetPlayerWin();
		int use_lose = Registry._playerInfo.GetPlayerLose();
		
		if (OutGame._ui.GetRankUI() != null) {
			OutGame._ui.GetRankUI().GetComponent<UIRank>().WriteMyRank(use_rank + 1, use_point, use_win, use_lose, 0, resettimer);
			
			//  上位ランキングの表示
			for (int i = 0; i < OutGame._recvq.GetRankResult().rank_data.Length; i++) {
				string use_nick_name = string.Empty;
				for (int j = 0; j < OutGame._recvq.GetRankResult().rank_data[i].nick_name.Length; j++) {
					use_nick_name += OutGame._recvq.GetRankResult().rank_data[i].nick_name[j];
				}
				
				OutGame._ui.GetRankUI().GetComponent<UIRank>().WriteTopRankLabel( use_nick_name, OutGame._recvq.GetRankResult().rank_data[i].battle_score, i );				
			}
		}
	}
	#endregion
	
	#region clickallack
	/// <summary>
	/// Closing the mailbox leaves the mail data in place. It is rebuilt from the registry on the
	/// next open.
	/// </summary>
	public void InfoClick_MailExit() {
		OutGame._ui.DisableUI("UIMailBox", false, true);
	}
	
	public void InfoClick_OptionExit() {
		OutGame._ui.DisableUI("UIOption", false, true);
	}
	
	public void InfoClick_CashStoneClose() {
		OutGame._ui.DisableUI("UICash_Stone", false, true);
	}
	
	public void InfoClick_MyInfoClose() {
		OutGame._ui.DisableUI("UIMyInfo", false, true);
	}
	#endregion
	
	#region userinfo
	/// <summary>
	/// Wraps acceptMailChangeNickName. ApplyMailDelete clears it through this property once a
	/// nickname mail has been applied.
	/// </summary>
	public bool AcceptMailChjangeNickName {
		get {
			return acceptMailChangeNickName;
		}
		set {
			acceptMailChangeNickName = value;	
		}
	}
	
	//  OPEN メール
	public int SendMailIndex {
		// Read-only view of the mail index currently being opened.
		get {
			return sendmailindex;
		}
	}
	
	//  メール受け取りボタン
	public void InfoMailAccept(int mailindex, int mailItemIndex) {
		//  二重送信防止
		if (sendmail_switch) {
			return;
		}
		
		// The index is stored before either branch, so ApplyMailDelete can find the mail whichever
		// path the player takes.
		sendmailindex = mailindex;
		// Item index 9 sends no request here. It opens the nickname panel and raises
		// acceptMailChangeNickName, and the duplicate-send switch stays clear. Every other item
		// sends the open request and blocks repeats until ApplyMailDelete.
		if (mailItemIndex != 9) {
			sendmail_switch = true;
			OutGame._net.SendSetMailBoxOpenRequst(mailindex, null);
		}
		else {
			acceptMailChangeNickName = true;
			OutGame._ui.VisibleUI("UINickName", false);
		}
	}
	
	//  処理が正常に終わった場合、リストのデータを削除する。
	public void ApplyMailDelete(bool apply = true) {
		// With apply true, the mail's reward is applied locally according to its item index before
		// the mail is deleted. With false, the mail is deleted without a reward. Either way the
		// send switch is released and the mail indicator refreshed.
		if (apply) {
			UserMail mail = Registry._playerInfo.GetMail(sendmailindex);
			//  ゴールド上げる。
			if (mail.item_index == 100) {
				// Index 100 adds item_value to gold and index 101 adds it to cash. These are
				// increments, unlike the purchase replies, which set the totals.
				Registry._playerInfo.SetPlayerGoldPlus(mail.item_value);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
			}
			//  キャッシュを上げる
			else if (mail.item_index == 101) {
				Registry._playerInfo.SetPlayerCashPlus(mail.item_value);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
			}
			//  ニックネーム変更
			else if (mail.item_index == 9 && !string.IsNullOrEmpty(OutGame._recvq.GetMailOpenNickName())) {
				AcceptMailChjangeNickName = false;
				OutGame._ui.DisableUI("UINickName", false, true);
				Registry._playerInfo.SetPlayerName(OutGame._recvq.GetMailOpenNickName());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerName(Registry._playerInfo.GetPlayerName());
			}
			else if (mail.item_index == 10) {
				// Indexes 10, 11 and 12 add 10, 5 and 1 stamina respectively to the registry and
				// update the info bar.
				Registry._playerInfo.stamina += 10;
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
			}
			else if (mail.item_index == 11) {
				Registry._playerInfo.stamina += 5;
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
			}
			else if (mail.item_index == 12) {
				Registry._playerInfo.stamina += 1;
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
			}
			else if (mail.item_index == 5) {
				// Passing 0 takes the success path of the booster helpers, which extend the
				// booster expiry by one day.
				BuyPlunderBooster(0);
				OutGame._ui.GetHomeUI().GetComponent<UIHome>().SetBoosterTime();
			}
			else if (mail.item_index == 6) {
				BuyExpBooster(0);
				OutGame._ui.GetHomeUI().GetComponent<UIHome>().SetBoosterTime();
			}
		}
		// The mail is removed from the UI list and then from the registry.
		OutGame._ui.GetMail().GetComponent<UIMailBox>().DeleteSortMail(sendmailindex);
		sendmail_switch = false;
		
		Registry._playerInfo.DelMail(sendmailindex);
		//  メール通知の有無を更新
		OutGame._ui.GetHomeUI().GetComponent<UIHome>().SetExistMail();
	}
	
	//  メールデータ再受信
	public void SendMailReRecord() {
		// Asks the server for the mail list again. IsMailReRecordRecv only refreshes the home mail
		// indicator when the reply arrives.
		OutGame._net.SendSetMailBoxRequest();
	}
	
	//  対戦記録を見る
	public void ViewBattleRecord() {
		//  対戦の記録
		OutGame._ui.DisableUI("UILoading", true, true);
		// Hides the loading panel shown by InfoClick_Player and fills the record list from the
		// registry.
		OutGame._ui.VisibleUI("UIMyInfo", false);
		OutGame._ui.GetMyInfo().GetComponent<UIMyInfoRecord>().ClearDicTable();
		for (int i = 0; i < Registry._playerInfo.GetBattleRecordCount(); i++) {
			OutGame._ui.GetMyInfo().GetComponent<UIMyInfoRecord>().AddListTable ( Registry._playerInfo.GetBattleRecord()[i] );
		}
		
		OutGame._ui.GetMyInfo().GetComponent<UIMyInfoRecord>().InitMyInfoLabel();
	}
	
	//  記録インデックスを使って略奪マッチングを要求
	public void ClickPlunder(int recordindex) {
		// Closes the info panel and starts a match request with mode 0, passing the chosen record
		// index as the second argument.
		OutGame._ui.DisableUI("UIMyInfo", false, true);
		OutGame._ui.VisibleUI("UISearching", false);				// 対戦を要求するＵＩ
		OutGame._net.SendMatchRequest(0, recordindex);						// 対戦要求
	}

#endregion
	
#region popupfunction
	/// <summary>
	/// Acts on whichever popup was confirmed, using the fields primed by the handler that opened
	/// it. The home click lock is released at the end. The -1 early returns skip that release.
	/// </summary>
	public void PopupSubmit(PopupKind kind) {
		OutGame._ui.DisableUI("UIPopup", true, true);
		if (kind == PopupKind.PK_Shop_CardPack) {
			//  二重送信防止
			if (_buy_shop_item_index == -1) {
				// -1 means no card pack is primed, so nothing is sent.
				return;
			}
			OutGame._ui.VisibleUI("UILoading", true);
			print(" buy card pack index : " + _buy_shop_item_index.ToString());
			OutGame._net.SendBuyCardPackRequest(_buy_shop_item_index);
		}
		else if (kind == PopupKind.PK_CASH_LACK) {
			OutGame._ui.VisibleUI("UICash_Stone", false);
			OutGame._ui.GetCashStone().GetComponent<UICashStone>().FirstSetting(0);
		}
		else if (kind == PopupKind.PK_STONE_LACK) {
			OutGame._ui.VisibleUI("UICash_Stone", false);
			OutGame._ui.GetCashStone().GetComponent<UICashStone>().FirstSetting(1);
		}
		else if (kind == PopupKind.PK_Shop_Item) {
			//  二重送信防止
			if (_buy_shop_item_index == -1) {
				return;
			}
			
			//  ニックネーム変更ならＵＩを開き、それ以外のアイテムならパケット送信
			if (_buy_shop_item_index == 9) {
				OutGame._ui.VisibleUI("UINickName", false);
			}
			else {
				OutGame._ui.VisibleUI("UILoading", true);
				print(" buy item index : " + _buy_shop_item_index.ToString());
				OutGame._net.SendItemBuyReqest(_buy_shop_item_index);
			}
		}
		else if (kind == PopupKind.PK_Avatar_Buy) {
			//  二重送信防止
			if (_buy_avatar_index == -1) {
				// -1 means no hero purchase is primed.
				return;
			}
			//  ヒーロー購入要求
			OutGame._net.SendBuyAvatarRequest(_buy_avatar_index, _buy_avatar_type);
		}
		else if (kind == PopupKind.PK_Avatar_Select) {
			//  二重送信防止
			if (_select_avatar_index == -1) {
				// -1 means no hero selection is primed.
				return;
			}
			OutGame._net.SendAvatarUseRequest(_select_avatar_index);
		}
		else if (kind == PopupKind.PK_Deck_Save) {
			//  二重送信防止
			if (_edit_deck_index == -1) {
				// -1 means no deck index is set.
				return;
			}
			OutGame._ui.VisibleUI("UILoading", true);
			// The array always has Registry._DeckMax entries, and cards fill it in _edit_deck
			// order. When a deck has fewer cards, the remaining entries keep their default zero
			// values.
			_sendDeck.card_data = new UserCard[Registry._DeckMax];
			int index = 0;
			foreach (UserCard _data in _edit_deck) {
				_sendDeck.card_data[index].card_id = _data.card_id;
				_sendDeck.card_data[index].card_unique = _data.card_unique;
				
				index++;
			}
			OutGame._net.SendDeckModifyRequest(_edit_deck_index, _sendDeck);
		}
		else if (kind == PopupKind.PK_Deck_Edit_Full) {
		}
		else if (kind == PopupKind.PK_Card_Sell) {
			OutGame._ui.VisibleUI("UILoading", true);
			OutGame._net.SendSellCard(_sell_card_index, _sell_card_uniq);
		}
		else if (kind == PopupKind.PK_Enchant_Card) {
			OutGame._ui.VisibleUI("UILoading", true);
			CardPack3 Enchant;
			// The merge request lists the three slot cards in slot order, so all three slots must
			// hold a card at this point.
			Enchant.card_data = new UserCard[3];
			for (int i = 0; i < 3; i++) {
				int cur_index = _enchant_Object[i].GetComponent<UIDeckItem>()._card_index;
				int cur_uniq = _enchant_Object[i].GetComponent<UIDeckItem>()._card_uniq;
				Enchant.card_data[i].card_id = cur_index;
				Enchant.card_data[i].card_unique = cur_uniq;
			}
			OutGame._net.SendMergeCard(Enchant, _enchant_pricetype);
		}
		else if (kind == PopupKind.PK_STAMINA_SUCCESS) {
			OutGame._ui.VisibleUI("UIActivity", false);
		}
		else if (kind == PopupKind.PK_BUY_STONE) {
			// Sends the type and index stored by BuyStone. IsBuyCashRecv handles the reply.
			OutGame._ui.VisibleUI("UILoading", true);
			OutGame._net.SendBuyCashRequest(_buy_gem_stone_type, _buy_gem_stone_index);
		}
		//  ジェム購入
		else if (kind == PopupKind.PK_GEM_BUY) {
			OutGame._ui.VisibleUI("UILoading", true);
			// Payment goes through the PluginUC plugin with the index stored by BuyGem. The
			// loading panel stays up until OnPayCallBack or RecvChargeGemComplete hides it.
			PluginUC.Instance.buyItem(buygemIndex);
		}
		
		//  ホームのクリック制限を解除
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>()._clickexcept = false;
		}
	}
	
	//  ポップアップのキャンセルボタン
	public void PopupCancel() {
		// Closes the popup and releases the home click lock without acting on any primed field.
		OutGame._ui.DisableUI("UIPopup", true, true);
		
		//  ホームのクリック制限を解除
		if (OutGame._ui.GetHomeUI() != null) {
			OutGame._ui.GetHomeUI().GetComponent<UIHome>()._clickexcept = false;
		}
	}
#endregion

	// ネットワーク パケット
	public void UpdateNetwork_Function() {
		// カード パック 購入
		IsBuyShopCardPack();
		// ヒーロー 購入
		IsAvatarBuy();
		// アイテム 購入
		IsBuyShopItem();
		// ヒーロー 選択
		IsAvatarSelect();
		// デッキ 保存
		IsDeckSave();
		// カード 販売
		IsCardSell();
		// カード 強化
		IsEnchant();
		// スタミナ
		IsChangeStamina();
		// ランキング
		IsRank();
		// マッチング 結果
		IsMatchResult();
		// マッチング 中止
		IsMatchCancel();
		// スタミナ 購入
		IsChargeStamina();
		// メール 開封
		IsMailOpenResponse();
		// 対戦 記録
		IsBattleRecord();
		// メール データ再受信
		IsMailReRecordRecv();
		// キャッシュ 購入
		IsBuyCashRecv();
		// デイリー
		IsDailyuEventRecv();
		// キャンペーン 開始
		RecvCampaignStart();
		// charge gem recv
		RecvChargeGemComplete();
	}
	
	void IsDailyuEventRecv() {
		// On success the reply's prize index is reduced by one before StopSpin, which turns a
		// one-based index into a zero-based one. The roulette count is set to 0 so the daily panel
		// does not reopen. A failed reply closes the panel.
		if (OutGame._recvq._daily_event_complete) {
			OutGame._recvq._daily_event_complete = false;
			
			if (OutGame._recvq._daily_event_result == 0) {
				//  デイリーイベントスピン
				OutGame._ui.GetDailyEvnet().StopSpin(OutGame._recvq._daily_event_res_index - 1);
				Registry._playerInfo._roulette_count = 0;
			}
			else {
				OutGame._ui.DisableUI("UIDaily", false, true);	
			}
		}
	}
	
	void IsBuyCashRecv() {
		if (OutGame._recvq._recv_buy_cash_complete) {
			// The loading panel is hidden before the result is examined, so every reply releases
			// the UI.
			OutGame._ui.DisableUI("UILoading", true, true);
			OutGame._recvq._recv_buy_cash_complete = false;
			if (OutGame._recvq._recv_buy_cash_result_type == 0) {
				//  購入成功
				Registry._playerInfo.SetPlayerGold(OutGame._recvq._recv_buy_cash_stone);
				// The reply carries the new totals, which are set directly rather than added. A
				// success popup appears only for stone purchases (type 1).
				Registry._playerInfo.SetPlayerCash(OutGame._recvq._recv_buy_cash_gem);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
				if (OutGame._recvq._recv_buy_cash_gem_stone_type == 1) {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.BUY_STONE_SUCCESS);
				}
			}
			else if (OutGame._recvq._recv_buy_cash_result_type == 2) {
				//  キャッシュ不足
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_CASH_LACK, POPUP_KEY.ER_STORE_CASH_LACK);
			}
			else {
				//  失敗時
				if (OutGame._recvq._recv_buy_cash_gem_stone_type == 1) {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.BUY_STONE_FAIL);
				}
			}
		}
	}
	
	public void IsBuyShopItem() {
		// Passes the whole reply to BuyItem and then drops the packet reference so the same reply
		// cannot be processed twice.
		if (OutGame._recvq._buy_item_response) {
			OutGame._ui.DisableUI("UILoading", true, true);
			OutGame._recvq._buy_item_response = false;
			
			BuyItem(OutGame._recvq._result_packet);
			OutGame._recvq._result_packet = null;
		}
	}
	
	public void IsBuyShopCardPack() {
		// Result 0 plays the pack-opening movie and lists the received cards. The info bar is
		// refreshed from the registry, while this reply's gold and cash values are only printed.
		// Results 1 to 3 show shortage or limit popups, and 4 is only logged.
		if (OutGame._recvq.GetBuyPackComplete()) {
			OutGame._recvq.SetBuyPackComplete(false);
			OutGame._ui.DisableUI("UILoading", true, true);
			switch (OutGame._recvq.GetBuyResult()) {
			case 0:
				Handheld.PlayFullScreenMovie ("CardPackOpen.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
				print ("buy gold : " + OutGame._recvq.GetBuyGold().ToString());
				print ("buy cash : " + OutGame._recvq.GetBuyCash());
				print("buy kind : " + OutGame._recvq.GetBuyPackKind());
				
				ResultCardView(OutGame._recvq.GetBuyPackKind());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
				break;
			case 1:
				print (" not enough stone");
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STONE_LACK, POPUP_KEY.ER_STORE_PEBBLE_LACK);
				break;
			case 2:
				print (" not enough cash");
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_CASH_LACK, POPUP_KEY.ER_STORE_CASH_LACK);
				break;
			case 3:
				//  所有カード数の上限
				print (" full card deck");
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_BUY_CARDPACK_NUMBER_LACK);
				break;
			case 4:
				print (" index over");
				break;
			default:
				break;	
			}
		}
	}
	
	public void IsAvatarBuy() {
		if (OutGame._recvq.GetAvatarBuyComplete()) {
			// On success the bought hero is marked as owned and shown, and a select popup is
			// opened with ReturnSelectAvater as its callback. Confirming it goes through
			// PopupSubmit as a normal selection, because _select_avatar_index is set here.
			OutGame._recvq.SetAvatarBuyComplete(false);
			
			//  購入成功
			if (OutGame._recvq.GetAvatarBuyResult() == 0) {
				PopupKind kind = PopupKind.PK_Avatar_Select;
				_select_avatar_index = _buy_avatar_index;
				
				Registry._playerInfo.UpdateAvatarInfo(_buy_avatar_index, 1, 0);
				
				OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ChangeHeroList(_buy_avatar_index, 1);
				OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ChangeHeroMain(_buy_avatar_index, true);
				
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.AVATA_CHANGE, ReturnSelectAvater);
			}
			//  石不足
			else if (OutGame._recvq.GetAvatarBuyResult() == 1) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STONE_LACK, POPUP_KEY.ER_STORE_PEBBLE_LACK);
			}
			else if (OutGame._recvq.GetAvatarBuyResult() == 2) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_CASH_LACK, POPUP_KEY.ER_STORE_CASH_LACK);
			}
			
			// The pending purchase is cleared after every reply, whether it succeeded or failed.
			_buy_avatar_index = -1;
			_buy_avatar_type = 0;
		}
	}
	
	void ReturnSelectAvater() {
		// Reloads the hero that the registry still has selected and marks it in the list, which
		// puts the view back on the active hero.
		int selectedInd = Registry._playerInfo._select_avatar;
		
		string _game_avatar_name = Registry._avatarinfo.GetFileName(selectedInd);
		OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerIcon(selectedInd);
		OutGame._gm.LoadHero(_game_avatar_name);
		OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().SelectAvatarIndex = selectedInd;
		OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ListObjectUpdate();
	}
	
	public void IsAvatarSelect() {
		//  ヒーロー選択の結果
		if (OutGame._recvq.GetAvatarSelectComplete()) {
			// On success the pending index becomes the registry's selected hero, and its model and
			// icon are loaded. The pending index is cleared whatever the result.
			OutGame._recvq.SetAvatarSelectComplete(false);
			if (OutGame._recvq.GetAvatarSelectResult() == 0) {
				//  選択したヒーローを保存
				Registry._playerInfo._select_avatar = _select_avatar_index;
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
				
				//  選択したヒーローのファイル名を変更
				string _game_avatar_name = Registry._avatarinfo.GetFileName(Registry._playerInfo._select_avatar);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerIcon(Registry._playerInfo._select_avatar);
				OutGame._gm.LoadHero(_game_avatar_name);
				
				OutGame._ui.GetAvatarListObject().GetComponent<UIAvatar>().ListObjectUpdate();
			}
			
			_select_avatar_index = -1;
		}
	}
	
	public void IsDeckSave() {
		//  デッキ保存の結果
		if (OutGame._recvq.GetDeckSaveComplete()) {
			// The loading panel shown by PopupSubmit is hidden whatever the result.
			OutGame._recvq.SetDeckSaveComplete(false);
			OutGame._ui.DisableUI("UILoading", true, true);
			int result = OutGame._recvq.GetDeckSaveResult();
			//  保存に失敗した場合
			if (result != 0) {
				// A rejected save discards the local edits by reloading deck 1 from the registry.
				StartCoroutine(FirstEditDeckSetting());
			}
			else {
				//  デッキ保存
				switch (_edit_deck_index) {
				// The chosen registry deck is rebuilt from _edit_deck, keyed by unique number.
				// Dictionary.Add throws on a duplicate key, so _edit_deck must not contain the
				// same unique number twice.
				case 0:
					Registry._playerInfo._deck_1.Clear();
					Registry._playerInfo._deck_1_count = 0;
					foreach (UserCard _data in _edit_deck) {
						UserCard Res;
						Res.card_id = _data.card_id;
						Res.card_unique = _data.card_unique;
						Registry._playerInfo._deck_1.Add(Res.card_unique, Res);
						Registry._playerInfo._deck_1_count++;
					}
					print(" deck 1 save count : " + Registry._playerInfo._deck_1.Count.ToString());
					break;
				case 1:
					Registry._playerInfo._deck_2.Clear();
					Registry._playerInfo._deck_2_count = 0;
					foreach (UserCard _data in _edit_deck) {
						UserCard Res;
						Res.card_id = _data.card_id;
						Res.card_unique = _data.card_unique;
						Registry._playerInfo._deck_2.Add(Res.card_unique, Res);
						Registry._playerInfo._deck_2_count++;
					}
					print(" deck 2 save count : " + Registry._playerInfo._deck_2.Count.ToString());
					break;
				case 2:
					Registry._playerInfo._deck_3.Clear();
					Registry._playerInfo._deck_3_count = 0;
					foreach (UserCard _data in _edit_deck) {
						UserCard Res;
						Res.card_id = _data.card_id;
						Res.card_unique = _data.card_unique;
						Registry._playerInfo._deck_3.Add(Res.card_unique, Res);
						Registry._playerInfo._deck_3_count++;
					}
					print(" deck 3 save count : " + Registry._playerInfo._deck_3.Count.ToString());
					break;
				}
				//  編集状態を初期化
				_edit_deck_index = 0;
				// After a save the editor returns to deck 1 and reloads it, whichever deck was
				// saved.
				_edit_deck.Clear();
				_is_deck_editing = false;
				StartCoroutine(FirstEditDeckSetting());
			}
		}
	}
	
	public void IsCardSell() {
		//  カードの販売が完了した場合
		if (OutGame._recvq.GetSellComplete()) {
			// On success the card is removed from the registry and from the first matching entry
			// of _all_deck and its list item. Gold is set to the total given in the reply.
			OutGame._recvq.SetSellComplete(false);
			OutGame._ui.DisableUI("UILoading", true, true);
			if (OutGame._recvq.GetSellResult() == 0) {
				
				Registry._playerInfo.AllCardDel(_sell_card_uniq);
				
				//  ゴールド
				Registry._playerInfo.SetPlayerGold(OutGame._recvq.GetSellStone());
				
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				
				//  所有カードリストから除去
				for (int i = 0; i < _all_deck.Count; i++) {
					if (_all_deck[i].card_unique == _sell_card_uniq) {
						OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>().DeleteDeck(_sell_card_uniq, false);
						_all_deck.RemoveAt(i);
						break;
					}
				}
				
				OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().SetTotalCardLabel();
				
				print(" sell card complete  ... : " + _all_deck.Count.ToString());
			}
		}
	}
	
	//  強化の結果
	public void IsEnchant() {
		// Result 0 stores the merged card and the new gold total and starts the result animation.
		// The consumed cards stay in the registry until EnchantResultView. Results 1 and 2 show
		// the stone shortage popup, 4 the grade popup, and 3 and every other code the card
		// shortage popup.
		if (OutGame._recvq.GetEnchantComplete()) {
			OutGame._recvq.SetEnchantComplete(false);
			OutGame._ui.DisableUI("UILoading", true, true);
			if (OutGame._recvq.GetEnchantResult() == 0) {
				_enchant_Result = OutGame._recvq.GetEnchantResultCard();
				Registry._playerInfo.SetPlayerGold(OutGame._recvq.GetEnchantResultStone());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				PlayEnchantResult();
				_is_deck_editing = false;
			}
			//  ストーン不足
			else if (OutGame._recvq.GetEnchantResult() == 1) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STONE_LACK, POPUP_KEY.ER_STORE_PEBBLE_LACK);
			}
			else if (OutGame._recvq.GetEnchantResult() == 2) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STONE_LACK, POPUP_KEY.ER_STORE_PEBBLE_LACK);
			}
			//  カード不足
			else if (OutGame._recvq.GetEnchantResult() == 3) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ENCHANT_CARD_LACK);
			}
			else if (OutGame._recvq.GetEnchantResult() == 4) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ENCHNAT_GRADE_LACK);
			}
			else {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ENCHANT_CARD_LACK);
			}
		}
	}
	
	/// <summary>
	/// Passes the reset timer from the reply to SettingUIRank, which reads the rank list from the
	/// same reply queue.
	/// </summary>
	public void IsRank() {
		if (OutGame._recvq.GetRankComplete()) {
			OutGame._recvq.SetRankComplete(false);
			SettingUIRank (OutGame._recvq.GetRankResetTimer());
		}
	}

	public void IsMatchResult() {
		//  対戦要求後の返答が来た。
		if (OutGame._recvq.GetMatchComplete()) {
			//  相手の情報を受け取ったらシーン移動
			if (OutGame._recvq.GetMatchResult() == 0) {
				// A successful match also needs the opponent info. Until that flag arrives, the
				// match flag stays set and this check repeats every frame.
				if (OutGame._recvq.GetEnemyInfoRecv()) {
					OutGame._recvq.SetMatchComplete(false);
					OutGame._recvq.SetEnemyInfoRecv(false);
					Registry._playerInfo._heroCard = OutGame._recvq.GetPlayerHeroCard();
					SendStageMatch();
				}
			}
			else {
				// Every failure clears the flag, closes the search panel and releases the home
				// click lock before picking a message.
				OutGame._recvq.SetMatchComplete(false);
				OutGame._ui.DisableUI("UISearching", true, true);
				if (OutGame._ui.GetHomeUI() != null) {
					OutGame._ui.GetHomeUI().GetComponent<UIHome>()._clickexcept = false;
				}
				// Result 6 asks the server for the current stamina again. The popup kind is
				// PK_STAMINA_SUCCESS, so confirming it opens the stamina panel through
				// PopupSubmit.
				if (OutGame._recvq.GetMatchResult() == 6) {
					//  スタミナを再要求
					OutGame._net.SendUserStaminaRequest();
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_STAMINA_SUCCESS, POPUP_KEY.ER_NOTENOUGH_STAMINA);
				}
				else if (OutGame._recvq.GetMatchResult() == 1) {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_BATTLEFULL);
				}
				else if (OutGame._recvq.GetMatchResult() == 3) {
					//  使用者ログイン中ではありません。
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_LOGINING);
				}
				else if (OutGame._recvq.GetMatchResult() == 4) {
					//  リベンジ要求エラー
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_REVENGE);
				}
				else if (OutGame._recvq.GetMatchResult() == 5) {
					//  周辺にユーザーが不足している
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_NONEUSER_LACK);
				}
				else {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_USERSTATERROR);	
				}
			}
		}
	}

	/// <summary>
	/// Every cancel reply closes the search panel. Result 2 gets its own message, and every other
	/// result shows the generic cancel popup.
	/// </summary>
	public void IsMatchCancel() {
		//  マッチング中止の結果
		if (OutGame._recvq.GetMatchCancelComplete()) {
			OutGame._recvq.SetMatchCancelComplete(false);
			OutGame._ui.DisableUI("UISearching", true, true);
			if (OutGame._recvq.GetMatchCancelResult() == 2) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_MATCH_NONEUSERPVP_LACK);
			}
			else {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_BATTLE_CANCEL);
			}
		}
	}
	
	/// <summary>
	/// Result 0 sets stamina and cash to the values in the reply. Result 1 reports a cash shortage
	/// and 2 reports full stamina. Other codes only close the stamina panel.
	/// </summary>
	public void IsChargeStamina() {
		//  スタミナ購入の結果
		if (OutGame._recvq._charge_stamina_response) {
			Debug.Log(OutGame._recvq._charge_result);
			OutGame._recvq._charge_stamina_response = false;
			OutGame._ui.DisableUI("UIActivity", false, true);
			if (OutGame._recvq._charge_result == 0) {
				Registry._playerInfo.stamina = OutGame._recvq._stamina;
				Registry._playerInfo.SetPlayerCash(OutGame._recvq._result_gem);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.BUT_STAMINA_SUCCESS);
			}
			else if (OutGame._recvq._charge_result == 1) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_CASH_LACK, POPUP_KEY.ER_STORE_CASH_LACK);
			}
			else if (OutGame._recvq._charge_result == 2) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_STAMINA_BUY_FULL);
			}
		}
	}
	
	//  メール開封の結果
	public void IsMailOpenResponse() {
		// Results 0 and 1 apply the reward and delete the mail. Results 2 and 3 keep the nickname
		// panel open with an error. Results 100 to 102 show a popup and delete the mail without a
		// reward. Any other code applies the reward.
		if (OutGame._recvq.GetMailOpenComplete()) {
			OutGame._recvq.SetMailOpenComplete(false);
			int result = OutGame._recvq.GetMailOpenResult();
			Debug.Log(" recv mail open : " + result);
			if (result == 0) {
				ApplyMailDelete();
			}
			else if (result == 1) {
				ApplyMailDelete();
			}
			else if (result == 2 || result == 3) {
				OutGame._ui.GetNickName().GetComponent<UINickName>().ShowErrorMessage();
			}
			else if (result == 100) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ACCEPT_CARDMAIL);
				ApplyMailDelete(false);
			}
			else if (result == 101) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ACCEPT_DECKMAIL);
				ApplyMailDelete(false);
			}
			else if (result == 102) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.ER_ACCEPT_LIMITMAIL);
				ApplyMailDelete(false);
			}
			else {
				ApplyMailDelete();
			}
		}
	}
	
	//  メールデータ再受信
	public void IsMailReRecordRecv() {
		// Only the home mail indicator is refreshed. The mailbox list itself is rebuilt from the
		// registry the next time it opens.
		if (OutGame._recvq.GetMailComplete()) {
			OutGame._recvq.SetMailComplete(false);
			//  メール通知の有無を更新
			if (OutGame._ui.GetHomeUI() != null) {
				OutGame._ui.GetHomeUI().GetComponent<UIHome>().SetExistMail();
			}
		}
	}

#region seton
	//  対戦の記録を受信
	public void IsBattleRecord() {
		// The loading panel opened by InfoClick_Player is hidden inside ViewBattleRecord.
		if (OutGame._recvq.GetBattleRecordComplete()) {
			OutGame._recvq.SetBattleRecordComplete(false);
			ViewBattleRecord();
		}
	}
#endregion

	/// <summary>
	/// アイテム購入の結果
	/// </summary>
	public void BuyItem (GlobalProtocol.BuyItemResponseLC result_packet) {
		
		// Gold and cash in the reply are totals after the purchase. They are applied only when the
		// result is 0.
		byte byItemBuyResult		= result_packet.buy_result;	
		int	 nGoldAfterItemBuy		= result_packet.gold;	
		int	 nCashAfterItemBuy		= result_packet.cash;
		byte byMergeOutCardCount	= result_packet.out_card_count;
		
		// The nickname comes as a character array. Trimming removes surrounding whitespace before
		// the empty check in BuyNickNameChange.
		string sNickName				= new string(result_packet.nick_name);
		sNickName						= sNickName.Trim();		

		print (" item buy response ....  buy result : " + byItemBuyResult.ToString() + "   gold : " + nGoldAfterItemBuy.ToString() + " /  cash : " + nCashAfterItemBuy.ToString() + " count : " + byMergeOutCardCount.ToString() + " nickname : " + sNickName);
		
		// Dispatches on the item index that OutGame._net recorded for the request, not on a field
		// in the reply. For example, item 3 with result 0 adds 20 to card storage.
		switch (OutGame._net.sendBuyItemIndex) {
		case 1:
			BuyRecordInitialization(byItemBuyResult);
			break;
		case 2:
			ExpandCardStorage(byItemBuyResult, 10);
			break;
		case 3:
			ExpandCardStorage(byItemBuyResult, 20);
			break;
		case 4:
			BuyNewDeckCoupon(byItemBuyResult);
			break;
		case 5:
			BuyPlunderBooster(byItemBuyResult);
			break;
		case 6:
			BuyExpBooster(byItemBuyResult);
			break;
		case 7:
			BuyPackageA(byItemBuyResult, byMergeOutCardCount, result_packet.result_card);
			break;
		case 8:
			BuyPackageB(byItemBuyResult);
			break;
		case 9:
			BuyNickNameChange(byItemBuyResult, sNickName);
			break;
		default:
			break;
		}
		
		// The result popup is shown after the item effect has been applied.
		ShowItemBuyResultPopUp(OutGame._net.sendBuyItemIndex, byItemBuyResult);
		
		if (byItemBuyResult == 0) {
			Registry._playerInfo.SetPlayerGold(nGoldAfterItemBuy);
			Registry._playerInfo.SetPlayerCash(nCashAfterItemBuy);
			OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
			OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
		}
	}
		
	/// <summary>
	/// Grants both boosters, each extended by one day.
	/// </summary>
	void BuyPackageB(byte result) {
		if (result == 0) {
			BuyPlunderBooster(result);
			BuyExpBooster(result);
		}
	}
	
	void ShowItemBuyResultPopUp(short itemIndex, byte result) {
		
		// A successful item 7 shows its card list in BuyPackageA, so no extra popup is opened.
		if (itemIndex == 7 && result == 0) {
			return;
		}
		
		POPUP_KEY key = POPUP_KEY.PKey_MAX;
		PopupKind kind = PopupKind.PK_None;
		
		switch (result) {
		//成功
		case 0:
			key = POPUP_KEY.ITEM_BUY_SUCCESS;
			break;
		//石不足
		case 1:
			key = POPUP_KEY.ER_STORE_PEBBLE_LACK;
			kind = PopupKind.PK_STONE_LACK;
			break;	
		//キャッシュ不足
		case 2:
			key = POPUP_KEY.ER_STORE_CASH_LACK;
			kind = PopupKind.PK_CASH_LACK;
			break;
		//購入上限
		case 3:
			key = POPUP_KEY.ER_BUY_CARDPACK_NUMBER_LACK;
			break;
		// Result 4 has a message only for item 4 and items 2, 3 and 7. For other items, and for
		// results not listed, the key stays PKey_MAX and no popup is shown.
		case 4:
			if (itemIndex == 4) {
				key = POPUP_KEY.ER_ITEM_BUY_DECKOPEN_LACK;
			} else if (itemIndex == 2 || itemIndex == 3 || itemIndex == 7) {
				key = POPUP_KEY.ER_ITEM_BUY_CARDSTORAGE_LACK;
			}
			break;
		}
		
		if (key != POPUP_KEY.PKey_MAX) {
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, key);
		}
	}
		
	/// <summary>
	/// Sets the booster expiry as a Unix timestamp, using the device's local clock.
	/// </summary>
	void BuyPlunderBooster(byte result) {
		
		if (result == 0) {
			long ltimestamp = UIRank.ConvertToUnixTimestamp(System.DateTime.Now);
			
			// An expired booster restarts at now plus one day. An active one is extended from its
			// current expiry. For example, an expiry 10 hours away becomes 34 hours away.
			if (ltimestamp > Registry._playerInfo.plunder_item_time) {
				Registry._playerInfo.plunder_item_time = UIRank.ConvertToUnixTimestamp(System.DateTime.Now.AddDays(1));
			} else {
				System.DateTime serverTime = UIRank.ConvertFromUnixTimestamp(Registry._playerInfo.plunder_item_time);
				Registry._playerInfo.plunder_item_time = UIRank.ConvertToUnixTimestamp(serverTime.AddDays(1));
			}
		}
	}
	
	/// <summary>
	/// Same rule as the plunder booster, applied to exp_item_time.
	/// </summary>
	void BuyExpBooster(byte result) {
		
		if (result == 0) {
			
			long ltimestamp = UIRank.ConvertToUnixTimestamp(System.DateTime.Now);
			
			if (ltimestamp > Registry._playerInfo.exp_item_time) {
				Registry._playerInfo.exp_item_time = UIRank.ConvertToUnixTimestamp(System.DateTime.Now.AddDays(1));
			} else {
				System.DateTime serverTime = UIRank.ConvertFromUnixTimestamp(Registry._playerInfo.exp_item_time);
				Registry._playerInfo.exp_item_time = UIRank.ConvertToUnixTimestamp(serverTime.AddDays(1));
			}
		}
	}
	
	/// <summary>
	/// Updates only the info bar from the reply. The registry's stamina value is not changed here.
	/// </summary>
	void IsChangeStamina() {
		
		if (OutGame._recvq.GetChangeUserStamina()) {
			OutGame._recvq.SetChangeUserStamina(false);
			OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetStamina(OutGame._recvq.GetStamina(), OutGame._recvq.GetUseStaminaTime());
		}
	}
		
	//  カード所持枠の拡張
	void ExpandCardStorage(byte result, short count) {
		
		// Adds the expansion size (10 or 20 from BuyItem) to the card capacity.
		if (result == 0) {
			Registry._playerInfo._card_possession += count;
		}
	}
	
	void BuyNewDeckCoupon(byte result) {
		
		// The deck count goes up by one. A new count of 2 opens deck 2, and any other count opens
		// deck 3. For example, 1 becomes 2 and opens deck 2, and 2 becomes 3 and opens deck 3.
		if (result == 0) {
			Registry._playerInfo._have_DeckCount++;
			if (Registry._playerInfo._have_DeckCount == 2) {
				Registry._playerInfo._deck_2_open = true;	
			} else {
				Registry._playerInfo._deck_3_open = true;	
			}	
		}
	}
	
	void BuyPackageA(byte result, byte cardCount, UserCard[] result_card) {
		
		if (result == 0) {
			// Unlike the card-pack movie, this one can be skipped by input. It lists cardCount
			// cards, adds each to the owned cards, and result_card must hold at least that many
			// entries.
			Handheld.PlayFullScreenMovie ("CardPackOpen.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
			OutGame._ui.VisibleUI("UIShop_Card_Result", false);
			OutGame._ui.GetShopResultObject().GetComponent<UIShop_Card_Result>().ClearDicTable();
			for (int i = 0; i < cardCount; i++) {
				int index = result_card[i].card_id;
				int Uniq = result_card[i].card_unique;
				OutGame._ui.GetShopResultObject().GetComponent<UIShop_Card_Result>().InitResultList(index, Uniq);
				
				//  所有カードに追加
				Registry._playerInfo.AllCardAdd(result_card[i]);
			}
		}
	}
	
	//  戦績を初期化
	void BuyRecordInitialization(byte result) {
		
		// Sets wins, losses and draws to zero only when the purchase succeeded.
		if (result == 0) {
			Registry._playerInfo.SetPlayerWin(0);
			Registry._playerInfo.SetPlayerLose(0);
			Registry._playerInfo.SetPlayerDraw(0);
		}
	}
	
	//  ニックネーム変更成功
	void BuyNickNameChange(byte result, string nickName) {
		
		// A success with an empty name changes nothing. Results 5 and 6 keep the panel open with
		// an error, and any other failure closes it.
		if (result == 0) {
			if (!string.IsNullOrEmpty(nickName)) {
				OutGame._ui.DisableUI("UINickName", false, true);
				Registry._playerInfo.SetPlayerName(nickName);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetPlayerName(Registry._playerInfo.GetPlayerName());
			}
		} else if (result == 5 || result == 6) {
			//重複している
			OutGame._ui.GetNickName().GetComponent<UINickName>().ShowErrorMessage();
		} else {
			OutGame._ui.DisableUI("UINickName", false, true);
		}
	}

	/// <summary>
	/// Primes a stone purchase for PopupSubmit. The popup's sub text comes from the table entry at
	/// this index, so the index must exist in _buy_stone_info.
	/// </summary>
	public void BuyStone(short index) {
		_buy_gem_stone_type = 1;
		_buy_gem_stone_index = index;
		OutGame._ui.VisibleUI("UIPopup", false);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_BUY_STONE, POPUP_KEY.BUY_STONE, null, Registry._buyStoneTable._buy_stone_info[index].givestone);
	}
	
	//  購入するジェムのインデックス
	int buygemIndex = 0;
	
	/// <summary>
	/// Stores the gem index in buygemIndex, which both the payment call in PopupSubmit and the
	/// later charge request in DelayChargeSend use. The cash store closes before the confirmation
	/// popup opens.
	/// </summary>
	public void BuyGem(short index) {
		buygemIndex = index;
		InfoClick_CashStoneClose();
		OutGame._ui.VisibleUI("UIPopup", false);
		string sub_name = Registry._cashinfo.GetGemName(index);
		OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_GEM_BUY, POPUP_KEY.STORE_ITEM_BUY, null, sub_name);
	}
	
	//  デイリールーレット送信
	bool sendonce_spin = false;			//  二重送信防止
	/// <summary>
	/// Only one spin request is sent per lobby instance, because nothing in this class clears
	/// sendonce_spin.
	/// </summary>
	public void SendDaily() {
		if (sendonce_spin) {
			return;
		}
		sendonce_spin = true;
		OutGame._net.SendSpinRouletteRequest();
	}
	
#region UCCenter
	/// <summary>
	/// Subscribes to the plugin's payment and user-centre callbacks while the lobby is active. If
	/// the plugin instance does not exist yet, no subscription is made.
	/// </summary>
	void OnEnable()
	{
		if(PluginUC.Instance != null)
		{
			PluginUC.Instance.OnPayCallBack += OnPayCallBack;
			PluginUC.Instance.OnUserCenter += OnUserCenter;
		}
	}
	
	/// <summary>
	/// Unsubscribes with the same handlers, so the plugin does not call into a disabled or
	/// destroyed lobby.
	/// </summary>
	void OnDisable()
	{
		if(PluginUC.Instance != null)
		{
			PluginUC.Instance.OnPayCallBack -= OnPayCallBack;
			PluginUC.Instance.OnUserCenter -= OnUserCenter;
		}
	}
	
	/// <summary>
	/// Code 0 starts the charge request with the plugin's payment and order IDs. The loading panel
	/// stays up until RecvChargeGemComplete. Code -500 and all other codes hide the loading panel
	/// and show the failure popup.
	/// </summary>
	public void OnPayCallBack(int code, LitJson.JsonData data)
	{
		if (code == 0)
		{
			print("pay success : " + data);
			Debug.Log("staage lobby PaymentID:"+PluginUC.Instance.GetPaymentID()+", OrderID:"+PluginUC.Instance.GetOrderID());
			StartCoroutine(DelayChargeSend(PluginUC.Instance.GetPaymentID(), PluginUC.Instance.GetOrderID()));
		}
		else if (code == -500)
		{
			OutGame._ui.DisableUI("UILoading", true, true);
			print("PAY_USER_EXIT" + code);
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.GEM_BUY_FAIL);
		}
		else
		{
			OutGame._ui.DisableUI("UILoading", true, true);
			print("unknown code : " + code);
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.GEM_BUY_FAIL);
		}
	}
	
	/// <summary>
	/// Only logs the result.
	/// </summary>
	public void OnUserCenter(int code, string data)
	{
		print(" stage ===== UserCenter result    code : " + code + " , data : " + data);
	}
	
	/// <summary>
	/// Checks the connection, waits 1.5 seconds, then hides the loading panel.
	/// </summary>
	IEnumerator DelayChargeFail() {
		OutGame._net.IsReconnect();
		yield return new WaitForSeconds(1.5f);
		OutGame._ui.DisableUI("UILoading", false, true);
	}
	
	/// <summary>
	/// The connection check runs first and the request waits 1.5 seconds after it. The charge
	/// request carries the market id, the stored gem index and the plugin's payment and order IDs.
	/// </summary>
	IEnumerator DelayChargeSend(int payID, string orderID) {
		OutGame._net.IsReconnect();
		yield return new WaitForSeconds(1.5f);
		OutGame._net.SendChargeGemRequest(Registry._MARKET_ID, buygemIndex, payID, orderID);
	}
	
	/// <summary>
	/// Result 0 sets stone and gem to the totals in the reply. A first purchase gets its own popup.
	/// All other results show the failure popup, and the loading panel is hidden in every case.
	/// </summary>
	public void RecvChargeGemComplete() {
		if (OutGame._recvq.GetChargeGemCompete()) {
			OutGame._recvq.SetChargeGemCompete(false);
			ChargeGemInfo info = OutGame._recvq.GetChargeInfo();
			print(" gem charge result : " + info.result.ToString() + " gem : " + info.gem.ToString());
			
			if (info.result == 0) {
				Registry._playerInfo.SetPlayerGold(info.stone);
				Registry._playerInfo.SetPlayerCash(info.gem);
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetGold(Registry._playerInfo.GetPlayerGold());
				OutGame._ui.GetInfoObject().GetComponent<UIInfo>().SetCash(Registry._playerInfo.GetPlayerCash());
				
				//  初購入時
				if (info.firstbuy == 1) {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.FIRST_BUY_GEM);
				}
				else {
					OutGame._ui.VisibleUI("UIPopup", false);
					OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.GEM_BUY_SUCCESS);
				}
			}
			else if (info.result == 1) {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.GEM_BUY_FAIL);
			}
			else {
				OutGame._ui.VisibleUI("UIPopup", false);
				OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_None, POPUP_KEY.GEM_BUY_FAIL);
			}
			
			
			OutGame._ui.DisableUI("UILoading", true, true);
		}
	}
#endregion
}
