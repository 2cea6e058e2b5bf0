/*
 * Keeps card piles by name, and the indexer creates and stores an empty pile on first lookup, so
 * the reset methods never meet a missing name. The constructor starts a "Deck" pile with the
 * standard cards.
 */
namespace Galvaza.Shared.Cards;

public class GameBoard
{
    private readonly Dictionary<string, CardPile> _piles = [];

    public GameBoard()
    {
        ResetPileToStandardDeck("Deck");
    }

    public IEnumerable<CardPile> AllPiles => _piles.Values;

    public CardPile this[string name]
    {
        get
        {
            if (_piles.TryGetValue(name, out var pile))
                return pile;

            pile = new(name);
            _piles[name] = pile;
            return pile;
        }
    }

    public GameBoard InitializePile(string pileName)
    {
        // Existing cards are kept, so calling this twice on one name appends the standard set
        // twice.
        ResetPileToStandardDeck(pileName, clearExistingCards: false);
        return this;
    }

    public GameBoard ResetPileToStandardDeck(string pileName, bool clearExistingCards = true)
    {
        var pile = this[pileName];

        if (clearExistingCards)
            pile.Cards.Clear();

        pile.AddRange(CardPile.CreateStandard52CardDeckCards());
        return this;
    }
}
