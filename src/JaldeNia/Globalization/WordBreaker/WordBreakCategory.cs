using System.Collections.Generic;

namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// List of Unicode word property constants.
    /// Also includes None Category.
    /// </summary>
    internal enum WordBreakCategory
    {
        /// <summary>
        /// None is the zero value, for a character with no category assigned.
        /// </summary>
        None,
        CarriageReturn,
        Double_Quote,
        ExtendNumLet,
        Extend,
        Format,
        Hebrew_Letter,
        Katakana,
        Letter,
        LineFeed,
        MidNumLet,
        MidLetter,
        MidNum,
        Newline,
        Numeric,
        Regional_Indicator,
        Single_Quote,
        Other
    }
}
