namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Whether an operation that failed with an exception (such as opening a document) can be
    /// tried again another way.
    /// </summary>
    internal enum ExceptionRecoveryType
    {
        NonRecoverable = 0,
        Recoverable = 1
    }
}
