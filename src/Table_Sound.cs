/// <summary>
/// Values after the first are implicit, so inserting a member shifts every later one; SOUND_MAX
/// ends up 20, the number of sound types.
/// </summary>
public enum SOUNDTYPE
{
    SOUND_HERODAMAGE = 0,       // 피격
    SOUND_HEROMAGICDAMAGE,      // 마법 피격: 보류, 정확한 소스 출처 불능
    SOUND_HEROHEAL,             // 체력회복
    SOUND_HEROMANA,             // 마나 회복 : 보류, 정확한 소스 출처 불능
    SOUND_JAIL,                 // 패시브 신수
    SOUND_HEAL,                 // 치유
    SOUND_DISPEL,               // 저주
    SOUND_EXPLOSION,            // 진화
    SOUND_RAKE,                 // 돌진, 
    SOUND_LIGHT,                // 빛
    SOUND_BUFF,                 // 버프
    SOUND_DEBUFF,               // 디버프
    SOUND_DROP,                 // 배출
    SOUND_RELEASEDOWN,          // 능력치 감소
    SOUND_DRAW,                 // 드로우
    SOUND_REDRAW,               // 리드로우
    SOUND_DECKOUT,              // 카드 삭제
    SOUND_DECKIN,               // 카드 추가
    SOUND_MATCH,                // 대전, 매칭
    SOUND_BUTTON,               // 버튼, 그외 모든 사운드
    SOUND_MAX,                  // 최대 갯수
    SE_ATK_ABST = SOUND_HERODAMAGE,
}

public struct SoundInfo
{
    public int index;               // 순번
    public int type;
    public string filename;
    public int loop;
}
