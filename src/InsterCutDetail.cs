public struct InsterCutDetail
{
    public int _insertcutindex;				// 상위 컷신 순버
    /// <summary>
    /// Lines are grouped by _insertcutindex and shown in _order within each group.
    /// </summary>
    public int _order;						// 대사 순번
    public int _characterlocation;			// 위치
    public string _characterimg;			// 이미지(리소스 위치, 대부분 캐릭터 아이콘)
    public string _charactername;			// 캐릭터명
    public string _conversation;			// 대사
}
