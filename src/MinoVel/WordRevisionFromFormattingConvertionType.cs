namespace MinoVel
{
    /// <summary>
    /// The tracked change that formatted text becomes.
    /// </summary>
    internal enum WordRevisionFromFormattingConvertionType
    {
        Insertion,
        Deletion
    }
}
