/*
 * Ten RankInfo entries marshalled inline with one-byte packing.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TopRanker
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public RankInfo[] rank_data;
}
