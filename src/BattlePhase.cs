/// <summary>
/// Battle exchange phases; BP_NONE is zero and BP_MAX follows the last phase.
/// </summary>
public enum BATTLEPHASE
{
    BP_NONE = 0,
    BP_ATT_POP,
    BP_CALCUL,
    BP_AVATAR_ATT,
    BP_ATT_1,
    BP_DEF_2,
    BP_DEF_DIE,
    BP_ATT_DIE,
    BP_END,
    BP_MAX,
};
