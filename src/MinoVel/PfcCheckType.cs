namespace MinoVel
{
    /// <summary>
    /// The kinds of preflight check. None marks "no check" (an unknown name in a profile, a results
    /// control without a check); Undefined is refused wherever a real check is required.
    /// </summary>
    internal enum PfcCheckType
    {
        Undefined = -1,
        None = 0,
        TabCharacters,
        ZeroWidthNonJoiners,
        ZeroWidthSpaces,
        HiddenText,
        HighlightedText,
        OptionalHyphens,
        ParagraphFormatVariations,
        FalseTocs,
        ExcessiveSpaces,
        RedundantBookmarks,
        RowHeights,
        FootnoteShiftBeforePunctuation,
        FootnoteShiftAfterPunctuation
    }
}
