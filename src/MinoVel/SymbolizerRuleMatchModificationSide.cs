/*
 * Distinguishes no side from inserting after or before a match.
 */
namespace MinoVel
{
    internal enum MatchModificationSide
    {
        None,

        InsertAfter,

        InsertBefore
    }
}
