namespace Galvaza.Shared.Cards;

/// <summary>
/// The four suits of a standard deck; values carry no order.
/// </summary>
public enum Suit
{
    Clubs,
    Diamonds,
    Hearts,
    Spades
}
