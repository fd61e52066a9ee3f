// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): the Wd* enumerations,
// with Word's documented values, for the members the add-in names.
namespace Microsoft.Office.Interop.Word
{
    public enum WdAnimation { wdAnimationNone = 0, wdAnimationMarchingRedAnts = 5,
        wdAnimationLasVegasLights = 1, wdAnimationBlinkingBackground = 2, wdAnimationSparkleText = 3, wdAnimationMarchingBlackAnts = 4, wdAnimationShimmer = 6
    }

    public enum WdAutoFitBehavior { wdAutoFitFixed = 0 }

    public enum WdBaselineAlignment
    {
        wdBaselineAlignTop = 0, wdBaselineAlignCenter = 1, wdBaselineAlignBaseline = 2,
        wdBaselineAlignFarEast50 = 3, wdBaselineAlignAuto = 4
    }

    public enum WdBorderType
    {
        wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4,
        wdBorderHorizontal = -5, wdBorderVertical = -6,
        wdBorderDiagonalDown = -7, wdBorderDiagonalUp = -8
    }

    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }

    // WdColor values are RGB colours packed as 0x00BBGGRR; automatic is the one value the add-in names.
    public enum WdColor { wdColorAutomatic = -16777216 }

    public enum WdColorIndex
    {
        wdAuto = 0, wdNoHighlight = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4, wdPink = 5,
        wdRed = 6, wdYellow = 7, wdWhite = 8, wdDarkBlue = 9, wdTeal = 10, wdGreen = 11, wdViolet = 12,
        /// <summary>
        /// Word's own WdColorIndex has no wdUndefined member. 9999999 is WdConstants.wdUndefined,
        /// the value Word's Range.HighlightColorIndex returns when a range holds more than one
        /// highlight colour. This stub also names it in WdColorIndex.
        /// </summary>
        wdDarkRed = 13, wdDarkYellow = 14, wdGray50 = 15, wdGray25 = 16, wdUndefined = 9999999,
        wdByAuthor = -1
    }

    public enum WdConstants { wdForward = 1073741823, wdUndefined = 9999999 }

    public enum WdCursorType { wdCursorWait = 0, wdCursorNormal = 2 }

    public enum WdDefaultTableBehavior { wdWord9TableBehavior = 1 }

    public enum WdEmphasisMark
    {
        wdEmphasisMarkNone = 0, wdEmphasisMarkOverSolidCircle = 1, wdEmphasisMarkOverComma = 2,
        wdEmphasisMarkOverWhiteCircle = 3, wdEmphasisMarkUnderSolidCircle = 4
    }

    public enum WdFieldType
    {
        wdFieldEmpty = -1, wdFieldRef = 3, wdFieldIndexEntry = 4, wdFieldFootnoteRef = 5, wdFieldSet = 6,
        wdFieldIf = 7, wdFieldIndex = 8, wdFieldTOCEntry = 9, wdFieldStyleRef = 10, wdFieldRefDoc = 11,
        wdFieldSequence = 12, wdFieldTOC = 13, wdFieldInfo = 14, wdFieldTitle = 15, wdFieldSubject = 16,
        wdFieldAuthor = 17, wdFieldKeyWord = 18, wdFieldComments = 19, wdFieldLastSavedBy = 20,
        wdFieldCreateDate = 21, wdFieldSaveDate = 22, wdFieldPrintDate = 23, wdFieldRevisionNum = 24,
        wdFieldEditTime = 25, wdFieldNumPages = 26, wdFieldNumWords = 27, wdFieldNumChars = 28,
        wdFieldFileName = 29, wdFieldTemplate = 30, wdFieldDate = 31, wdFieldTime = 32, wdFieldPage = 33,
        wdFieldExpression = 34, wdFieldQuote = 35, wdFieldInclude = 36, wdFieldPageRef = 37, wdFieldAsk = 38,
        wdFieldFillIn = 39, wdFieldData = 40, wdFieldNext = 41, wdFieldNextIf = 42, wdFieldSkipIf = 43,
        wdFieldMergeRec = 44, wdFieldDDE = 45, wdFieldDDEAuto = 46, wdFieldGlossary = 47, wdFieldPrint = 48,
        wdFieldFormula = 49, wdFieldGoToButton = 50, wdFieldMacroButton = 51, wdFieldAutoNumOutline = 52,
        wdFieldAutoNumLegal = 53, wdFieldAutoNum = 54, wdFieldImport = 55, wdFieldLink = 56,
        wdFieldSymbol = 57, wdFieldEmbed = 58, wdFieldMergeField = 59, wdFieldUserName = 60,
        wdFieldUserInitials = 61, wdFieldUserAddress = 62, wdFieldBarCode = 63, wdFieldDocVariable = 64,
        wdFieldSection = 65, wdFieldSectionPages = 66, wdFieldIncludePicture = 67, wdFieldIncludeText = 68,
        wdFieldFileSize = 69, wdFieldFormTextInput = 70, wdFieldFormCheckBox = 71, wdFieldNoteRef = 72,
        wdFieldTOA = 73, wdFieldTOAEntry = 74, wdFieldMergeSeq = 75, wdFieldPrivate = 77,
        wdFieldDatabase = 78, wdFieldAutoText = 79, wdFieldCompare = 80, wdFieldAddin = 81,
        wdFieldFormDropDown = 83, wdFieldAdvance = 84, wdFieldDocProperty = 85, wdFieldOCX = 87,
        wdFieldHyperlink = 88, wdFieldAutoTextList = 89, wdFieldListNum = 90, wdFieldBidiOutline = 92,
        wdFieldAddressBlock = 93, wdFieldGreetingLine = 94, wdFieldShape = 95
    }

    public enum WdFindWrap { wdFindStop = 0,
        wdFindContinue = 1, wdFindAsk = 2
    }

    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }

    public enum WdInformation
    {
        wdActiveEndPageNumber = 3, wdHorizontalPositionRelativeToPage = 5,
        wdHorizontalPositionRelativeToTextBoundary = 7, wdVerticalPositionRelativeToTextBoundary = 8,
        wdFirstCharacterColumnNumber = 9, wdFirstCharacterLineNumber = 10, wdWithInTable = 12,
        wdEndOfRangeRowNumber = 14, wdEndOfRangeColumnNumber = 17
    }

    // Word's name for the ESC key is wdKeyEsc; the add-in names it wdKeyEscape.
    public enum WdKey
    {
        wdKeyBackspace = 8, wdKeyTab = 9, wdKeyReturn = 13, wdKeyPause = 19, wdKeyEscape = 27, wdKeySpacebar = 32,
        wdKeyPageUp = 33, wdKeyPageDown = 34, wdKeyEnd = 35, wdKeyHome = 36, wdKeyInsert = 45, wdKeyDelete = 46,
        wdKey0 = 48, wdKey1 = 49, wdKey2 = 50, wdKey3 = 51, wdKey4 = 52, wdKey5 = 53, wdKey6 = 54, wdKey7 = 55,
        wdKey8 = 56, wdKey9 = 57,
        wdKeyA = 65, wdKeyB = 66, wdKeyC = 67, wdKeyD = 68, wdKeyE = 69, wdKeyF = 70, wdKeyG = 71, wdKeyH = 72,
        wdKeyI = 73, wdKeyJ = 74, wdKeyK = 75, wdKeyL = 76, wdKeyM = 77, wdKeyN = 78, wdKeyO = 79, wdKeyP = 80,
        wdKeyQ = 81, wdKeyR = 82, wdKeyS = 83, wdKeyT = 84, wdKeyU = 85, wdKeyV = 86, wdKeyW = 87, wdKeyX = 88,
        wdKeyY = 89, wdKeyZ = 90,
        wdKeyNumeric0 = 96, wdKeyNumeric1 = 97, wdKeyNumeric2 = 98, wdKeyNumeric3 = 99, wdKeyNumeric4 = 100,
        wdKeyNumeric5 = 101, wdKeyNumeric6 = 102, wdKeyNumeric7 = 103, wdKeyNumeric8 = 104, wdKeyNumeric9 = 105,
        wdKeyNumericMultiply = 106, wdKeyNumericAdd = 107, wdKeyNumericSubtract = 109,
        wdKeyNumericDecimal = 110, wdKeyNumericDivide = 111,
        wdKeyF1 = 112, wdKeyF2 = 113, wdKeyF3 = 114, wdKeyF4 = 115, wdKeyF5 = 116, wdKeyF6 = 117, wdKeyF7 = 118,
        wdKeyF8 = 119, wdKeyF9 = 120, wdKeyF10 = 121, wdKeyF11 = 122, wdKeyF12 = 123, wdKeyF13 = 124,
        wdKeyF14 = 125, wdKeyF15 = 126, wdKeyF16 = 127, wdKeyScrollLock = 145,
        wdKeySemiColon = 186, wdKeyEquals = 187, wdKeyComma = 188, wdKeyHyphen = 189, wdKeyPeriod = 190,
        wdKeySlash = 191, wdKeyBackSingleQuote = 192, wdKeyOpenSquareBrace = 219, wdKeyBackSlash = 220,
        wdKeyCloseSquareBrace = 221, wdKeySingleQuote = 222,
        wdKeyShift = 256, wdKeyControl = 512, wdKeyAlt = 1024
    }

    public enum WdLineSpacing
    {
        wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1, wdLineSpaceDouble = 2, wdLineSpaceAtLeast = 3,
        wdLineSpaceExactly = 4, wdLineSpaceMultiple = 5
    }

    public enum WdLineStyle { wdLineStyleNone = 0, wdLineStyleSingle = 1 }

    // Word documents no zero width; the add-in names one for "no border", kept apart from the others.
    public enum WdLineWidth
    {
        wdLineWidth000pt = 0, wdLineWidth025pt = 2, wdLineWidth050pt = 4, wdLineWidth075pt = 6,
        wdLineWidth100pt = 8, wdLineWidth150pt = 12, wdLineWidth225pt = 18, wdLineWidth300pt = 24,
        wdLineWidth450pt = 36, wdLineWidth600pt = 48
    }

    public enum WdListType
    {
        wdListNoNumbering = 0, wdListListNumOnly = 1, wdListBullet = 2, wdListSimpleNumbering = 3,
        wdListOutlineNumbering = 4, wdListMixedNumbering = 5, wdListPictureBullet = 6
    }

    public enum WdMeasurementUnits
    {
        wdInches = 0, wdCentimeters = 1, wdMillimeters = 2, wdPoints = 3, wdPicas = 4
    }

    public enum WdMovementType { wdMove = 0, wdExtend = 1 }

    public enum WdNoteNumberStyle
    {
        wdNoteNumberStyleArabic = 0, wdNoteNumberStyleUppercaseRoman = 1, wdNoteNumberStyleLowercaseRoman = 2,
        wdNoteNumberStyleUppercaseLetter = 3, wdNoteNumberStyleLowercaseLetter = 4, wdNoteNumberStyleSymbol = 9,
        wdNoteNumberStyleArabicFullWidth = 14, wdNoteNumberStyleNumberInCircle = 18
    }

    public enum WdNumberType { wdNumberParagraph = 1 }

    public enum WdOutlineLevel
    {
        wdOutlineLevel1 = 1, wdOutlineLevel2 = 2, wdOutlineLevel3 = 3, wdOutlineLevel4 = 4, wdOutlineLevel5 = 5,
        wdOutlineLevel6 = 6, wdOutlineLevel7 = 7, wdOutlineLevel8 = 8, wdOutlineLevel9 = 9,
        wdOutlineLevelBodyText = 10
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2,
        wdAlignParagraphJustify = 3, wdAlignParagraphDistribute = 4, wdAlignParagraphJustifyMed = 5,
        wdAlignParagraphJustifyHi = 7, wdAlignParagraphJustifyLow = 8, wdAlignParagraphThaiJustify = 9
    }

    public enum WdPreferredWidthType { wdPreferredWidthPercent = 2, wdPreferredWidthPoints = 3 }

    public enum WdProtectionType { wdNoProtection = -1 }

    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1 }

    public enum WdRevisionType
    {
        wdRevisionInsert = 1, wdRevisionDelete = 2, wdRevisionStyle = 8, wdRevisionReplace = 9,
        wdRevisionParagraphProperty = 10, wdRevisionMovedFrom = 14, wdRevisionMovedTo = 15,
        wdRevisionCellInsertion = 16, wdRevisionCellDeletion = 17, wdRevisionCellMerge = 18
    }

    public enum WdRevisionsMode { wdBalloonRevisions = 0, wdInLineRevisions = 1, wdMixedRevisions = 2 }

    public enum WdRevisionsView { wdRevisionsViewFinal = 0, wdRevisionsViewOriginal = 1 }

    public enum WdRowAlignment { wdAlignRowLeft = 0, wdAlignRowCenter = 1, wdAlignRowRight = 2 }

    public enum WdRowHeightRule { wdRowHeightAuto = 0, wdRowHeightAtLeast = 1, wdRowHeightExactly = 2 }

    public enum WdSaveFormat
    {
        wdFormatDocument = 0, wdFormatDocument97 = 0, wdFormatTemplate = 1, wdFormatTemplate97 = 1,
        wdFormatText = 2, wdFormatTextLineBreaks = 3, wdFormatDOSText = 4, wdFormatDOSTextLineBreaks = 5,
        wdFormatRTF = 6, wdFormatUnicodeText = 7, wdFormatEncodedText = 7, wdFormatHTML = 8,
        wdFormatWebArchive = 9, wdFormatFilteredHTML = 10, wdFormatXML = 11, wdFormatXMLDocument = 12,
        wdFormatXMLDocumentMacroEnabled = 13, wdFormatXMLTemplate = 14, wdFormatXMLTemplateMacroEnabled = 15,
        wdFormatDocumentDefault = 16, wdFormatPDF = 17, wdFormatXPS = 18
    }

    public enum WdSelectionType
    {
        wdNoSelection = 0, wdSelectionIP = 1, wdSelectionNormal = 2, wdSelectionFrame = 3,
        wdSelectionColumn = 4, wdSelectionRow = 5, wdSelectionBlock = 6, wdSelectionInlineShape = 7,
        wdSelectionShape = 8
    }

    public enum WdStatistic { wdStatisticWords = 0,
        wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3, wdStatisticParagraphs = 4, wdStatisticCharactersWithSpaces = 5, wdStatisticFarEastCharacters = 6
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1, wdFootnotesStory = 2, wdEndnotesStory = 3, wdCommentsStory = 4,
        wdTextFrameStory = 5, wdEvenPagesHeaderStory = 6, wdPrimaryHeaderStory = 7,
        wdEvenPagesFooterStory = 8, wdPrimaryFooterStory = 9, wdFirstPageHeaderStory = 10,
        wdFirstPageFooterStory = 11,
        wdFootnoteSeparatorStory = 12, wdFootnoteContinuationSeparatorStory = 13, wdFootnoteContinuationNoticeStory = 14, wdEndnoteSeparatorStory = 15, wdEndnoteContinuationSeparatorStory = 16, wdEndnoteContinuationNoticeStory = 17
    }

    public enum WdBuiltinStyle { wdStyleNormal = -1 }

    public enum WdTabAlignment
    {
        wdAlignTabLeft = 0, wdAlignTabCenter = 1, wdAlignTabRight = 2, wdAlignTabDecimal = 3, wdAlignTabBar = 4
    }

    public enum WdTabLeader
    {
        wdTabLeaderSpaces = 0, wdTabLeaderDots = 1, wdTabLeaderDashes = 2, wdTabLeaderLines = 3,
        wdTabLeaderMiddleDot = 5
    }

    public enum WdTableFieldSeparator { wdSeparateByParagraphs = 0 }

    public enum WdTextOrientation { wdTextOrientationHorizontal = 0, wdTextOrientationHorizontalRotatedFarEast = 4,
        wdTextOrientationVerticalFarEast = 1, wdTextOrientationUpward = 2, wdTextOrientationDownward = 3, wdTextOrientationVertical = 5
    }

    public enum WdTextureIndex { wdTextureNone = 0 }

    public enum WdTrueFalse { wdTrue = -1 }

    public enum WdUnderline
    {
        wdUnderlineNone = 0, wdUnderlineSingle = 1, wdUnderlineWords = 2, wdUnderlineDouble = 3,
        wdUnderlineDotted = 4, wdUnderlineThick = 6, wdUnderlineDash = 7, wdUnderlineDotDash = 9,
        wdUnderlineDotDotDash = 10, wdUnderlineWavy = 11, wdUnderlineDottedHeavy = 20, wdUnderlineDashHeavy = 23,
        wdUnderlineDotDashHeavy = 25, wdUnderlineDotDotDashHeavy = 26, wdUnderlineWavyHeavy = 27,
        wdUnderlineDashLong = 39, wdUnderlineWavyDouble = 43, wdUnderlineDashLongHeavy = 55
    }

    public enum WdUnits
    {
        wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4, wdStory = 6, wdSection = 8
    }

    public enum WdWordDialog { wdDialogInsertSymbol = 162 }

    public enum WdWrapType { wdWrapInline = 7 }
}
