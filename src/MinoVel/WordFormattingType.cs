namespace MinoVel
{
    /// <summary>
    /// The paragraph and font properties a DTP selection command can set. Paragraph properties run
    /// from ParagraphAlignment (1) to ParagraphTabs (27) and font properties from FontName (28) to
    /// FontUseContextualAlternates (52): DtpToolsHelpers.GetFormattingTypeView tells the two views
    /// apart by these ranges, so new members go at the end of their group's range only after
    /// checking it.
    /// </summary>
    internal enum WordFormattingType
    {
        ParagraphAlignment = 1,
        ParagraphOutlineLevel,
        ParagraphLeftIndent,
        ParagraphRightIndent,
        ParagraphSpecialIndent,
        ParagraphMirrorIndents,
        ParagraphAutoAdjustRightIndentWithDefinedGrid,
        ParagraphSnapToDefinedGrid,
        ParagraphAsianLineBreakControlFirstLastChars,
        ParagraphAsianLineBreakAllowWrapWithinWordForLatin,
        ParagraphAsianLineBreakAllowHangingPunctuation,
        ParagraphAsianCharSpacingAllowCompressLineStartPunctuation,
        ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin,
        ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers,
        ParagraphSpacingBefore,
        ParagraphSpacingAfter,
        ParagraphLineSpacing,
        ParagraphNoSpaceBwParagraphsOfSameStyle,
        ParagraphWidowOrphanControl,
        ParagraphKeepWithNext,
        ParagraphKeepLinesTogether,
        ParagraphPageBreakBefore,
        ParagraphSuppressLineNumbers,
        ParagraphNoHyphenate,
        ParagraphTightWrap,
        ParagraphAsianTextAlignment,
        ParagraphTabs,

        FontName = 28,
        FontNameAsian,
        FontStyle,
        FontSize,
        FontColor,
        FontUnderlineStyle,
        FontUnderlineColor,
        FontEmphasisMark,
        FontStrikethrough,
        FontDoubleStrikethrough,
        FontSuperscript,
        FontSubscript,
        FontSmallCaps,
        FontAllCaps,
        FontHidden,
        FontScale,
        FontSpacing,
        FontPosition,
        FontKerning,
        FontSnapToDefinedGrid,
        FontLigatures,
        FontNumberSpacing,
        FontNumberForms,
        FontStylisticSets,
        FontUseContextualAlternates
    }
}
