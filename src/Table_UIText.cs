public struct UITextString			//UI에 입력할 글 내용 정리
{
    public int _index;              // 순번
    public string _text;            // 문자
}

/// <summary>
/// Only the first value is set; order fixes every other one, so inserting or removing a member
/// shifts all later indices.
/// </summary>
public enum UITextIndex
{
    HAND_DECK_FULL = 0,             //손패가 꽉차서 드로우 못함 메시지
    RELEASE_CARDS,                  //카드를 냅니다.
    GIVE_EFFECT,                    //주었습니다
    ATTACK,                         //공격
    DEFENCE,                        //방어
    CANNOT_RELEASE_MORE,            //마나가 모자라 더이상 카드를 낼수 없습니다.
    CANNOT_ATTACK,                  //공격 이펙트가 떠있는 유닛이 없음, 불가능
    CANNOT_DEFEND,                  //방어 이펙트가 떠있는 유닛이 없음, 불가능
    TUTORIAL_DESC1,                 //튜토리얼 설명
    TUTORIAL_DESC2,                 //튜토리얼 설명2
    TUTORIAL_DESC3,                 //튜토리얼 설명3
    TUTORIAL_NAME,                  //튜토리얼 이름
    TUTORIAL_REWARD_EXPLAIN,        //보상 설명
    TUTORIAL_REWARD_SEND_MAILBOX,   //보상을 우편함으로 보냄
    TUTORIAL_COMPLETE,              //튜토리얼 종료
    DAILY_REWARD_SEND_MAILBOX,      //일일 플레이 보상을 우편함으로 보냄
    LEVELUP_EXPLAIN,                //레벨업 보상 설명
    LEVELUP,                        //레벨업
    NOTICEGETCARD,                  //전체 공지(카드 뽑기에서 뽑힌 경우)
    STONE,                          //조각
    GEM,                            //캐시
    STONE_TOP_TEXT,                 //탑에 있는 조각 수치 표시
    GEM_TOP_TEXT,                   //탑에 있는 캐시 수치 표시
    MONEY_TEXT,                     //탑에 있는 겜머니 수치 표시
    NEED_PRICE,                     //필요한 가차가 없을 때
    RESULT_GRADE,                   //엔챈트 했을 때 나오는 등급
    /// <summary>
    /// Here DRAW precedes DROP, but TURNPHASE has TP_DROP before TP_DRAW, so a fixed offset between
    /// the two enums pairs the wrong labels.
    /// </summary>
    TURN_START,                     //전투씬 - 시작단계
    TURN_DRAW,                      //전투씬 - 드로우단계
    TURN_DROP,                      //전투씬 - 드랍단계
    TURN_RELEASE,                   //전투씬 - 사출단계
    TURN_ATTACK,                    //전투씬 - 공격단계
    TURN_DEFENCE,                   //전투씬 - 방어단계
    TURN_BATTLE,                    //전투씬 - 전투단계
    TURN_END,                       //전투씬 - 끝단계
    BUTTON_NEXT,                    //다음 버튼
    STEP_BATTLESTART,               //전투씬 - 전투시작
    TURNCOUNT,                      //전투씬 - 턴 진행시 출력 단어
    NEXT_STAGE,                     //다음 스테이지 진행
    GO_TO_MAIN,                     //메인화면으로 돌아가기
    EARLY_OPPONENT_OUT,             //중도 포기
    ENCHANT_RESULT_LABEL,			//강화의 결과를 표시하는 텍스트
    /// <summary>
    /// MAIN_INFODESC_1 is 41 and MAIN_INFODESC_18 is 58.
    /// </summary>
    MAIN_INFODESC_1,                //카드 뽑기 설명1
    MAIN_INFODESC_2,                //카드 뽑기 설명2
    MAIN_INFODESC_3,                //카드 뽑기 설명3
    MAIN_INFODESC_4,                //스테이지 도전 설명
    MAIN_INFODESC_5,                //자석폭풍 설명
    MAIN_INFODESC_6,                //카드상점 설명
    MAIN_INFODESC_7,                //대전 공통 설명
    MAIN_INFODESC_8,                //덱 에디팅 설명1
    MAIN_INFODESC_9,                //덱 에디팅 설명2
    MAIN_INFODESC_10,               //IP 에디팅 설명3
    MAIN_INFODESC_11,               //정령 술식실 설명
    MAIN_INFODESC_12,               //아이템 상점 설명
    MAIN_INFODESC_13,               //필드 효과 설명
    MAIN_INFODESC_14,               //캐시 상점 설명
    MAIN_INFODESC_15,               //메일함 설명
    MAIN_INFODESC_16,               //옵션설정 설명
    MAIN_INFODESC_17,               //출석부 설명
    MAIN_INFODESC_18,               //랭킹 설명
    FROM,                           //보낸사람
    DATE,                           //날짜
    GIFT,                           //선물상자
    ONE_CARD,                       //단일 카드
    CARD_PACK,                      //카드팩
    REWARD_TEXT,                    //보상 획득 텍스트
    /// <summary>
    /// MAX is 65, one past REWARD_TEXT (64), and equals the number of texts before the turn banner's.
    /// </summary>
    MAX,
    // Texts of UINext's turn banner, appended after the first table (rows 65 to 71).
    TURN_SHUFFLE = MAX,
    TURN_CORECHARGE,
    TURN_COREPLACE,
    TURN_WINCHECK,
    TURN_POP,
    TURN_MAGIC,
    TURN_ATTACKANDDIE,
    NEXT_NEXTBTN = BUTTON_NEXT,
    TURN_TURNREADY = TURNCOUNT,
}
