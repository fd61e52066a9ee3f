using System;

namespace MinoVel
{
    /// <summary>
    /// Where a run of spaces stands; a run can be at a line or paragraph edge and next to
    /// punctuation at once.
    /// </summary>
    [Flags]
    internal enum ExcessiveSpaceType
    {
        Normal = 0,
        ParaStart = 1,
        ParaEnd = 2,
        LineStart = 4,
        LineEnd = 8,
        BeforePunct = 16,
        AfterPunct = 32
    }
}
