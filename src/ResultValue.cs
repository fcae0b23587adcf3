/// <summary>
/// Battle label with gm base, two bonus, win, draw and lose values, plus matching exp values.
/// </summary>
public struct ResultValue
{
    public string battle;
    public int gm_base;
    public int gm_bouns1;
    public int gm_bouns2;
    public int gm_win;
    public int gm_draw;
    public int gm_lose;
    public int exp_base;
    public int exp_win;
    public int exp_draw;
    public int exp_lose;
}
