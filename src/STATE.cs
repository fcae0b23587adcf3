/// <summary>
/// The net battle's names for the same codes: STATE_ALL is compared with fun1 as
/// ABILITYMETHOD_SELFDESTROY is, STATE_BUFF/STATE_DEBUFF with the effect id as ABILITYEFFECT is.
/// </summary>
public enum STATE
{
	STATE_ALL = (int)ABILITYMETHOD.ABILITYMETHOD_SELFDESTROY,
	STATE_BUFF = (int)ABILITYEFFECT.ABILTIYEFFECT_PC,
	STATE_DEBUFF = (int)ABILITYEFFECT.ABILTIYEFFECT_EN,
}
