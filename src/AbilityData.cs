/// <summary>
/// Plain ability record: index, two name strings, placement, targeting and term fields,
/// chainability, one function code with three values, description and effect.
/// </summary>
public struct AbilityData
{
    public int index_;
    public string kr_name_;
    public string en_name_;
    public int propensity;
    public int choice;
    public int place1;
    public int place2;
    public int target;
    public int targetnum;
    public int targettypeterm;
    public int targetcostterm;
    public int chainability;
    public int fun1;
    public int value1;
    public int value2;
    public int value3;
    public string desc;
    public int effect;
}
