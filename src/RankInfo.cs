/*
 * Ranking entry packed to one byte: a 22-char nickname inline, then an int score.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RankInfo
{

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public char[] nick_name;// 닉네임
    public int battle_score;// 전투력
}
