using System.Runtime.InteropServices;

/// <summary>
/// Pack = 1 removes padding: 1 + 2 + 4 = 7 bytes; default packing would make it 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PriceEventInfo
{
    public byte     type;       // 구분 값
    public short    index;      // 인덱스
    public int      apply_value;// 기능 값
}
