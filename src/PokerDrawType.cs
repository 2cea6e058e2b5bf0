/*
 * Kinds of poker draw; members have no explicit values, so they number from zero.
 */
namespace Galvaza.Shared.Cards;

public enum PokerDrawType
{
    FlushDraw,
    OpenEndedStraightDraw,
    GutshotStraightDraw,
    BackdoorFlushDraw
}
