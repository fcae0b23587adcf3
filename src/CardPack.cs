/// <summary>
/// Shop entry for a card pack: names, icon, stone and gem prices, drop number, description.
/// </summary>
public struct CardPack
{
    public int _index;
    public string _name_en;
    public string _name_kr;
    public string _icon;
    public string _sell_inshop;
    public int stone_price;
    public int gem_price;
    public int _dropnumber;
    public string _descript;
}
