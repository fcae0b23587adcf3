public struct CampaignInfo
{
    public int _index;              //index 는 segin(1~16) + stage 로 이루어져 있다.
#if KOREA_
    public int _result_money;       //보상 스톤
#elif ENGLISH
    public int _result_money;
#else
    public int _result_money;
#endif
    public int _result_cash;        //보상 젬
    public int _result_card;        //보상 카드셋 인덱스
    public int _result_item;        //보상 아이템 인덱스  - 현재 스킬셋
    public int _result_pack;        //보상 캐드팩 인덱스  - 현재 카드팩
    public int _open;               //오픈 타입
#if KOREA
    public string _name;            //스테이지 이름
#elif ENGLISH
    public string _name;
#else
    public string _name;
#endif
    public int _mapindex;           //맵인덱스
    public string _enemyfile;       //적캐릭터 리소스명
    public string _playerfile;      //아군캐릭터 리소스명
    public int _intro;              //인트로 대화파일 인덱스
    public int _userdeck;           //아군 덱 인덱스
    public int _enemydeck;          //적 덱 인덱스
    public string _talk;            //전투전 대화
    public int _outro;              //아웃트로 대화파일 인덱스
    public int _herocard;           //1이면 영웅
    public int _heroindex;          //영웅의  AvatarItem의 인덱스
}
