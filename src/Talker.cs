public struct Talker
{
    /// <summary>
    /// 0 and 1 match the values of OFF_DEF.PLAYER and OFF_DEF.OPPONENT.
    /// </summary>
    public int _talker;             // 말하는 사람(0 : 내 캐릭터 1 : 카운터 캐릭터)
    public string _talkname;        // 닉네임
    public string _talkcontent;     // 대사
}
