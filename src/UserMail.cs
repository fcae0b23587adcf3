using System.Runtime.InteropServices;

/// <summary>
/// Packed with no padding: 4+1+2+2+2+1+2+8 = 22 bytes; reordering fields changes the byte layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct UserMail
{
    public int mail_index;   //메일 인덱스   
    public byte is_open;     //열린 메일인지
    public short sender_id; // 보낸이 id    
    public short text_id;   // 텍스트 id    
    public short event_id;  // 이벤트 id    
    public byte item_index; // 아이템 id    
    public short item_value;// 수치값      
    public long send_time;  // 보낸시간     
}
