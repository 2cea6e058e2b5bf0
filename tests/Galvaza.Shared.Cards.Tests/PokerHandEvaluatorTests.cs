/*
 * Pins down the poker evaluator: five-card categories with tie-break ranks, best-hand selection,
 * comparisons, made hands, draws, board texture, outs, nuts and run-out probabilities. Evaluate
 * gives a category plus OrderedRanks, which list grouped ranks first, by count and then by rank,
 * with the ace high. The counting helpers range over unseen cards, so their expected numbers
 * follow from the binomial counts worked below.
 */
using static Galvaza.Shared.Cards.PokerHandEvaluator;
using static Galvaza.Shared.Cards.Tests.TestCards;

namespace Galvaza.Shared.Cards.Tests;

public class PokerHandEvaluatorTests
{
    /// <summary>
    /// Straights report only their top card, with A-2-3-4-5 topped by Five; paired hands list group
    /// ranks and then kickers high to low, so 5c 5d 5h 6d 7s gives Five, Seven, Six.
    /// </summary>
    [Theory]
    [InlineData("Ts Js Qs Ks As", PokerHandRank.RoyalFlush, new[] { Rank.Ace })]
    [InlineData("5h 6h 7h 8h 9h", PokerHandRank.StraightFlush, new[] { Rank.Nine })]
    [InlineData("9c 9d 9h 9s 2c", PokerHandRank.FourOfAKind, new[] { Rank.Nine, Rank.Two })]
    [InlineData("3c 3d 3h Ks Kc", PokerHandRank.FullHouse, new[] { Rank.Three, Rank.King })]
    [InlineData("2d 9d Jd 4d Ad", PokerHandRank.Flush, new[] { Rank.Ace, Rank.Jack, Rank.Nine, Rank.Four, Rank.Two })]
    [InlineData("9c Td Jh Qs Kc", PokerHandRank.Straight, new[] { Rank.King })]
    [InlineData("Ac 2d 3h 4s 5c", PokerHandRank.Straight, new[] { Rank.Five })]
    [InlineData("7c 7d 7h Ks 2c", PokerHandRank.ThreeOfAKind, new[] { Rank.Seven, Rank.King, Rank.Two })]
    [InlineData("Kc Kd 7h 7s Ac", PokerHandRank.TwoPair, new[] { Rank.King, Rank.Seven, Rank.Ace })]
    [InlineData("Jc Jd 2h 5s Ac", PokerHandRank.OnePair, new[] { Rank.Jack, Rank.Ace, Rank.Five, Rank.Two })]
    [InlineData("2c 5d 9h Js Kc", PokerHandRank.HighCard, new[] { Rank.King, Rank.Jack, Rank.Nine, Rank.Five, Rank.Two })]
    [InlineData("", PokerHandRank.HighCard, new Rank[0])]
    // Pairs among consecutive ranks are no straight.
    [InlineData("5c 5d 6c 6d 7s", PokerHandRank.TwoPair, new[] { Rank.Six, Rank.Five, Rank.Seven })]
    [InlineData("5c 5d 5h 6d 7s", PokerHandRank.ThreeOfAKind, new[] { Rank.Five, Rank.Seven, Rank.Six })]
    [InlineData("5c 5d 6h 7d 8s", PokerHandRank.OnePair, new[] { Rank.Five, Rank.Eight, Rank.Seven, Rank.Six })]
    [InlineData("5c 5d", PokerHandRank.OnePair, new[] { Rank.Five })]
    // Fewer than five cards make no straight or flush.
    [InlineData("Ks As", PokerHandRank.HighCard, new[] { Rank.Ace, Rank.King })]
    public void Evaluate_GivesCategoryAndOrderedRanks(string hand, PokerHandRank rank, Rank[] orderedRanks)
    {
        var evaluation = Evaluate(Of(hand));

        Assert.Equal(rank, evaluation.Rank);
        Assert.Equal(orderedRanks, evaluation.OrderedRanks);
    }

    [Fact]
    public void Evaluate_RejectsMoreThanFiveCards()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => Evaluate(Of("2c 3c 4c 5c 6c 7c")));
    }

    [Fact]
    public void BestHands_PickTheStrongestFiveOfSeven()
    {
        // Three aces are there too, but five hearts make a flush, which outranks trips.
        Assert.Equal(PokerHandRank.Flush, EvaluateBestFiveCardHand(Of("2h 9h Jh 4h Ah Ac Ad")).Rank);

        var holdem = EvaluateTexasHoldemHand(Of("5c 5d"), Of("6c 6d 7s Kh 2c"));
        Assert.Equal(PokerHandRank.TwoPair, holdem.Rank);
        // Sixes and fives with a king kicker; the seven is the sixth-best card and is dropped.
        Assert.Equal([Rank.Six, Rank.Five, Rank.King], holdem.OrderedRanks);

        // Three hole cards or a six-card board are out of range, and 2c in both hole and board is
        // a duplicate.
        Assert.Throws<ArgumentOutOfRangeException>(() => EvaluateTexasHoldemHand(Of("2c 3c 4c"), Of("")));
        Assert.Throws<ArgumentOutOfRangeException>(() => EvaluateTexasHoldemHand(Of(""), Of("2c 3c 4c 5c 6c 7c")));
        Assert.Throws<InvalidOperationException>(() => EvaluateTexasHoldemHand(Of("2c 3c"), Of("2c 5d 9h")));
    }

    /// <summary>
    /// Trip queens beat a pair of kings, equal ace pairs split on the K over Q kicker, suits never
    /// break ties, and the wheel loses to a six-high straight.
    /// </summary>
    [Theory]
    [InlineData("Kc Kd 2h 3s 4c", "Qc Qd Qh 3d 4d", -1)]
    [InlineData("Ac Ad Kh 3s 4c", "As Ah Qh 3d 4d", 1)]
    [InlineData("Ac Ad Kh 3s 4c", "As Ah Kd 3d 4d", 0)]
    [InlineData("Ac 2d 3h 4s 5c", "2c 3d 4h 5s 6c", -1)]
    public void CompareHands_OrdersByCategoryThenKickers(string left, string right, int expected)
    {
        Assert.Equal(expected, Math.Sign(CompareHands(Of(left), Of(right))));
        Assert.Equal(-expected, Math.Sign(CompareEvaluations(Evaluate(Of(right)), Evaluate(Of(left)))));
    }

    [Fact]
    public void MadeHandChecks_ReadTheBestHand()
    {
        Assert.True(HasPair(Of("Jc Jd 2h")));
        Assert.False(HasPair(Of("Jc 9d 2h")));
        Assert.True(HasTwoPair(Of("Jc Jd 2h 2s 9c")));
        // One pair among consecutive ranks is neither two pair nor a straight.
        Assert.False(HasTwoPair(Of("5c 5d 6h 7d 8s")));
        Assert.True(HasTrips(Of("Jc Jd Jh 2s 9c")));
        Assert.True(HasQuads(Of("Jc Jd Jh Js 9c")));
        Assert.True(HasFullHouse(Of("Jc Jd Jh 9s 9c")));
        Assert.False(HasFullHouse(Of("Jc Jd Jh 8s 9c")));
        Assert.True(HasMadeFlush(Of("2h 9h Jh 4h Ah")));
        Assert.True(HasMadeStraight(Of("Ac 2d 3h 4s 5c")));
        Assert.False(HasMadeStraight(Of("5c 5d 6h 7d 8s")));

        Assert.True(HasSet(Of("7c Ad"), Of("7d 7h 2s")));
        Assert.False(HasSet(Of("7c 7d"), Of("7h 2s 9c")));
    }

    [Fact]
    public void Draws_AreFoundFromHoleAndBoard()
    {
        Assert.True(IsFlushDraw(Of("2h 9h Jh 4h Ac")));
        Assert.False(IsFlushDraw(Of("2h 9h Jh 4c Ac")));
        // 5-8 is open at both ends; 5-6-8-9 lacks only the 7.
        Assert.True(IsOpenEndedStraightDraw(Of("5c 6d 7h 8s Kc")));
        Assert.True(IsGutshotStraightDraw(Of("5c 6d 8h 9s Kc")));
        Assert.False(IsGutshotStraightDraw(Of("2c 6d 9h Qs Kc")));
        Assert.True(HasBackdoorFlushDraw(Of("Ah Kh"), Of("2h 7c 9d")));
        // A fourth heart makes this a flush draw rather than a backdoor one.
        Assert.False(HasBackdoorFlushDraw(Of("Ah Kh"), Of("2h 7h 9d")));

        // 8-9-T-J with four hearts gives both draws; 8-9-J-Q with three hearts is a gutshot plus a
        // backdoor flush draw.
        Assert.Equal([PokerDrawType.FlushDraw, PokerDrawType.OpenEndedStraightDraw], GetDrawTypes(Of("8h 9h"), Of("Th Jc 2h")));
        Assert.Equal([PokerDrawType.GutshotStraightDraw, PokerDrawType.BackdoorFlushDraw], GetDrawTypes(Of("8h 9h"), Of("Jh Qc 2d")));
    }

    [Fact]
    public void BoardTexture_ReadsPairsSuitsAndStraights()
    {
        Assert.True(IsPairedBoard(Of("7c 7d Kh")));
        Assert.False(IsPairedBoard(Of("7c 8d Kh")));
        Assert.True(IsMonotoneBoard(Of("2s 7s Ks")));
        Assert.False(IsMonotoneBoard(Of("2s 7s")));
        Assert.True(IsTwoToneBoard(Of("2s 7s Kh")));
        Assert.True(HasStraightPotential(Of("5c 6d 8h 9s")));
        Assert.False(HasStraightPotential(Of("2c 7d Kh")));

        Assert.Equal(PokerHandRank.RoyalFlush, GetBestPossibleBoardRank(Of("As Ks Qs")).Rank);
        // With one card of each suit on the board, two hole cards reach at most three of a suit,
        // so four sevens is the best available.
        Assert.Equal(PokerHandRank.FourOfAKind, GetBestPossibleBoardRank(Of("7c 7d 7h 2s")).Rank);
        Assert.Throws<ArgumentOutOfRangeException>(() => GetBestPossibleBoardRank(Of("2c 3c 4c 5c 6c 7c")));
    }

    [Fact]
    public void Outs_AreCardsThatRaiseTheCategory()
    {
        var outs = GetOutsForBestRankImprovement(Of("Ah Kh"), Of("2h 7h 9c"));
        // 23 turn cards lift ace-king high: 9 hearts for the flush, 3 aces, 3 kings, and board
        // pairs from 3 twos, 3 sevens and 2 nines (9h is already a heart); Qc makes nothing.
        Assert.Equal(23, outs.Count);
        Assert.Contains(Of("3h")[0], outs);
        Assert.Contains(Of("Ac")[0], outs);
        Assert.DoesNotContain(Of("Qc")[0], outs);

        // 8 straight cards (fives and tens) plus 15 that pair 8, 9, 6, 7 or K; a five-card board
        // leaves none to come, and with no board only the 6 cards pairing a hole card count.
        Assert.Equal(23, CountOuts(Of("8s 9s"), Of("6c 7d Kh")));
        Assert.Equal(0, CountOuts(Of("8s 9s"), Of("6c 7d Kh 2c 3d")));
        Assert.Equal(6, CountOuts(Of("8s 9s"), Of("")));
    }

    [Fact]
    public void Nuts_AreJudgedAgainstEveryOpponentHand()
    {
        // 47 unseen cards give C(47,2) = 1081 two-card holdings.
        Assert.Equal(1081, EnumeratePossibleOpponentHands(Of("As Ks Qs Js Ts")).Count());

        Assert.True(IsCurrentNuts(Of("As Ks"), Of("Qs Js Ts")));
        Assert.False(IsCurrentNuts(Of("As Ks"), Of("2d 7c 9h")));

        // A ten makes Broadway; the ten of diamonds also leaves three diamonds for a flush.
        Assert.Equal(Of("Tc Th Ts").ToHashSet(), GetNutOuts(Of("As Ks"), Of("Qs Jd 2d")));
        Assert.Empty(GetNutOuts(Of("As Ks"), Of("Qs Jd 2d 3c 4h")));
    }

    [Fact]
    public void RankProbabilities_CountEveryRunOut()
    {
        var flop = GetRankProbabilities(Of("Ah Kh"), Of("2h 7h 9c"));
        Assert.Equal(1081, flop.TotalOutcomes);
        // The flush misses only when both cards avoid the 9 hearts left: C(38,2) = 703 of 1081.
        Assert.Equal(1 - 703d / 1081, flop.RankProbabilities[PokerHandRank.Flush], 12);
        Assert.Equal(1, flop.RankProbabilities.Values.Sum(), 12);

        var turn = GetRankProbabilities(Of("8s 9s"), Of("6c 7d Kh 2c"));
        Assert.Equal(46, turn.TotalOutcomes);
        // 46 river cards remain: fives and tens make the straight, and 18 cards pair the 8, 9, 6,
        // 7, K or 2, three of each.
        Assert.Equal(8d / 46, turn.RankProbabilities[PokerHandRank.Straight], 12);
        Assert.Equal(18d / 46, turn.RankProbabilities[PokerHandRank.OnePair], 12);
    }

    [Fact]
    public void PredictBestPossibleRank_LooksAtEveryDraw()
    {
        Assert.Equal(PokerHandRank.RoyalFlush, PredictBestPossibleRank(Of("Ks Qs")));
        Assert.Equal(PokerHandRank.TwoPair, PredictBestPossibleRank(Of("Ks Kd 2h 2s 9c")));
        // Two cards to come can complete the flush but cannot reach a full house or better.
        Assert.Equal(PokerHandRank.Flush, PredictBestPossibleRank(Of("Ah Kh"), Of("2h 7h 9c")));
        // One card, 4c or 9c, can give a straight flush; one five can give quads.
        Assert.Equal(PokerHandRank.StraightFlush, PredictBestPossibleRank(Of("5c 6c 7c 8c"), 1));
        Assert.Equal(PokerHandRank.FourOfAKind, PredictBestPossibleRank(Of("5c 5d 5h Kc"), 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => PredictBestPossibleRank(Of("5c 6c 7c 8c"), 2));
    }

    [Fact]
    public void CardSetChecks_FindDuplicatesAndFullDecks()
    {
        ValidateNoDuplicates(Of("2c 3c"));
        Assert.Throws<InvalidOperationException>(() => ValidateNoDuplicates(Of("2c 2c")));

        var deck = CardPile.CreateStandard52CardDeck().Cards;
        Assert.True(IsStandard52CardSet(deck));
        // Replacing the first card with a copy of the second keeps 52 cards but no longer makes a
        // full deck.
        Assert.False(IsStandard52CardSet(deck.Skip(1).Append(deck[1])));
    }
}
