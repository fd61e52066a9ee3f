/*
 * Quote mark pairs, with None at 0 and twenty real styles numbered 1 to 20. First and Last alias
 * the first and last real styles, so the span from First to Last covers every style except None.
 */
namespace JaldeNia.Languages
{
    internal enum ttQuoteStyle
    {
        None,
        StraightD_StraightD,
        StraightS_StraightS,
        HighDouble6_HighDouble9,
        HighSingle6_HighSingle9,
        LeftAngleD_RightAngleD,
        LeftAngleD_Space_Space_RightAngleD,
        LowDouble9_HighDouble6,
        LowSingle9_HighSingle6,
        LowDouble9_HighDouble9,
        LowSingle9_HighSingle9,
        LeftAngleS_RightAngleS,
        LeftAngleS_Space_Space_RightAngleS,
        RightAngleD_LeftAngleD,
        RightAngleS_LeftAngleS,
        HighDouble9_HighDouble9,
        HighSingle9_HighSingle9,
        RightAngleD_RightAngleD,
        HighSingle9_HighSingle6,
        LeftBracketH_RightBracketH,
        LeftWhiteBracketH_RightWhiteBracketH,

        First = StraightD_StraightD,
        /// <summary>
        /// A style appended after this last member stays outside First..Last unless Last is moved
        /// to it.
        /// </summary>
        Last = LeftWhiteBracketH_RightWhiteBracketH
    }
}
