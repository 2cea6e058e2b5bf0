/*
 * Records where a card was found: pile name, index and card.
 */
using System;
namespace Galvaza.Shared.Cards;

public record CardLocation(string PileName, int Index, Card Card);
