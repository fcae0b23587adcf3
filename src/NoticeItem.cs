/// <summary>
/// The nickname and card grade fill in the notice chosen by _text_index.
/// </summary>
public struct NoticeItem
{
    public int _text_index;				// 메시지 종류
    public string _nickname;			// 닉네임
    public int _cardvalue;				// 카드 등급
}
