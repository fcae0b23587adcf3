/// <summary>
/// Pairs an effect mode number with a card's _carduniq value.
/// </summary>
public struct EFFECT_CARD
{
    public int _mode;
    public int _carduniq;
}
