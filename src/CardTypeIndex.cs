/// <summary>
/// Card types as CardTable.GetType returns them, the same numbers as CardEnum.CARD_TYPE (1 creature
/// to 4 mana); 0 is an unknown type.
/// </summary>
public enum CardTypeIndex
{
	CrType_NONE = 0,
	CrType_Creature,
	CrType_Enchantment,
	CrType_Equipment,
	CrType_Mana,
}
