/// <summary>
/// Indexed text entry: a sequence number paired with one string.
/// </summary>
public struct NicknameblockString
{
    public int _index;          // 순번
    public string _name;        // 문자
}
