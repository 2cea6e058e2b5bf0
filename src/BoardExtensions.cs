/*
 * Extension methods on GameBoard that scan every pile in AllPiles for cards matching a predicate,
 * deal cards one at a time from a source pile to target piles in round-robin order, and build a
 * ChannelDeck from a named pile.
 */
using System;
using System.Collections.Generic;

namespace Galvaza.Shared.Cards
{
    public static class BoardExtensions
    {
        public static IEnumerable<CardLocation> FindCards(this GameBoard board, Predicate<Card> match)
        {
            // Because the method is an iterator, this check and the scan below run only when
            // enumeration starts, not at the call.
            ArgumentNullException.ThrowIfNull(match);

            foreach (CardPile pile in board.AllPiles)
            {
                for (int i = 0; i < pile.Cards.Count; i++)
                {
                    if (match(pile.Cards[i]))
                    {
                        // Index counts from the start of the pile's list, so 0 is the bottom card.
                        yield return new CardLocation(pile.Name, i, pile.Cards[i]);
                    }
                }
            }
        }

        public static int Deal(this GameBoard board, string sourcePile, string[] targetPiles, int cardsPerPlayer)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(sourcePile);
            ArgumentNullException.ThrowIfNull(targetPiles);

            if (cardsPerPlayer < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(cardsPerPlayer), cardsPerPlayer, "Cards per player cannot be negative.");
            }

            CardPile source = board[sourcePile];
            int dealt = 0;

            // Round-robin: with targets A and B and 3 cards each, moves go A, B, A, B, A, B, and
            // dealt sums what each MoveTo returns.
            for (int cardIndex = 0; cardIndex < cardsPerPlayer; cardIndex++)
            {
                foreach (string targetPileName in targetPiles)
                {
                    dealt += source.MoveTo(board[targetPileName], 1);
                }
            }

            return dealt;
        }

        public static ChannelDeck CreateChannelDeck(this GameBoard board, string sourcePile = "Deck", bool shuffle = true)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(sourcePile);

            return board[sourcePile].ToChannelDeck(shuffle: shuffle);
        }
    }
}
