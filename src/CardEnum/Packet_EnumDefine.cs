public enum LIBTYPE
{
    LIBTYPE_PLAYER = 0,
    LIBTYPE_OPP,
    LIBTYPEMAX,
    LIBTYPE_MINE = LIBTYPE_PLAYER,
    LIBTYPE_USER = LIBTYPE_PLAYER,
    LIBTYPE_AVATAR = LIBTYPE_PLAYER,
}

public enum OFF_DEF
{
    PLAYER = 0,
    OPPONENT
}

/// <summary>
/// Numbered from 0 in declaration order: TP_DROP is 3, TP_DRAW 4, and TP_MAX 10, one past TP_END.
/// </summary>
public enum TURNPHASE
{
    TP_NONE = 0,
    TP_CHANGE,
    TP_START,
    TP_DROP,
    TP_DRAW,
    TP_RELEASE,
    TP_ATTCK,
    TP_DEFENSE,
    TP_BATTLE,
    TP_END,
    TP_MAX,
}

public enum ShopMode
{
    SM_None,
    SM_Card,
    SM_Item,
    SM_Pop,
    SM_Max,
}

public enum NaviMode
{
    NM_Home     = 0,
    NM_Hero     = 1,
    NM_Shop     = 2,
    NM_Deck     = 3,
    NM_Rank     = 4,
    NM_CARD_GUIDE = 5,
    NM_Max,
}


namespace CardEnum
{
    /// <summary>
    /// With no access modifier, these enums are internal to the assembly.
    /// </summary>
    enum CARD_TYPE
    {
        /// <summary>
        /// Total is a show-all value, not a card type.
        /// </summary>
        Total = 0,         //모두 다 표시
        Creature,          //피조물 카드
        Enchantment,       //인챈트 카드
        Equipment,         //장비 카드
        Mana,              //마나 카드
        Max,
        NONE = Total,
    }

    enum CARD_GRAD
    {
        Normal = 0,        //일반 카드
        Rare,              //희귀 카드
        Unique,            //전설의 유일무이한 카드
        Legend,            //신화급 등급의 카드
        Hero,              //공주님 외 영웅 카드
        Max
    }
}
