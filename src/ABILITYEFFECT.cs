/// <summary>
/// Effect ids of the Ability sheet that mark a buff (PC) or a debuff (EN), as TutorialDual compares
/// them: 11 and 12.
/// </summary>
public enum ABILITYEFFECT
{
	ABILTIYEFFECT_PC = 11,
	ABILTIYEFFECT_EN = 12,
}
