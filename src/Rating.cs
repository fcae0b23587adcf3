/// <summary>
/// Card grades as the net battle scene switches on them, the numbers of CardGradeTypeIndex.
/// </summary>
public enum Rating
{
	Normal = 0,
	Rare,
	Unique,
	Legendary,
	Hero,
}
