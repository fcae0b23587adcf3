using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Pack 1 keeps the fields in sequence with no padding, so the field order must match the sender.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BattleReadyUserInfo
{
    // 유저고유아이디 
    public int uid;

    // 닉네임
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public char[] nick_name;

    // 실력치 (계급) 
    public int battle_score;

    // 현재 아바타 
    public byte avatar;

    // 전적 
    public short pvp_win;
    public short pvp_lose;
    public short pvp_draw;
    public short pvp_win_streak;

    // pve 전적
    public short pve_win;
    public short pve_lose;

    // 사용중인 덱 정보 
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
    public UserCard[] deck;

    // 사용중인 영웅 정보 
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public UserCard[] hero;
}
