/*
 * Wraps eight UserCard entries marshalled as one inline fixed-size array.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public struct CardPack8
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public UserCard[] card_data;
};
