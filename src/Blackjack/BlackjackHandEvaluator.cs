/*
 * Scores a blackjack hand by counting each ace as 11 and then dropping aces to 1 one at a time
 * while the total is over 21; the result record holds the total, softness, a two-card 21 and bust.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards.Blackjack;

public readonly record struct BlackjackHandEvaluation(
    int Total,
    bool IsSoft,
    bool IsBlackjack,
    bool IsBust)
{
    public override string ToString()
    {
        // Blackjack is checked first, so a two-card 21 never prints as a plain total.
        if (IsBlackjack)
        {
            return "Blackjack";
        }

        if (IsBust)
        {
            return $"Bust ({Total})";
        }

        return $"{Total}{(IsSoft ? " soft" : string.Empty)}";
    }
}

public static class BlackjackHandEvaluator
{
    public static BlackjackHandEvaluation Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        var hand = cards.ToList();
        var total = 0;
        var aces = 0;

        foreach (var card in hand)
        {
            if (card.Rank == Rank.Ace)
            {
                aces++;
                total += 11;
                continue;
            }

            total += card.Rank >= Rank.Jack ? 10 : (int)card.Rank;
        }

        // Each pass turns one ace from 11 to 1, e.g. two aces start at 22 and end at 12 with one
        // ace still at 11.
        while (total > 21 && aces > 0)
        {
            total -= 10;
            aces--;
        }

        // Soft means at least one ace is still counted as 11 after the loop.
        var isSoft = hand.Any(card => card.Rank == Rank.Ace) && total <= 21 && aces > 0;
        var isBlackjack = hand.Count == 2 && total == 21;

        return new BlackjackHandEvaluation(total, isSoft, isBlackjack, total > 21);
    }
}
