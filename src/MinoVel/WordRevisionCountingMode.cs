namespace MinoVel
{
    /// <summary>
    /// How the revision counter counts words: Native leaves the words of ranges longer than a word to
    /// Word's own statistics, Plain counts every text with the add-in's word breaker.
    /// </summary>
    internal enum WordRevisionCountingMode
    {
        Native,
        Plain
    }
}
