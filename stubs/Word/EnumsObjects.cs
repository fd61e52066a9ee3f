// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): the Wd* enumerations of the
// table, field, revision, note and shape members, with Word's documented values, for the members the add-in names.
namespace Microsoft.Office.Interop.Word
{
    public enum WdFieldType
    {
        wdFieldEmpty = -1, wdFieldRef = 3, wdFieldIndexEntry = 4, wdFieldFootnoteRef = 5, wdFieldSet = 6, wdFieldIf = 7,
        wdFieldIndex = 8, wdFieldTOCEntry = 9, wdFieldStyleRef = 10, wdFieldRefDoc = 11, wdFieldSequence = 12, wdFieldTOC = 13,
        wdFieldInfo = 14, wdFieldTitle = 15, wdFieldSubject = 16, wdFieldAuthor = 17, wdFieldKeyWord = 18, wdFieldComments = 19,
        wdFieldLastSavedBy = 20, wdFieldCreateDate = 21, wdFieldSaveDate = 22, wdFieldPrintDate = 23, wdFieldRevisionNum = 24,
        wdFieldEditTime = 25, wdFieldNumPages = 26, wdFieldNumWords = 27, wdFieldNumChars = 28, wdFieldFileName = 29,
        wdFieldTemplate = 30, wdFieldDate = 31, wdFieldTime = 32, wdFieldPage = 33, wdFieldExpression = 34, wdFieldQuote = 35,
        wdFieldInclude = 36, wdFieldPageRef = 37, wdFieldAsk = 38, wdFieldFillIn = 39, wdFieldData = 40, wdFieldNext = 41,
        wdFieldNextIf = 42, wdFieldSkipIf = 43, wdFieldMergeRec = 44, wdFieldDDE = 45, wdFieldDDEAuto = 46, wdFieldGlossary = 47,
        wdFieldPrint = 48, wdFieldFormula = 49, wdFieldGoToButton = 50, wdFieldMacroButton = 51, wdFieldAutoNumOutline = 52,
        wdFieldAutoNumLegal = 53, wdFieldAutoNum = 54, wdFieldImport = 55, wdFieldLink = 56, wdFieldSymbol = 57, wdFieldEmbed = 58,
        wdFieldMergeField = 59, wdFieldUserName = 60, wdFieldUserInitials = 61, wdFieldUserAddress = 62, wdFieldBarCode = 63,
        wdFieldDocVariable = 64, wdFieldSection = 65, wdFieldSectionPages = 66, wdFieldIncludePicture = 67,
        wdFieldIncludeText = 68, wdFieldFileSize = 69, wdFieldFormTextInput = 70, wdFieldFormCheckBox = 71, wdFieldNoteRef = 72,
        wdFieldTOA = 73, wdFieldTOAEntry = 74, wdFieldMergeSeq = 75, wdFieldPrivate = 77, wdFieldDatabase = 78,
        wdFieldAutoText = 79, wdFieldCompare = 80, wdFieldAddin = 81, wdFieldFormDropDown = 83, wdFieldAdvance = 84,
        wdFieldDocProperty = 85, wdFieldOCX = 87, wdFieldHyperlink = 88, wdFieldAutoTextList = 89, wdFieldListNum = 90,
        wdFieldBidiOutline = 92, wdFieldAddressBlock = 93, wdFieldGreetingLine = 94, wdFieldShape = 95
    }

    public enum WdRevisionType
    {
        wdRevisionInsert = 1, wdRevisionDelete = 2, wdRevisionStyle = 8, wdRevisionReplace = 9, wdRevisionParagraphProperty = 10,
        wdRevisionMovedFrom = 14, wdRevisionMovedTo = 15, wdRevisionCellInsertion = 16, wdRevisionCellDeletion = 17,
        wdRevisionCellMerge = 18
    }

    public enum WdPreferredWidthType { wdPreferredWidthPercent = 2, wdPreferredWidthPoints = 3 }

    public enum WdRowHeightRule { wdRowHeightAuto = 0, wdRowHeightAtLeast = 1, wdRowHeightExactly = 2 }

    public enum WdRowAlignment { wdAlignRowLeft = 0, wdAlignRowCenter = 1, wdAlignRowRight = 2 }

    public enum WdDefaultTableBehavior { wdWord9TableBehavior = 1 }

    public enum WdAutoFitBehavior { wdAutoFitFixed = 0 }

    public enum WdWrapType { wdWrapInline = 7 }

    public enum WdNoteNumberStyle
    {
        wdNoteNumberStyleArabic = 0, wdNoteNumberStyleUppercaseRoman = 1, wdNoteNumberStyleLowercaseRoman = 2,
        wdNoteNumberStyleUppercaseLetter = 3, wdNoteNumberStyleLowercaseLetter = 4, wdNoteNumberStyleSymbol = 9,
        wdNoteNumberStyleArabicFullWidth = 14, wdNoteNumberStyleNumberInCircle = 18
    }
}
