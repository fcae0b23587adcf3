/// <summary>
/// Each slot pairs an icon and name with an integer _value.
/// </summary>
public struct RouletteItem
{
    public int _index;      // 순번
    public string _icon;    // 아이콘
    public int _value;      // 가치
    public string _name;    // 이름
}
