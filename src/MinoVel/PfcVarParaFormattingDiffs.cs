using System;

namespace MinoVel
{
    /// <summary>
    /// The font properties in which a paragraph's runs differ.
    /// </summary>
    [Flags]
    internal enum PfcVarParaFormattingDiffs
    {
        None = 0,
        Name = 1,
        Size = 2,
        Color = 4,
        SizeAndName = Size | Name,
        SizeAndColor = Size | Color,
        NameAndColor = Name | Color,
        All = Name | Size | Color
    }
}
