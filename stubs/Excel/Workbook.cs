// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): the plain application, workbooks and
// worksheets behind Interfaces.cs. A worksheet keeps each cell's value and formatting (font, alignment,
// wrap, indent, borders) and its column widths; a workbook saves its worksheets as an .xlsx file through
// DocumentFormat.OpenXml, so an export can be opened and checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using S = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>What <c>new Application()</c> creates.</summary>
    public class ApplicationClass : Application, Workbooks
    {
        private readonly List<WorkbookImpl> _books = new List<WorkbookImpl>();

        public Workbooks Workbooks => this;
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        public int Count => _books.Count;

        /// <summary>
        /// The Template argument is ignored: every new workbook is blank with one sheet named
        /// Sheet1, whereas Excel would base it on the template file or sheet type given.
        /// </summary>
        public Workbook Add(object Template)
        {
            var book = new WorkbookImpl(_books, "Book" + (_books.Count + 1));
            _books.Add(book);
            return book;
        }

        /// <summary>
        /// Workbooks are dropped without saving or any prompt, even with DisplayAlerts on, unlike
        /// Excel, which asks about unsaved changes when alerts are shown.
        /// </summary>
        public void Quit() => _books.Clear();
    }

    internal sealed class WorkbookImpl : Workbook, Sheets
    {
        private readonly List<WorkbookImpl> _owner;
        private readonly List<WorksheetImpl> _sheets = new List<WorksheetImpl> { new WorksheetImpl("Sheet1") };

        internal WorkbookImpl(List<WorkbookImpl> owner, string name)
        {
            _owner = owner;
            FullName = name;
        }

        public Sheets Worksheets => this;
        public object ActiveSheet => _sheets[0];
        public string FullName { get; private set; }
        public int Count => _sheets.Count;
        /// <summary>
        /// Names are matched case-sensitively here, and an unknown name or index throws a .NET
        /// exception, while Excel matches sheet names ignoring case and raises a COM error.
        /// </summary>
        public object this[object Index] =>
            Index is string name ? _sheets.First(s => s.Name == name) : _sheets[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// FileFormat is ignored and the file is always .xlsx; a relative Filename resolves against
        /// the working directory rather than Excel's default folder, and FullName keeps it as
        /// given.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat)
        {
            string path = (string)Filename;
            var styles = new StyleTable();
            using (var doc = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var bookPart = doc.AddWorkbookPart();
                var sheets = new S.Sheets();
                uint id = 1;
                foreach (var sheet in _sheets)
                {
                    var part = bookPart.AddNewPart<WorksheetPart>();
                    part.Worksheet = sheet.ToOpenXml(styles);
                    sheets.Append(new S.Sheet { Id = bookPart.GetIdOfPart(part), SheetId = id++, Name = sheet.Name });
                }
                bookPart.Workbook = new S.Workbook(sheets);
                bookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = styles.ToStylesheet();
            }
            FullName = path;
        }

        public void Close(object SaveChanges, object Filename)
        {
            // With SaveChanges omitted this closes without saving or asking, unlike Excel with
            // alerts on; a never-saved workbook told to save is written to a file named after it,
            // such as Book1, instead of prompting for a name.
            if (SaveChanges is bool save && save)
            {
                SaveAs(Filename is string ? Filename : FullName, Type.Missing);
            }
            _owner.Remove(this);
        }
    }

    /// <summary>One cell's value and formatting. Edges: left, top, right, bottom, each 0 (no line) or an
    /// XlBorderWeight.</summary>
    internal sealed class CellImpl
    {
        internal object Value;
        internal bool Bold, Italic, Wrap, AddIndent;
        internal double Size = 11;
        internal int Indent, HAlign, VAlign;
        internal readonly int[] Edges = new int[4];

        internal string StyleKey => string.Join("|", Bold, Italic, Wrap, Size, Indent, HAlign, VAlign, string.Join(",", Edges));
    }

    internal sealed class WorksheetImpl : Worksheet
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        private readonly SortedDictionary<(int Row, int Column), CellImpl> _cells = new SortedDictionary<(int Row, int Column), CellImpl>();
        internal readonly SortedDictionary<int, double> ColumnWidths = new SortedDictionary<int, double>();

        internal WorksheetImpl(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public Range Cells => new RangeImpl(this, 1, 1, MaxRows, MaxColumns, RangeKind.Cells);
        public Range Columns => new RangeImpl(this, 1, 1, MaxRows, MaxColumns, RangeKind.Columns);
        public Range Rows => new RangeImpl(this, 1, 1, MaxRows, MaxColumns, RangeKind.Rows);
        public RangeIndexer Range => new RangeIndexer((a, b) =>
        {
            RangeImpl first = ToRange(a), last = RangeImpl.Given(b) ? ToRange(b) : first;
            return new RangeImpl(this, Math.Min(first.R1, last.R1), Math.Min(first.C1, last.C1),
                Math.Max(first.R2, last.R2), Math.Max(first.C2, last.C2), RangeKind.Cells);
        });

        internal int LastRow => _cells.Count == 0 ? 1 : _cells.Keys.Max(k => k.Row);
        internal int LastColumn => _cells.Count == 0 ? 1 : _cells.Keys.Max(k => k.Column);

        internal CellImpl Peek(int row, int column) => _cells.TryGetValue((row, column), out var cell) ? cell : null;

        internal CellImpl Cell(int row, int column)
        {
            var cell = Peek(row, column);
            if (cell == null)
            {
                _cells[(row, column)] = cell = new CellImpl();
            }
            return cell;
        }

        private RangeImpl ToRange(object cell) => cell as RangeImpl ?? Parse((string)cell);

        /// <summary>An A1-style address: "B3", "A1:F9", "B:B", "3:5" (dollar signs allowed).</summary>
        internal RangeImpl Parse(string address)
        {
            // Only plain A1 addresses are read: sheet-qualified addresses, R1C1 references,
            // defined names and comma-separated unions, which Excel accepts, are not.
            var parts = address.Replace("$", "").Trim().ToUpperInvariant().Split(':');
            var a = ParsePart(parts[0]);
            var b = parts.Length > 1 ? ParsePart(parts[1]) : a;
            return new RangeImpl(this, a.R1, a.C1, b.R2, b.C2, RangeKind.Cells);
        }

        private static (int R1, int C1, int R2, int C2) ParsePart(string part)
        {
            int i = 0, column = 0;
            while (i < part.Length && char.IsLetter(part[i]))
            {
                column = column * 26 + part[i++] - 'A' + 1;
            }
            int row = i < part.Length ? int.Parse(part.Substring(i), CultureInfo.InvariantCulture) : 0;
            return (row == 0 ? 1 : row, column == 0 ? 1 : column, row == 0 ? MaxRows : row, column == 0 ? MaxColumns : column);
        }

        internal static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }
            return name;
        }

        internal S.Worksheet ToOpenXml(StyleTable styles)
        {
            var sheet = new S.Worksheet();
            if (ColumnWidths.Count > 0)
            {
                sheet.Append(new S.Columns(ColumnWidths.Select(w =>
                    new S.Column { Min = (uint)w.Key, Max = (uint)w.Key, Width = w.Value, CustomWidth = true })));
            }
            var data = new S.SheetData();
            foreach (var row in _cells.GroupBy(c => c.Key.Row))
            {
                data.Append(new S.Row(row.Select(c => ToCell(c.Key.Row, c.Key.Column, c.Value, styles))) { RowIndex = (uint)row.Key });
            }
            sheet.Append(data);
            return sheet;
        }

        private static S.Cell ToCell(int row, int column, CellImpl c, StyleTable styles)
        {
            var cell = new S.Cell { CellReference = ColumnName(column) + row, StyleIndex = styles.IndexOf(c) };
            switch (c.Value)
            {
                case null:
                    break;
                case bool b:
                    cell.DataType = S.CellValues.Boolean;
                    cell.CellValue = new S.CellValue(b ? "1" : "0");
                    break;
                case string s:
                    cell.DataType = S.CellValues.InlineString;
                    cell.InlineString = new S.InlineString(new S.Text(s) { Space = SpaceProcessingModeValues.Preserve });
                    break;
                case DateTime d:
                    cell.CellValue = new S.CellValue(d.ToOADate().ToString("R", CultureInfo.InvariantCulture));
                    break;
                default:
                    cell.CellValue = new S.CellValue(Convert.ToDouble(c.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
                    break;
            }
            return cell;
        }
    }

    internal enum RangeKind { Cells, Rows, Columns }

    /// <summary>A rectangle of one worksheet (one-based, inclusive). Ranges that reach the sheet's last
    /// row or column act only up to the last cell in use, as nothing lies beyond it.</summary>
    internal sealed class RangeImpl : Range, Borders, Font
    {
        private readonly WorksheetImpl _sheet;
        private readonly RangeKind _kind;
        internal readonly int R1, C1, R2, C2;

        internal RangeImpl(WorksheetImpl sheet, int r1, int c1, int r2, int c2, RangeKind kind)
        {
            if (r1 < 1 || c1 < 1 || r2 < r1 || c2 < c1 || r2 > WorksheetImpl.MaxRows || c2 > WorksheetImpl.MaxColumns)
            {
                throw new ArgumentOutOfRangeException(null, $"No such range: rows {r1}-{r2}, columns {c1}-{c2}.");
            }
            _sheet = sheet;
            R1 = r1; C1 = c1; R2 = r2; C2 = c2;
            _kind = kind;
        }

        internal static bool Given(object arg) => arg != null && !(arg is Missing);

        private int RowEnd => R2 == WorksheetImpl.MaxRows ? Math.Max(R1, _sheet.LastRow) : R2;
        private int ColumnEnd => C2 == WorksheetImpl.MaxColumns ? Math.Max(C1, _sheet.LastColumn) : C2;
        /// <summary>
        /// Formatting getters read this first cell only, so a range of mixed formatting reports the
        /// first cell's setting where Excel returns null; untouched cells read 0 for both
        /// alignments, where Excel gives xlGeneral (1) and xlBottom (-4107).
        /// </summary>
        private CellImpl First => _sheet.Peek(R1, C1) ?? new CellImpl();

        private void Each(Action<CellImpl> action)
        {
            int rowEnd = RowEnd, columnEnd = ColumnEnd;
            for (int r = R1; r <= rowEnd; r++)
            {
                for (int c = C1; c <= columnEnd; c++)
                {
                    action(_sheet.Cell(r, c));
                }
            }
        }

        private RangeImpl Cell(int row, int column) => new RangeImpl(_sheet, row, column, row, column, RangeKind.Cells);

        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                if (RowIndex is string address)
                {
                    return _sheet.Parse(address);
                }
                int i = Convert.ToInt32(RowIndex) - 1;
                if (Given(ColumnIndex))
                {
                    return Cell(R1 + i, C1 + Convert.ToInt32(ColumnIndex) - 1);
                }
                switch (_kind)
                {
                    case RangeKind.Rows:
                        return new RangeImpl(_sheet, R1 + i, C1, R1 + i, C2, RangeKind.Cells);
                    case RangeKind.Columns:
                        return new RangeImpl(_sheet, R1, C1 + i, R2, C1 + i, RangeKind.Cells);
                    default:
                        int width = C2 - C1 + 1;
                        return Cell(R1 + i / width, C1 + i % width);
                }
            }
        }

        /// <summary>As Excel stores typed text: a leading apostrophe keeps the rest as text, text that reads
        /// as a number becomes the number, empty text empties the cell.</summary>
        private static object Store(object value)
        {
            if (!(value is string s))
            {
                return value;
            }
            if (s.StartsWith("'"))
            {
                return s.Substring(1);
            }
            // Only plain numbers are converted; text that Excel reads as a date, time or
            // percentage stays text here.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
            {
                return number;
            }
            return s.Length == 0 ? null : s;
        }

        public object Value
        {
            // Value is the same as Value2 here, so a stored DateTime comes back as a DateTime from
            // both, whereas Excel's Value2 gives dates as serial numbers.
            get => Value2;
            set => Value2 = value;
        }

        public object Value2
        {
            get
            {
                if (R1 == R2 && C1 == C2)
                {
                    return _sheet.Peek(R1, C1)?.Value;
                }
                int rows = RowEnd - R1 + 1, columns = ColumnEnd - C1 + 1;
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        values[r + 1, c + 1] = _sheet.Peek(R1 + r, C1 + c)?.Value;
                    }
                }
                return values;
            }
            set
            {
                if (!(value is object[,] values))
                {
                    Each(c => c.Value = Store(value));
                    return;
                }
                int r0 = values.GetLowerBound(0), c0 = values.GetLowerBound(1);
                // An array smaller than the range fills only its own part and leaves the rest
                // unchanged, whereas Excel writes #N/A into the cells beyond the array.
                int rows = Math.Min(values.GetLength(0), RowEnd - R1 + 1), columns = Math.Min(values.GetLength(1), ColumnEnd - C1 + 1);
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        _sheet.Cell(R1 + r, C1 + c).Value = Store(values[r0 + r, c0 + c]);
                    }
                }
            }
        }

        public RangeIndexer Resize => new RangeIndexer((rows, columns) => new RangeImpl(_sheet, R1, C1,
            Given(rows) ? R1 + Convert.ToInt32(rows) - 1 : R2, Given(columns) ? C1 + Convert.ToInt32(columns) - 1 : C2, RangeKind.Cells));

        public RangeIndexer Offset => new RangeIndexer((rows, columns) =>
        {
            int dr = Given(rows) ? Convert.ToInt32(rows) : 0, dc = Given(columns) ? Convert.ToInt32(columns) : 0;
            return new RangeImpl(_sheet, R1 + dr, C1 + dc, R2 + dr, C2 + dc, _kind);
        });

        public Range Cells => new RangeImpl(_sheet, R1, C1, R2, C2, RangeKind.Cells);
        public Range EntireRow => new RangeImpl(_sheet, R1, 1, R2, WorksheetImpl.MaxColumns, RangeKind.Rows);
        public Borders Borders => this;
        public Font Font => this;

        public object WrapText
        {
            get => First.Wrap;
            set => Each(c => c.Wrap = Convert.ToBoolean(value));
        }

        public object AddIndent
        {
            get => First.AddIndent;
            set => Each(c => c.AddIndent = Convert.ToBoolean(value));
        }

        public object IndentLevel
        {
            get => First.Indent;
            set => Each(c => c.Indent = Convert.ToInt32(value));
        }

        public object HorizontalAlignment
        {
            get => First.HAlign;
            set => Each(c => c.HAlign = Convert.ToInt32(value));
        }

        public object VerticalAlignment
        {
            get => First.VAlign;
            set => Each(c => c.VAlign = Convert.ToInt32(value));
        }

        /// <summary>Excel's standard width (8.43 characters) until a width is set.</summary>
        public object ColumnWidth
        {
            // Width is read from the range's first column only; Excel returns null when the
            // columns' widths differ.
            get => _sheet.ColumnWidths.TryGetValue(C1, out double width) ? width : 8.43;
            set
            {
                for (int c = C1; c <= ColumnEnd; c++)
                {
                    _sheet.ColumnWidths[c] = Convert.ToDouble(value);
                }
            }
        }

        /// <summary>Rows are saved without a fixed height, so Excel fits them to their text itself.</summary>
        public object AutoFit() => true;

        Border Borders.this[XlBordersIndex Index] => new BorderImpl(this, Index);

        object Font.Bold
        {
            get => First.Bold;
            set => Each(c => c.Bold = Convert.ToBoolean(value));
        }

        object Font.Italic
        {
            get => First.Italic;
            set => Each(c => c.Italic = Convert.ToBoolean(value));
        }

        object Font.Size
        {
            get => First.Size;
            set => Each(c => c.Size = Convert.ToDouble(value));
        }

        /// <summary>The cell sides (0 left, 1 top, 2 right, 3 bottom) that a border of the range covers;
        /// diagonal borders cover none, as the export draws no diagonals.</summary>
        internal IEnumerable<(CellImpl Cell, int Side)> Sides(XlBordersIndex index)
        {
            int rowEnd = RowEnd, columnEnd = ColumnEnd;
            for (int r = R1; r <= rowEnd; r++)
            {
                for (int c = C1; c <= columnEnd; c++)
                {
                    bool left = index == XlBordersIndex.xlEdgeLeft ? c == C1 : index == XlBordersIndex.xlInsideVertical && c > C1;
                    bool right = index == XlBordersIndex.xlEdgeRight ? c == columnEnd : index == XlBordersIndex.xlInsideVertical && c < columnEnd;
                    bool top = index == XlBordersIndex.xlEdgeTop ? r == R1 : index == XlBordersIndex.xlInsideHorizontal && r > R1;
                    bool bottom = index == XlBordersIndex.xlEdgeBottom ? r == rowEnd : index == XlBordersIndex.xlInsideHorizontal && r < rowEnd;
                    if (left) yield return (_sheet.Cell(r, c), 0);
                    if (top) yield return (_sheet.Cell(r, c), 1);
                    if (right) yield return (_sheet.Cell(r, c), 2);
                    if (bottom) yield return (_sheet.Cell(r, c), 3);
                }
            }
        }
    }

    /// <summary>One border of a range. Its colour is not kept: the export draws borders in the automatic colour.</summary>
    internal sealed class BorderImpl : Border
    {
        private const int ColorIndexAutomatic = -4105;
        private readonly RangeImpl _range;
        private readonly XlBordersIndex _index;

        internal BorderImpl(RangeImpl range, XlBordersIndex index)
        {
            _range = range;
            _index = index;
        }

        private int Current
        {
            get
            {
                var side = _range.Sides(_index).FirstOrDefault();
                return side.Cell == null ? 0 : side.Cell.Edges[side.Side];
            }
        }

        private void Set(Func<int, int> weight)
        {
            foreach (var side in _range.Sides(_index).ToList())
            {
                side.Cell.Edges[side.Side] = weight(side.Cell.Edges[side.Side]);
            }
        }

        public object LineStyle
        {
            get => (int)(Current == 0 ? XlLineStyle.xlLineStyleNone : XlLineStyle.xlContinuous);
            // Any line style other than none is kept as a solid line, so dashed or dotted styles
            // that Excel would keep are saved as continuous.
            set => Set(w => Convert.ToInt32(value) == (int)XlLineStyle.xlLineStyleNone ? 0 : w == 0 ? (int)XlBorderWeight.xlThin : w);
        }

        public object Weight
        {
            get => Current == 0 ? (int)XlBorderWeight.xlThin : Current;
            set => Set(w => Convert.ToInt32(value));
        }

        public object ColorIndex
        {
            get => ColorIndexAutomatic;
            set { }
        }
    }

    /// <summary>The workbook's cell formats, one per distinct formatting of the cells saved.</summary>
    internal sealed class StyleTable
    {
        private static readonly Dictionary<int, S.HorizontalAlignmentValues> Horizontal = new Dictionary<int, S.HorizontalAlignmentValues>
            { { -4108, S.HorizontalAlignmentValues.Center }, { -4131, S.HorizontalAlignmentValues.Left }, { -4152, S.HorizontalAlignmentValues.Right } };
        private static readonly Dictionary<int, S.VerticalAlignmentValues> Vertical = new Dictionary<int, S.VerticalAlignmentValues>
            { { -4108, S.VerticalAlignmentValues.Center }, { -4160, S.VerticalAlignmentValues.Top }, { -4107, S.VerticalAlignmentValues.Bottom } };
        private static readonly Dictionary<int, S.BorderStyleValues> Lines = new Dictionary<int, S.BorderStyleValues>
            { { 1, S.BorderStyleValues.Hair }, { 2, S.BorderStyleValues.Thin }, { -4138, S.BorderStyleValues.Medium }, { 4, S.BorderStyleValues.Thick } };

        private readonly List<CellImpl> _formats = new List<CellImpl> { new CellImpl() };
        private readonly Dictionary<string, uint> _index = new Dictionary<string, uint> { { new CellImpl().StyleKey, 0 } };

        internal uint IndexOf(CellImpl cell)
        {
            if (!_index.TryGetValue(cell.StyleKey, out uint index))
            {
                _index[cell.StyleKey] = index = (uint)_formats.Count;
                _formats.Add(cell);
            }
            return index;
        }

        private static T Side<T>(int weight) where T : S.BorderPropertiesType, new()
        {
            var side = new T();
            if (Lines.TryGetValue(weight, out var style))
            {
                side.Style = style;
            }
            return side;
        }

        internal S.Stylesheet ToStylesheet()
        {
            var fonts = new S.Fonts();
            var borders = new S.Borders();
            var formats = new S.CellFormats();
            foreach (var f in _formats)
            {
                var font = new S.Font();
                if (f.Bold) font.Append(new S.Bold());
                if (f.Italic) font.Append(new S.Italic());
                font.Append(new S.FontSize { Val = f.Size }, new S.FontName { Val = "Calibri" });
                fonts.Append(font);
                borders.Append(new S.Border(Side<S.LeftBorder>(f.Edges[0]), Side<S.RightBorder>(f.Edges[2]),
                    Side<S.TopBorder>(f.Edges[1]), Side<S.BottomBorder>(f.Edges[3]), new S.DiagonalBorder()));
                var alignment = new S.Alignment();
                if (Horizontal.TryGetValue(f.HAlign, out var h)) alignment.Horizontal = h;
                if (Vertical.TryGetValue(f.VAlign, out var v)) alignment.Vertical = v;
                if (f.Wrap) alignment.WrapText = true;
                if (f.Indent > 0)
                {
                    alignment.Indent = (uint)f.Indent;
                    alignment.Horizontal = alignment.Horizontal ?? S.HorizontalAlignmentValues.Left;
                }
                uint i = (uint)formats.ChildElements.Count;
                formats.Append(new S.CellFormat(alignment)
                    { FontId = i, FillId = 0, BorderId = i, FormatId = 0, ApplyFont = true, ApplyBorder = true, ApplyAlignment = true });
            }
            var fills = new S.Fills(new S.Fill(new S.PatternFill { PatternType = S.PatternValues.None }),
                new S.Fill(new S.PatternFill { PatternType = S.PatternValues.Gray125 }));
            return new S.Stylesheet(fonts, fills, borders, new S.CellStyleFormats(new S.CellFormat()), formats);
        }
    }
}
