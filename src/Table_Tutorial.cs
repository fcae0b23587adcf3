/*
 * Tutorial rows: message, deck, icon and stage indexes, plus per-character hp, shield and an
 * untyped ArrayList of cards.
 */
using System.Collections;

public struct TutorialInfoData
{
    public int _index;
    public int _msgIndex;
    public int _playerDeckIndex;
    public int _enemyDeckIndex;
    public string _playerIconName;
    public string _enemyIconName;
    public int _stageIndex;
}

public struct TutorialItem
{
    public int _index;
    public string _name;
    public int _hp;
    public int _shield;
    public ArrayList _cardlist;
}
