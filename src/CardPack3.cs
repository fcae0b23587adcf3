/*
 * Three UserCard entries marshalled inline, sequential layout packed to one byte.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardPack3
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public UserCard[] card_data;
};
