/// <summary>
/// Column positions 0 to 6 in an insert cut row; MAX is seven.
/// </summary>
public enum INSERT_CUT_COLUMN_INDEX
{
    INDEX = 0,
    TITLE_BG_NAME = 1,
    TITLE_TEXT = 2,
    SUB_TITLE_TEXT = 3,
    TITLE_SHOW_TIME = 4,
    INSERT_CUT_BG_NAME = 5,
    INSET_CUT_START_STAGE = 6,
    MAX = 7,
}
