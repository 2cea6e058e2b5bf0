namespace Galvaza.Shared.Cards.Bridge;

/// <summary>
/// The strain of a Bridge contract: one of the four suits as trump, or no trump.
/// </summary>
public enum BridgeSuitBid
{
    Clubs,
    Diamonds,
    Hearts,
    Spades,
    NoTrump
}
