using System.Collections;

/// <summary>
/// Campaign deck row; _cards holds the deck's card entries.
/// </summary>
public struct CampaignDeck
{
    public int _index;               //index 는 segin(1~16) + stage 로 이루어져 있다.
    public int _hp;
    public int _shield;
    public ArrayList _cards;
}
