/*
 * Immutable value pairing a rank and a suit, shown as "Rank of Suit".
 */
using System.Diagnostics;
namespace Galvaza.Shared.Cards;

[DebuggerDisplay("{Rank} of {Suit}")]
public readonly record struct Card(Rank Rank, Suit Suit)
{
    public override string ToString()
    {
        return $"{Rank} of {Suit}";
    }
}
