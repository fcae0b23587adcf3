/// <summary>
/// Card grades as CardTable.GetGrade returns them, the same numbers as CardEnum.CARD_GRAD.
/// </summary>
public enum CardGradeTypeIndex
{
	CrGrade_Normal = 0,
	CrGrade_Rare,
	CrGrade_Unique,
	CrGrade_Legend,
	CrGrade_Hero,
}
