namespace Galvaza.Shared.Cards.Rummy;

/// <summary>
/// Kinds of Rummy meld: cards of one rank, or a sequence in one suit.
/// </summary>
public enum RummyMeldType
{
    Set,
    Run
}
