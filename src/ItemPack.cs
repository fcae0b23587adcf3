/// <summary>
/// Row for one item pack: two names, timing values, stone and gem prices with a discount rate, up
/// to three component items and cards, and a stone amount.
/// </summary>
public struct ItemPack
{
    public int _index;
    public string _en_name;
    public string _kr_name;
    public string _filename;
    public int _timetype;
    public int _time;
    public int _type;
    public int sell_inshop;
    public int stone_price;
    public int gem_price;
    public int discountrate;
    public int component_item1;
    public int component_item2;
    public int component_item3;
    public int component_card1;
    public int component_card2;
    public int component_card3;
    public int component_stone;
    public string desc;
    public string iconfile;
}
