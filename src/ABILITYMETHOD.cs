/// <summary>
/// Ability kinds compared with fun1 of the Ability sheet: a self-destroy ability sends no target
/// list, only the count. 0 is the code of a row with no active skill.
/// </summary>
public enum ABILITYMETHOD
{
	ABILITYMETHOD_SELFDESTROY = 0,
}
