// Stand-in for Microsoft Word's object model: the classes behind Range.cs's interfaces (Range, Find,
// Replacement, Font, ParagraphFormat, paragraphs and the other text units, lists, borders, shading), each
// delegating to the engine in ../Model (LiveRange, FindSpec, Story).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word.Model;

namespace Microsoft.Office.Interop.Word.Impl
{
    internal sealed class RangeImpl : Range, IValid
    {
        public readonly LiveRange R;
        public RangeImpl(LiveRange r) { R = r ?? throw new ArgumentNullException(nameof(r)); }
        public static Range Of(LiveRange r) => r == null ? null : new RangeImpl(r);
        public static LiveRange Live(Range r) => (r as RangeImpl)?.R;
        public bool Valid => DocumentImpl.IsOpen(R.Doc) && R.Doc.Stories.Contains(R.Story);
        DocModel Doc => R.Doc;
        object Bounds() => (R.Start, R.End);
        int TextVersion() => R.Story.TextVersion;

        public string Text { get => R.Text; set => R.Text = value; }
        public Range FormattedText
        {
            get => new RangeImpl(R.Duplicate());
            set { var src = Live(value); if (src != null) R.FormattedText = src.FormattedText; }
        }
        public int Start { get => R.Start; set => R.Start = value; }
        public int End { get => R.End; set => R.End = value; }
        public Font Font { get => new FontImpl(new RangeProps(R, false)); set => (Font as FontImpl).P.CopyFrom((value as FontImpl)?.P); }
        public Range Duplicate => new RangeImpl(R.Duplicate());
        public WdStoryType StoryType => (WdStoryType)R.StoryType;
        public int StoryLength => R.StoryLength;
        public Range NextStoryRange => Of(R.Story.Next?.Content);
        public Document Document => DocumentImpl.For(Doc);
        /// <summary>Read late-bound by the add-in, as Word's interop of old versions lacks it.</summary>
        public string WordOpenXML => Docx.FlatOpc(Doc, R);

        public Tables Tables => new TablesImpl(Doc, () => R.Tables, Bounds);
        public Rows Rows => new RowsImpl(Doc, () => R.Rows, Bounds);
        public Cells Cells => new CellsImpl(Doc, () => R.Cells, Bounds);
        public Paragraphs Paragraphs => new ParagraphsImpl(Doc, () => R.Paragraphs, Bounds, TextVersion);
        public Sentences Sentences => new SentencesImpl(Doc, () => R.Sentences, Bounds, TextVersion);
        public Words Words => new WordsImpl(Doc, () => R.Words, Bounds, TextVersion);
        public Characters Characters => new CharactersImpl(R);
        public Footnotes Footnotes => new FootnotesImpl(Doc, () => R.Footnotes, Bounds);
        public Endnotes Endnotes => new EndnotesImpl(Doc, () => R.Endnotes, Bounds);
        public FootnoteOptions FootnoteOptions => new NoteOptionsImpl(Doc, false);
        public EndnoteOptions EndnoteOptions => new NoteOptionsImpl(Doc, true);
        public Comments Comments => new CommentsImpl(Doc, () => R.Comments, Bounds);
        public Fields Fields => new FieldsImpl(Doc, () => R.Fields, Bounds);
        public Hyperlinks Hyperlinks => new HyperlinksImpl(Doc, () => R.Fields.Where(f => f.Type == (int)WdFieldType.wdFieldHyperlink).ToList(), Bounds);
        public Revisions Revisions => new RevisionsImpl(Doc, () => R.Revisions, Bounds);
        public InlineShapes InlineShapes => new InlineShapesImpl(Doc, () => R.Shapes.Where(s => s.Inline).ToList(), Bounds);
        public ShapeRange ShapeRange => new ShapeRangeImpl(Doc, () => R.Shapes.Where(s => !s.Inline).ToList(), Bounds);
        public ParagraphFormat ParagraphFormat
        {
            get => new ParagraphFormatImpl(new RangeProps(R, true), R);
            set => (ParagraphFormat as ParagraphFormatImpl).CopyFrom(value as ParagraphFormatImpl);
        }
        public ListFormat ListFormat => new ListFormatImpl(R);
        public ListParagraphs ListParagraphs => new ListParagraphsImpl(Doc, () => R.ListParagraphs, Bounds);
        public Find Find => new FindImpl(R.Find);
        public WdColorIndex HighlightColorIndex
        {
            get => (WdColorIndex)Convert.ToInt32(R.FontValue("Highlight"));
            set => R.SetFont("Highlight", (int)value);
        }
        public WdTextOrientation Orientation
        {
            get => (WdTextOrientation)Convert.ToInt32(R.ParaValue("Orientation"));
            set => R.SetPara("Orientation", (int)value);
        }
        public TextRetrievalMode TextRetrievalMode
        {
            get => new TextRetrievalModeImpl(R);
            set { if (value != null) { R.IncludeHidden = value.IncludeHiddenText; R.IncludeFieldCodes = value.IncludeFieldCodes; } }
        }
        public RangeInformation Information => new RangeInformationImpl(R);
        public object get_Information(WdInformation Type) => R.Information((int)Type);
        /// <summary>
        /// DataOnly is ignored, so the same output comes back whatever it is given; in Word,
        /// DataOnly set to True returns the XML without Word's own formatting markup.
        /// </summary>
        public string get_XML(bool DataOnly = false) => Docx.WordML(Doc, R);

        public void Select() => Doc.Select(R);
        public void SetRange(int Start, int End) => R.SetRange(Start, End);
        public void WholeStory() => R.SetRange(0, R.StoryLength);
        public void Collapse(ref object Direction) => R.Collapse(Arg.Int(Direction, 1) == 1);

        public Range Next(ref object Unit, ref object Count)
        {
            int unit = Arg.Int(Unit, Story.Character), count = Arg.Int(Count, 1);
            return Of(count >= 0 ? R.Next(unit, count) : R.Previous(unit, -count));
        }

        public int StartOf(ref object Unit, ref object Extend) => R.StartOf(Arg.Int(Unit, Story.Word), Arg.Int(Extend, 0) == 1);
        public int EndOf(ref object Unit, ref object Extend) => R.EndOf(Arg.Int(Unit, Story.Word), Arg.Int(Extend, 0) == 1);
        public int Move(ref object Unit, ref object Count) => R.Move(Arg.Int(Unit, Story.Character), Arg.Int(Count, 1));
        public int MoveStart(ref object Unit, ref object Count) => R.MoveStart(Arg.Int(Unit, Story.Character), Arg.Int(Count, 1));
        public int MoveEnd(ref object Unit, ref object Count) => R.MoveEnd(Arg.Int(Unit, Story.Character), Arg.Int(Count, 1));
        const int Forward = (int)WdConstants.wdForward;
        public int MoveStartWhile(ref object Cset, ref object Count) => R.MoveStartWhile(Arg.Str(Cset) ?? "", Arg.Int(Count, Forward));
        public int MoveStartUntil(ref object Cset, ref object Count) => R.MoveStartUntil(Arg.Str(Cset) ?? "", Arg.Int(Count, Forward));
        public int MoveEndWhile(ref object Cset, ref object Count) => R.MoveEndWhile(Arg.Str(Cset) ?? "", Arg.Int(Count, Forward));
        public int MoveEndUntil(ref object Cset, ref object Count) => R.MoveEndUntil(Arg.Str(Cset) ?? "", Arg.Int(Count, Forward));
        public bool InRange(Range Range) => R.InRange(Live(Range));
        public bool InStory(Range Range) => R.InStory(Live(Range));
        public void InsertBefore(string Text) => R.InsertBefore(Text ?? "");
        public void InsertAfter(string Text) => R.InsertAfter(Text ?? "");
        public void InsertParagraphBefore() => R.InsertParagraphBefore();
        public void InsertParagraphAfter() => R.InsertParagraphAfter();
        public int Delete(ref object Unit, ref object Count) => R.Delete(Arg.Int(Unit, Story.Character), Arg.Int(Count, 1));
        public void Cut() => R.Cut();
        public void Paste() => R.Paste();
        public int ComputeStatistics(WdStatistic Statistic) => R.ComputeStatistics((int)Statistic);

        /// <summary>
        /// Only the range and a separator that is omitted or wdSeparateByParagraphs are used; any
        /// other separator throws, and the row and column counts, the width and all formatting and
        /// AutoFit arguments are never passed on. In Word, text can also be split by tabs, commas
        /// or any other character, and those arguments shape the table.
        /// </summary>
        public Table ConvertToTable(ref object Separator, ref object NumRows, ref object NumColumns, ref object InitialColumnWidth,
            ref object Format, ref object ApplyBorders, ref object ApplyShading, ref object ApplyFont, ref object ApplyColor,
            ref object ApplyHeadingRows, ref object ApplyLastRow, ref object ApplyFirstColumn, ref object ApplyLastColumn,
            ref object AutoFit, ref object AutoFitBehavior, ref object DefaultTableBehavior)
        {
            if (Arg.Int(Separator, 0) != (int)WdTableFieldSeparator.wdSeparateByParagraphs)
                throw new NotSupportedException("The Word stand-in converts text to a table by paragraphs only.");
            return new TableImpl(Doc.ConvertToTable(R));
        }

        public override string ToString() => R.ToString();
    }

    internal sealed class RangeInformationImpl : RangeInformation
    {
        readonly LiveRange r;
        public RangeInformationImpl(LiveRange r) { this.r = r; }
        public object this[WdInformation Type] => r.Information((int)Type);
    }

    internal sealed class TextRetrievalModeImpl : TextRetrievalMode
    {
        readonly LiveRange r;
        public TextRetrievalModeImpl(LiveRange r) { this.r = r; }
        public bool IncludeHiddenText { get => r.ShowsHidden; set => r.IncludeHidden = value; }
        public bool IncludeFieldCodes { get => r.ShowsCodes; set => r.IncludeFieldCodes = value; }
    }

    internal sealed class FindImpl : Find
    {
        readonly FindSpec f;
        public FindImpl(FindSpec f) { this.f = f; }
        public string Text { get => f.Text; set => f.Text = value ?? ""; }
        public Replacement Replacement => new ReplacementImpl(f);
        public Font Font { get => new FontImpl(new DictProps(f.Font)); set { f.Font.Clear(); new DictProps(f.Font).CopyFrom((value as FontImpl)?.P); } }
        public int Highlight { get => f.Highlight; set => f.Highlight = value; }
        public bool Forward { get => f.Forward; set => f.Forward = value; }
        public WdFindWrap Wrap { get => (WdFindWrap)f.Wrap; set => f.Wrap = (int)value; }
        public bool Format { get => f.Format; set => f.Format = value; }
        public bool MatchCase { get => f.MatchCase; set => f.MatchCase = value; }
        public bool MatchWholeWord { get => f.MatchWholeWord; set => f.MatchWholeWord = value; }
        public bool MatchWildcards { get => f.MatchWildcards; set => f.MatchWildcards = value; }
        public bool Found => f.Found;
        public void ClearFormatting() => f.ClearFormatting();
        /// <summary>The engine has no fuzzy (sounds-like, all word forms, Asian) matching to clear.</summary>
        public void ClearAllFuzzyOptions() { }

        /// <summary>Arguments given set the Find's properties (as in Word); MatchSoundsLike, MatchAllWordForms and
        /// the Arabic and control options have no counterpart in the engine and are not looked at.</summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            if (Arg.Given(FindText)) f.Text = Arg.Str(FindText);
            f.MatchCase = Arg.Bool(MatchCase, f.MatchCase);
            f.MatchWholeWord = Arg.Bool(MatchWholeWord, f.MatchWholeWord);
            f.MatchWildcards = Arg.Bool(MatchWildcards, f.MatchWildcards);
            f.Forward = Arg.Bool(Forward, f.Forward);
            f.Wrap = Arg.Int(Wrap, f.Wrap);
            f.Format = Arg.Bool(Format, f.Format);
            if (Arg.Given(ReplaceWith)) f.ReplaceText = Arg.Str(ReplaceWith);
            return f.Execute(Arg.Int(Replace, 0));
        }
    }

    internal sealed class ReplacementImpl : Replacement
    {
        readonly FindSpec f;
        public ReplacementImpl(FindSpec f) { this.f = f; }
        public string Text { get => f.ReplaceText; set => f.ReplaceText = value ?? ""; }
        /// <summary>As in Word, formatting set here turns the Find's Format on, so the replace applies it.</summary>
        public Font Font { get => new FontImpl(Props()); set { f.ReplaceFont.Clear(); Props().CopyFrom((value as FontImpl)?.P); } }
        DictProps Props() => new DictProps(f.ReplaceFont, false, () => f.Format = true);
        public int Highlight { get => f.ReplaceHighlight; set { f.ReplaceHighlight = value; if (value != PropSet.Undefined) f.Format = true; } }
        public void ClearFormatting() => f.ClearReplacementFormatting();
    }

    internal sealed class FontImpl : Font, IValid
    {
        public readonly Props P;
        public FontImpl(Props p) { P = p; }
        public bool Valid => P.Valid;
        public string Name { get => P.S("Name"); set => P.Set("Name", value); }
        public string NameFarEast { get => P.S("NameFarEast"); set => P.Set("NameFarEast", value); }
        public float Size { get => P.F("Size"); set => P.Set("Size", value); }
        public float SizeBi { get => P.F("SizeBi"); set => P.Set("SizeBi", value); }
        public int Bold { get => P.I("Bold"); set => P.Set("Bold", value); }
        public int Italic { get => P.I("Italic"); set => P.Set("Italic", value); }
        public WdUnderline Underline { get => (WdUnderline)P.I("Underline"); set => P.Set("Underline", (int)value); }
        public WdColor UnderlineColor { get => (WdColor)P.I("UnderlineColor"); set => P.Set("UnderlineColor", (int)value); }
        public WdColor Color { get => (WdColor)P.I("Color"); set => P.Set("Color", (int)value); }
        public int Hidden { get => P.I("Hidden"); set => P.Set("Hidden", value); }
        public int AllCaps { get => P.I("AllCaps"); set => P.Set("AllCaps", value); }
        public int SmallCaps { get => P.I("SmallCaps"); set => P.Set("SmallCaps", value); }
        public int StrikeThrough { get => P.I("StrikeThrough"); set => P.Set("StrikeThrough", value); }
        public int DoubleStrikeThrough { get => P.I("DoubleStrikeThrough"); set => P.Set("DoubleStrikeThrough", value); }
        public int Superscript { get => P.I("Superscript"); set => P.Set("Superscript", value); }
        public int Subscript { get => P.I("Subscript"); set => P.Set("Subscript", value); }
        public int Emboss { get => P.I("Emboss"); set => P.Set("Emboss", value); }
        public int Engrave { get => P.I("Engrave"); set => P.Set("Engrave", value); }
        public int Outline { get => P.I("Outline"); set => P.Set("Outline", value); }
        public int Shadow { get => P.I("Shadow"); set => P.Set("Shadow", value); }
        public float Spacing { get => P.F("Spacing"); set => P.Set("Spacing", value); }
        public int Scaling { get => P.I("Scaling"); set => P.Set("Scaling", value); }
        public int Position { get => P.I("Position"); set => P.Set("Position", value); }
        public float Kerning { get => P.F("Kerning"); set => P.Set("Kerning", value); }
        public WdAnimation Animation { get => (WdAnimation)P.I("Animation"); set => P.Set("Animation", (int)value); }
        public WdEmphasisMark EmphasisMark { get => (WdEmphasisMark)P.I("EmphasisMark"); set => P.Set("EmphasisMark", (int)value); }
        public bool DisableCharacterSpaceGrid { get => P.B("DisableCharacterSpaceGrid"); set => P.Set("DisableCharacterSpaceGrid", value); }
        // Word 2010's OpenType properties, which the add-in reads and sets by name (as ints: WdLigatures etc.).
        public int ContextualAlternates { get => P.I("ContextualAlternates"); set => P.Set("ContextualAlternates", value); }
        public int Ligatures { get => P.I("Ligatures"); set => P.Set("Ligatures", value); }
        public int NumberSpacing { get => P.I("NumberSpacing"); set => P.Set("NumberSpacing", value); }
        public int NumberForm { get => P.I("NumberForm"); set => P.Set("NumberForm", value); }
        public int StylisticSet { get => P.I("StylisticSet"); set => P.Set("StylisticSet", value); }
        public Shading Shading => new ShadingImpl(P);
        public void Reset() => P.Reset();
    }

    internal sealed class ShadingImpl : Shading
    {
        readonly Props p;
        public ShadingImpl(Props p) { this.p = p; }
        public WdTextureIndex Texture { get => (WdTextureIndex)p.I("ShadingTexture"); set => p.Set("ShadingTexture", (int)value); }
        public WdColor ForegroundPatternColor { get => (WdColor)p.I("ShadingFore"); set => p.Set("ShadingFore", (int)value); }
        public WdColor BackgroundPatternColor { get => (WdColor)p.I("ShadingBack"); set => p.Set("ShadingBack", (int)value); }
    }

    internal sealed class ParagraphFormatImpl : ParagraphFormat
    {
        readonly Props p;
        readonly LiveRange r;
        public ParagraphFormatImpl(Props p, LiveRange r) { this.p = p; this.r = r; }

        public void CopyFrom(ParagraphFormatImpl other)
        {
            if (other == null) return;
            p.CopyFrom(other.p);
            if (r != null && other.r != null) r.TabStops = other.r.TabStops;
        }

        public WdParagraphAlignment Alignment { get => (WdParagraphAlignment)p.I("Alignment"); set => p.Set("Alignment", (int)value); }
        public float LeftIndent { get => p.F("LeftIndent"); set => p.Set("LeftIndent", value); }
        public float RightIndent { get => p.F("RightIndent"); set => p.Set("RightIndent", value); }
        public float FirstLineIndent { get => p.F("FirstLineIndent"); set => p.Set("FirstLineIndent", value); }
        public float CharacterUnitLeftIndent { get => p.F("CharacterUnitLeftIndent"); set => p.Set("CharacterUnitLeftIndent", value); }
        public float CharacterUnitRightIndent { get => p.F("CharacterUnitRightIndent"); set => p.Set("CharacterUnitRightIndent", value); }
        public float CharacterUnitFirstLineIndent { get => p.F("CharacterUnitFirstLineIndent"); set => p.Set("CharacterUnitFirstLineIndent", value); }
        public float SpaceBefore { get => p.F("SpaceBefore"); set => p.Set("SpaceBefore", value); }
        public float SpaceAfter { get => p.F("SpaceAfter"); set => p.Set("SpaceAfter", value); }
        public int SpaceBeforeAuto { get => p.I("SpaceBeforeAuto"); set => p.Set("SpaceBeforeAuto", value); }
        public int SpaceAfterAuto { get => p.I("SpaceAfterAuto"); set => p.Set("SpaceAfterAuto", value); }
        public float LineUnitBefore { get => p.F("LineUnitBefore"); set => p.Set("LineUnitBefore", value); }
        public float LineUnitAfter { get => p.F("LineUnitAfter"); set => p.Set("LineUnitAfter", value); }
        public float LineSpacing { get => p.F("LineSpacing"); set => p.Set("LineSpacing", value); }
        public WdLineSpacing LineSpacingRule { get => (WdLineSpacing)p.I("LineSpacingRule"); set => p.Set("LineSpacingRule", (int)value); }
        public WdOutlineLevel OutlineLevel { get => (WdOutlineLevel)p.I("OutlineLevel"); set => p.Set("OutlineLevel", (int)value); }
        public int KeepTogether { get => p.I("KeepTogether"); set => p.Set("KeepTogether", value); }
        public int KeepWithNext { get => p.I("KeepWithNext"); set => p.Set("KeepWithNext", value); }
        public int PageBreakBefore { get => p.I("PageBreakBefore"); set => p.Set("PageBreakBefore", value); }
        public int WidowControl { get => p.I("WidowControl"); set => p.Set("WidowControl", value); }
        public int NoLineNumber { get => p.I("NoLineNumber"); set => p.Set("NoLineNumber", value); }
        public int Hyphenation { get => p.I("Hyphenation"); set => p.Set("Hyphenation", value); }
        public int AutoAdjustRightIndent { get => p.I("AutoAdjustRightIndent"); set => p.Set("AutoAdjustRightIndent", value); }
        public int DisableLineHeightGrid { get => p.I("DisableLineHeightGrid"); set => p.Set("DisableLineHeightGrid", value); }
        public int FarEastLineBreakControl { get => p.I("FarEastLineBreakControl"); set => p.Set("FarEastLineBreakControl", value); }
        public int WordWrap { get => p.I("WordWrap"); set => p.Set("WordWrap", value); }
        public int HangingPunctuation { get => p.I("HangingPunctuation"); set => p.Set("HangingPunctuation", value); }
        public int HalfWidthPunctuationOnTopOfLine { get => p.I("HalfWidthPunctuationOnTopOfLine"); set => p.Set("HalfWidthPunctuationOnTopOfLine", value); }
        public int AddSpaceBetweenFarEastAndAlpha { get => p.I("AddSpaceBetweenFarEastAndAlpha"); set => p.Set("AddSpaceBetweenFarEastAndAlpha", value); }
        public int AddSpaceBetweenFarEastAndDigit { get => p.I("AddSpaceBetweenFarEastAndDigit"); set => p.Set("AddSpaceBetweenFarEastAndDigit", value); }
        public WdBaselineAlignment BaseLineAlignment { get => (WdBaselineAlignment)p.I("BaseLineAlignment"); set => p.Set("BaseLineAlignment", (int)value); }
        // Word 2007's, which the add-in reads and sets by name (TextboxTightWrap as a WdTextboxTightWrap int).
        public int MirrorIndents { get => p.I("MirrorIndents"); set => p.Set("MirrorIndents", value); }
        public int TextboxTightWrap { get => p.I("TextboxTightWrap"); set => p.Set("TextboxTightWrap", value); }
        public TabStops TabStops
        {
            get => r == null ? null : new TabStopsImpl(r, this);
            set { if (r != null && value is TabStopsImpl t) r.TabStops = t.R.TabStops; }
        }
        public Shading Shading => new ShadingImpl(p);
    }

    internal sealed class ParagraphImpl : Paragraph, IValid
    {
        readonly LiveRange r;
        public ParagraphImpl(LiveRange r) { this.r = r; }
        public bool Valid => DocumentImpl.IsOpen(r.Doc);
        ParagraphFormatImpl F => new ParagraphFormatImpl(new RangeProps(r, true), r);
        /// <summary>A range of its own each time (the caller may move it; the paragraph stays).</summary>
        public Range Range => new RangeImpl(r.Duplicate());
        public ParagraphFormat Format { get => F; set => F.CopyFrom(value as ParagraphFormatImpl); }
        public int KeepTogether { get => F.KeepTogether; set => F.KeepTogether = value; }
        public int KeepWithNext { get => F.KeepWithNext; set => F.KeepWithNext = value; }
        public int PageBreakBefore { get => F.PageBreakBefore; set => F.PageBreakBefore = value; }
        public float SpaceBefore { get => F.SpaceBefore; set => F.SpaceBefore = value; }
        public float SpaceAfter { get => F.SpaceAfter; set => F.SpaceAfter = value; }
    }

    internal sealed class ParagraphsImpl : Coll<LiveRange, Paragraph>, Paragraphs
    {
        public ParagraphsImpl(DocModel d, Func<List<LiveRange>> src, Func<object> key, Func<int> version = null) : base(d, src, p => new ParagraphImpl(p), key, version) { }
    }

    internal sealed class ListParagraphsImpl : Coll<LiveRange, Paragraph>, ListParagraphs
    {
        public ListParagraphsImpl(DocModel d, Func<List<LiveRange>> src, Func<object> key, Func<int> version = null) : base(d, src, p => new ParagraphImpl(p), key, version) { }
    }

    internal sealed class WordsImpl : Coll<LiveRange, Range>, Words
    {
        public WordsImpl(DocModel d, Func<List<LiveRange>> src, Func<object> key, Func<int> version = null) : base(d, src, l => RangeImpl.Of(l.Duplicate()), key, version) { }
    }

    internal sealed class SentencesImpl : Coll<LiveRange, Range>, Sentences
    {
        public SentencesImpl(DocModel d, Func<List<LiveRange>> src, Func<object> key, Func<int> version = null) : base(d, src, l => RangeImpl.Of(l.Duplicate()), key, version) { }
    }

    /// <summary>Range.Characters: one range per character, made when asked (a collapsed range: the character after it).</summary>
    internal sealed class CharactersImpl : Characters
    {
        readonly LiveRange r;
        public CharactersImpl(LiveRange r) { this.r = r; }
        int From => r.IsCollapsed ? Math.Min(r.Start, Math.Max(0, r.StoryLength - 1)) : r.Start;
        public int Count => r.IsCollapsed ? (r.StoryLength > 0 ? 1 : 0) : r.End - r.Start;
        public Range this[int Index] => Index >= 1 && Index <= Count ? new RangeImpl(r.Story.Range(From + Index - 1, From + Index)) : throw Arg.NoMember();
        public IEnumerator GetEnumerator() { for (int i = 1; i <= Count; i++) yield return this[i]; }
    }

    /// <summary>The first story of each type (Word's StoryRanges; NextStoryRange reaches the others).</summary>
    internal sealed class StoryRangesImpl : StoryRanges
    {
        readonly DocModel d;
        public StoryRangesImpl(DocModel d) { this.d = d; }
        public Range this[WdStoryType Index] => Of(d.StoryOf((int)Index)) ?? throw Arg.NoMember();
        static Range Of(Story st) => st == null ? null : new RangeImpl(st.Content);
        public IEnumerator GetEnumerator() => d.Stories.GroupBy(s => s.Type).OrderBy(g => g.Key).Select(g => Of(g.First())).ToList().GetEnumerator();
    }

    internal sealed class TabStopsImpl : TabStops
    {
        public readonly LiveRange R;
        public TabStopsImpl(LiveRange r, object parent) { R = r; Parent = parent; }
        public object Parent { get; }
        public int Count => R.TabStops.Count;
        /// <summary>The n-th tab stop from the left (1-based).</summary>
        public TabStop this[object Index] => R.TabStops is var tabs && Arg.Int(Index, 0) is int i && i >= 1 && i <= tabs.Count
            ? new TabStopImpl(tabs[i - 1]) : throw Arg.NoMember();

        public TabStop Add(float Position, ref object Alignment, ref object Leader)
        {
            var tabs = R.TabStops;
            tabs.RemoveAll(t => Math.Abs(t.Item1 - Position) < 0.05f);
            var tab = Tuple.Create(Position, Arg.Int(Alignment, 0), Arg.Int(Leader, 0));
            tabs.Add(tab);
            R.TabStops = tabs;
            return new TabStopImpl(tab);
        }

        public void ClearAll() => R.TabStops = new List<Tuple<float, int, int>>();
    }

    /// <summary>A tab stop as it was read: position (points), alignment, leader.</summary>
    internal sealed class TabStopImpl : TabStop
    {
        readonly Tuple<float, int, int> t;
        public TabStopImpl(Tuple<float, int, int> t) { this.t = t; }
        public float Position => t.Item1;
        public WdTabAlignment Alignment => (WdTabAlignment)t.Item2;
        public WdTabLeader Leader => (WdTabLeader)t.Item3;
    }

    internal sealed class ListFormatImpl : ListFormat
    {
        readonly LiveRange r;
        public ListFormatImpl(LiveRange r) { this.r = r; }
        public string ListString => r.ListString;
        public WdListType ListType => (WdListType)r.ListType;
        /// <summary>
        /// NumberType is ignored in both of these methods, so the engine's RemoveNumbers and
        /// ConvertNumbersToText run the same whatever kind is asked for; in Word, NumberType limits
        /// the call to paragraph numbers, LISTNUM fields or all numbers.
        /// </summary>
        public void RemoveNumbers(ref object NumberType) => r.RemoveNumbers();
        public void ConvertNumbersToText(ref object NumberType) => r.ConvertNumbersToText();
    }

    /// <summary>Borders kept as values of a table or cell: "Border&lt;type&gt;.LineStyle" and so on.</summary>
    internal sealed class BordersImpl : Borders
    {
        readonly Props p;
        public BordersImpl(Props p) { this.p = p; }
        public bool Shadow { get => p.Get("Border.Shadow") is int v && v != 0; set => p.Set("Border.Shadow", value); }
        public Border this[WdBorderType Index] => new BorderImpl(p, "Border" + (int)Index + ".");
    }

    internal sealed class BorderImpl : Border
    {
        readonly Props p;
        readonly string k;
        public BorderImpl(Props p, string k) { this.p = p; this.k = k; }
        int Get(string name, int def) => p.Get(k + name) is object v ? Convert.ToInt32(v) : def;
        public WdColor Color { get => (WdColor)Get("Color", (int)WdColor.wdColorAutomatic); set => p.Set(k + "Color", (int)value); }
        public WdLineStyle LineStyle { get => (WdLineStyle)Get("LineStyle", 0); set => p.Set(k + "LineStyle", (int)value); }
        public WdLineWidth LineWidth { get => (WdLineWidth)Get("LineWidth", (int)WdLineWidth.wdLineWidth050pt); set => p.Set(k + "LineWidth", (int)value); }
    }

    internal sealed class HyperlinksImpl : Coll<DocField, Hyperlink>, Hyperlinks
    {
        /// <summary>
        /// Each item is a new HyperlinkImpl with no members, which keeps nothing of the HYPERLINK
        /// field it came from; in Word, a Hyperlink gives its address, display text and range.
        /// </summary>
        public HyperlinksImpl(DocModel d, Func<List<DocField>> src, Func<object> key) : base(d, src, f => new HyperlinkImpl(), key) { }
    }

    internal sealed class HyperlinkImpl : Hyperlink { }
}
