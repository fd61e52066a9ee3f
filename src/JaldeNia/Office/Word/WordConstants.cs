using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Holds only constants; the values must match what Word itself uses, so they are not free to
    /// change.
    /// </summary>
    internal class WordConstants
    {
        #region VSTO constants

        // documentation: "Specifies a default value for a Word optional parameter of type Object"
        // http://msdn.microsoft.com/en-us/library/microsoft.office.tools.word.application.missing.aspx
        public const int WdUndefined = 9999999;

        // The WordProcessingML namespace  all WordProcessingML elements and attributes must be in this namespace
        public const string XmlWordNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
        /// <summary>
        /// The companion namespace to XmlWordNamespace, used for auxiliary hint elements in the
        /// same XML.
        /// </summary>
        public const string XmlAuxHintNamespace = "http://schemas.microsoft.com/office/word/2003/auxHint";

        // some style constants copied from PIA
        public const int TextboxTightWrapAll = 1;
        public const int TextboxTightWrapFirstAndLastLines = 2;
        public const int TextboxTightWrapFirstLineOnly = 3;
        public const int TextboxTightWrapLastLineOnly = 4;
        /// <summary>
        /// None is 0, so a zero value means no tight wrap rather than an unset value.
        /// </summary>
        public const int TextboxTightWrapNone = 0;

        /// <summary>
        /// These are bit combinations of Standard 1, Contextual 2, Historical 4 and Discretional 8.
        /// All is 1+2+4+8 = 15, and StandardContextualDiscretional is 1+2+8 = 11.
        /// </summary>
        public const int FontLigaturesAll = 15;
        public const int FontLigaturesContextual = 2;
        public const int FontLigaturesContextualDiscretional = 10;
        public const int FontLigaturesContextualHistorical = 6;
        public const int FontLigaturesContextualHistoricalDiscretional = 14;
        public const int FontLigaturesDiscretional = 8;
        public const int FontLigaturesHistorical = 4;
        public const int FontLigaturesHistoricalDiscretional = 12;
        public const int FontLigaturesNone = 0;
        public const int FontLigaturesStandard = 1;
        public const int FontLigaturesStandardContextual = 3;
        public const int FontLigaturesStandardContextualDiscretional = 11;
        public const int FontLigaturesStandardContextualHistorical = 7;
        public const int FontLigaturesStandardDiscretional = 9;
        public const int FontLigaturesStandardHistorical = 5;
        public const int FontLigaturesStandardHistoricalDiscretional = 13;

        /// <summary>
        /// Zero is the default for number spacing and number form, so an unset value reads as
        /// Default.
        /// </summary>
        public const int FontNumberSpacingDefault = 0;
        public const int FontNumberSpacingProportional = 1;
        public const int FontNumberSpacingTabular = 2;

        public const int FontNumberFormDefault = 0;
        public const int FontNumberFormLining = 1;
        public const int FontNumberFormOldstyle = 2;

        /// <summary>
        /// These are one bit per set, so they combine with |. Sets 01 and 03 give 1 | 4 = 5, and
        /// Default 0 means no set.
        /// </summary>
        public const int FontStylisticSet01 = 1 << 0;
        public const int FontStylisticSet02 = 1 << 1;
        public const int FontStylisticSet03 = 1 << 2;
        public const int FontStylisticSet04 = 1 << 3;
        public const int FontStylisticSet05 = 1 << 4;
        public const int FontStylisticSet06 = 1 << 5;
        public const int FontStylisticSet07 = 1 << 6;
        public const int FontStylisticSet08 = 1 << 7;
        public const int FontStylisticSet09 = 1 << 8;
        public const int FontStylisticSet10 = 1 << 9;
        public const int FontStylisticSet11 = 1 << 10;
        public const int FontStylisticSet12 = 1 << 11;
        public const int FontStylisticSet13 = 1 << 12;
        public const int FontStylisticSet14 = 1 << 13;
        public const int FontStylisticSet15 = 1 << 14;
        public const int FontStylisticSet16 = 1 << 15;
        public const int FontStylisticSet17 = 1 << 16;
        public const int FontStylisticSet18 = 1 << 17;
        public const int FontStylisticSet19 = 1 << 18;
        public const int FontStylisticSet20 = 1 << 19;
        public const int FontStylisticSetDefault = 0;

        // some more
        public const string ObjectReplacementCharacter = "￼";


        #endregion

        #region Error codes

        // this comes up when you can an object in a range that's no longer in the document
        // typically because you've deleted text 
        public const int ErrorCodeObjectDeleted = unchecked((int)0x800A16C1);
        // try to modify a protected document
        public const int ErrorCodeDocumentProtected = unchecked((int)0x800A11FD);
        // try to set character highlighting on a document where highlighting is disabled
        public const int ErrorCodeHighlightingDisabled = unchecked((int)0x800A1221);
        // hit the limit on how many range objects you can have
        public const int ErrorCodeRangeWasNotDeleted = unchecked((int)0x800A178C);
        /// <summary>
        /// The low word of 0x800A178C is 0x178C, which is 6028. This is the same error as it
        /// appears when reported as a plain VBA error number rather than as an HRESULT.
        /// </summary>
        public const int ErrorCodeRangeWasNotDeletedVba = 6028;
        // couldn't set a font property for some reason (it's in the error message sadly)
        public const int ErrorCodeFontPropCouldNotBeSet = unchecked((int)0x800A16D4);
        // The Range object doesn't belong to this document or to any component of this document
        public const int ErrorCodeRangeFromIncorrectDocOrStory = unchecked((int)0x800A16DA);
        // The 'What' argument can't contain more than 255 characters
        public const int ErrorCodeFindWhatTooLong = unchecked((int)0x800A16DE);
        // A Find operation between the start and end of this range will always fail
        // You have passed a 'What' argument that starts with a but longer than 255 characters
        public const int ErrorCodeFindWhatRangeInvalid = unchecked((int)0x800A15D6);
        // Word is reporting that a pattern match expression is invalid. But we usually end up running into this
        // when a replacement text is invalid.
        public const int ErrorCodeFindWhatPatternMatchExpressionInvalid = unchecked((int)0x800A15B8);

        // can't set vertical alignment when cells are vertically merged
        public const int ErrorCodeVerticallyMergedCells = unchecked((int)0x800A1767);
        // similar horizontal merge error, may come up one day
        public const int ErrorCodeHorizontallyMergedCells = unchecked((int)0x800A1768);

        #endregion

        #region Special characters


        // this is the "normal" para break, the actual string is \r
        public const char ParaBreakChar                     = '\r';
        /// <summary>
        /// A manual line break is stored as 0x0B, not as \r, so it does not start a new paragraph.
        /// </summary>
        public const char LineBreakChar                     = (char)0x0b;
        /// <summary>
        /// Page breaks and section breaks share this one character, so the character alone cannot
        /// tell them apart.
        /// </summary>
        public const char PageSectionBreakChar              = (char)0x0C;
        public const char ColumnBreakChar                   = (char)0x0E;
        public const char EndOfCellChar                     = (char)0x07;
        public const char TabChar                           = '\t';
        public const char FootnoteEndnoteMarkChar           = (char)0x02;
        public const char FootnoteEndnoteSeparatorChar      = (char)0x03;
        public const char FootnoteEndnoteContinuationSeparatorChar = (char)0x04;
        public const char InlineImageChar                   = '/'; // odd, but true
        public const char FieldStartChar                    = (char)0x13;
        public const char FieldEndChar                      = (char)0x15;

        // normal word text
        public const string PageSectionAndColumnBreakString = "\x0C\x0E";
        /// <summary>
        /// In C# the \x escape takes up to four hex digits, so a hex digit written straight after
        /// one of these escapes would be absorbed into it. Keep each escape followed by another
        /// backslash or the end of the string.
        /// </summary>
        public const string PageSectionColumnParaBreakString = "\x0C\x0D\x0E";
        /// <summary>
        /// A table cell's text ends with a paragraph mark followed by EndOfCellChar, so trimming
        /// only the \r leaves the 0x07 behind.
        /// </summary>
        public const string EndOfCellString = "\x0D\x07";
        public const string ParaBreakString = "\r";

        #endregion

        #region Find/Replace patterns

        // symbols in Regular find/replace and wildcard find/replace
        // see here for details: http://support.microsoft.com/kb/286351
        // quote from http://stackoverflow.com/questions/16378794/what-is-a-good-word-wildcard-for-an-empty-paragraph
        // ^p^p - find empty paragraphs (including footnotes and endnotes) in a main text flow
        // ^p^p{1,} - find empty paragraphs in all text flows
        // ^p([^\013^t^a^p][^\007]{1,})^p - find paragraphs in the main text flow that contain space or characters other than column marks,
        // tabs, pic placeholder or paragraph marks

        public const string SpecialFindSymbol_Word_ParaBreak                = @"^p";
        public const string SpecialFindSymbol_Word_Tab                      = @"^t";
        public const string SpecialFindSymbol_Word_AnyChar                  = @"^?";
        public const string SpecialFindSymbol_Word_Digit                    = @"^#";
        public const string SpecialFindSymbol_Word_Letter                   = @"^$";
        /// <summary>
        /// A literal caret must be doubled, because a single ^ always starts a special code.
        /// </summary>
        public const string SpecialFindSymbol_Word_Caret                    = @"^^";
        public const string SpecialFindSymbol_Word_SectionChar              = @"^%";
        public const string SpecialFindSymbol_Word_Pilcrow                  = @"^v";
        public const string SpecialFindSymbol_Word_ColBreak                 = @"^n";
        public const string SpecialFindSymbol_Word_EmDash                   = @"^+";
        public const string SpecialFindSymbol_Word_EnDash                   = @"^=";
        public const string SpecialFindSymbol_Word_EndnoteMark              = @"^e";
        public const string SpecialFindSymbol_Word_Field                    = @"^d";
        public const string SpecialFindSymbol_Word_FootnoteMark             = @"^f";
        public const string SpecialFindSymbol_Word_Graphic                  = @"^g";
        public const string SpecialFindSymbol_Word_LineBreak                = @"^l";
        public const string SpecialFindSymbol_Word_PageBreak                = @"^m";
        public const string SpecialFindSymbol_Word_NbHyphen                 = @"^~";
        public const string SpecialFindSymbol_Word_NbSpace                  = @"^s";
        public const string SpecialFindSymbol_Word_OptionalHyphen           = @"^-";
        public const string SpecialFindSymbol_Word_SectionBreak             = @"^b";
        public const string SpecialFindSymbol_Word_Whitespace               = @"^w";
        public const string SpecialFindSymbol_Word_RtlMark                  = @"^r";
        public const string SpecialFindSymbol_Word_LtrMark                  = @"^h";
        public const string SpecialFindSymbol_Word_Zwjoiner                 = @"^y";
        public const string SpecialFindSymbol_Word_Zwnonjoiner              = @"^o";

        // this is a bit unusual, but quite handy when replacing a with a'
        // find: "(a)"
        // replace with: "\1'"
        public const string SpecialFindSymbol_Word_ClipboardContents        = @"^c";
        /// <summary>
        /// Valid only in the replacement text: ^&amp; puts back the whole matched text, and ^c
        /// above inserts the clipboard contents.
        /// </summary>
        public const string SpecialFindSymbol_Word_FindWhatText             = @"^&";

        // these only work in word, not wordwildcard
        public const string SpecialFindSymbol_Word_Ellipsis                 = @"^i";
        public const string SpecialFindSymbol_Word_FullWidthEllipsis        = @"^j"; // full-width ellipsis
        public const string SpecialFindSymbol_Word_FourPerEmSpace           = @"^q";
        public const string SpecialFindSymbol_Word_NoWidthOptionalBreak     = @"^x";
        public const string SpecialFindSymbol_Word_NoWidthNonBreak          = @"^z";

        // these are a little odd
        public const string SpecialFindSymbol_WordWildcard_AnyChar          = @"?"; 
        public const string SpecialFindSymbol_WordWildcard_CharRange        = @"[-]";
        public const string SpecialFindSymbol_WordWildcard_WordStart        = @"<";  // use \<word\> to find whole words only
        public const string SpecialFindSymbol_WordWildcard_WordEnd          = @">";
        public const string SpecialFindSymbol_WordWildcard_Expression       = @"()";
        public const string SpecialFindSymbol_WordWildcard_Not              = @"[!]";
        public const string SpecialFindSymbol_WordWildcard_NumOccurrences   = @"{;}";
        public const string SpecialFindSymbol_WordWildcard_PrevOnePlus      = @"@"; // one or more of the previous char or range
        public const string SpecialFindSymbol_WordWildcard_ZeroPlus         = @"*"; // zero or more of the previous char or range
        /// <summary>
        /// With wildcards on, ^m matches both manual page breaks and section breaks. Its
        /// plain-search namesake SpecialFindSymbol_Word_PageBreak uses the same code.
        /// </summary>
        public const string SpecialFindSymbol_WordWildcard_PageSectionBreak = @"^m";
                                                                                    //  or ^d or ^f or ^e
        public const string SpecialFindSymbol_WordWildcard_FootnoteOrEndnoteMarkWildcards = @"^2";
        /// <summary>
        /// Wildcard searches do not accept ^p, so a paragraph mark has to be written by character
        /// code. ^13 and ^0013 both mean character 13, the same as ParaBreakChar.
        /// </summary>
        public const string SpecialFindSymbol_WordWildcard_ParaBreak1       = @"^13";
        public const string SpecialFindSymbol_WordWildcard_ParaBreak2       = @"^0013";
        /// <summary>
        /// Wildcard replacement only: \1 is the text matched by the first () group in the find
        /// pattern, and \2 is the second.
        /// </summary>
        public const string SpecialFindSymbol_WordWildcard_FindWhatExpression= @"\1";

        #endregion

        #region Version numbers

        public const int Word2000 = 9;
        public const int WordXp = 10;
        public const int Word2003 = 11;
        public const int Word2007 = 12;
        /// <summary>
        /// There is no 13: the value after Word 2007's 12 is 14. Compare these against the integer
        /// part of Application.Version, which is a string such as "16.0".
        /// </summary>
        public const int Word2010 = 14;
        public const int Word2013 = 15;
        public const int Word2016 = 16;

        #endregion

        #region save as format constants

        // these are broken out into MS own constants
        public const int wdFormatDocument               = (int)WdSaveFormat.wdFormatDocument;
        public const int wdFormatDOSText                = (int)WdSaveFormat.wdFormatDOSText;
        public const int wdFormatDOSTextLineBreaks      = (int)WdSaveFormat.wdFormatDOSTextLineBreaks;
        public const int wdFormatEncodedText            = (int)WdSaveFormat.wdFormatEncodedText;
        public const int wdFormatFilteredHTML           = (int)WdSaveFormat.wdFormatFilteredHTML;
        public const int wdFormatHTML                   = (int)WdSaveFormat.wdFormatHTML;
        public const int wdFormatRTF                    = (int)WdSaveFormat.wdFormatRTF;
        public const int wdFormatTemplate               = (int)WdSaveFormat.wdFormatTemplate;
        public const int wdFormatText                   = (int)WdSaveFormat.wdFormatText;
        public const int wdFormatTextLineBreaks         = (int)WdSaveFormat.wdFormatTextLineBreaks;
        public const int wdFormatUnicodeText            = (int)WdSaveFormat.wdFormatUnicodeText;
        public const int wdFormatWebArchive             = (int)WdSaveFormat.wdFormatWebArchive;
        public const int wdFormatXML                    = (int)WdSaveFormat.wdFormatXML;
                                                            
        /// <summary>
        /// These are const values taken from the WdSaveFormat enum at compile time, so they follow
        /// the interop assembly referenced at build time.
        /// </summary>
        public const int wdFormatDocument97             = (int)WdSaveFormat.wdFormatDocument97;
        /// <summary>
        /// DocumentDefault follows whatever format Word saves in by default, so it need not equal
        /// wdFormatDocument97 or wdFormatXMLDocument.
        /// </summary>
        public const int wdFormatDocumentDefault        = (int)WdSaveFormat.wdFormatDocumentDefault;
        public const int wdFormatPDF                    = (int)WdSaveFormat.wdFormatPDF;
        public const int wdFormatTemplate97             = (int)WdSaveFormat.wdFormatTemplate97;
        public const int wdFormatXMLDocument            = (int)WdSaveFormat.wdFormatXMLDocument;
        public const int wdFormatXMLDocumentMacroEnabled= (int)WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
        public const int wdFormatXMLTemplate            = (int)WdSaveFormat.wdFormatXMLTemplate;
        public const int wdFormatXMLTemplateMacroEnabled= (int)WdSaveFormat.wdFormatXMLTemplateMacroEnabled;
        public const int wdFormatXPS                    = (int)WdSaveFormat.wdFormatXPS;

        #endregion
    }
}
