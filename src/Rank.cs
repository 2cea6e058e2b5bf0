namespace Galvaza.Shared.Cards;

/// <summary>
/// Card ranks by face value, the ace low at 1; poker code maps the ace to 14 where it plays high.
/// </summary>
public enum Rank
{
    Ace = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5,
    Six = 6,
    Seven = 7,
    Eight = 8,
    Nine = 9,
    Ten = 10,
    Jack = 11,
    Queen = 12,
    King = 13
}
