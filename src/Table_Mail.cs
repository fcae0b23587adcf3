/// <summary>
/// Two index and description tables: mail explanations and mail senders.
/// </summary>
public struct MailExplain
{
    public int index;
    public string desc;
}

public struct MailWho
{
    public int index;
    public string desc;
}
