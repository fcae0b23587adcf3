/// <summary>
/// Avatar shop and profile row; the _use_lv and _result_lv fields are per level values read from
/// the table.
/// </summary>
public struct AvatarItem
{
    public int _index;                      //인덱스
    public string _name_en;
    public string _name_kr;                 //아바타 이름
    public string _herofile;                //리소스 파일
    public string _open_value;              //구매 타입
    public int _stone_price;                //스톤 가격
    public int _gem_price;
    public string _buy_term;                //구매 조건
    /// <summary>
    /// Used together with _buy_term to decide whether the avatar can be bought.
    /// </summary>
    public int _condition1;                 //ki1 - 구매 조건값
    public int _condition2;                 //ki2 - 구매 조건값
    
    public string tribe;
    public int _hp;                   
    public int _shield;

    public string _info_desc;               //소개 글
    public string _story_desc;              //스토리 글
    public string _skill_desc;              //스킬 설명 글

    public int _use_lv1;
    public int _use_lv3;
    public int _use_lv5;
    public int _use_lv7;
    public int _use_lv9_1;
    public int _use_lv9_2;

    public string _terms_desc;              //특수 효과 설명 글
    public string _talk_description;        //캠페인 대화 설명 글

    public int _result_lv2;
    public int _result_lv3;
    public int _result_lv4;
    public int _result_lv5;
    public int _result_lv6;
    public int _result_lv7;
    public int _result_lv8;
    public int _result_lv9;
}
