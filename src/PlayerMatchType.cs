/// <summary>
/// Kind of a battle in the player's record (RecordInfo.match_type).
/// </summary>
public enum PlayerMatchType
{
	MATCH_TYPE_PVP = 0,
	MATCH_TYPE_PVE = 1,
	MATCH_TYPE_DEFENSE_PVE = 2,
}
