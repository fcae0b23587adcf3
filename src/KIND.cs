/// <summary>
/// Card kinds the tutorial library compares with CardTable.GetType, as CardLibrary compares the
/// numbers 1 and 4.
/// </summary>
public enum KIND
{
	KIND_HERO = 1,
	KIND_ABILITY_HERO = 4,
}
