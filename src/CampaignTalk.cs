/// <summary>
/// Talk scene record: index, background file, hero view value and Talker lines.
/// </summary>
public struct CampaignTalk
{
    public int _index;
    public string _bgfile;
    public int _heroview;
    public Talker[] _talk;
}
