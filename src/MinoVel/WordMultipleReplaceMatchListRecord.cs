namespace MinoVel
{
    /// <summary>
    /// One row of the match list: a match and, when the user edited it, the text to replace it
    /// with instead of the one its item gives (null when not edited).
    /// </summary>
    internal class WordMultipleReplaceMatchListRecord
    {
        public WordMultipleReplaceRangeMatch Match { get; set; }

        public string UserReplacementText { get; set; }
    }
}
