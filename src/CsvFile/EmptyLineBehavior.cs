namespace CsvFile
{
    /// <summary>
    /// Specifies how empty lines are intepreted by <see cref="CsvReader"/>.
    /// </summary>
    internal enum EmptyLineBehavior
    {
        /// <summary>
        /// Interpret empty lines as lines with zero columns.
        /// </summary>
        NoColumns,

        /// <summary>
        /// Interpret empty lines as lines with one empty column.
        /// </summary>
        EmptyColumn,

        /// <summary>
        /// Ignore empty lines.
        /// </summary>
        Ignore,

        /// <summary>
        /// Finish processing file if empty line is encountered.
        /// </summary>
        EndOfFile
    }
}
