/// <summary>
/// Index paired with a passive name string, one per row.
/// </summary>
public struct PassiveItem
{
    public int _index;
    public string _passivename;
}
