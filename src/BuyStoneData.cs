/// <summary>
/// Shop row pairing a gem cost with the stones it gives.
/// </summary>
public struct BuyStoneData 
{
    public int index;
    public int costgem;
    public int givestone;
}
