/*
 * Poker hand categories numbered 1 to 10, weakest to strongest, so comparing values compares
 * strength.
 */
namespace Galvaza.Shared.Cards;

public enum PokerHandRank
{
    HighCard = 1,
    OnePair = 2,
    TwoPair = 3,
    ThreeOfAKind = 4,
    Straight = 5,
    Flush = 6,
    FullHouse = 7,
    FourOfAKind = 8,
    StraightFlush = 9,
    RoyalFlush = 10
}
