using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace JaldeNia.Office.Excel
{
    /// <summary>
    /// Table of values to be written to a new Excel workbook: rows are placed at the worksheet
    /// row given with AddRow, and each declared column takes one index of the row arrays to a
    /// worksheet column.
    /// </summary>
    internal class ExcelData
    {
        private readonly SortedDictionary<int, int> _columns = new SortedDictionary<int, int>();
        private readonly SortedDictionary<int, object[]> _rows = new SortedDictionary<int, object[]>();

        /// <summary>
        /// Writes index dataIndex of every row to worksheet column excelColumn (1-based).
        /// </summary>
        public void AddColumn(int excelColumn, int dataIndex)
        {
            _columns[excelColumn] = dataIndex;
        }

        /// <summary>
        /// Sets the values of worksheet row excelRow (1-based); null values leave their cells empty.
        /// </summary>
        public void AddRow(int excelRow, object[] values)
        {
            _rows[excelRow] = values ?? new object[0];
        }

        /// <summary>
        /// Creates a workbook with the data on its first worksheet (named sheetName unless empty),
        /// lets rangeProcessor format the range that spans the data, and saves the workbook to
        /// filePath. Excel is shown when visible is set; otherwise it is closed afterwards.
        /// </summary>
        public bool SaveToFile(string filePath, string sheetName, bool visible, ExcelDataRangeProcessor rangeProcessor)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
            Application app = new Application();
            Workbook workbook = null;
            Worksheet worksheet = null;
            Range cells = null;
            Range dataRange = null;
            bool result = true;
            try
            {
                app.DisplayAlerts = false;
                app.Visible = visible;
                workbook = app.Workbooks.Add();
                worksheet = (Worksheet)workbook.ActiveSheet;
                if (!string.IsNullOrEmpty(sheetName))
                {
                    worksheet.Name = sheetName;
                }
                cells = worksheet.Cells;
                foreach (KeyValuePair<int, object[]> row in _rows)
                {
                    foreach (KeyValuePair<int, int> column in _columns)
                    {
                        if (column.Value < row.Value.Length && row.Value[column.Value] != null)
                        {
                            Range cell = cells[row.Key, column.Key];
                            cell.Value2 = row.Value[column.Value];
                            OfficeHelpers.ReleaseComObject(cell);
                        }
                    }
                }
                if (_rows.Count > 0 && _columns.Count > 0)
                {
                    dataRange = worksheet.Range[cells[_rows.Keys.First(), _columns.Keys.First()], cells[_rows.Keys.Last(), _columns.Keys.Last()]];
                    if (rangeProcessor != null)
                    {
                        result = rangeProcessor(dataRange, worksheet, workbook, app);
                    }
                }
                workbook.SaveAs(filePath);
                return result;
            }
            finally
            {
                if (dataRange != null) OfficeHelpers.ReleaseComObject(dataRange);
                if (cells != null) OfficeHelpers.ReleaseComObject(cells);
                if (worksheet != null) OfficeHelpers.ReleaseComObject(worksheet);
                if (!visible)
                {
                    if (workbook != null) workbook.Close(false);
                    app.Quit();
                }
                if (workbook != null) OfficeHelpers.ReleaseComObject(workbook);
                OfficeHelpers.ReleaseComObject(app);
            }
        }
    }

    internal static class ExcelDataHelpers
    {
        /// <summary>
        /// Longest text an Excel cell holds.
        /// </summary>
        private const int MaxCellTextLength = 32767;

        /// <summary>
        /// Text as a cell value Excel keeps as it is: cut to the cell's maximum length, and with a
        /// leading apostrophe when it starts like a formula ('=', '+', '-', '@').
        /// </summary>
        public static string GetValidCellValue(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            if ("=+-@".IndexOf(text[0]) >= 0)
            {
                text = "'" + text;
            }
            return text.Length > MaxCellTextLength ? text.Substring(0, MaxCellTextLength) : text;
        }
    }
}
