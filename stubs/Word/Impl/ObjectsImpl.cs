// Stand-in for Microsoft Word's object model: the classes behind Objects.cs's interfaces (tables, fields,
// bookmarks, revisions, notes, comments, shapes, tables of contents), each delegating to the engine's
// DocTable, DocField, DocBookmark, DocRevision, DocNote, DocComment and DocShape.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word.Model;

namespace Microsoft.Office.Interop.Word.Impl
{
    internal sealed class TableImpl : Table, IValid
    {
        public readonly DocTable T;
        public TableImpl(DocTable t) { T = t; }
        public bool Valid => DocumentImpl.IsOpen(T.Story.Doc) && T.RowCount > 0;
        Props P => new TableProps(T.Prop, T.SetProp);
        public Range Range => new RangeImpl(T.Span.Duplicate());
        public Rows Rows => new RowsImpl(T.Story.Doc, () => T.Rows, null);
        public Columns Columns => new ColumnsImpl(T);
        /// <summary>The engine keeps no tables inside cells.</summary>
        public Tables Tables => new TablesImpl(T.Story.Doc, () => new List<DocTable>(), null);
        public Borders Borders => new BordersImpl(P);
        public bool Uniform => T.Rows.Select(r => r.Cells.Count).Distinct().Count() <= 1;
        public float PreferredWidth { get => P.F("PreferredWidth"); set => P.Set("PreferredWidth", value); }
        public WdPreferredWidthType PreferredWidthType { get => (WdPreferredWidthType)P.I("PreferredWidthType"); set => P.Set("PreferredWidthType", (int)value); }
        public void Select() => T.Story.Doc.Select(T.Span);
    }

    internal sealed class TablesImpl : Coll<DocTable, Table>, Tables
    {
        public TablesImpl(DocModel d, Func<List<DocTable>> src, Func<object> key) : base(d, src, t => new TableImpl(t), key) { }

        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            var at = RangeImpl.Live(Range) ?? throw new ArgumentNullException(nameof(Range));
            // AutoFitBehavior is never read in this stub, so the new table's sizing does not
            // follow it; in Word it chooses how the table sizes its columns when
            // DefaultTableBehavior is wdWord9TableBehavior.
            var t = at.Doc.AddTable(at, NumRows, NumColumns);
            // wdWord9TableBehavior draws single borders round every cell; Word8 behaviour (the default) draws none.
            if (Arg.Int(DefaultTableBehavior, 0) == (int)WdDefaultTableBehavior.wdWord9TableBehavior)
                foreach (var b in new[] { -1, -2, -3, -4, -5, -6 }) t.SetProp("Border" + b + ".LineStyle", 1);
            return new TableImpl(t);
        }
    }

    internal sealed class RowImpl : Row
    {
        readonly DocRow r;
        public RowImpl(DocRow r) { this.r = r; }
        public Cells Cells => new CellsImpl(r.Table.Story.Doc, () => r.Cells, null);
    }

    /// <summary>Rows of a table or of a range: what is set is set on each row (alignment and indent on their tables).</summary>
    internal sealed class RowsImpl : Coll<DocRow, Row>, Rows
    {
        public RowsImpl(DocModel d, Func<List<DocRow>> src, Func<object> key) : base(d, src, r => new RowImpl(r), key) { }
        object Get(string key) => Items.Select(r => r.Prop(key)).Distinct().Count() == 1 ? Items[0].Prop(key) : PropSet.Undefined;
        void Set(string key, object v) { foreach (var r in Items.ToList()) r.SetProp(key, v); }
        public WdRowHeightRule HeightRule { get => (WdRowHeightRule)Convert.ToInt32(Get("HeightRule")); set => Set("HeightRule", (int)value); }
        public WdRowAlignment Alignment { get => (WdRowAlignment)Convert.ToInt32(Get("Alignment.Row")); set => Set("Alignment.Row", (int)value); }
        public float LeftIndent { get => Convert.ToSingle(Get("LeftIndent.Row")); set => Set("LeftIndent.Row", value); }

        public void Select()
        {
            if (Items.Count == 0) return;
            var first = Items[0].Range; var last = Items[Items.Count - 1].Range;
            first.Doc.Select(first.Story.Range(first.Start, last.End));
        }
    }

    internal sealed class ColumnImpl : Column
    {
        readonly DocTable t;
        readonly int col;
        public ColumnImpl(DocTable t, int col) { this.t = t; this.col = col; }
        List<DocCell> All => t.ColumnCells(col);
        object Get(string key) => All.Select(c => c.Prop(key)).Distinct().Count() == 1 ? All[0].Prop(key) : PropSet.Undefined;
        void Set(string key, object v) { foreach (var c in All) c.SetProp(key, v); }
        public Cells Cells => new CellsImpl(t.Story.Doc, () => All, null);
        public float Width { get => Convert.ToSingle(Get("Width")); set => Set("Width", value); }
        public float PreferredWidth { get => Convert.ToSingle(Get("PreferredWidth")); set => Set("PreferredWidth", value); }
        public WdPreferredWidthType PreferredWidthType { get => (WdPreferredWidthType)Convert.ToInt32(Get("PreferredWidthType")); set => Set("PreferredWidthType", (int)value); }

        public void Select()
        {
            var cells = All;
            if (cells.Count > 0) t.Story.Doc.Select(new LiveRange(t.Story, cells[0].Range.Start, cells[cells.Count - 1].Range.End) { Block = cells });
        }

        public void Delete() => t.DeleteColumn(col);
        public int Index => col;
    }

    internal sealed class ColumnsImpl : Columns
    {
        readonly DocTable t;
        public ColumnsImpl(DocTable t) { this.t = t; }
        public int Count => t.ColumnCount;
        public Column this[int Index] => Index >= 1 && Index <= Count ? new ColumnImpl(t, Index) : throw Arg.NoMember();
        public global::System.Collections.IEnumerator GetEnumerator() => Enumerable.Range(1, Count).Select(i => (Column)new ColumnImpl(t, i)).ToList().GetEnumerator();

        public Column Add(ref object BeforeColumn)
        {
            int before = (BeforeColumn as ColumnImpl)?.Index ?? 0;
            t.AddColumn(before);
            return new ColumnImpl(t, before >= 1 ? before : t.ColumnCount);
        }

        /// <summary>Every column gets the same width, the table's width shared out.</summary>
        public void DistributeWidth()
        {
            var widths = Enumerable.Range(1, Count).Select(i => t.ColumnCells(i).Select(c => Convert.ToSingle(c.Prop("Width"))).DefaultIfEmpty(0).Max()).ToList();
            float each = widths.Count == 0 ? 0 : widths.Sum() / widths.Count;
            foreach (var c in t.AllCells()) c.SetProp("Width", each);
        }
    }

    internal sealed class CellImpl : Cell
    {
        readonly DocCell c;
        public CellImpl(DocCell c) { this.c = c; }
        Props P => new TableProps(c.Prop, c.SetProp);
        public Range Range => new RangeImpl(c.Range.Duplicate());
        public int RowIndex => c.RowIndex;
        public int ColumnIndex => c.ColumnIndex;
        public float Height => Convert.ToSingle(c.Table.RowProp(c.RowIndex, "Height"));
        public float TopPadding => P.F("TopPadding");
        public float BottomPadding => P.F("BottomPadding");
        public Borders Borders => new BordersImpl(P);
    }

    internal sealed class CellsImpl : Coll<DocCell, Cell>, Cells
    {
        public CellsImpl(DocModel d, Func<List<DocCell>> src, Func<object> key) : base(d, src, c => new CellImpl(c), key) { }
    }

    internal sealed class FieldImpl : Field, IValid
    {
        readonly DocField f;
        public FieldImpl(DocField f) { this.f = f; }
        public bool Valid => DocumentImpl.IsOpen(f.Story.Doc) && f.Range.End - f.Range.Start >= 2
            && f.Story[f.Range.Start] == '\x13' && f.Story[f.Range.End - 1] == '\x15';
        public WdFieldType Type => (WdFieldType)f.Type;
        public Range Code => new RangeImpl(f.Code);
        public Range Result => new RangeImpl(f.Result);
        public void Unlink() => f.Unlink();
    }

    internal sealed class FieldsImpl : Coll<DocField, Field>, Fields
    {
        public FieldsImpl(DocModel d, Func<List<DocField>> src, Func<object> key) : base(d, src, f => new FieldImpl(f), key) { }
    }

    internal sealed class BookmarkImpl : Bookmark, IValid
    {
        readonly DocBookmark b;
        public BookmarkImpl(DocBookmark b) { this.b = b; }
        public bool Valid => DocumentImpl.IsOpen(b.Doc) && b.Doc.Bookmarks.Contains(b);
        public string Name => b.Name;
        public Range Range => new RangeImpl(b.Range.Duplicate());
        public void Delete() => b.Delete();
    }

    /// <summary>Bookmarks of a document or range; names starting with '_' (hidden) count only with ShowHidden on.</summary>
    internal sealed class BookmarksImpl : Coll<DocBookmark, Bookmark>, Bookmarks
    {
        sealed class ShowFlag { public bool On; }
        readonly DocModel d;
        readonly Func<LiveRange> range;
        readonly ShowFlag flag;

        BookmarksImpl(DocModel d, Func<LiveRange> range, ShowFlag show)
            : base(d, () => (range?.Invoke()?.Bookmarks ?? d.Bookmarks.OrderBy(b => b.Range.Start).ToList()).Where(b => show.On || !b.Name.StartsWith("_")).ToList(),
                b => new BookmarkImpl(b), () => (range?.Invoke() is LiveRange r ? (r.Start, r.End) : (0, 0), show.On))
        { this.d = d; this.range = range; flag = show; }

        /// <summary>The document's bookmarks (range null) or those of the range the function gives.</summary>
        public static BookmarksImpl Make(DocModel d, Func<LiveRange> range) => new BookmarksImpl(d, range, new ShowFlag());

        public bool ShowHidden { get => flag.On; set => flag.On = value; }
        public Bookmark Add(string Name, ref object Range)
        {
            var r = Range is Range rr ? RangeImpl.Live(rr) : range?.Invoke() ?? d.Selection;
            return new BookmarkImpl(d.AddBookmark(Name, r));
        }
        public bool Exists(string Name) => d.Bookmark(Name) != null;
    }

    internal sealed class RevisionImpl : Revision
    {
        readonly DocRevision r;
        public RevisionImpl(DocRevision r) { this.r = r; }
        public WdRevisionType Type => (WdRevisionType)r.Type;
        public Range Range => new RangeImpl(r.Range.Duplicate());
        public DateTime Date => r.Date;
        public DocRevision Model => r;
    }

    internal sealed class RevisionsImpl : Coll<DocRevision, Revision>, Revisions
    {
        public RevisionsImpl(DocModel d, Func<List<DocRevision>> src, Func<object> key) : base(d, src, r => new RevisionImpl(r), key) { }
    }

    internal sealed class NoteImpl : Footnote, Endnote, IValid
    {
        readonly DocNote n;
        public NoteImpl(DocNote n) { this.n = n; }
        public bool Valid => DocumentImpl.IsOpen(n.Doc) && n.Reference != null;
        public Range Reference => RangeImpl.Of(n.Reference);
        public int Index => n.Index;
    }

    internal sealed class FootnotesImpl : Coll<DocNote, Footnote>, Footnotes
    {
        public FootnotesImpl(DocModel d, Func<List<DocNote>> src, Func<object> key) : base(d, src, n => new NoteImpl(n), key) { }
    }

    internal sealed class EndnotesImpl : Coll<DocNote, Endnote>, Endnotes
    {
        public EndnotesImpl(DocModel d, Func<List<DocNote>> src, Func<object> key) : base(d, src, n => new NoteImpl(n), key) { }
    }

    internal sealed class NoteOptionsImpl : FootnoteOptions, EndnoteOptions
    {
        readonly DocModel d;
        readonly bool end;
        public NoteOptionsImpl(DocModel d, bool end) { this.d = d; this.end = end; }
        public WdNoteNumberStyle NumberStyle => (WdNoteNumberStyle)(end ? d.EndnoteNumberStyle : d.FootnoteNumberStyle);
    }

    internal sealed class CommentImpl : Comment
    {
        readonly DocComment c;
        public CommentImpl(DocComment c) { this.c = c; }
        public Range Scope => new RangeImpl(c.Scope.Duplicate());
    }

    internal sealed class CommentsImpl : Coll<DocComment, Comment>, Comments
    {
        public CommentsImpl(DocModel d, Func<List<DocComment>> src, Func<object> key) : base(d, () => src().OrderBy(c => c.Scope.Start).ToList(), c => new CommentImpl(c), key) { }
    }

    internal sealed class InlineShapeImpl : InlineShape
    {
        public readonly DocShape S;
        public InlineShapeImpl(DocShape s) { S = s; }
        public float Height => S.Height;
    }

    internal sealed class InlineShapesImpl : Coll<DocShape, InlineShape>, InlineShapes
    {
        public InlineShapesImpl(DocModel d, Func<List<DocShape>> src, Func<object> key) : base(d, src, s => new InlineShapeImpl(s), key) { }
    }

    internal sealed class ShapeImpl : Shape
    {
        readonly DocShape s;
        public ShapeImpl(DocShape s) { this.s = s; }
        public Range Anchor => RangeImpl.Of(s.Anchor);
        public float Height => s.Height;
        public MsoShapeType Type => s.TextStory != null ? MsoShapeType.msoTextBox : s.IsPicture ? MsoShapeType.msoPicture : MsoShapeType.msoAutoShape;
        public TextFrame TextFrame => new TextFrameImpl(s);
        public WrapFormat WrapFormat => new WrapFormatImpl(s);
    }

    internal sealed class ShapeRangeImpl : Coll<DocShape, Shape>, ShapeRange
    {
        public ShapeRangeImpl(DocModel d, Func<List<DocShape>> src, Func<object> key) : base(d, src, s => new ShapeImpl(s), key) { }
    }

    /// <summary>A shape's text and text-box settings, read from the drawing's body properties (DrawingML, VML).</summary>
    internal sealed class TextFrameImpl : TextFrame
    {
        readonly DocShape s;
        public TextFrameImpl(DocShape s) { this.s = s; }
        IEnumerable<global::System.Xml.Linq.XElement> All(string name) => s.Xml.Descendants().Where(e => e.Name.LocalName == name);
        string Body(string attr) => All("bodyPr").Select(b => (string)b.Attribute(attr)).FirstOrDefault(v => v != null);
        public Range TextRange => s.TextStory == null ? null : new RangeImpl(s.TextStory.Content);
        /// <summary>Whether text runs past the frame is a matter of layout on screen: never, here.</summary>
        public bool Overflowing => false;
        public MsoTriState HasText => s.TextStory != null && s.TextStory.ToString().Any(c => c != '\r') ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public MsoAutoSize AutoSize => All("spAutoFit").Any() || All("textbox").Any(t => ((string)t.Attribute("style") ?? "").Contains("mso-fit-shape-to-text:t"))
            ? MsoAutoSize.msoAutoSizeShapeToFitText : MsoAutoSize.msoAutoSizeNone;
        public MsoTextOrientation Orientation
        {
            get
            {
                string v = Body("vert");
                return v == "vert" || v == "eaVert" || v == "wordArtVert" ? MsoTextOrientation.msoTextOrientationDownward
                    : v == "vert270" ? MsoTextOrientation.msoTextOrientationUpward : MsoTextOrientation.msoTextOrientationHorizontal;
            }
        }
        public float MarginTop => Inset("tIns", 1);
        public float MarginBottom => Inset("bIns", 3);

        float Inset(string attr, int vmlIndex)
        {
            if (Body(attr) is string emu && long.TryParse(emu, out long v)) return v / 12700f;
            var vml = All("textbox").Select(t => (string)t.Attribute("inset")).FirstOrDefault(x => x != null)?.Split(',');
            if (vml != null && vml.Length > vmlIndex && vml[vmlIndex].Trim() is string part && part.Length > 0)
            {
                float n = float.Parse(new string(part.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()), global::System.Globalization.CultureInfo.InvariantCulture);
                return part.EndsWith("in") ? n * 72 : part.EndsWith("mm") ? n * 72 / 25.4f : part.EndsWith("cm") ? n * 72 / 2.54f : n;
            }
            return 3.6f;
        }
    }

    /// <summary>WdWrapType from the drawing: inline 7, square 0, tight 1, through 2, top and bottom 4, in front 3, behind 5.</summary>
    internal sealed class WrapFormatImpl : WrapFormat
    {
        readonly DocShape s;
        public WrapFormatImpl(DocShape s) { this.s = s; }
        public WdWrapType Type
        {
            get
            {
                if (s.Inline) return WdWrapType.wdWrapInline;
                foreach (var e in s.Xml.Descendants())
                    switch (e.Name.LocalName)
                    {
                        case "wrapSquare": return (WdWrapType)0;
                        case "wrapTight": return (WdWrapType)1;
                        case "wrapThrough": return (WdWrapType)2;
                        case "wrapTopAndBottom": return (WdWrapType)4;
                        case "wrapNone": return (WdWrapType)((string)e.Parent.Attribute("behindDoc") == "1" ? 5 : 3);
                    }
                return (WdWrapType)3;
            }
        }
    }

    internal sealed class TableOfContentsImpl : TableOfContents
    {
        readonly DocField f;
        public TableOfContentsImpl(DocField f) { this.f = f; }
        public Range Range => new RangeImpl(f.Result);
    }

    internal sealed class TablesOfContentsImpl : Coll<DocField, TableOfContents>, TablesOfContents
    {
        public TablesOfContentsImpl(DocModel d) : base(d, () => d.Fields.Where(f => f.Type == (int)WdFieldType.wdFieldTOC).ToList(), f => new TableOfContentsImpl(f)) { }
    }

    /// <summary>The document's styles by name or WdBuiltinStyle (wdStyleNormal: the style of paragraphs that name none).</summary>
    internal sealed class StylesImpl : Styles
    {
        readonly StyleSheet st;
        public StylesImpl(StyleSheet st) { this.st = st; }
        /// <summary>
        /// Only a style name or wdStyleNormal finds a style in this stub, and any other
        /// WdBuiltinStyle value throws the missing-member error, unlike Word, which resolves every
        /// built-in style constant.
        /// </summary>
        public Style this[object Index] =>
            (Index is string name ? st.ByName(name)?.Name : Arg.Int(Index, 0) == (int)WdBuiltinStyle.wdStyleNormal ? st.DefaultParaName : null) is string n
                ? new StyleImpl(st, n) : throw Arg.NoMember();
    }

    /// <summary>A style's font: what text of the style gets from the style sheet (read only here).</summary>
    internal sealed class StyleImpl : Style
    {
        readonly StyleSheet st;
        readonly string name;
        public StyleImpl(StyleSheet st, string name) { this.st = st; this.name = name; }
        /// <summary>
        /// Reading a property gives the style sheet's font for the style, but setting one throws
        /// NotSupportedException in this stub, unlike Word, where setting a property of Style.Font
        /// changes the style's definition.
        /// </summary>
        public Font Font => new FontImpl(new TableProps(k => st.IsCharacterStyle(name) ? st.CharFont(name).Get(k) : st.BaseFont(name).Get(k),
            (k, v) => throw new NotSupportedException("The stand-in does not change a style's font.")));
    }
}
