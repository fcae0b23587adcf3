/// <summary>
/// Effect table row with fire and loop resources.
/// </summary>
public struct EffectData
{
    public int _ef_index;          //이펙트 data table index
    public int _ef_playtype;       //끝날때 loof 재생인지, destroy인지
    public int _ef_missile;        //1이면 missile
    public string _ef_fire;        //fire
    public string _ef_loof;
}
