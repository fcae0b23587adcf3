/// <summary>
/// Column positions 0 to 5 of insert cut detail rows; MAX is six.
/// </summary>
public enum INSERT_CUT_DETAIL_COLUMN_INDEX
{
    INSERT_CUT_INDEX = 0,
    ORDER = 1,
    CHARACTER_LOCATION = 2,
    CHARACTER_IMG = 3,
    CHARACTER_NAME = 4,
    CONVERSATION = 5,
    MAX = 6,
}
