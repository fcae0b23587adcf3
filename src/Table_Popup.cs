/// <summary>
/// Popup text rows and two popup enums. PopString holds one row's key, title, body and button flag.
/// POPUP_KEY numbers popup messages, and PopupKind numbers popup kinds. The two enums are numbered
/// independently, so similar names get different values: GEM_BUY_SUCCESS is 31, while
/// PK_GEM_BUY_SUCCESS is 23.
/// </summary>
public struct PopString
{
    public int _index;          // index
    public string _keyname;     // 팝업에 대한 키
    public string _popuptitle;  // 팝업 타이틀
    public string _popstring;   // 팝업 내용
    /// <summary>
    /// Kept as an int rather than a bool, so a row can hold any integer here.
    /// </summary>
    public int _btnuse;         // 버튼 사용 여부
}

/// <summary>
/// Every value is written out explicitly and the sequence is not contiguous. Do not treat a key as
/// an array index or as a count.
/// </summary>
public enum POPUP_KEY : int
{
    /// <summary>
    /// -1 sits below every real key, so default(POPUP_KEY), which is 0, is ER_STORE_CASH_LACK and
    /// not PKey_None. An uninitialized field therefore reads as a real key.
    /// </summary>
    PKey_None                           = -1,
    ER_STORE_CASH_LACK                  = 0,
    ER_STORE_PEBBLE_LACK                = 1,
    STORE_ITEM_BUY                      = 2,
    AVATA_CHANGE                        = 3,
    AVATAR_EMPLOYMENT                   = 4,
    SELECT_DECK_ASK                     = 5,
    ER_DECK_EDITING_VALUE_LACK          = 6,
    ER_DECK_EDITING_RARE_LACK           = 7,
    ER_DECK_EDITING_UNIQUE_LACK         = 8,
    ER_DECK_EDITING_SAME_LACK           = 9,
    DECK_EDITING_SAVE                   = 10,
    ER_DECK_EDITING_EXIST               = 11,
    ER_DECK_EDITING_NUMBER_DOWN_LACK    = 12,
    ER_BATTLE_CANCEL                    = 13,
    SELL_CARD                           = 14,
    ER_SELL_DECK_LACK                   = 15,
    ER_SELL_DECK_SAVE_LACK              = 16,
    ER_BUY_CARDPACK_NUMBER_LACK         = 17,
    ENCHANT_CARD                        = 18,
    ER_ENCHANT_VALUE_LACK               = 19,
    /// <summary>
    /// No member has the value 20: the values jump from 19 to 21, so casting 20 gives an unnamed
    /// POPUP_KEY.
    /// </summary>
    ER_ENCHANT_LEGEND_LACK              = 21,
    ER_MATCH_NONEUSER_LACK              = 22,
    STAMINA_SUCCESS                     = 23,
    /// <summary>
    /// 24 is skipped as well, between 23 and 25, so casting it also gives an unnamed value.
    /// </summary>
    ER_ACCEPT_CARDMAIL                  = 25,
    BE_PLUNDER                          = 26,
    ITEM_BUY_SUCCESS                    = 27,
    ITEM_BUY_PACKAGE                    = 28,
    ER_ITEM_BUY_DECKOPEN_LACK           = 29,
    ER_ITEM_BUY_CARDSTORAGE_LACK        = 30,
    GEM_BUY_SUCCESS                     = 31,
    GEM_BUY_FAIL                        = 32,
    REVENGE                             = 33,
    ER_OPEN_MAILBOX                     = 34,
    ER_TUTORIAL_NOTPLAY                 = 35,
    PROCEED_GEM                         = 36,
    ER_NICKNAME_CHANGE                  = 37,
    ER_NOTENOUGH_STAMINA                = 38,
    CAMPAIGN_REPLAY                     = 39,
    BUT_STAMINA_SUCCESS                 = 40,
    ER_STAMINA_BUY_FULL                 = 41,
    ER_NETWORK                          = 42,
    GAME_QUIT                           = 43,
    ER_VERSION                          = 44,
    BUY_STONE                           = 45,
    BUY_STONE_SUCCESS                   = 46,
    BUY_STONE_FAIL                      = 47,
    ER_ENCHNAT_GRADE_LACK               = 48,
    ER_ENCHANT_CARD_LACK                = 49,
    AVAILABLE_ATTACK_CARD               = 50,
    AVAILABLE_RELEASE_CARD              = 51,
    ATTACK_CANCEL_CARD                  = 52,
    DEFENSE_CARD                        = 53,
    REDRAW_LACK                         = 54,
    REDRAW_OK                           = 55,
    ER_MATCH_BATTLEFULL                 = 56,
    ER_MATCH_USERSTATERROR              = 57,
    ER_MATCH_LOGINING                   = 58,
    ER_MATCH_REVENGE                    = 59,
    ASK_TUTORIAL                        = 60,
    RE_ASK_TUTORIAL                     = 61,
    ASK_BATTLE_TUTORIAL                 = 62,
    ER_ACCEPT_DECKMAIL                  = 63,
    ER_ACCEPT_LIMITMAIL                 = 64,
    FIRST_BUY_GEM                       = 65,
    ER_MATCH_NONEUSERPVP_LACK           = 66,
    /// <summary>
    /// 65000 is far past the last key, 66, so PKey_MAX is not a count. A loop up to it would visit
    /// mostly unnamed values.
    /// </summary>
    PKey_MAX                            = 65000,
}

/// <summary>
/// Contiguous from 0 to 38, unlike POPUP_KEY, so every value below PK_Max has a name.
/// </summary>
public enum PopupKind : int
{
    /// <summary>
    /// 0 here, so default(PopupKind) is PK_None, which differs from how POPUP_KEY treats 0.
    /// </summary>
    PK_None                             = 0,
    PK_Shop_CardPack                    = 1,
    PK_Shop_Item                        = 2,
    PK_Avatar_Buy                       = 3,
    PK_Avatar_Select                    = 4,
    PK_Deck_Select                      = 5,
    PK_Deck_Save                        = 6,
    PK_Deck_Edit_Full                   = 7,
    PK_Deck_Exist                       = 8,
    PK_Deck_NotEngough                  = 9,
    PK_Battle_Cancel                    = 10,
    PK_Card_Sell                        = 11,
    PK_Enchant_Card                     = 12,
    PK_ER_ENCHANT_VALUE_LACK            = 13,
    PK_ER_ENCHANT_LEGEND_LACK           = 14,
    PK_ER_MATCH_NONEUSER_LACK           = 15,
    PK_STAMINA_SUCCESS                  = 16,
    PK_ER_ACCEPT_CARDMAIL               = 17,
    PK_BE_PLUNDER                       = 18,
    PK_ITEM_BUY_SUCCESS                 = 19,
    PK_ITEM_BUY_PACKAGE                 = 20,
    PK_ER_ITEM_BUY_DECKOPEN_LACK        = 21,
    PK_ER_ITEM_BUY_CARDSTORAGE_LACK     = 22,
    PK_GEM_BUY_SUCCESS                  = 23,
    PK_GEM_BUY_FAIL                     = 24,
    PK_REVENGE                          = 25,
    PK_ER_OPEN_MAILBOX                  = 26,
    PK_ER_TUTORIAL_NOTPLAY              = 27,
    PK_START_CAMPAIGN                   = 28,
    PK_CASH_LACK                        = 29,
    PK_STONE_LACK                       = 30,
    PK_ER_VERSION                       = 31,
    PK_EXIT_GAME                        = 32,
    PK_BUY_STONE                        = 33,
    PK_ASK_TUTORIAL                     = 34,
    PK_RE_ASK_TUTORIAL                  = 35,
    PK_ASK_BATTLE_TUTORIAL              = 36,
    PK_GEM_BUY                          = 37,
    /// <summary>
    /// 38 is one past PK_GEM_BUY (37) and equals the number of kinds from 0 to 37, so it works as
    /// an array length or an exclusive loop bound.
    /// </summary>
    PK_Max                              = 38,
}
