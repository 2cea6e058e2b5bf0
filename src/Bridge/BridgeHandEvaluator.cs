/*
 * Values a bridge hand by adding high-card points and shape points, where shape is each suit's
 * card count sorted from longest to shortest, and estimates trick potential for a chosen trump.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards.Bridge;

public readonly record struct BridgeHandEvaluation(
    int HighCardPoints,
    int DistributionPoints,
    int TotalPoints,
    bool IsBalanced);

public static class BridgeHandEvaluator
{
    public static BridgeHandEvaluation Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var hand = cards.ToList();
        var highCardPoints = hand.Sum(GetHighCardPoints);

        // Sorting the counts makes the balance check independent of which suit is long, so hearts
        // 5, spades 3, clubs 3, diamonds 2 becomes 5-3-3-2.
        var suitCounts = Enum.GetValues<Suit>()
            .Select(suit => hand.Count(card => card.Suit == suit))
            .OrderByDescending(count => count)
            .ToList();

        // A void scores 3, a singleton 2 and a doubleton 1, so a 5-4-3-1 shape adds 2 points.
        var distributionPoints = suitCounts.Sum(GetDistributionPoints);
        var isBalanced = suitCounts.SequenceEqual(new[] { 4, 3, 3, 3 })
            || suitCounts.SequenceEqual(new[] { 4, 4, 3, 2 })
            || suitCounts.SequenceEqual(new[] { 5, 3, 3, 2 });

        return new BridgeHandEvaluation(highCardPoints, distributionPoints, highCardPoints + distributionPoints, isBalanced);
    }

    /// <summary>
    /// Adds high-card points to the number of trump-suit cards; an ace and a king with four trumps
    /// gives 4 + 3 + 4 = 11.
    /// </summary>
    public static int GetTrickTakingPotential(IEnumerable<Card> cards, BridgeSuitBid trump)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var hand = cards.ToList();
        var highCardPoints = hand.Sum(GetHighCardPoints);
        // NoTrump adds nothing and is tested before ToSuit runs, so the throwing branch of ToSuit
        // is not reached from here.
        var trumpLength = trump == BridgeSuitBid.NoTrump ? 0 : hand.Count(card => card.Suit == ToSuit(trump));

        return highCardPoints + trumpLength;
    }

    private static int GetHighCardPoints(Card card) => card.Rank switch
    {
        Rank.Ace => 4,
        Rank.King => 3,
        Rank.Queen => 2,
        Rank.Jack => 1,
        _ => 0
    };

    private static int GetDistributionPoints(int suitCount) => suitCount switch
    {
        0 => 3,
        1 => 2,
        2 => 1,
        _ => 0
    };

    /// <summary>
    /// Only suit bids map; any other value, including NoTrump, throws.
    /// </summary>
    private static Suit ToSuit(BridgeSuitBid bid) => bid switch
    {
        BridgeSuitBid.Clubs => Suit.Clubs,
        BridgeSuitBid.Diamonds => Suit.Diamonds,
        BridgeSuitBid.Hearts => Suit.Hearts,
        BridgeSuitBid.Spades => Suit.Spades,
        _ => throw new InvalidOperationException("NoTrump does not map to a suit.")
    };
}
