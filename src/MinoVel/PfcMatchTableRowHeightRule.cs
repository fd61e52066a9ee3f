using System;

namespace MinoVel
{
    /// <summary>
    /// A table row's height rule. Flags, because the rules of vertically merged rows are collected
    /// into one value.
    /// </summary>
    [Flags]
    internal enum PfcMatchTableRowHeightRule
    {
        Auto = 1,
        AtLeast = 2,
        Exactly = 4
    }
}
