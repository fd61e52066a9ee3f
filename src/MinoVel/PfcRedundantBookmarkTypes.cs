using System;

namespace MinoVel
{
    /// <summary>
    /// The kinds of bookmark the redundant-bookmark check removes; a profile stores a set of them.
    /// </summary>
    [Flags]
    internal enum PfcRedundantBookmarkTypes
    {
        None = 0,
        UnreferencedBookmarks = 1,
        TocBookmarks = 2,
        StrayBookmarks = 4
    }
}
