// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): interfaces only, with the
// members the add-in calls; the document behind them is in this folder's other files.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("19637564-8350-5C35-9194-44985438BE60")]
    public interface Range
    {
        string Text { get; set; }
        Range FormattedText { get; set; }
        int Start { get; set; }
        int End { get; set; }
        Font Font { get; set; }
        Range Duplicate { get; }
        WdStoryType StoryType { get; }
        int StoryLength { get; }
        Range NextStoryRange { get; }
        Document Document { get; }
        Tables Tables { get; }
        Rows Rows { get; }
        Cells Cells { get; }
        Paragraphs Paragraphs { get; }
        Sentences Sentences { get; }
        Words Words { get; }
        Characters Characters { get; }
        Footnotes Footnotes { get; }
        Endnotes Endnotes { get; }
        FootnoteOptions FootnoteOptions { get; }
        EndnoteOptions EndnoteOptions { get; }
        Comments Comments { get; }
        Fields Fields { get; }
        Hyperlinks Hyperlinks { get; }
        Revisions Revisions { get; }
        InlineShapes InlineShapes { get; }
        ShapeRange ShapeRange { get; }
        ParagraphFormat ParagraphFormat { get; set; }
        ListFormat ListFormat { get; }
        ListParagraphs ListParagraphs { get; }
        Find Find { get; }
        WdColorIndex HighlightColorIndex { get; set; }
        WdTextOrientation Orientation { get; set; }
        TextRetrievalMode TextRetrievalMode { get; set; }
        // Word's Information and XML are properties with an argument, which C# cannot declare: the code
        // calls them as get_Information(type) and get_XML(dataOnly), and reads Information[type].
        RangeInformation Information { get; }
        object get_Information(WdInformation Type);
        string get_XML(bool DataOnly = false);
        void Select();
        void SetRange(int Start, int End);
        void WholeStory();
        void Collapse([Optional] ref object Direction);
        Range Next([Optional] ref object Unit, [Optional] ref object Count);
        int StartOf([Optional] ref object Unit, [Optional] ref object Extend);
        int EndOf([Optional] ref object Unit, [Optional] ref object Extend);
        int Move([Optional] ref object Unit, [Optional] ref object Count);
        int MoveStart([Optional] ref object Unit, [Optional] ref object Count);
        int MoveEnd([Optional] ref object Unit, [Optional] ref object Count);
        int MoveStartWhile(ref object Cset, [Optional] ref object Count);
        int MoveStartUntil(ref object Cset, [Optional] ref object Count);
        int MoveEndWhile(ref object Cset, [Optional] ref object Count);
        int MoveEndUntil(ref object Cset, [Optional] ref object Count);
        bool InRange(Range Range);
        bool InStory(Range Range);
        void InsertBefore(string Text);
        void InsertAfter(string Text);
        void InsertParagraphBefore();
        void InsertParagraphAfter();
        int Delete([Optional] ref object Unit, [Optional] ref object Count);
        void Cut();
        void Paste();
        int ComputeStatistics(WdStatistic Statistic);
        Table ConvertToTable([Optional] ref object Separator, [Optional] ref object NumRows, [Optional] ref object NumColumns,
            [Optional] ref object InitialColumnWidth, [Optional] ref object Format, [Optional] ref object ApplyBorders,
            [Optional] ref object ApplyShading, [Optional] ref object ApplyFont, [Optional] ref object ApplyColor,
            [Optional] ref object ApplyHeadingRows, [Optional] ref object ApplyLastRow, [Optional] ref object ApplyFirstColumn,
            [Optional] ref object ApplyLastColumn, [Optional] ref object AutoFit, [Optional] ref object AutoFitBehavior,
            [Optional] ref object DefaultTableBehavior);
    }

    // What Range.Information[type] reads (see Range).
    [ComImport, Guid("EA87AF1D-C1BF-5F49-BD7E-FF454A9354F3")]
    public interface RangeInformation
    {
        object this[WdInformation Type] { get; }
    }

    [ComImport, Guid("F08083CA-E442-5A7F-BA69-A8265421B601")]
    public interface Find
    {
        string Text { get; set; }
        Replacement Replacement { get; }
        Font Font { get; set; }
        int Highlight { get; set; }
        bool Forward { get; set; }
        WdFindWrap Wrap { get; set; }
        bool Format { get; set; }
        bool MatchCase { get; set; }
        bool MatchWholeWord { get; set; }
        bool MatchWildcards { get; set; }
        bool Found { get; }
        void ClearFormatting();
        void ClearAllFuzzyOptions();
        bool Execute([Optional] ref object FindText, [Optional] ref object MatchCase, [Optional] ref object MatchWholeWord,
            [Optional] ref object MatchWildcards, [Optional] ref object MatchSoundsLike, [Optional] ref object MatchAllWordForms,
            [Optional] ref object Forward, [Optional] ref object Wrap, [Optional] ref object Format,
            [Optional] ref object ReplaceWith, [Optional] ref object Replace, [Optional] ref object MatchKashida,
            [Optional] ref object MatchDiacritics, [Optional] ref object MatchAlefHamza, [Optional] ref object MatchControl);
    }

    [ComImport, Guid("7E25F5E7-6AB0-59DF-8C2F-0AAD035275A0")]
    public interface Replacement
    {
        string Text { get; set; }
        Font Font { get; set; }
        int Highlight { get; set; }
        void ClearFormatting();
    }

    [ComImport, Guid("4E41CD22-63A4-5252-83F4-98970AD05EA9")]
    public interface Font
    {
        string Name { get; set; }
        string NameFarEast { get; set; }
        float Size { get; set; }
        float SizeBi { get; set; }
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
        WdColor UnderlineColor { get; set; }
        WdColor Color { get; set; }
        int Hidden { get; set; }
        int AllCaps { get; set; }
        int SmallCaps { get; set; }
        int StrikeThrough { get; set; }
        int DoubleStrikeThrough { get; set; }
        int Superscript { get; set; }
        int Subscript { get; set; }
        int Emboss { get; set; }
        int Engrave { get; set; }
        int Outline { get; set; }
        int Shadow { get; set; }
        float Spacing { get; set; }
        int Scaling { get; set; }
        int Position { get; set; }
        float Kerning { get; set; }
        WdAnimation Animation { get; set; }
        WdEmphasisMark EmphasisMark { get; set; }
        bool DisableCharacterSpaceGrid { get; set; }
        Shading Shading { get; }
        void Reset();
    }

    [ComImport, Guid("EB47CD6C-ECCF-5620-ABB2-852D45411C8A")]
    public interface ParagraphFormat
    {
        WdParagraphAlignment Alignment { get; set; }
        float LeftIndent { get; set; }
        float RightIndent { get; set; }
        float FirstLineIndent { get; set; }
        float CharacterUnitLeftIndent { get; set; }
        float CharacterUnitRightIndent { get; set; }
        float CharacterUnitFirstLineIndent { get; set; }
        float SpaceBefore { get; set; }
        float SpaceAfter { get; set; }
        int SpaceBeforeAuto { get; set; }
        int SpaceAfterAuto { get; set; }
        float LineUnitBefore { get; set; }
        float LineUnitAfter { get; set; }
        float LineSpacing { get; set; }
        WdLineSpacing LineSpacingRule { get; set; }
        WdOutlineLevel OutlineLevel { get; set; }
        int KeepTogether { get; set; }
        int KeepWithNext { get; set; }
        int PageBreakBefore { get; set; }
        int WidowControl { get; set; }
        int NoLineNumber { get; set; }
        int Hyphenation { get; set; }
        int AutoAdjustRightIndent { get; set; }
        int DisableLineHeightGrid { get; set; }
        int FarEastLineBreakControl { get; set; }
        int WordWrap { get; set; }
        int HangingPunctuation { get; set; }
        int HalfWidthPunctuationOnTopOfLine { get; set; }
        int AddSpaceBetweenFarEastAndAlpha { get; set; }
        int AddSpaceBetweenFarEastAndDigit { get; set; }
        WdBaselineAlignment BaseLineAlignment { get; set; }
        TabStops TabStops { get; set; }
        Shading Shading { get; }
    }

    [ComImport, Guid("E3FD0C69-CCD8-55CC-A4F0-CAFFB314055F")]
    public interface Paragraph
    {
        Range Range { get; }
        ParagraphFormat Format { get; set; }
        int KeepTogether { get; set; }
        int KeepWithNext { get; set; }
        int PageBreakBefore { get; set; }
        float SpaceBefore { get; set; }
        float SpaceAfter { get; set; }
    }

    [ComImport, Guid("04731A73-9C85-5036-9199-AA433C15A30C")]
    public interface Paragraphs : IEnumerable
    {
        int Count { get; }
        Paragraph Last { get; }
        Paragraph this[int Index] { get; }
    }

    [ComImport, Guid("F6772FFC-EE63-55BF-AAEF-6B457C5E2731")]
    public interface Characters : IEnumerable
    {
        int Count { get; }
        Range this[int Index] { get; }
    }

    [ComImport, Guid("DDD05706-75BF-507B-B3F4-DEE6998A6A01")]
    public interface Words : IEnumerable
    {
        int Count { get; }
        Range this[int Index] { get; }
    }

    /// <summary>
    /// Only Count is declared, while Word's Sentences also gives sentences through Item, First and
    /// Last.
    /// </summary>
    [ComImport, Guid("6F2A0BFC-47CF-5683-AF04-65985B66C864")]
    public interface Sentences : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>
    /// Only the indexer by story type is declared, while Word's StoryRanges also has Count and
    /// First.
    /// </summary>
    [ComImport, Guid("BA066F65-D60A-5B21-95B1-65C5DD83A8E3")]
    public interface StoryRanges : IEnumerable
    {
        Range this[WdStoryType Index] { get; }
    }

    [ComImport, Guid("D7852AE4-8AB5-5EED-BAD7-F85C9EE99F86")]
    public interface TabStops
    {
        object Parent { get; }
        int Count { get; }
        TabStop this[object Index] { get; }
        TabStop Add(float Position, [Optional] ref object Alignment, [Optional] ref object Leader);
        void ClearAll();
    }

    /// <summary>
    /// Position, Alignment and Leader are read-only in this stub, while Word lets each of them be
    /// set on an existing tab stop.
    /// </summary>
    [ComImport, Guid("FB7DEDDD-A0AB-5014-923E-69EED95FCDBF")]
    public interface TabStop
    {
        float Position { get; }
        WdTabAlignment Alignment { get; }
        WdTabLeader Leader { get; }
    }

    [ComImport, Guid("6B2A46C2-79D0-59C1-AB82-80263B8C8E28")]
    public interface ListFormat
    {
        string ListString { get; }
        WdListType ListType { get; }
        void RemoveNumbers([Optional] ref object NumberType);
        void ConvertNumbersToText([Optional] ref object NumberType);
    }

    [ComImport, Guid("3A8A1714-899C-5F02-A1EA-B95273956C1D")]
    public interface ListParagraphs : IEnumerable
    {
        int Count { get; }
        Paragraph this[int Index] { get; }
    }

    [ComImport, Guid("147BC82B-64DC-5277-BD39-C7EB86E61629")]
    public interface Border
    {
        WdColor Color { get; set; }
        WdLineStyle LineStyle { get; set; }
        WdLineWidth LineWidth { get; set; }
    }

    [ComImport, Guid("A46B32A1-E65B-5A65-A057-5E0C3414C91E")]
    public interface Borders
    {
        bool Shadow { get; set; }
        Border this[WdBorderType Index] { get; }
    }

    [ComImport, Guid("77DCA3F4-757C-5CDE-92BB-A4BCF06A1404")]
    public interface Shading
    {
        WdTextureIndex Texture { get; set; }
        WdColor ForegroundPatternColor { get; set; }
        WdColor BackgroundPatternColor { get; set; }
    }

    /// <summary>
    /// Only Count is declared, and unlike Word's Hyperlinks this interface does not derive from
    /// IEnumerable, so a foreach over a range's hyperlinks does not compile against this stub.
    /// </summary>
    [ComImport, Guid("0C795EDA-193C-5713-9037-CDC91F5FFFD0")]
    public interface Hyperlinks
    {
        int Count { get; }
    }

    /// <summary>
    /// Hyperlink has no members in this stub, while Word's Hyperlink has Address, TextToDisplay,
    /// Range and more.
    /// </summary>
    [ComImport, Guid("8FF38C6C-92C4-5930-BE4C-6DBD0A899598")]
    public interface Hyperlink
    {
    }
}
