/// <summary>
/// Result of a gem charge with updated balances.
/// </summary>
public struct ChargeGemInfo
{
    public int result;      //결과코드 //0: 성공, 221: 해킹 (중복 인덱싱)
    public int stone;       //변경된 스톤 양
    public int gem;         //변경된 젬 양
    public int firstbuy;    //최초 구매 시 2배로 계산된 젬
}
