/*
 * Adds pile helpers: an in-place Fisher–Yates shuffle over the backing list, a bounded card move
 * between piles, and conversion to a ChannelDeck.
 */
using System.Runtime.InteropServices;
using System.Threading.Channels;

namespace Galvaza.Shared.Cards;

public static class PileExtensions
{
    public static CardPile Shuffle(this CardPile pile)
    {
        var cards = CollectionsMarshal.AsSpan(pile.Cards);

        for (int i = cards.Length; i > 1;)
        {
            // j is drawn from 0 to i-1 before i drops; with 3 cards, i=3 swaps slot 2, then i=2
            // swaps slot 1.
            var j = Random.Shared.Next(i--);
            (cards[i], cards[j]) = (cards[j], cards[i]);
        }

        return pile;
    }

    public static int MoveTo(this CardPile pile, CardPile target, int count = 1)
    {
        ArgumentNullException.ThrowIfNull(target);

        if (count < 0)
            throw new ArgumentOutOfRangeException(nameof(count), count, "Card count cannot be negative.");

        var moved = 0;

        for (var i = 0; i < count; i++)
        {
            // A short source ends the loop, so the result may be below count.
            if (!pile.TryDraw(out var card))
                break;

            target.Add(card);
            moved++;
        }

        return moved;
    }

    public static ChannelDeck ToChannelDeck(this CardPile pile, bool shuffle = true)
    {
        return new(pile.Cards, shuffle);
    }
}
