/*
 * One hero's level byte and experience int, packed to five marshalled bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct HeroData
{
	public byte hero_level;
	public int hero_exp;
}
