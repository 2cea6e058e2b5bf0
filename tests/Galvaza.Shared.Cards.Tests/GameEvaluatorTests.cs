/*
 * Checks the Blackjack, Bridge, Hearts, Spades and Rummy evaluators by passing hands parsed with
 * TestCards.Of to their static methods and comparing either whole result records or single
 * properties.
 */
using Galvaza.Shared.Cards.Blackjack;
using Galvaza.Shared.Cards.Bridge;
using Galvaza.Shared.Cards.Hearts;
using Galvaza.Shared.Cards.Rummy;
using Galvaza.Shared.Cards.Spades;
using static Galvaza.Shared.Cards.Tests.TestCards;

namespace Galvaza.Shared.Cards.Tests;

public class GameEvaluatorTests
{
    /// <summary>
    /// Ac Ad 9h counts one ace as 11, giving 11+1+9 = 21, which is soft and, unlike As Kd, not
    /// blackjack; Kc Qd 5h reaches 25 and busts.
    /// </summary>
    [Theory]
    [InlineData("As Kd", 21, true, true, false)]
    [InlineData("Ac Ad 9h", 21, true, false, false)]
    [InlineData("Kc Qd 5h", 25, false, false, true)]
    [InlineData("Jc 7d 3h", 20, false, false, false)]
    [InlineData("", 0, false, false, false)]
    public void Blackjack_TotalsAcesSoftOrHard(string hand, int total, bool soft, bool blackjack, bool bust)
    {
        Assert.Equal(new BlackjackHandEvaluation(total, soft, blackjack, bust), BlackjackHandEvaluator.Evaluate(Of(hand)));
    }

    [Fact]
    public void Bridge_CountsPointsShapeAndTricks()
    {
        // 4-4-3-2 with A, K, Q, J: 10 high-card points plus 1 for the doubleton.
        var hand = Of("Ac 2c 3c 4c Kd 2d 3d 4d Qh 2h 3h Js 2s");

        // The record holds high-card points, distribution points, their sum 10 + 1 = 11, and
        // whether the shape is balanced.
        Assert.Equal(new BridgeHandEvaluation(10, 1, 11, true), BridgeHandEvaluator.Evaluate(hand));
        Assert.False(BridgeHandEvaluator.Evaluate(Of("Ac 2c 3c 4c 5c 6c Kd 2d 3d 4d Qh 2h 3h")).IsBalanced);
        // The same hand rates 14 with clubs as trump but 10 at no trump.
        Assert.Equal(14, BridgeHandEvaluator.GetTrickTakingPotential(hand, BridgeSuitBid.Clubs));
        Assert.Equal(10, BridgeHandEvaluator.GetTrickTakingPotential(hand, BridgeSuitBid.NoTrump));
    }

    [Fact]
    public void Hearts_LeadSuitWinsAndPenaltiesAdd()
    {
        // Clubs are led, so 9c beats the off-suit Ah; the 14 penalty points are one heart plus 13
        // for the queen of spades.
        Assert.Equal(
            new HeartsTrickResult(Of("9c")[0], Suit.Clubs, 14),
            HeartsTrickEvaluator.Evaluate(Of("2c Ah 9c Qs")));
        Assert.Throws<ArgumentException>(() => HeartsTrickEvaluator.Evaluate(Of("")));
    }

    /// <summary>
    /// 2s trumps the led clubs; when spades are led, as in 3s Ah 4s, the top spade wins without
    /// counting as trumped.
    /// </summary>
    [Theory]
    [InlineData("Ac 2s Kc", "2s", Suit.Clubs, true)]
    [InlineData("9d Ad 2c", "Ad", Suit.Diamonds, false)]
    [InlineData("3s Ah 4s", "4s", Suit.Spades, false)]
    public void Spades_TrumpTheLeadSuit(string trick, string winner, Suit leadSuit, bool trumped)
    {
        Assert.Equal(new SpadesTrickResult(Of(winner)[0], leadSuit, trumped), SpadesTrickEvaluator.Evaluate(Of(trick)));
    }

    [Fact]
    public void Spades_EmptyTrickThrows()
    {
        Assert.Throws<ArgumentException>(() => SpadesTrickEvaluator.Evaluate(Of("")));
    }

    [Fact]
    public void Rummy_FindsSetsAndLowAceRuns()
    {
        var set = RummyMeldEvaluator.Evaluate(Of("7c 7d 7h"));
        Assert.Equal(RummyMeldType.Set, set?.Type);

        var run = RummyMeldEvaluator.Evaluate(Of("3h Ah 2h"));
        Assert.Equal(RummyMeldType.Run, run?.Type);
        // The run comes back sorted with the ace low.
        Assert.Equal(Of("Ah 2h 3h"), run?.Cards);

        // The ace does not follow the king, and a repeated 7c spoils the set.
        Assert.Null(RummyMeldEvaluator.Evaluate(Of("Qs Ks As")));
        Assert.Null(RummyMeldEvaluator.Evaluate(Of("7c 7c 7d")));
        Assert.False(RummyMeldEvaluator.IsSet(Of("7c 7c 7d")));
    }
}
