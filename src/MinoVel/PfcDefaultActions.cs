namespace MinoVel
{
    // The default action of each check, as a profile stores it. An option editor's combo box
    // lists the actions in the order declared here and selects the one whose number is the
    // default, so each enum's order is the editor's order.

    internal enum PfcDefaultTabAction { ReplaceOrRemove, Highlight, Ignore }

    internal enum PfcDefaultZwnjAction { Remove, Highlight, Ignore }

    internal enum PfcDefaultZwspAction { Remove, ReplaceWithSpace, Highlight, Ignore }

    internal enum PfcDefaultHiddenTextAction { Ignore, Unhide, Highlight }

    internal enum PfcDefaultHighlightedTextAction { Ignore, ClearHighlight }

    internal enum PfcDefaultHyphenAction { Remove, Ignore }

    internal enum PfcDefaultVarParasAction
    {
        NormalizeAll, NormalizeSizeAndFont, NormalizeSizeAndColor, NormalizeFontAndColor,
        NormalizeSize, NormalizeFont, NormalizeColor, Highlight, Ignore
    }

    internal enum PfcDefaultFalseTocAction { ConvertToText, Highlight, Ignore }

    internal enum PfcDefaultRedundantBookmarkAction { Remove, Ignore }

    internal enum PfcDefaultRowHeightAction { FixedHeightToMinHeight, AutoHeight, Highlight, Ignore }

    internal enum PfcDefaultFootnoteShiftBeforeAction { Shift, Highlight, Ignore }

    internal enum PfcDefaultFootnoteShiftAfterAction { Shift, Highlight, Ignore }
}
