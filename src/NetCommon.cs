/// <summary>
/// Constants shared with the server.
/// </summary>
public class NetCommon
{
	/// <summary>
	/// Kinds of a price event (PriceEventInfo.type): 2 is an avatar, as UIAvatarItem compares it.
	/// </summary>
	public static class EVENT_TYPE
	{
		public const int AVATAR = 2;
	}
}
