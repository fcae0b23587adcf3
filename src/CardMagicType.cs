/// <summary>
/// Magic card casting and management kinds, starting from CMTYPE_NONE at zero.
/// </summary>
public enum CARDMAGICTYPE
{
    CMTYPE_NONE = 0,
    CMTYPE_CASTINGMANAGE,
    CMTYPE_CASTINGOPP,
    CMTYPE_CASTINGPLAYER,
    CMTYPE_ENCHANTMENT,
    CMTYPE_FIELD,
    CMTYPE_MANAGEOPP,
    CMTYPE_MANAGEPLAYER,
    CMTYPE_SELF,
};
