namespace CsvFile
{
    /// <summary>
    /// Field separator of an exported CSV file.
    /// </summary>
    internal enum CsvSeparator
    {
        Tab,
        Semicolon
    }
}
