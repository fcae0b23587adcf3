/// <summary>
/// UIText rows of the enchant window's labels, the rows UITextIndex names STONE and RESULT_GRADE.
/// </summary>
public enum UITextKey
{
	UT_Stone = UITextIndex.STONE,
	UT_Grade = UITextIndex.RESULT_GRADE,
}
