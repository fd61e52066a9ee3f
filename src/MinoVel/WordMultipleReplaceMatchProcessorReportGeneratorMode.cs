namespace MinoVel
{
    /// <summary>
    /// Whether a processing report speaks of all matches or of the selected ones.
    /// </summary>
    internal enum WordMultipleReplaceMatchProcessorReportGeneratorMode
    {
        All = 0,
        Selected = 1
    }
}
