/// <summary>
/// Attack request kind sent with SendNetwok_Attack: 0 sets an attacker (as DualManager sends it),
/// 1 cancels it.
/// </summary>
public enum BTYPE
{
	BTYPE_SET = 0,
	BTYPE_CANCEL = 1,
}
