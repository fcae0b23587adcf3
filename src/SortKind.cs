/// <summary>
/// Deck editor filter: 0 all, else the card type of CardTable.GetType.
/// </summary>
public enum SortKind
{
	SK_ALL = 0,
	SK_CREATURE,
	SK_ECHANTMENT,
	SK_EQUIP,
	SK_MANA,
}
