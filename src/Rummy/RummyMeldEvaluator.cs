/*
 * Checks whether cards form a rummy meld: a set is three or four cards of one rank in different
 * suits, and a run is at least three cards of one suit with consecutive values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards.Rummy;

public readonly record struct RummyMeld(RummyMeldType Type, IReadOnlyList<Card> Cards);

public static class RummyMeldEvaluator
{
    public static bool IsSet(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var set = cards.ToList();
        // Distinct suits equal to the card count means no suit repeats, so a set cannot hold two
        // cards of the same suit.
        return set.Count is >= 3 and <= 4
            && set.Select(card => card.Rank).Distinct().Count() == 1
            && set.Select(card => card.Suit).Distinct().Count() == set.Count;
    }

    public static bool IsRun(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var run = cards.ToList();

        if (run.Count < 3)
        {
            return false;
        }

        if (run.Select(card => card.Suit).Distinct().Count() != 1)
        {
            return false;
        }

        // The ace counts as 1 here, unlike the 14 used by the trick evaluators.
        var ranks = run.Select(card => card.Rank == Rank.Ace ? 1 : (int)card.Rank).OrderBy(value => value).ToList();

        if (ranks.Distinct().Count() != ranks.Count)
        {
            return false;
        }

        // Each sorted value must be exactly one more than the previous one, so any gap rejects the
        // run.
        for (var index = 1; index < ranks.Count; index++)
        {
            if (ranks[index] != ranks[index - 1] + 1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The set check going first changes nothing: a set needs all suits different and a run needs
    /// one suit, so no group of three or more is both.
    /// </summary>
    public static RummyMeld? Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var meld = cards.ToList();

        if (IsSet(meld))
        {
            return new RummyMeld(RummyMeldType.Set, meld);
        }

        if (IsRun(meld))
        {
            // A run comes back sorted ascending with the ace first, while a set keeps the input
            // order; null means neither meld.
            return new RummyMeld(
                RummyMeldType.Run,
                meld.OrderBy(card => card.Rank == Rank.Ace ? 1 : (int)card.Rank).ToList());
        }

        return null;
    }
}
