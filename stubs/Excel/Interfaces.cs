// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): the interfaces and Xl* enumerations
// (Excel's documented values) that the add-in's report export uses. The plain workbook behind them, which
// keeps the cells it is given and saves them as an .xlsx file, is in Workbook.cs.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("B3EDDB1F-3298-5B90-B5A2-3CC493029FB2"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        Workbooks Workbooks { get; }
        bool Visible { get; set; }
        bool DisplayAlerts { get; set; }
        bool ScreenUpdating { get; set; }
        void Quit();
    }

    [ComImport, Guid("AAFB30D3-3A50-5455-919C-26E418FF1C78")]
    public interface Workbooks
    {
        int Count { get; }
        Workbook Add([Optional] object Template);
    }

    [ComImport, Guid("0E4EDD17-7DA8-51EC-AC2B-00C685EC5350")]
    public interface Workbook
    {
        Sheets Worksheets { get; }
        object ActiveSheet { get; }
        string FullName { get; }
        void SaveAs([Optional] object Filename, [Optional] object FileFormat);
        void Close([Optional] object SaveChanges, [Optional] object Filename);
    }

    [ComImport, Guid("1B85957C-3053-56D0-B41C-372581CAE1CD")]
    public interface Sheets
    {
        int Count { get; }
        /// <summary>A worksheet by its one-based index or its name.</summary>
        object this[object Index] { get; }
    }

    [ComImport, Guid("AE34D5A4-B683-5516-B3DF-690C9CD46E59")]
    public interface Worksheet
    {
        string Name { get; set; }
        Range Cells { get; }
        Range Columns { get; }
        Range Rows { get; }
        /// <summary>Range[Cell1, Cell2]: an address ("A1", "A1:F9", "B:B") or two corner ranges.</summary>
        RangeIndexer Range { get; }
    }

    [ComImport, Guid("931AD773-10CA-5773-A22C-606CDD6E3D8C")]
    public interface Range
    {
        /// <summary>A cell by one-based row and column within this range, the n-th row, column or cell
        /// of a Rows, Columns or cell range, or an address ("B:B") on the worksheet.</summary>
        Range this[object RowIndex, [Optional] object ColumnIndex] { get; }
        object Value { get; set; }
        object Value2 { get; set; }
        /// <summary>Resize[RowSize, ColumnSize].</summary>
        RangeIndexer Resize { get; }
        /// <summary>Offset[RowOffset, ColumnOffset].</summary>
        RangeIndexer Offset { get; }
        Range Cells { get; }
        Range EntireRow { get; }
        Borders Borders { get; }
        Font Font { get; }
        object WrapText { get; set; }
        object AddIndent { get; set; }
        object IndentLevel { get; set; }
        object HorizontalAlignment { get; set; }
        object VerticalAlignment { get; set; }
        object ColumnWidth { get; set; }
        object AutoFit();
    }

    [ComImport, Guid("080BEBE1-5F2D-5AB0-A96F-57D975139D91")]
    public interface Borders
    {
        Border this[XlBordersIndex Index] { get; }
    }

    [ComImport, Guid("19C57FD1-CDC7-5CE8-8668-4F7F54202ECA")]
    public interface Border
    {
        object LineStyle { get; set; }
        object Weight { get; set; }
        object ColorIndex { get; set; }
    }

    [ComImport, Guid("194B4A87-F042-5232-B94B-A320BB6930FC")]
    public interface Font
    {
        object Bold { get; set; }
        object Italic { get; set; }
        object Size { get; set; }
    }

    /// <summary>
    /// Plays Excel's parameterized properties (Range.Resize[r, c], Range.Offset[r, c], Worksheet.Range[a, b]),
    /// which C# can call on Excel's own interfaces but cannot declare.
    /// </summary>
    public sealed class RangeIndexer
    {
        private readonly Func<object, object, Range> _get;

        internal RangeIndexer(Func<object, object, Range> get)
        {
            _get = get;
        }

        public Range this[object Arg1, [Optional] object Arg2] => _get(Arg1, Arg2);
    }

    public enum XlBordersIndex
    {
        xlDiagonalDown = 5,
        xlDiagonalUp = 6,
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10,
        xlInsideVertical = 11,
        xlInsideHorizontal = 12
    }

    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlLineStyleNone = -4142
    }

    public enum XlBorderWeight
    {
        xlHairline = 1,
        xlThin = 2,
        xlMedium = -4138,
        xlThick = 4
    }

    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51
    }
}
