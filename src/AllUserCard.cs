/*
 * Holds up to 200 UserCard entries, marshalled as one inline fixed array.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public struct AllUserCard
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
	public UserCard[] card_data;
};
