namespace MinoVel
{
    /// <summary>
    /// Which document-wide steps PfcDocumentWideProcessor runs: those before or those after the
    /// matches are processed one by one.
    /// </summary>
    internal enum PfcDocumentWideProcessorOperations
    {
        None,
        BeforeMatchProcessing,
        AfterMatchProcessing
    }
}
