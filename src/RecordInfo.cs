using System.Runtime.InteropServices;

/// <summary>
/// Fields sit back to back: 4, 1, 1, the 22-element name, then 4, with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RecordInfo
{
    public int record_index;//순번
    public byte match_type;//대전 종류
    public byte match_result;//대전 결과
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public char[] opp_nickname;//대전 상대
    public int result_value;//결과 수치(이겨서 올라간게 있으면 올라간 수치)
}
