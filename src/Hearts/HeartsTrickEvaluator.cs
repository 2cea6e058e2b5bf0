/*
 * Settles a Hearts trick: the first card sets the lead suit, the highest card of that suit wins,
 * and penalty points are counted over all cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards.Hearts;

public readonly record struct HeartsTrickResult(Card WinningCard, Suit LeadSuit, int PenaltyPoints);

public static class HeartsTrickEvaluator
{
    public static HeartsTrickResult Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var trick = cards.ToList();

        if (trick.Count == 0)
        {
            throw new ArgumentException("A Hearts trick must contain at least one card.", nameof(cards));
        }

        var leadSuit = trick[0].Suit;
        // Only lead-suit cards can win and the ace ranks as 14; First cannot fail because the
        // first card always matches the lead suit.
        var winningCard = trick
            .Where(card => card.Suit == leadSuit)
            .OrderByDescending(card => card.Rank == Rank.Ace ? 14 : (int)card.Rank)
            .First();

        // Each heart counts 1 and the queen of spades 13, so two hearts plus that queen give 15.
        var penaltyPoints = trick.Count(card => card.Suit == Suit.Hearts)
            + trick.Count(card => card.Suit == Suit.Spades && card.Rank == Rank.Queen) * 13;

        return new HeartsTrickResult(winningCard, leadSuit, penaltyPoints);
    }
}
