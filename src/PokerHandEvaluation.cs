/*
 * Pairs a hand rank with ordered card ranks; ToString shows only the hand rank.
 */
namespace Galvaza.Shared.Cards;

public readonly record struct PokerHandEvaluation(
	PokerHandRank Rank,
	IReadOnlyList<Rank> OrderedRanks
)
{
	public override string ToString() => Rank.ToString();
}
