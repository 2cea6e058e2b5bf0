namespace Galvaza.Shared.Cards.Tests;

/// <summary>
/// Reads short card names such as "As Td 7h": rank A, 2-9, T, J, Q, K, then suit c, d, h, s.
/// </summary>
internal static class TestCards
{
    public static List<Card> Of(string text) => text
        .Split(' ', StringSplitOptions.RemoveEmptyEntries)
        .Select(name => new Card(
            (Rank)("A23456789TJQK".IndexOf(name[0]) + 1),
            (Suit)"cdhs".IndexOf(name[1])))
        .ToList();
}
