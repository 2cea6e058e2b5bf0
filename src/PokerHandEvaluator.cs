using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvaza.Shared.Cards;

/// <summary>
/// Evaluates poker hands from the maximum supported five-card poker hand upward.
/// The evaluator accepts fewer than five cards when a caller needs to evaluate incomplete hands logically.
/// </summary>
public static class PokerHandEvaluator
{
    private const int PokerHandSize = 5;
    private const int TexasHoldemHoleCardCount = 2;
    private const int TexasHoldemVisibleBoardForBackdoorFlush = 3;

    /// <summary>
    /// Returns the cards that would improve the player's current best Texas Hold'em hand to a higher hand rank on the turn or river.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The unique cards that currently improve the player's best hand.</returns>
    public static HashSet<Card> GetOutsForBestRankImprovement(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);

        PokerHandEvaluation currentEvaluation = EvaluateTexasHoldemHand(holeCards, visibleBoard);
        List<Card> availableDeck = CreateAvailableDeck(holeCards.Concat(visibleBoard).ToList());
        HashSet<Card> outs = new();

        foreach (Card candidate in availableDeck)
        {
            // A complete board leaves no cards to come.
            if (visibleBoard.Count >= PokerHandSize)
            {
                continue;
            }

            List<Card> boardWithCandidate = visibleBoard.Append(candidate).ToList();
            PokerHandEvaluation candidateEvaluation = EvaluateTexasHoldemHand(holeCards, boardWithCandidate);

            // Only a strict improvement counts: the card must lift the hand to a higher category,
            // so a better kicker within the same category does not qualify.
            if (candidateEvaluation.Rank > currentEvaluation.Rank)
            {
                outs.Add(candidate);
            }
        }

        return outs;
    }

    /// <summary>
    /// Counts the cards that would improve the player's current best Texas Hold'em hand to a higher hand rank on the turn or river.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The number of unique outs.</returns>
    public static int CountOuts(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        return GetOutsForBestRankImprovement(playerCards, tableCards).Count;
    }

    /// <summary>
    /// Returns the probability of each possible Texas Hold'em hand rank from the player's current information.
    /// The result includes all cards that may still appear in the missing board cards, not only cards that improve the current hand.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>Probabilities for every possible final hand rank.</returns>
    public static PokerHandProbabilities GetRankProbabilities(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);

        List<Card> availableDeck = CreateAvailableDeck(holeCards.Concat(visibleBoard).ToList());
        // The whole run-out is enumerated. With an empty board this is every 5-card combination
        // from 50 cards, 2,118,760 of them, each scored over 21 subsets, so it is expensive before
        // the flop.
        int boardCardsToDeal = PokerHandSize - visibleBoard.Count;
        Dictionary<PokerHandRank, int> counts = Enum.GetValues<PokerHandRank>().ToDictionary(rank => rank, _ => 0);
        int total = 0;

        foreach (IReadOnlyList<Card> futureCards in GetCombinations(availableDeck, boardCardsToDeal))
        {
            total++;

            List<Card> finalBoard = visibleBoard.Concat(futureCards).ToList();
            PokerHandEvaluation evaluation = EvaluateTexasHoldemHand(holeCards, finalBoard);
            counts[evaluation.Rank]++;
        }

        return new PokerHandProbabilities
        {
            TotalOutcomes = total,
            RankProbabilities = counts.ToDictionary(
                pair => pair.Key,
                pair => total == 0 ? 0d : (double)pair.Value / total)
        };
    }


    /// <summary>
    /// Determines whether the board contains two or more cards with the same rank.
    /// </summary>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when the board contains a pair, paired board, or better matching-rank shape.</returns>
    public static bool IsPairedBoard(IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(tableCards);

        return tableCards
            .GroupBy(card => card.Rank)
            .Any(group => group.Count() >= 2);
    }

    /// <summary>
    /// Determines whether at least three known cards are present and all share one suit.
    /// </summary>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when the board has a monotone three-flush suit shape.</returns>
    public static bool IsMonotoneBoard(IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(tableCards);

        List<Card> cards = tableCards.ToList();
        return cards.Count >= 3 && cards.Select(card => card.Suit).Distinct().Count() == 1;
    }

    /// <summary>
    /// Determines whether at least three known cards are present and they use exactly two suits.
    /// </summary>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when the cards use exactly two suits.</returns>
    public static bool IsTwoToneBoard(IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(tableCards);

        List<Card> cards = tableCards.ToList();
        return cards.Count >= 3 && cards.Select(card => card.Suit).Distinct().Count() == 2;
    }

    /// <summary>
    /// Determines whether the known cards have straight potential.
    /// </summary>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> for open-ended or gutshot straight shape.</returns>
    public static bool HasStraightPotential(IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(tableCards);

        PokerDrawType? drawType = GetStraightDrawType(tableCards);
        return drawType is PokerDrawType.OpenEndedStraightDraw
            or PokerDrawType.GutshotStraightDraw;
    }

    /// <summary>
    /// Gets the best rank the current known board can physically reach.
    /// </summary>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The best possible five-card rank from the known board.</returns>
    public static PokerHandEvaluation GetBestPossibleBoardRank(IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(tableCards);

        List<Card> cards = tableCards.ToList();
        if (cards.Count > PokerHandSize)
        {
            throw new ArgumentOutOfRangeException(nameof(tableCards), cards.Count, $"A board can contain at most {PokerHandSize} cards.");
        }

        return PredictBestPossibleBoardEvaluation(cards);
    }

    /// <summary>
    /// Determines whether the player's current hand is the nuts against every possible two-card opponent combination.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when no possible opponent hand beats the player's current final hand.</returns>
    public static bool IsCurrentNuts(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);
        PokerHandEvaluation playerEvaluation = EvaluateTexasHoldemHand(holeCards, visibleBoard);

        foreach (IReadOnlyList<Card> opponentCards in EnumeratePossibleOpponentHands(holeCards.Concat(visibleBoard).ToList()))
        {
            // Each opponent is scored on the current board alone, so unfinished boards are judged
            // by the cards now showing and not by what is still to come.
            if (CompareEvaluations(EvaluateTexasHoldemHand(opponentCards, visibleBoard), playerEvaluation) > 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the cards that improve the player's hand specifically to the nuts against every possible two-card opponent combination.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The unique cards that improve the player's hand to the nuts.</returns>
    public static HashSet<Card> GetNutOuts(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> playerHoleCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);

        // A full board cannot take another card, so there can be no nut outs.
        if (visibleBoard.Count >= PokerHandSize)
        {
            return new HashSet<Card>();
        }

        List<Card> availableDeck = CreateAvailableDeck(playerHoleCards.Concat(visibleBoard).ToList());
        HashSet<Card> nutOuts = new();

        foreach (Card candidate in availableDeck)
        {
            List<Card> boardWithCandidate = visibleBoard.Append(candidate).ToList();
            // A candidate counts only when the player beats or ties every opponent's two cards on
            // the board with that card added.
            if (IsCurrentNuts(playerHoleCards, boardWithCandidate))
            {
                nutOuts.Add(candidate);
            }
        }

        return nutOuts;
    }

    /// <summary>
    /// Enumerates every possible two-card opponent holding from the remaining unseen standard 52-card deck.
    /// </summary>
    /// <param name="deadCards">Known player cards and visible community cards.</param>
    /// <returns>Every unseen two-card opponent hand combination.</returns>
    public static IEnumerable<IReadOnlyList<Card>> EnumeratePossibleOpponentHands(IEnumerable<Card> deadCards)
    {
        ArgumentNullException.ThrowIfNull(deadCards);
        return GetCombinations(CreateAvailableDeck(deadCards.ToList()), 2);
    }

    /// <summary>
    /// Determines whether any suit already has four cards.
    /// </summary>
    /// <param name="cards">The cards to inspect.</param>
    /// <returns><see langword="true"/> when the cards contain a four-card flush draw.</returns>
    public static bool IsFlushDraw(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        return cards.GroupBy(card => card.Suit).Any(group => group.Count() == 4);
    }

    /// <summary>
    /// Determines whether the cards have an open-ended straight draw.
    /// </summary>
    /// <param name="cards">The cards to inspect.</param>
    /// <returns><see langword="true"/> when the cards need one rank on either end to complete a straight.</returns>
    public static bool IsOpenEndedStraightDraw(IEnumerable<Card> cards)
    {
        return GetStraightDrawType(cards) == PokerDrawType.OpenEndedStraightDraw;
    }

    /// <summary>
    /// Determines whether the cards have a gutshot straight draw.
    /// </summary>
    /// <param name="cards">The cards to inspect.</param>
    /// <returns><see langword="true"/> when one missing rank inside the cards' straight range completes a straight.</returns>
    public static bool IsGutshotStraightDraw(IEnumerable<Card> cards)
    {
        return GetStraightDrawType(cards) == PokerDrawType.GutshotStraightDraw;
    }

    /// <summary>
    /// Determines whether the known cards have a Texas Hold'em backdoor flush draw on the flop.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when the flop has three cards of one suit but no four-card flush draw yet.</returns>
    public static bool HasBackdoorFlushDraw(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        List<Card> combinedCards = playerCards.Concat(tableCards).ToList();

        // Requires a flop of exactly three cards with some suit at three known cards, but not yet
        // four. The three can come from the board alone or from hole and board cards together.
        return tableCards.Count() == TexasHoldemVisibleBoardForBackdoorFlush
            && combinedCards.GroupBy(card => card.Suit).Any(group => group.Count() == 3)
            && !IsFlushDraw(combinedCards);
    }

    /// <summary>
    /// Gets the draw types represented by the supplied cards.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The matching draw types.</returns>
    public static IEnumerable<PokerDrawType> GetDrawTypes(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        List<Card> combinedCards = playerCards.Concat(tableCards).ToList();

        if (IsFlushDraw(combinedCards))
        {
            yield return PokerDrawType.FlushDraw;
        }

        // Only one straight draw type is reported; open-ended and gutshot never appear together.
        if (GetStraightDrawType(combinedCards) is PokerDrawType.GutshotStraightDraw or PokerDrawType.OpenEndedStraightDraw)
        {
            yield return GetStraightDrawType(combinedCards)!.Value;
        }

        if (HasBackdoorFlushDraw(playerCards, tableCards))
        {
            yield return PokerDrawType.BackdoorFlushDraw;
        }
    }

    private static bool TryGetStraightHighCard(IReadOnlyList<Card> hand, out Rank highCard)
    {
        return TryGetStraightHighCard(hand.Select(card => card.Rank), out highCard);
    }

    private static bool TryGetStraightHighCard(IEnumerable<Rank> ranks, out Rank highCard)
    {
        List<int> values = ranks
            .Select(GetPokerValue)
            .Distinct()
            .OrderBy(value => value)
            .ToList();

        if (values.Count == 0)
        {
            highCard = default;
            return false;
        }

        // The wheel A-2-3-4-5 is the one straight where the ace plays low, so it is matched before
        // the sliding window and reported with Five as its high card. The check needs exactly five
        // distinct values, so a hand holding the wheel plus a sixth rank never reaches it.
        if (values.Count == PokerHandSize && values.SequenceEqual([2, 3, 4, 5, 14]))
        {
            highCard = Rank.Five;
            return true;
        }

        // Slides a five-wide window over the sorted distinct values. Because duplicates were
        // removed, five consecutive entries that each step by one form a straight, for example
        // 5,6,7,8,9 gives high card 9.
        for (int index = 0; index <= values.Count - PokerHandSize; index++)
        {
            List<int> candidate = values.Skip(index).Take(PokerHandSize).ToList();
            bool isSequential = true;
            for (int valueIndex = 1; valueIndex < candidate.Count; valueIndex++)
            {
                if (candidate[valueIndex] != candidate[valueIndex - 1] + 1)
                {
                    isSequential = false;
                    break;
                }
            }

            if (isSequential)
            {
                highCard = FromPokerValue(candidate[^1]);
                return true;
            }
        }

        // Partial straight shape of an incomplete hand whose cards each have their own rank; a
        // repeated rank means a pair. Evaluate does not score this shape as a made straight.
        if (values.Count < PokerHandSize && values.Count == ranks.Count())
        {
            for (int valueIndex = 1; valueIndex < values.Count; valueIndex++)
            {
                if (values[valueIndex] != values[valueIndex - 1] + 1)
                {
                    highCard = default;
                    return false;
                }
            }

            highCard = FromPokerValue(values[^1]);
            return true;
        }

        highCard = default;
        return false;
    }

    private static PokerDrawType? GetStraightDrawType(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        List<int> values = cards
            .Select(card => GetPokerValue(card.Rank))
            .Distinct()
            .OrderBy(value => value)
            .ToList();

        // The ace is added as value 1 as well as 14 so the windows starting at 1 can see A-2-3-4-5
        // draws.
        if (values.Contains(14))
        {
            values.Insert(0, 1);
        }

        HashSet<int> missingForStraight = new();
        // Checks every five-rank window from A-5 (start 1) to 10-A (start 10). A window missing
        // exactly one rank adds that rank to the set, so the set holds the distinct ranks that
        // would each complete a straight.
        for (int start = 1; start <= 10; start++)
        {
            List<int> window = Enumerable.Range(start, 5).ToHashSet().Except(values).ToList();
            if (window.Count == 1)
            {
                missingForStraight.Add(window[0]);
            }
        }

        // Two or more completing ranks is reported as open-ended and one as a gutshot. For example
        // 5,6,7,8 needs a 4 or a 9 and is open-ended, while 5,6,8,9 needs only a 7 and is a
        // gutshot. A hand that already holds a straight can still report a draw when some other
        // window is one rank short.
        if (missingForStraight.Count >= 2)
        {
            return PokerDrawType.OpenEndedStraightDraw;
        }

        return missingForStraight.Count == 1 ? PokerDrawType.GutshotStraightDraw : null;
    }

    /// <summary>
    /// Evaluates the supplied cards as a complete five-card hand.
    /// </summary>
    /// <param name="cards">A collection containing exactly five poker cards.</param>
    /// <returns>The hand category and ordered ranks needed to compare the hand.</returns>
    public static PokerHandEvaluation Evaluate(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        List<Card> hand = cards.ToList();
        ValidateHandSize(hand.Count);

        // An empty hand is a rank-free high card. Without this return, groups[0] below would be
        // out of range.
        if (hand.Count == 0)
        {
            return new PokerHandEvaluation(PokerHandRank.HighCard, Array.Empty<Rank>());
        }

        // Descending poker value puts the ace above the king. These ranks break ties for flushes
        // and high-card hands, so their order must not change.
        List<Rank> rankOrder = hand
            .Select(card => card.Rank)
            .OrderByDescending(GetPokerValue)
            .ThenByDescending(rank => rank)
            .ToList();

        // Groups are sorted by size first and then by rank, so groups[0] is always the largest set
        // and the kickers follow from highest to lowest. Every branch below reads the hand's shape
        // from this order. For example K,K,7,7,A gives K, 7, A.
        List<IGrouping<Rank, Card>> groups = hand
            .GroupBy(card => card.Rank)
            .OrderByDescending(group => group.Count())
            .ThenByDescending(group => GetPokerValue(group.Key))
            .ThenByDescending(group => group.Key)
            .ToList();

        // A flush or a straight needs five cards, so a shorter hand is scored by its pairs alone.
        bool isFlush = hand.Count == PokerHandSize && hand.Select(card => card.Suit).Distinct().Count() == 1;
        bool hasStraight = TryGetStraightHighCard(hand, out Rank straightHighCard) && hand.Count == PokerHandSize;
        // An ace-high straight with a ten in it can only be 10-J-Q-K-A.
        bool isRoyal = hasStraight
            && straightHighCard == Rank.Ace
            && rankOrder.Contains(Rank.Ten);

        // The checks run from the strongest category down, so each hand gets the first category
        // that fits. Moving a check would misclassify hands; a flush that is also a straight must
        // be caught before the plain flush test.
        if (isFlush && isRoyal)
        {
            return new PokerHandEvaluation(PokerHandRank.RoyalFlush, [Rank.Ace]);
        }

        if (isFlush && hasStraight)
        {
            return new PokerHandEvaluation(PokerHandRank.StraightFlush, [straightHighCard]);
        }

        if (groups[0].Count() == 4)
        {
            return new PokerHandEvaluation(
                PokerHandRank.FourOfAKind,
                [groups[0].Key, .. groups.Skip(1).Select(group => group.Key)]);
        }

        // The groups.Count check stops the index from running past the end on a four-card hand
        // that holds only trips.
        if (groups[0].Count() == 3 && groups.Count > 1 && groups[1].Count() == 2)
        {
            return new PokerHandEvaluation(
                PokerHandRank.FullHouse,
                [groups[0].Key, groups[1].Key]);
        }

        if (isFlush)
        {
            return new PokerHandEvaluation(PokerHandRank.Flush, rankOrder);
        }

        if (hasStraight)
        {
            return new PokerHandEvaluation(PokerHandRank.Straight, [straightHighCard]);
        }

        if (groups[0].Count() == 3)
        {
            return new PokerHandEvaluation(
                PokerHandRank.ThreeOfAKind,
                [groups[0].Key, .. groups.Skip(1).Select(group => group.Key)]);
        }

        if (groups[0].Count() == 2 && groups.Count > 1 && groups[1].Count() == 2)
        {
            return new PokerHandEvaluation(
                PokerHandRank.TwoPair,
                [groups[0].Key, groups[1].Key, .. groups.Skip(2).Select(group => group.Key)]);
        }

        if (groups[0].Count() == 2)
        {
            return new PokerHandEvaluation(
                PokerHandRank.OnePair,
                [groups[0].Key, .. groups.Skip(1).Select(group => group.Key)]);
        }

        return new PokerHandEvaluation(PokerHandRank.HighCard, rankOrder);
    }

    /// <summary>
    /// Evaluates any three, four, or five card Five Card Draw hand as its best possible five-card hand.
    /// Smaller hands are evaluated as the current logical rank because they do not have five cards yet.
    /// </summary>
    /// <param name="cards">A hand containing zero through five poker cards.</param>
    /// <returns>The best five-card evaluation for the hand.</returns>
    public static PokerHandEvaluation EvaluateBestFiveCardHand(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        return EvaluateBestFiveCardHand(cards.ToList());
    }

    /// <summary>
    /// Evaluates the player's best five-card hand using up to two hole cards and up to five community cards.
    /// </summary>
    /// <param name="playerCards">The player's known hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns>The best five-card evaluation available from the known cards.</returns>
    public static PokerHandEvaluation EvaluateTexasHoldemHand(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);

        return EvaluateBestFiveCardHand(holeCards.Concat(visibleBoard).ToList());
    }

    /// <summary>
    /// Compares the best five-card hands of two card collections.
    /// </summary>
    /// <param name="left">The left cards.</param>
    /// <param name="right">The right cards.</param>
    /// <returns>
    /// A negative value when <paramref name="left"/> is weaker, zero when both hands are tied,
    /// or a positive value when <paramref name="left"/> is stronger.
    /// </returns>
    public static int CompareHands(IEnumerable<Card> left, IEnumerable<Card> right)
    {
        ArgumentNullException.ThrowIfNull(left);
        ArgumentNullException.ThrowIfNull(right);

        return CompareEvaluations(EvaluateBestFiveCardHand(left), EvaluateBestFiveCardHand(right));
    }

    private static PokerHandEvaluation EvaluateBestFiveCardHand(IReadOnlyList<Card> cards)
    {
        // Up to five cards are scored directly; larger sets try every five-card subset, which for
        // seven cards is 21 subsets, and keep the strongest.
        if (cards.Count == 0)
        {
            return new PokerHandEvaluation(PokerHandRank.HighCard, Array.Empty<Rank>());
        }

        if (cards.Count <= PokerHandSize)
        {
            return Evaluate(cards);
        }

        PokerHandEvaluation? bestEvaluation = null;

        foreach (IReadOnlyList<Card> combination in GetCombinations(cards, PokerHandSize))
        {
            PokerHandEvaluation evaluation = Evaluate(combination);
            if (bestEvaluation == null || CompareEvaluations(evaluation, bestEvaluation.Value) > 0)
            {
                bestEvaluation = evaluation;
            }
        }

        return bestEvaluation ?? new PokerHandEvaluation(PokerHandRank.HighCard, Array.Empty<Rank>());
    }

    /// <summary>
    /// The limits are at most 2 hole cards, at most 5 board cards and at most 7 in total, with no
    /// card repeated. Fewer cards are allowed, so pre-deal and partial-board states can be
    /// evaluated.
    /// </summary>
    private static (List<Card> HoleCards, List<Card> VisibleBoard) ValidateTexasHoldemInputs(
        IEnumerable<Card> playerCards,
        IEnumerable<Card> tableCards)
    {
        ArgumentNullException.ThrowIfNull(playerCards);
        ArgumentNullException.ThrowIfNull(tableCards);

        List<Card> holeCards = playerCards.ToList();
        List<Card> visibleBoard = tableCards.ToList();

        if (holeCards.Count > TexasHoldemHoleCardCount)
        {
            throw new ArgumentOutOfRangeException(nameof(playerCards), holeCards.Count, $"Texas Hold'em player cards can contain at most {TexasHoldemHoleCardCount} cards.");
        }

        if (visibleBoard.Count > PokerHandSize)
        {
            throw new ArgumentOutOfRangeException(nameof(tableCards), visibleBoard.Count, $"Texas Hold'em table cards can contain at most {PokerHandSize} cards.");
        }

        List<Card> knownCards = holeCards.Concat(visibleBoard).ToList();
        if (knownCards.Count > TexasHoldemHoleCardCount + PokerHandSize)
        {
            throw new ArgumentOutOfRangeException(nameof(tableCards), knownCards.Count, $"Texas Hold'em scenarios can contain at most {TexasHoldemHoleCardCount + PokerHandSize} known cards in total.");
        }

        ValidateNoDuplicates(knownCards);
        return (holeCards, visibleBoard);
    }

    private static PokerHandEvaluation PredictBestPossibleTexasHoldemEvaluation(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> visibleBoard) = ValidateTexasHoldemInputs(playerCards, tableCards);

        List<Card> availableDeck = CreateAvailableDeck(holeCards.Concat(visibleBoard).ToList());
        int boardCardsToDeal = PokerHandSize - visibleBoard.Count;
        PokerHandEvaluation? bestEvaluation = null;

        foreach (IReadOnlyList<Card> futureCards in GetCombinations(availableDeck, boardCardsToDeal))
        {
            List<Card> finalBoard = visibleBoard.Concat(futureCards).ToList();
            PokerHandEvaluation evaluation = EvaluateBestFiveCardHand(holeCards.Concat(finalBoard).ToList());

            if (bestEvaluation == null || CompareEvaluations(evaluation, bestEvaluation.Value) > 0)
            {
                bestEvaluation = evaluation;
                // Royal flush is the highest category, so no later run-out can improve on it and
                // the search stops early.
                if (bestEvaluation.Value.Rank == PokerHandRank.RoyalFlush)
                {
                    break;
                }
            }
        }

        return bestEvaluation ?? new PokerHandEvaluation(PokerHandRank.HighCard, Array.Empty<Rank>());
    }

    private static PokerHandEvaluation PredictBestPossibleBoardEvaluation(IReadOnlyList<Card> tableCards)
    {
        List<Card> availableDeck = CreateAvailableDeck(tableCards.ToList());
        int boardCardsToDeal = PokerHandSize - tableCards.Count;
        PokerHandEvaluation? bestEvaluation = null;

        foreach (IReadOnlyList<Card> futureCards in GetCombinations(availableDeck, boardCardsToDeal))
        {
            PokerHandEvaluation evaluation = Evaluate(tableCards.Concat(futureCards));

            if (bestEvaluation == null || CompareEvaluations(evaluation, bestEvaluation.Value) > 0)
            {
                bestEvaluation = evaluation;
            }
        }

        return bestEvaluation ?? new PokerHandEvaluation(PokerHandRank.HighCard, Array.Empty<Rank>());
    }

    /// <summary>
    /// Compares two complete five-card evaluations.
    /// </summary>
    /// <param name="left">The left evaluation.</param>
    /// <param name="right">The right evaluation.</param>
    /// <returns>
    /// A negative value when <paramref name="left"/> is weaker, zero when both evaluations are tied,
    /// or a positive value when <paramref name="left"/> is stronger.
    /// </returns>
    public static int CompareEvaluations(PokerHandEvaluation left, PokerHandEvaluation right)
    {
        // The category comes first, so this depends on the enum order of PokerHandRank running
        // from weakest to strongest.
        int rankComparison = left.Rank.CompareTo(right.Rank);
        if (rankComparison != 0)
        {
            return rankComparison;
        }

        // Rank lists of different lengths are compared position by position, and a missing entry
        // counts as 0. A hand with more kickers therefore beats an otherwise equal hand with
        // fewer.
        int maximumRankCount = Math.Max(left.OrderedRanks.Count, right.OrderedRanks.Count);
        for (int index = 0; index < maximumRankCount; index++)
        {
            int leftValue = index < left.OrderedRanks.Count
                ? GetPokerValue(left.OrderedRanks[index])
                : 0;

            int rightValue = index < right.OrderedRanks.Count
                ? GetPokerValue(right.OrderedRanks[index])
                : 0;

            int valueComparison = leftValue.CompareTo(rightValue);
            if (valueComparison != 0)
            {
                return valueComparison;
            }
        }

        return 0;
    }

    /// <summary>
    /// Determines whether the supplied cards contain at least one pair.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand contains one or more pairs.</returns>
    public static bool HasPair(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.OnePair;
    }

    /// <summary>
    /// Determines whether the supplied cards contain two or more pairs.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least two pair.</returns>
    public static bool HasTwoPair(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.TwoPair;
    }

    /// <summary>
    /// Determines whether the supplied cards form at least a three-of-a-kind.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least a three-of-a-kind.</returns>
    public static bool HasTrips(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.ThreeOfAKind;
    }

    /// <summary>
    /// Determines whether a Texas Hold'em player's known cards contain at least one usable set.
    /// A set requires one hole card paired with matching community cards.
    /// </summary>
    /// <param name="playerCards">The player's two hole cards.</param>
    /// <param name="tableCards">The known community cards.</param>
    /// <returns><see langword="true"/> when the player's hole card pairs with a matching community card.</returns>
    public static bool HasSet(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        (List<Card> holeCards, List<Card> communityCards) = ValidateTexasHoldemInputs(playerCards, tableCards);

        if (holeCards.Count == 0)
        {
            return false;
        }

        // Needs two matching board cards for one hole rank. This excludes a pocket pair matched by
        // one board card, which some players also call a set.
        return holeCards
            .GroupBy(card => card.Rank)
            .Any(group => group.Count() >= 1 && communityCards.Count(card => card.Rank == group.Key) >= 2);
    }

    /// <summary>
    /// Determines whether the supplied cards contain at least four cards of the same rank.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least four-of-a-kind.</returns>
    public static bool HasQuads(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.FourOfAKind;
    }

    /// <summary>
    /// Determines whether the supplied cards contain a full house or better.
    /// The evaluator classifies four-of-a-kind as a separate, stronger category because it outranks a full house.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least a full house.</returns>
    public static bool HasFullHouse(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.FullHouse;
    }

    /// <summary>
    /// Determines whether the supplied cards contain five cards of the same suit.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least a regular flush.</returns>
    public static bool HasMadeFlush(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.Flush;
    }

    /// <summary>
    /// Determines whether the supplied cards form at least a regular five-card straight.
    /// Royal flushes and straight flushes also count because they are stronger straight hands.
    /// </summary>
    /// <param name="cards">The poker cards to inspect.</param>
    /// <returns><see langword="true"/> when the hand is at least a regular straight.</returns>
    public static bool HasMadeStraight(IEnumerable<Card> cards)
    {
        return EvaluateBestFiveCardHand(cards).Rank >= PokerHandRank.Straight;
    }

    private static void ValidateHandSize(int count)
    {
        if (count > PokerHandSize)
        {
            throw new ArgumentOutOfRangeException(nameof(count), count, $"Poker hands can contain at most {PokerHandSize} cards.");
        }
    }

    private static int GetPokerValue(Rank rank)
    {
        return rank == Rank.Ace ? 14 : (int)rank;
    }

    private static Rank FromPokerValue(int value)
    {
        return value == 14 ? Rank.Ace : (Rank)value;
    }

    /// <summary>
    /// Returns the 52-card deck minus the known cards. It throws when a card is not in the standard
    /// deck or appears twice, because the second removal fails.
    /// </summary>
    private static List<Card> CreateAvailableDeck(IReadOnlyCollection<Card> hand)
    {
        List<Card> deck = CardPile.CreateStandard52CardDeckCards().ToList();

        foreach (Card card in hand)
        {
            if (!deck.Remove(card))
            {
                throw new InvalidOperationException($"The card '{card}' does not belong to a standard 52-card deck or was supplied more than once.");
            }
        }

        return deck;
    }

    private static IEnumerable<IReadOnlyList<Card>> GetCombinations(IReadOnlyList<Card> source, int length)
    {
        return GetCombinations(source, length, 0);
    }

    /// <summary>
    /// Yields the combinations in index order without repeats. A new array is made for each one, so
    /// callers may keep it. Asking for length 0 yields one empty combination, and asking for more
    /// than the source holds yields none.
    /// </summary>
    private static IEnumerable<IReadOnlyList<Card>> GetCombinations(
        IReadOnlyList<Card> source,
        int length,
        int startIndex)
    {
        if (length == 0)
        {
            yield return Array.Empty<Card>();
            yield break;
        }

        for (int index = startIndex; index <= source.Count - length; index++)
        {
            foreach (IReadOnlyList<Card> suffix in GetCombinations(source, length - 1, index + 1))
            {
                yield return new[] { source[index] }.Concat(suffix).ToArray();
            }
        }
    }

    /// <summary>
    /// Evaluates the best physically possible rank for the known cards after accounting for all missing draws.
    /// </summary>
    /// <param name="cards">The currently known cards.</param>
    /// <returns>The best achievable five-card rank.</returns>
    public static PokerHandRank PredictBestPossibleRank(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        List<Card> knownCards = cards.ToList();
        ValidateHandSize(knownCards.Count);

        // A complete hand has nothing left to draw, so its current rank is final.
        if (knownCards.Count == PokerHandSize)
        {
            return Evaluate(knownCards).Rank;
        }

        List<Card> availableDeck = CreateAvailableDeck(knownCards);
        int drawsRemaining = PokerHandSize - knownCards.Count;
        PokerHandRank bestPossibleRank = PokerHandRank.HighCard;

        foreach (IReadOnlyList<Card> additionalCards in GetCombinations(availableDeck, drawsRemaining))
        {
            PokerHandRank rank = Evaluate(knownCards.Concat(additionalCards)).Rank;

            if (rank > bestPossibleRank)
            {
                bestPossibleRank = rank;
                if (bestPossibleRank == PokerHandRank.RoyalFlush)
                {
                    break;
                }
            }
        }

        return bestPossibleRank;
    }

    /// <summary>
    /// Evaluates a Texas Hold'em player's best possible five-card rank from their hole cards and known community cards.
    /// </summary>
    /// <param name="playerCards">The player's two hole cards.</param>
    /// <param name="tableCards">The known community cards, up to five.</param>
    /// <returns>The best achievable five-card rank.</returns>
    public static PokerHandRank PredictBestPossibleRank(IEnumerable<Card> playerCards, IEnumerable<Card> tableCards)
    {
        return PredictBestPossibleTexasHoldemEvaluation(playerCards, tableCards).Rank;
    }

    /// <summary>
    /// Evaluates the best physically possible rank for a partially kept Five Card Draw hand after entering the next draw round.
    /// </summary>
    /// <param name="keptCards">The cards the player has chosen to keep.</param>
    /// <param name="drawsRemaining">The maximum number of cards the player can draw.</param>
    /// <returns>The best achievable five-card rank.</returns>
    public static PokerHandRank PredictBestPossibleRank(IEnumerable<Card> keptCards, int drawsRemaining)
    {
        ArgumentNullException.ThrowIfNull(keptCards);

        List<Card> keptCardList = keptCards.ToList();
        ValidateHandSize(keptCardList.Count);

        if (drawsRemaining < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(drawsRemaining), drawsRemaining, "Draw count cannot be negative.");
        }

        if (keptCardList.Count + drawsRemaining > PokerHandSize)
        {
            throw new ArgumentOutOfRangeException(nameof(drawsRemaining), drawsRemaining, $"A draw hand cannot exceed {PokerHandSize} cards.");
        }

        List<Card> availableDeck = CreateAvailableDeck(keptCardList);
        PokerHandRank bestPossibleRank = PokerHandRank.HighCard;

        // Fewer than drawsRemaining draws are never tried. Because every result has the same size,
        // this gives the best rank from exactly that many new cards.
        foreach (IReadOnlyList<Card> additionalCards in GetCombinations(availableDeck, drawsRemaining))
        {
            PokerHandEvaluation evaluation = Evaluate(keptCardList.Concat(additionalCards));
            if (evaluation.Rank > bestPossibleRank)
            {
                bestPossibleRank = evaluation.Rank;
            }
        }

        return bestPossibleRank;
    }

    /// <summary>
    /// Validates that a complete card set does not contain duplicate cards.
    /// </summary>
    /// <param name="cards">The cards to inspect.</param>
    /// <exception cref="InvalidOperationException">The card set contains duplicates.</exception>
    public static void ValidateNoDuplicates(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);
        List<Card> cardList = cards.ToList();
        if (cardList.Count != cardList.Distinct().Count())
        {
            throw new InvalidOperationException("The supplied card set contains duplicates.");
        }
    }

    /// <summary>
    /// Determines whether the supplied cards are exactly the 52 distinct cards of a standard deck.
    /// </summary>
    /// <param name="cards">The cards to inspect.</param>
    /// <returns>
    /// <see langword="true"/> when the set contains all 52 unique cards and no others;
    /// otherwise <see langword="false"/>.
    /// </returns>
    public static bool IsStandard52CardSet(IEnumerable<Card> cards)
    {
        ArgumentNullException.ThrowIfNull(cards);

        List<Card> cardList = cards.ToList();

        // The count check rejects short lists and duplicates. The membership check then rejects
        // cards that are not in the standard deck.
        if (cardList.Count != 52 || cardList.Distinct().Count() != 52)
        {
            return false;
        }

        HashSet<Card> standardDeck = CardPile.CreateStandard52CardDeckCards().ToHashSet();
        return cardList.All(standardDeck.Contains);
    }
}
