/// <summary>
/// Result of a battle in the player's record (RecordInfo.match_result), numbered as the battle end
/// result: 0 lose, 1 win, 2 draw.
/// </summary>
public enum PlayerMatchResult
{
	MATCH_RESULT_LOSE = 0,
	MATCH_RESULT_WIN = 1,
	MATCH_RESULT_DRAW = 2,
}
