/// <summary>
/// Received in-game messages, one struct for each action: all-attack, attack, deck confirmation,
/// defense, draw, drop, player status, release and turn. Each starts with a uid. Card actions carry
/// a card index together with that card's unique id, and attack and defense do this for both the
/// acting card and its target.
/// </summary>
public struct InGameAllAttack
{
    public int _recvuid;
    /// <summary>
    /// One unique id per attacking card. The struct does not fix the array's length, and it stays
    /// null until it is assigned.
    /// </summary>
    public int[] _recv_attack_uniq;
}

public struct InGameAttack
{
    public int _recvuid;
    public int _recvattack_card_index;
    public int _recvattack_card_unique;
    public int _recvtarget_card_index;
    public int _recvtarget_card_unique;
}

public struct InGameDeckOK
{
    public int _recv_uid;
    public CardPack5 _recv_card;
    public int _recv_count;

    /// <summary>
    /// The same three fields again, for the guest side.
    /// </summary>
    public int _recv_guest_uid;
    public CardPack5 _recv_guest_card;
    public int _recv_guest_count;
}

public struct InGameDefense
{
    public int _recvuid;
    public int _recvdefense_card_index;
    public int _recvdefense_card_unique;
    public int _recvtarget_card_index;
    public int _recvtarget_card_unique;
}

public struct InGameDraw
{
    public int _recvuid;
    public int _recvcard_index;
    public int _recvcard_unique;
}

public struct InGameDrop
{
    public int _recvuid;
    public int _recvcard_index;
    public int _recvcard_unique;
}

public struct InGamePlayInfo
{
    public int _recvuid;
    public int _recvhp;
    public int _recvmana;
    public int _recvcard_count;
    public int _recv_shield;
}

public struct InGameRelease
{
    public int _recvuid;
    public int _recvcard_index;
    public int _recvcard_unique;
}

public struct InGameTurn
{
    public int _recvuid;
    public int _recvturn;
}
