/// <summary>
/// Integer market ids 1 to 4; 0 means none, and MaxMarketID is 999, not 5.
/// </summary>
public enum Market_ID : int
{
    Market_None     = 0,
    Xiaomi          = 1,        // 샤오미
    OPPO            = 2,        // 오포
    UC              = 3,        // UC
    c360            = 4,        // 360
    MaxMarketID     = 999
}
