// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): the Wd* enums that the
// range and text interfaces (Range.cs) name, with Word's documented values; to be merged into Enums.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdStoryType
    {
        wdMainTextStory = 1, wdFootnotesStory = 2, wdEndnotesStory = 3, wdCommentsStory = 4, wdTextFrameStory = 5,
        wdEvenPagesHeaderStory = 6, wdPrimaryHeaderStory = 7, wdEvenPagesFooterStory = 8, wdPrimaryFooterStory = 9,
        wdFirstPageHeaderStory = 10, wdFirstPageFooterStory = 11, wdFootnoteSeparatorStory = 12,
        wdFootnoteContinuationSeparatorStory = 13, wdFootnoteContinuationNoticeStory = 14, wdEndnoteSeparatorStory = 15,
        wdEndnoteContinuationSeparatorStory = 16, wdEndnoteContinuationNoticeStory = 17
    }

    public enum WdColorIndex
    {
        wdByAuthor = -1, wdAuto = 0, wdNoHighlight = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4,
        wdPink = 5, wdRed = 6, wdYellow = 7, wdWhite = 8, wdDarkBlue = 9, wdTeal = 10, wdGreen = 11, wdViolet = 12,
        wdDarkRed = 13, wdDarkYellow = 14, wdGray50 = 15, wdGray25 = 16, wdUndefined = 9999999
    }

    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }

    public enum WdInformation
    {
        wdActiveEndPageNumber = 3, wdHorizontalPositionRelativeToPage = 5, wdHorizontalPositionRelativeToTextBoundary = 7,
        wdVerticalPositionRelativeToTextBoundary = 8, wdFirstCharacterColumnNumber = 9, wdFirstCharacterLineNumber = 10,
        wdWithInTable = 12, wdEndOfRangeRowNumber = 14, wdEndOfRangeColumnNumber = 17
    }

    public enum WdTextOrientation
    {
        wdTextOrientationHorizontal = 0, wdTextOrientationVerticalFarEast = 1, wdTextOrientationUpward = 2,
        wdTextOrientationDownward = 3, wdTextOrientationHorizontalRotatedFarEast = 4, wdTextOrientationVertical = 5
    }

    public enum WdStatistic
    {
        wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3,
        wdStatisticParagraphs = 4, wdStatisticCharactersWithSpaces = 5, wdStatisticFarEastCharacters = 6
    }

    public enum WdFindWrap
    {
        wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2
    }

    public enum WdUnderline
    {
        wdUnderlineNone = 0, wdUnderlineSingle = 1, wdUnderlineWords = 2, wdUnderlineDouble = 3, wdUnderlineDotted = 4,
        wdUnderlineThick = 6, wdUnderlineDash = 7, wdUnderlineDotDash = 9, wdUnderlineDotDotDash = 10, wdUnderlineWavy = 11,
        wdUnderlineDottedHeavy = 20, wdUnderlineDashHeavy = 23, wdUnderlineDotDashHeavy = 25, wdUnderlineDotDotDashHeavy = 26,
        wdUnderlineWavyHeavy = 27, wdUnderlineDashLong = 39, wdUnderlineWavyDouble = 43, wdUnderlineDashLongHeavy = 55
    }

    public enum WdAnimation
    {
        wdAnimationNone = 0, wdAnimationLasVegasLights = 1, wdAnimationBlinkingBackground = 2, wdAnimationSparkleText = 3,
        wdAnimationMarchingBlackAnts = 4, wdAnimationMarchingRedAnts = 5, wdAnimationShimmer = 6
    }

    public enum WdEmphasisMark
    {
        wdEmphasisMarkNone = 0, wdEmphasisMarkOverSolidCircle = 1, wdEmphasisMarkOverComma = 2,
        wdEmphasisMarkOverWhiteCircle = 3, wdEmphasisMarkUnderSolidCircle = 4
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3,
        wdAlignParagraphDistribute = 4, wdAlignParagraphJustifyMed = 5, wdAlignParagraphJustifyHi = 7,
        wdAlignParagraphJustifyLow = 8, wdAlignParagraphThaiJustify = 9
    }

    public enum WdLineSpacing
    {
        wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1, wdLineSpaceDouble = 2, wdLineSpaceAtLeast = 3,
        wdLineSpaceExactly = 4, wdLineSpaceMultiple = 5
    }

    public enum WdOutlineLevel
    {
        wdOutlineLevel1 = 1, wdOutlineLevel2 = 2, wdOutlineLevel3 = 3, wdOutlineLevel4 = 4, wdOutlineLevel5 = 5,
        wdOutlineLevel6 = 6, wdOutlineLevel7 = 7, wdOutlineLevel8 = 8, wdOutlineLevel9 = 9, wdOutlineLevelBodyText = 10
    }

    public enum WdBaselineAlignment
    {
        wdBaselineAlignTop = 0, wdBaselineAlignCenter = 1, wdBaselineAlignBaseline = 2, wdBaselineAlignFarEast50 = 3,
        wdBaselineAlignAuto = 4
    }

    public enum WdListType
    {
        wdListNoNumbering = 0, wdListListNumOnly = 1, wdListBullet = 2, wdListSimpleNumbering = 3,
        wdListOutlineNumbering = 4, wdListMixedNumbering = 5, wdListPictureBullet = 6
    }

    public enum WdLineStyle
    {
        wdLineStyleNone = 0, wdLineStyleSingle = 1
    }

    // wdLineWidth000pt is not in Word's documentation; the code names it for "no width", here 0.
    public enum WdLineWidth
    {
        wdLineWidth000pt = 0, wdLineWidth025pt = 2, wdLineWidth050pt = 4, wdLineWidth075pt = 6, wdLineWidth100pt = 8,
        wdLineWidth150pt = 12, wdLineWidth225pt = 18, wdLineWidth300pt = 24, wdLineWidth450pt = 36, wdLineWidth600pt = 48
    }

    public enum WdBorderType
    {
        wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4, wdBorderHorizontal = -5,
        wdBorderVertical = -6, wdBorderDiagonalDown = -7, wdBorderDiagonalUp = -8
    }

    public enum WdTextureIndex
    {
        wdTextureNone = 0
    }
}
