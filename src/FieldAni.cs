/// <summary>
/// Field animation kinds; ANI_MAX follows CRITICAL and marks the end.
/// </summary>
public enum FIELDANI
{
    ICESUN = 0,
    NORMAL,
    CRITICAL,
    ANI_MAX,
};
