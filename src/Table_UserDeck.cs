/*
 * Card id and unique pairs; a deck marshals as exactly 44 inline entries.
 */
using System.Runtime.InteropServices;

public struct UserCard
{
    public int card_id;
    public int card_unique;
}

public struct UserDeck
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
    public UserCard[] card_data;
}
