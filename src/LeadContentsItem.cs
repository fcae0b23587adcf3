/// <summary>
/// Each row pairs content art and text with its unlock condition.
/// </summary>
public struct LeadContentsItem
{
    public int _index;          // 순번
    public string _image;       // 이미지 파일명
    public string _text;        // 새로 추가된 게임 컨텐츠
    public int _terms;          // 해금조건
}
