/// <summary>
/// Card move targets; MOVE_NONE is zero and MOVE_MAX closes the list.
/// </summary>
public enum CARDMOVE
{
    MOVE_NONE = 0,
    MOVE_HAND,
    MOVE_EXTENT,
    MOVE_FIELD,
    MOVE_FIELDTO,
    MOVE_EXTENT_EX,
    MOVE_MAX,
};
