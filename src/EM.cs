/// <summary>
/// Effect modes of a card effect (EFFECT_CARD._mode), numbered as CardLibrary sets them.
/// </summary>
public class EM
{
	public enum _EFFECT_CARD_MODE
	{
		EFFECTCARD_DROP = 0,
		EFFECTCARD_DIE = 1,
		EFFECTCARD_DIE_BATTLE = 2,
		EFFECTCARD_SHINING = 3,
		EFFECTCARD_GRAVESTRENGTHENING = 4,
		EFFECTCARD_MANA = 6,
	}
}
