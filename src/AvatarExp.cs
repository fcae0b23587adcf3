/// <summary>
/// One experience row: a level with two values, exp1 and exp2.
/// </summary>
public struct AvatarExp
{
    public int level;
    public int exp1;
    public int exp2;
}
