/*
 * Wraps fifteen UserCard entries marshalled as one inline fixed-size array.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public struct CardPack15
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
    public UserCard[] card_data;
};
