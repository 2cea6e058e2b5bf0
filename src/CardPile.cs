/*
 * Named, ordered list of cards whose end is the top: cards are added at the end and drawn from the
 * end, and a standard deck is built from every Suit and Rank pair. Draw wraps TryDraw and turns an
 * empty pile into an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Channels;
using Galvaza.Shared.Cards;

namespace Galvaza.Shared.Cards
{
    /// <summary>
    /// A CardPile represents a pile of cards, with a name and a list of cards. The list of cards is ordered, and the last card in the list is the "top" card of the pile.
    /// </summary>
    public class CardPile
    {

        public CardPile(string name)
        {
            Name = name;
            Cards = new List<Card>();
        }

        public string Name { get; init; }

        /// <summary>
        /// Exposed directly, so callers can change the list without going through Add or Draw.
        /// </summary>
        public List<Card> Cards { get; }
        public int Count => Cards.Count;



        public CardPile Add(Card card)
        {
            Cards.Add(card);

            return this;
        }

        public CardPile AddRange(IEnumerable<Card> cards)
        {
            ArgumentNullException.ThrowIfNull(cards);

            Cards.AddRange(cards);
            return this;
        }

        public Card Draw()
        {
            if (!TryDraw(out Card card))
            {
                throw new InvalidOperationException($"Pile '{Name}' does not contain any cards.");
            }

            return card;
        }

        public bool TryDraw(out Card card)
        {
            if (Cards.Count == 0)
            {
                // An empty pile gives default(Card) and false.
                card = default;
                return false;
            }

            // Removing the last element draws from the top without shifting the rest of the list.
            var lastIndex = Cards.Count - 1;
            card = Cards[lastIndex];
            Cards.RemoveAt(lastIndex);
            return true;
        }

        public static CardPile CreateStandard52CardDeck(string name = "Deck")
        {
            CardPile pile = new(name);
            pile.AddRange(CreateStandard52CardDeckCards());

            return pile;
        }

        internal static IEnumerable<Card> CreateStandard52CardDeckCards()
        {
            // Suits form the outer loop, so cards are grouped by suit, each group in ascending
            // Rank value order.
            foreach (Suit suit in Enum.GetValues<Suit>())
            {
                foreach (Rank rank in Enum.GetValues<Rank>())
                {
                    yield return new Card(rank, suit);
                }
            }
        }
    }
}
