/*
 * Holds seven UserCard entries, marshalled as one inline fixed-size array.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public struct AbilCard
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
	public UserCard[] card_data;
};
