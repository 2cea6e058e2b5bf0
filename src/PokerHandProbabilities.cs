using System.Collections.Generic;

namespace Galvaza.Shared.Cards;

public sealed class PokerHandProbabilities
{
    public required int TotalOutcomes { get; init; }
    /// <summary>
    /// Keyed by rank; this type sets no rule that every rank appears or that values sum to
    /// one.
    /// </summary>
    public required IReadOnlyDictionary<PokerHandRank, double> RankProbabilities { get; init; }
}
