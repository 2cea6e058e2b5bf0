/*
 * Exercises card piles, the board that names them, round-robin dealing and the channel-backed
 * deck. A pile's top is the end of its Cards list, so Draw, MoveTo and Deal take the last card
 * first. An unshuffled channel deck instead yields cards from the start of the list and reports
 * closed once it is read out.
 */
using System.Threading.Channels;
using static Galvaza.Shared.Cards.Tests.TestCards;

namespace Galvaza.Shared.Cards.Tests;

public class PileTests
{
    [Fact]
    public void CardPile_DrawsFromTheTopAndRefusesWhenEmpty()
    {
        var pile = new CardPile("Hand").AddRange(Of("2c 3d")).Add(Of("4h")[0]);

        // Draw takes the card added last, 4h; on an empty pile TryDraw returns false where Draw
        // throws.
        Assert.Equal(Of("4h")[0], pile.Draw());
        Assert.True(pile.TryDraw(out var card));
        Assert.Equal(Of("3d")[0], card);
        pile.Draw();
        Assert.False(pile.TryDraw(out _));
        Assert.Throws<InvalidOperationException>(() => pile.Draw());

        var deck = CardPile.CreateStandard52CardDeck();
        Assert.Equal("Deck", deck.Name);
        Assert.Equal(52, deck.Cards.Distinct().Count());
    }

    [Fact]
    public void PileExtensions_ShuffleKeepsTheCardsAndMoveToTakesFromTheTop()
    {
        var deck = CardPile.CreateStandard52CardDeck().Shuffle();
        Assert.True(PokerHandEvaluator.IsStandard52CardSet(deck.Cards));

        var source = new CardPile("Source").AddRange(Of("2c 3d 4h"));
        var target = new CardPile("Target");
        Assert.Equal(2, source.MoveTo(target, 2));
        // Cards move one at a time from the top, so the target gets 4h before 3d.
        Assert.Equal(Of("4h 3d"), target.Cards);
        // Asking for more than remain moves what is left and returns that count.
        Assert.Equal(1, source.MoveTo(target, 5));
        Assert.Equal(0, source.Count);
        Assert.Throws<ArgumentOutOfRangeException>(() => source.MoveTo(target, -1));
    }

    [Fact]
    public void GameBoard_HoldsADeckAndCreatesPilesOnLookup()
    {
        var board = new GameBoard();
        Assert.Equal(52, board["Deck"].Count);

        Assert.Equal(0, board["Discard"].Count);
        Assert.Contains(board.AllPiles, pile => pile.Name == "Discard");

        // Each InitializePile call adds another 52 cards to the same pile, giving 104;
        // ResetPileToStandardDeck brings it back to 52.
        board.InitializePile("Shoe").InitializePile("Shoe");
        Assert.Equal(104, board["Shoe"].Count);
        board.ResetPileToStandardDeck("Shoe");
        Assert.Equal(52, board["Shoe"].Count);
    }

    [Fact]
    public void BoardExtensions_DealsRoundRobinAndFindsCards()
    {
        var board = new GameBoard();
        string[] players = ["North", "East", "South"];

        // The deck's top is the king of spades, then queen, jack, ten...
        Assert.Equal(12, board.Deal("Deck", players, 4));
        Assert.All(players, name => Assert.Equal(4, board[name].Count));
        // Cards go round the three players in turn, so North gets every third card from the top:
        // Ks, Ts, 7s, 4s.
        Assert.Equal(Of("Ks Ts 7s 4s"), board["North"].Cards);
        Assert.Equal(40, board["Deck"].Count);

        board.InitializePile("Small");
        board["Small"].Cards.RemoveRange(0, 50);
        // With only two cards left, dealing stops early and returns 2 rather than 12.
        Assert.Equal(2, board.Deal("Small", players, 4));

        Assert.Throws<ArgumentOutOfRangeException>(() => board.Deal("Deck", players, -1));
        Assert.Throws<ArgumentException>(() => board.Deal(" ", players, 1));

        var found = Assert.Single(board.FindCards(card => card == Of("7s")[0]));
        // 7s is North's third card, so its index is 2.
        Assert.Equal(new CardLocation("North", 2, Of("7s")[0]), found);
    }

    [Fact]
    public async Task ChannelDeck_ReadsInOrderUntilClosed()
    {
        var board = new GameBoard();
        var fromBoard = board.CreateChannelDeck(shuffle: false);
        Assert.Equal(52, fromBoard.RemainingCount);
        // Ac comes first even though the pile's top is Ks, because the channel reads the list from
        // its start.
        Assert.Equal(Of("Ac")[0], await fromBoard.DrawAsync());
        Assert.Equal(51, await fromBoard.ReadAllAsync().CountAsync());
        Assert.False(await fromBoard.WaitToDrawAsync());
        Assert.False((await fromBoard.TryDrawAsync()).Success);
        await Assert.ThrowsAsync<ChannelClosedException>(async () => await fromBoard.DrawAsync());

        var fromPile = new CardPile("Hand").AddRange(Of("2c 3d")).ToChannelDeck(shuffle: false);
        Assert.True(await fromPile.WaitToDrawAsync());
        // Likewise 2c comes first here, where Draw would give 3d.
        Assert.Equal((true, Of("2c")[0]), await fromPile.TryDrawAsync());

        var shuffled = ChannelDeck.CreateStandard52CardDeck();
        Assert.True(PokerHandEvaluator.IsStandard52CardSet(await shuffled.ReadAllAsync().ToListAsync()));
    }
}
