public struct CashItem
{
    public int _index;                  //아이템 인덱스
#if KOREA
    public string _name;                //아이템 이름 *인게임 상에서만 쓰이는거라서 _name_kr라고 명칭 안 붙임
#elif ENGLISH
    public string _name;
#else
    public string _name;
#endif
    public string _icon;                //아이템 아이콘
    public int _get_cash;               //만원당 충전량(젬)
    public string _price_dollar;        //달러 가격
    public int _price_won;              //원 가격 
}
