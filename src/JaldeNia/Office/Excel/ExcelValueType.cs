using System;

namespace JaldeNia.Office.Excel
{
    /// <summary>
    /// Numbered from 1, so zero is not a valid type. DateTime values are treated as UTC.
    /// </summary>
    internal enum ExcelValueType
    {
        /// <summary>
        /// Floating point number. Systemc.Double.
        /// </summary>
        Double = 1,

        /// <summary>
        /// System.String.
        /// </summary>
        String = 2,

        /// <summary>
        /// Date + Time. System.DateTime.
        /// UTC + 0
        /// </summary>
        DateTime = 3,

        /// <summary>
        /// System.Boolean.
        /// </summary>
        Boolean = 4,

        /// <summary>
        /// System.Decimal.
        /// </summary>
        Decimal = 5,

        /// <summary>
        /// System.DBNull Cell empty and cannot be read.
        /// </summary>
        Null = 6,

        /// <summary>
        /// Excel error Cell does not contain a valid value and represents an error condition.
        ///  
        /// </summary>
        Error = 7,

        /// <summary>
        /// Cell contains a value that cannot be yet be Interop-ed.
        /// </summary>
        NonExcel = 8
    }
}
