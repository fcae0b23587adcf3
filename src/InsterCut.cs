public struct InsterCut
{
    /// <summary>
    /// Detail rows point back to this _index through their _insertcutindex.
    /// </summary>
    public int _index;				// 순번
    public string _titlebgname;		// 컷신 배경 이미지 이름(타이틀)
    public string _titletext;		// 컷신 input 이미지
    public string _subtitletext;	// 컷신 btn 이미지
    public int _titleshowtime;		// 타이틀 보여주는 시간
    public string _insertcutbgname;	// 컷신 배경 이미지 명
    public int _startstage;			// 컷신 표시 위치
}
