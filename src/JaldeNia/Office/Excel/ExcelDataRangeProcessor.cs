/*
 * Callback over an Excel range with its sheet, workbook and application, returning bool.
 */
using Microsoft.Office.Interop.Excel;

namespace JaldeNia.Office.Excel
{
    public delegate bool ExcelDataRangeProcessor(Range dataRange, Worksheet worksheet, Workbook workbook, Application app);
}
