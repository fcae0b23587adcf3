/*
 * Packs 30 avatar bytes and 30 HeroData records inline with one-byte packing, giving a fixed
 * marshalled size.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AvatarInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public byte[] avatar_data;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public HeroData[] herodata;
}
