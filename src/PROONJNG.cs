/// <summary>
/// Card ids with their own handling: 9000 is the mana card.
/// </summary>
public enum PROONJNG
{
	PROON_JNG = 9000,
}
