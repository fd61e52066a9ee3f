using System;

namespace MinoVel
{
    /// <summary>
    /// Font formatting that the converter turns into tracked changes. Flags, because a run of text
    /// can carry an underline and a strike-through together.
    /// </summary>
    [Flags]
    internal enum WordRevisionFormattingType
    {
        None = 0,
        UnderlineSingle = 0x01,
        UnderlineDouble = 0x02,
        CrossedOutSingle = 0x04,
        CrossedOutDouble = 0x08
    }
}
