/// <summary>
/// Avatar effect ids of passives: the mana return plays effect 2, as CardLibrary passes it.
/// </summary>
public enum PASSIVELIST
{
	PASSIVE_SUB_MANARETURN = 2,
}
