namespace JaldeNia.Office.Excel
{
    /// <summary>
    /// Values are the integer error codes Excel returns through Interop for error cells, so they
    /// must not be renumbered.
    /// </summary>
    internal enum ExcelError
    {
        /// <summary>
        /// Division by zero (#DIV/0!).
        /// </summary>
        Div0 = -2146826281,

        /// <summary>
        /// Value is not available to a function or formula (#N/A!).
        /// </summary>
        NA = -2146826246,

        /// <summary>
        /// Name is a reference for which name does not exist (#NAME!).
        /// </summary>
        Name = -2146826259,

        /// <summary>
        /// Intersection of two ranges is empty (#NULL!).
        /// </summary>
        Null = -2146826288,

        /// <summary>
        /// Number creates an argument or result that is not valid (#NUM!).
        /// </summary>
        Num = -2146826252,

        /// <summary>
        /// Cell reference is not valid (#REF!).
        /// </summary>
        Ref = -2146826265,

        /// <summary>
        /// Cell contains wrong type of operand (#VALUE!).
        /// </summary>
        Value = -2146826273,
    }
}
