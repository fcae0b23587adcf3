public struct TutorialMsgInfo
{
    public int _index;
    public string _msg;
    /// <summary>
    /// END is 0, so a zero-filled message has _type END.
    /// </summary>
    public TutorialType _type;
    /// <summary>
    /// Held as an int; TutorialMsgBoxPos gives 0, 1 and 2 for center, top and bottom.
    /// </summary>
    public int _msgboxpos;
    /// <summary>
    /// Left unset, _offense is OFF_DEF.PLAYER (0).
    /// </summary>
    public OFF_DEF _offense;
    public int _card_index;
    public string _title;
}

public enum TutorialType
{
    /// <summary>
    /// END is 0, so default(TutorialType) reads as the end step.
    /// </summary>
    END                     = 0,
    CONVERSATION            = 1,        // 대사만 출력
    GIVE_CARD               = 2,        // 카드 팩 선물 받음
    FIRST_SETTING           = 3,        // 드로우 및 배출한 카드 및 턴 늘림
    DRAW_CARD               = 4,        // 드로우한 카드 보여줌
    RELEASE_CARD_VIEW_FIRST = 5,        // 사용한 카드 보여줌_첫번째
    RELEASE_CARD_VIEW_SECOND= 6,        // 사용한 카드 보여줌_두번째
    RELEASE_CARD            = 7,        // 카드 사용
    CLICK_NEXT_SHOW         = 8,        // 넥스트 버튼 보여줌
    CLICK_NEXT              = 9,        // 넥스트 버튼 클릭
    ATTACK                  = 10,       // 공격
    ENEMY_TURN_START        = 11,       // 상대 턴 시작함
    ENEMY_RELEASE_CARD      = 12,       // 상대가 카드 사용
    ENEMY_RELEASE_CARD_EXPLAIN = 13,    // 상대가 사용하는 설명 띄움
    ENEMY_TURN_END          = 14,       // 상대의 턴 끝
    MY_TURN_START_EXPLAIN   = 15,       // 내 턴 시작함
    ATTACK_EXPLAIN          = 16,       // 공격 설명
    CLICK_RELEASE           = 17,       // 릴리즈 카드 클릭
    CLICK_ATTACK            = 18,       // 공격 카드 클릭
    BATTLE_STEP             = 19,       // 배틀 스텝 카드 설명
    ENEMY_TURN_END_MY_DRAW  = 20,       // 상대의 턴이 끝나고 내 카드 드로우
    CARD_TOUCH              = 21,       // 카드 터치
    ENEMY_TURN_END_MY_DEFENSE= 22,      // 상대의 턴이 끝나고 내가 방어
    MAGIC_ATTACK            = 23,       // 상대가 발동한 마법 공격
    ATTACK_CANCEL           = 24,       // 상대의 공격 취소 버튼 보여줌
    DEFENSE                 = 25,       // 상대의 공격에 대한 방어 보여줌
    NEXT                    = 26,       // 넥스트 버튼 보여줌
    DROP_CARD_EXPLAIN       = 27,       // 드로우할 때 드랍 후 드로우 카드 설명 띄움
    GET_CARD_STOP           = 28,       // 카드 획득 멈춤
    ATTACK_EFFECT           = 29,       // 방어했을 때 상대의 반격
    REDRAW                  = 30,       // 리드로우 기능 설명
    FIELD_CARD_STOP         = 31,       // 필드에 나온 카드 보여줌
    STOP                    = 32,       // 멈춤
    PLAY                    = 33,       // 계속 플레이
    PURPOSE                 = 34,       // 튜토리얼 설명(1/2/3/최종 1/2/3)
    CLICK_REFRESH           = 35,       // 리프래쉬 버튼 클릭
    CLICK_KEEP              = 36,       // 킵 버튼 클릭
    CARD_APPLY_ABILITY      = 37,       // 카드의 능력 발동
    ASK_TUTORIAL            = 38,       // 튜토리얼 팝업창 보여줌
    SHOW_CARD               = 39,       // 카드 보여줌
    CARD_HIGHLIGHT          = 40,       // 최소한 하나의 카드에 하이라이트 보여줌
    RETURN_CARD_HIGHLIGHT   = 41,       // 하이라이트 보여줬던 카드 원상 복귀
    SHOW_PLAYER_UI          = 42,       // 플레이어 UI 보여줌 
    CARD_VIEW_CLOSE         = 43,       // 카드 뷰 닫음
    PLAYER_UI_HIGHLIGHT     = 44,       // 플레이어 한가지 UI 보여줌
    CARD_HIGHLIGHT_CONVERSATION = 45,   // 카드 하이라이트 한 상태에서 말하기
    PLAYER_UI_TWO_HIGHLIGHT = 46,       // 플레이어 턴에 리프래쉬, 킵 보여줌
    HIDE_UI                 = 47,       // 설명 값에 맞는 UI 안보이게 처리
    ALL_ATTACK              = 48,       // 모두 공격
    OPP_CARD_HIGHLIGHT      = 49,       // 상대 카드 하이라이트
    /// <summary>
    /// MAX follows 49 implicitly and so equals 50, the count of step types.
    /// </summary>
    MAX
}

public enum TutorialMsgBoxPos
{
    CENTER  = 0,
    TOP     = 1,
    BOTTOM  = 2,
    /// <summary>
    /// MAX equals the count of positions, 3.
    /// </summary>
    MAX     = 3,
}
