/// <summary>
/// Card types start at 1, so zero is not a valid type.
/// </summary>
public enum CARDTYPE
{
    CARDTYPE_CREATURE = 1,
    CARDTYPE_ENCHANTMENT,
    CARDTYPE_SORCERY,
    CARDTYPE_DELAYSORCERY,
    CARDTYPE_MANA,
};
