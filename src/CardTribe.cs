/// <summary>
/// Four card tribes numbered from 1, so zero matches no member.
/// </summary>
public enum CARDTRIBE
{
    TRIBE_DARKWORM = 1,
    TRIBE_HUMERIC,
    TRIBE_ELDAR,
    TRIBE_WHITE,
};
