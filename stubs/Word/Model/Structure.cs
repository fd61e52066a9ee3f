// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): tables, cells,
// fields (read from the field marks in the text) and the styles that formatting is based on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Word.Model
{
    /// <summary>A table: a run of characters in a table; a cell ends with a cell mark, a row with a row mark.</summary>
    public sealed class DocTable
    {
        public readonly Story Story;
        public readonly LiveRange Range;
        public DocTable(Story st, int s, int e) { Story = st; Range = st.Range(s, e); }

        /// <summary>Rows: their cells as [start, end) and the position of the row mark.</summary>
        /// <summary>The whole table: text inserted at its start (into its first cell) lands before Range, which takes it back in.</summary>
        public LiveRange Span
        {
            get
            {
                int start = Range.Start;
                while (start > 0 && Story.C[start - 1].Is(CharData.InTable)) start--;
                if (start != Range.Start) Range.Start = start;
                return Range;
            }
        }

        List<Tuple<List<Tuple<int, int>>, int>> Layout()
        {
            var rows = new List<Tuple<List<Tuple<int, int>>, int>>();
            var cells = new List<Tuple<int, int>>();
            int cs = Span.Start;
            for (int i = Range.Start; i < Range.End; i++)
            {
                if (Story.T[i] != '\a' || !Story.C[i].Is(CharData.InTable)) continue;
                if (Story.C[i].Is(CharData.RowEnd)) { rows.Add(Tuple.Create(cells, i)); cells = new List<Tuple<int, int>>(); }
                else cells.Add(Tuple.Create(cs, i + 1));
                cs = i + 1;
            }
            return rows;
        }

        public int RowCount => Layout().Count;
        public int ColumnCount => Layout().Select(r => r.Item1.Count).DefaultIfEmpty(0).Max();

        public DocCell Cell(int row, int col)
        {
            var rows = Layout();
            if (row < 1 || row > rows.Count || col < 1 || col > rows[row - 1].Item1.Count) return null;
            var c = rows[row - 1].Item1[col - 1];
            return new DocCell(this, row, col, Story.Range(c.Item1, c.Item2));
        }

        public List<DocCell> AllCells() => Layout().SelectMany((r, ri) => r.Item1.Select((c, ci) => new DocCell(this, ri + 1, ci + 1, Story.Range(c.Item1, c.Item2)))).ToList();
        public List<DocCell> RowCells(int row) => AllCells().Where(c => c.RowIndex == row).ToList();
        public List<DocRow> Rows => Enumerable.Range(1, RowCount).Select(i => new DocRow(this, i)).ToList();
        public List<DocCell> ColumnCells(int col) => AllCells().Where(c => c.ColumnIndex == col).ToList();

        /// <summary>The row from its first cell to its row mark, inclusive.</summary>
        public LiveRange RowRange(int row)
        {
            var rows = Layout();
            if (row < 1 || row > rows.Count) return null;
            int start = row == 1 ? Range.Start : rows[row - 2].Item2 + 1;
            return Story.Range(start, rows[row - 1].Item2 + 1);
        }

        int RowMark(int row) => Layout()[row - 1].Item2;

        /// <summary>A row's value (Height, HeightRule, or any key the caller keeps), from its row mark.</summary>
        public object RowProp(int row, string key) => (Story.C[RowMark(row)].P ?? PropSet.Empty).Get(key, true);

        /// <summary>Sets a row value; row 0 sets it on every row.</summary>
        public void SetRowProp(int row, string key, object value)
        {
            var v = PropSet.Normalize(key, value, true);
            foreach (var m in row == 0 ? Layout().Select(r => r.Item2) : new[] { RowMark(row) })
            {
                var d = Story.C[m];
                d.P = (d.P ?? PropSet.Empty).With(key, v);
                Story.SetData(m, d);
            }
        }

        /// <summary>A table-wide value, kept on every row mark.</summary>
        public object Prop(string key) => RowCount > 0 ? RowProp(1, key) : null;
        public void SetProp(string key, object value) => SetRowProp(0, key, value);

        public void AddRow()
        {
            var rows = Layout();
            if (rows.Count == 0) return;
            var last = rows[rows.Count - 1];
            var marks = last.Item1.Select(c => Story.C[c.Item2 - 1]).Concat(new[] { Story.C[last.Item2] })
                .Select(d => new CharData { F = d.F, P = d.P, Flags = d.Flags }).ToArray();
            Story.RawInsert(last.Item2 + 1, new string('\a', marks.Length), marks);
            Range.End = Math.Max(Range.End, last.Item2 + 1 + marks.Length);
        }

        /// <summary>Columns.Add: a column before column `before` (1-based), or at the right when 0.</summary>
        public void AddColumn(int before = 0)
        {
            foreach (var r in Layout().AsEnumerable().Reverse())
            {
                bool inside = before >= 1 && before <= r.Item1.Count;
                int at = inside ? r.Item1[before - 1].Item1 : r.Item2;
                var src = r.Item1.Count > 0 ? Story.C[(inside ? r.Item1[before - 1] : r.Item1.Last()).Item2 - 1] : Story.C[r.Item2];
                Story.RawInsert(at, "\a", new[] { new CharData { F = src.F, P = src.P, Flags = CharData.InTable } });
            }
        }

        public void DeleteColumn(int col)
        {
            foreach (var r in Layout().AsEnumerable().Reverse())
                if (col >= 1 && col <= r.Item1.Count && r.Item1.Count > 1) Story.RawDelete(r.Item1[col - 1].Item1, r.Item1[col - 1].Item2);
        }

        public void DeleteRow(int row) { var r = RowRange(row); if (r != null) Story.RawDelete(r.Start, r.End); }
        public void Delete() => Story.RawDelete(Range.Start, Range.End);

        /// <summary>Table.ConvertToText: cells joined by sep, rows become paragraphs.</summary>
        public LiveRange ConvertToText(char sep = '\t')
        {
            int start = Range.Start;
            foreach (var r in Layout().AsEnumerable().Reverse())
            {
                Story.RawDelete(r.Item2, r.Item2 + 1);
                for (int k = r.Item1.Count - 1; k >= 0; k--) Story.SetChar(r.Item1[k].Item2 - 1, k == r.Item1.Count - 1 ? '\r' : sep);
            }
            int end = Range.End;
            for (int i = start; i < end; i++)
            {
                var d = Story.C[i];
                d.Flags = 0;
                if (Story.T[i] != '\r') d.P = null;
                Story.C[i] = d;
            }
            return Story.Range(start, end);
        }
    }

    public sealed class DocRow
    {
        public readonly DocTable Table;
        public readonly int Index;
        internal DocRow(DocTable t, int index) { Table = t; Index = index; }
        public LiveRange Range => Table.RowRange(Index);
        public List<DocCell> Cells => Table.RowCells(Index);
        public object Prop(string key) => Table.RowProp(Index, key);
        public void SetProp(string key, object value) => Table.SetRowProp(Index, key, value);
        public void Delete() => Table.DeleteRow(Index);
    }

    public sealed class DocCell
    {
        public readonly DocTable Table;
        public readonly int RowIndex, ColumnIndex;
        /// <summary>The cell's text with its cell mark.</summary>
        public readonly LiveRange Range;
        internal DocCell(DocTable t, int row, int col, LiveRange r) { Table = t; RowIndex = row; ColumnIndex = col; Range = r; }

        /// <summary>A cell value (Width or any key the caller keeps), from its cell mark.</summary>
        public object Prop(string key) => (Table.Story.C[Range.End - 1].P ?? PropSet.Empty).Get(key, true);

        public void SetProp(string key, object value)
        {
            var d = Table.Story.C[Range.End - 1];
            d.P = (d.P ?? PropSet.Empty).With(key, PropSet.Normalize(key, value, true));
            Table.Story.SetData(Range.End - 1, d);
        }
    }

    /// <summary>A field: begin mark (0x13), code, separator (0x14), result, end mark (0x15).</summary>
    public sealed class DocField
    {
        public readonly Story Story;
        /// <summary>From the begin mark to after the end mark.</summary>
        public readonly LiveRange Range;
        public DocField(Story st, int s, int e) { Story = st; Range = st.Range(s, e); }

        /// <summary>The separator's position, or -1.</summary>
        int Separator
        {
            get
            {
                int depth = 0;
                for (int i = Range.Start; i < Range.End - 1; i++)
                {
                    char c = Story.T[i];
                    if (c == '\x13') depth++;
                    else if (c == '\x15') depth--;
                    else if (c == '\x14' && depth == 1) return i;
                }
                return -1;
            }
        }

        int EndMark => Range.End - 1;
        public LiveRange Code { get { int sep = Separator; return Story.Range(Range.Start + 1, sep >= 0 ? sep : EndMark); } }
        public LiveRange Result { get { int sep = Separator; return sep >= 0 ? Story.Range(sep + 1, EndMark) : Story.Range(EndMark, EndMark); } }
        public string CodeText => Code.RawText;
        /// <summary>The WdFieldType value read from the code's first word.</summary>
        public int Type => FieldTypes.Of(CodeText);

        public bool ShowCodes
        {
            get => Story.C[Range.Start].Is(CharData.ShowCodes);
            set { var d = Story.C[Range.Start]; d.Flags = (byte)(value ? d.Flags | CharData.ShowCodes : d.Flags & ~CharData.ShowCodes); Story.SetData(Range.Start, d); }
        }

        /// <summary>Field.Unlink: the result stays as plain text.</summary>
        public void Unlink()
        {
            int sep = Separator;
            Story.RawDelete(EndMark, EndMark + 1);
            Story.RawDelete(Range.Start, sep >= 0 ? sep + 1 : Range.End);
        }

        public void Delete() => Story.Delete(Range.Start, Range.End);
    }

    public static class FieldTypes
    {
        static readonly string[] Names = ("REF XE - SET IF INDEX TC STYLEREF RD SEQ TOC INFO TITLE SUBJECT AUTHOR KEYWORDS COMMENTS " +
            "LASTSAVEDBY CREATEDATE SAVEDATE PRINTDATE REVNUM EDITTIME NUMPAGES NUMWORDS NUMCHARS FILENAME TEMPLATE DATE TIME PAGE = " +
            "QUOTE INCLUDE PAGEREF ASK FILLIN DATA NEXT NEXTIF SKIPIF MERGEREC DDE DDEAUTO GLOSSARY PRINT EQ GOTOBUTTON MACROBUTTON " +
            "AUTONUMOUT AUTONUMLGL AUTONUM IMPORT LINK SYMBOL EMBED MERGEFIELD USERNAME USERINITIALS USERADDRESS BARCODE DOCVARIABLE " +
            "SECTION SECTIONPAGES INCLUDEPICTURE INCLUDETEXT FILESIZE FORMTEXT FORMCHECKBOX NOTEREF TOA TA MERGESEQ - PRIVATE DATABASE " +
            "AUTOTEXT COMPARE ADDIN - FORMDROPDOWN ADVANCE DOCPROPERTY - CONTROL HYPERLINK AUTOTEXTLIST LISTNUM HTMLCONTROL BIDIOUTLINE " +
            "ADDRESSBLOCK GREETINGLINE SHAPE CITATION BIBLIOGRAPHY MERGEBARCODE DISPLAYBARCODE").Split(' ');

        /// <summary>The WdFieldType of a field code (wdFieldEmpty, -1, when unknown).</summary>
        public static int Of(string code)
        {
            string c = new string((code ?? "").Where(ch => ch >= ' ').ToArray()).Trim();
            if (c.StartsWith("=")) return 34;
            string word = c.Split(' ', '\\')[0].ToUpperInvariant();
            int i = word == "" || word == "-" ? -1 : Array.IndexOf(Names, word);
            return i < 0 ? -1 : i + 3;
        }

        public static string NameOf(int type) => type >= 3 && type - 3 < Names.Length && Names[type - 3] != "-" ? Names[type - 3] : "";
    }

    /// <summary>Numbered and bulleted paragraphs: the paragraph keys NumId (0 or none: no list) and ListLevel (1-9).</summary>
    public static class ListNumbers
    {
        static string[] Def(Story st, PropSet p, out int level)
        {
            level = (p.Get("ListLevel", true) as int? ?? 1) - 1;
            int id = p.Get("NumId", true) as int? ?? 0;
            return id != 0 && st.Doc.Lists.TryGetValue(id, out var levels) && levels.TryGetValue(level, out var d) ? d : null;
        }

        /// <summary>WdListType of the paragraph holding p: 0 none, 2 bullets, 3 simple numbering, 4 outline numbering.</summary>
        public static int Type(Story st, int p)
        {
            var pp = st.ParaAt(p);
            var d = Def(st, pp, out int level);
            if (d == null || d[0] == "none") return 0;
            // Only 0, 2, 3 and 4 come back here. Word's WdListType also has ListNum-only (1),
            // mixed numbering (5) and picture bullets (6), which this stub never reports. Its
            // outline test looks at whether any level's number text holds more than one %
            // placeholder; it does not look at the level definitions themselves.
            return d[0] == "bullet" ? 2 : st.Doc.Lists[(int)pp.Get("NumId", true)].Values.Any(x => x[1].Count(c => c == '%') > 1) ? 4 : 3;
        }

        /// <summary>ListFormat.ListString: the number (or bullet) Word shows before the paragraph holding p.</summary>
        public static string String(Story st, int p)
        {
            int target = st.ParaEnd(p);
            var counters = new Dictionary<int, int[]>();
            foreach (int m in st.ParaMarks(0, target + 1))
            {
                var pp = st.C[m].P ?? PropSet.Empty;
                var d = Def(st, pp, out int level);
                if (d == null) { if (m == target) return ""; continue; }
                int id = (int)pp.Get("NumId", true);
                if (!counters.TryGetValue(id, out var c)) counters[id] = c = new int[9];
                level = Math.Max(0, Math.Min(8, level));
                c[level] = c[level] == 0 ? Start(st, id, level) : c[level] + 1;
                for (int k = level + 1; k < 9; k++) c[k] = 0;
                if (m != target) continue;
                string text = d[1];
                for (int k = 0; k <= level; k++)
                {
                    st.Doc.Lists[id].TryGetValue(k, out var dk);
                    text = text.Replace("%" + (k + 1), Format(c[k] == 0 ? Start(st, id, k) : c[k], dk?[0] ?? "decimal"));
                }
                return text;
            }
            return "";
        }

        static int Start(Story st, int id, int level) => st.Doc.Lists[id].TryGetValue(level, out var d) && int.TryParse(d[2], out int s) ? s : 1;

        static string Format(int n, string fmt)
        {
            switch (fmt)
            {
                // Past 26 the letters wrap round, so 27 gives "a" and 28 gives "b". Word instead
                // doubles the letter, giving "aa" for 27 and "bb" for 28. The same holds for
                // upperLetter.
                case "lowerLetter": return ((char)('a' + (n - 1) % 26)).ToString();
                case "upperLetter": return ((char)('A' + (n - 1) % 26)).ToString();
                case "lowerRoman": return Roman(n).ToLowerInvariant();
                case "upperRoman": return Roman(n);
                case "decimalZero": return n.ToString("00", CultureInfo.InvariantCulture);
                case "bullet": case "none": return "";
                // Any number format not matched above falls back to plain digits. Word renders
                // many more formats, such as ordinal ("1st") and cardinal or ordinal text ("One",
                // "First"), which this stub shows as "1".
                default: return n.ToString(CultureInfo.InvariantCulture);
            }
        }

        static string Roman(int n)
        {
            var sb = new global::System.Text.StringBuilder();
            foreach (var (v, r) in new[] { (1000, "M"), (900, "CM"), (500, "D"), (400, "CD"), (100, "C"), (90, "XC"), (50, "L"), (40, "XL"), (10, "X"), (9, "IX"), (5, "V"), (4, "IV"), (1, "I") })
                while (n >= v) { sb.Append(r); n -= v; }
            return sb.ToString();
        }
    }

    public sealed class StyleDef
    {
        public string Id, Name, BasedOn, Type = "paragraph";
        public PropSet Font = PropSet.Empty, Para = PropSet.Empty;
    }

    /// <summary>The document's styles: what a paragraph or character style gives its text before direct formatting.</summary>
    public sealed class StyleSheet
    {
        public PropSet DefaultFont = PropSet.Empty, DefaultPara = PropSet.Empty;
        public readonly List<StyleDef> Styles = new List<StyleDef>();
        /// <summary>The style of paragraphs that name none.</summary>
        public string DefaultParaId = "Normal";
        public string DefaultParaName => ById(DefaultParaId)?.Name ?? "Normal";

        public StyleDef ById(string id) => Styles.FirstOrDefault(s => s.Id == id);
        public StyleDef ByName(string name) => Styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? Styles.FirstOrDefault(s => string.Equals(s.Id, name, StringComparison.OrdinalIgnoreCase));
        public bool IsCharacterStyle(string name) => ByName(name)?.Type == "character";

        /// <summary>Word shows built-in names capitalised ("heading 1" reads "Heading 1").</summary>
        public static string DisplayName(string name) => string.IsNullOrEmpty(name) || !char.IsLower(name[0]) ? name
            : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name);

        IEnumerable<StyleDef> Chain(string name)
        {
            var list = new List<StyleDef>();
            for (var s = ByName(name); s != null && !list.Contains(s) && list.Count < 20; s = s.BasedOn == null ? null : ById(s.BasedOn)) list.Insert(0, s);
            return list;
        }

        /// <summary>The font of text in a paragraph of this style with no direct formatting.</summary>
        public PropSet BaseFont(string paraStyle) => Chain(paraStyle ?? "Normal").Aggregate(DefaultFont, (f, s) => f.With(s.Font));
        public PropSet BasePara(string paraStyle) => Chain(paraStyle ?? "Normal").Aggregate(DefaultPara, (f, s) => f.With(s.Para));
        /// <summary>Only what a character style sets.</summary>
        public PropSet CharFont(string charStyle) => string.IsNullOrEmpty(charStyle) ? PropSet.Empty : Chain(charStyle).Aggregate(PropSet.Empty, (f, s) => f.With(s.Font));

        /// <summary>Values of f that came from oldBase follow newBase; direct formatting stays.</summary>
        public static PropSet Rebase(PropSet f, PropSet oldBase, PropSet newBase, bool para = false)
        {
            var r = f;
            foreach (var k in oldBase.Items.Select(x => x.Key).Union(newBase.Items.Select(x => x.Key)).ToList())
                if (Equals(f.Get(k, para), oldBase.Get(k, para))) r = r.With(k, newBase[k]);
            return r;
        }

        /// <summary>
        /// The default sheet defines only Normal, Default Paragraph Font, Heading 1–3 and the note,
        /// comment and hyperlink styles. A new Word document offers many more built-in styles, such
        /// as Title, List Paragraph and the TOC styles, so ByName returns null for those here.
        /// </summary>
        public static StyleSheet Default()
        {
            var st = new StyleSheet();
            void add(string id, string name, string type, PropSet font, PropSet para = null, string basedOn = null) =>
                st.Styles.Add(new StyleDef { Id = id, Name = name, Type = type, Font = font, Para = para ?? PropSet.Empty, BasedOn = basedOn });
            var e = PropSet.Empty;
            add("Normal", "Normal", "paragraph", e);
            add("DefaultParagraphFont", "Default Paragraph Font", "character", e);
            for (int i = 1; i <= 3; i++)
                add("Heading" + i, "Heading " + i, "paragraph", e.With("Bold", true).With("Size", 18f - 2 * i),
                    e.With("OutlineLevel", i).With("KeepWithNext", true).With("SpaceBefore", 12f), "Normal");
            add("FootnoteText", "Footnote Text", "paragraph", e.With("Size", 10f), null, "Normal");
            add("FootnoteReference", "Footnote Reference", "character", e.With("Superscript", true));
            add("EndnoteText", "Endnote Text", "paragraph", e.With("Size", 10f), null, "Normal");
            add("EndnoteReference", "Endnote Reference", "character", e.With("Superscript", true));
            add("CommentText", "Comment Text", "paragraph", e.With("Size", 10f), null, "Normal");
            add("CommentReference", "Annotation Reference", "character", e.With("Size", 8f));
            add("Hyperlink", "Hyperlink", "character", e.With("Color", 0xC16305).With("Underline", 1));
            return st;
        }
    }
}
