using Galvaza.Shared.Cards;
using Galvaza.Shared.Cards.Blackjack;

// Deal a Texas Hold'em hand to two players from a shuffled deck.
var board = new GameBoard();
board["Deck"].Shuffle();
board.Deal("Deck", ["Alice", "Bob"], 2);
board["Deck"].MoveTo(board["Table"], 5);

var table = board["Table"].Cards;
Console.WriteLine($"Table: {string.Join(", ", table)}");

foreach (var player in new[] { "Alice", "Bob" })
{
    var hole = board[player].Cards;
    var evaluation = PokerHandEvaluator.EvaluateTexasHoldemHand(hole, table);
    Console.WriteLine($"{player}: {string.Join(", ", hole)} -> {evaluation} ({string.Join(", ", evaluation.OrderedRanks)})");
}

var result = PokerHandEvaluator.CompareHands(board["Alice"].Cards.Concat(table), board["Bob"].Cards.Concat(table));
Console.WriteLine(result switch
{
    > 0 => "Alice wins",
    < 0 => "Bob wins",
    _ => "Split pot"
});

// Score a Blackjack hand drawn from the same deck.
var blackjack = new[] { board["Deck"].Draw(), board["Deck"].Draw() };
Console.WriteLine($"Blackjack: {string.Join(", ", blackjack)} -> {BlackjackHandEvaluator.Evaluate(blackjack)}");
