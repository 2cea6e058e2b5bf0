/*
 * Settles a Spades trick: spades are always trump, so the highest spade wins if any was played,
 * otherwise the highest card of the suit that was led.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards.Spades;

public readonly record struct SpadesTrickResult(Card WinningCard, Suit LeadSuit, bool WasTrumped);

public static class SpadesTrickEvaluator
{
    public static SpadesTrickResult Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var trick = cards.ToList();

        if (trick.Count == 0)
        {
            throw new ArgumentException("A Spades trick must contain at least one card.", nameof(cards));
        }

        var leadSuit = trick[0].Suit;
        var spades = trick
            .Where(card => card.Suit == Suit.Spades)
            .ToList();

        // The ace ranks as 14 in both branches; the fallback always finds the first card, because
        // it matches the lead suit.
        var winningCard = spades.Count > 0
            ? spades.OrderByDescending(card => card.Rank == Rank.Ace ? 14 : (int)card.Rank).First()
            : trick.Where(card => card.Suit == leadSuit).OrderByDescending(card => card.Rank == Rank.Ace ? 14 : (int)card.Rank).First();

        // Trumped only when a spade lands on a non-spade lead; a spade lead gives false.
        return new SpadesTrickResult(winningCard, leadSuit, spades.Count > 0 && leadSuit != Suit.Spades);
    }
}
