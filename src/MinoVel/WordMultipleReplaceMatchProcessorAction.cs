namespace MinoVel
{
    /// <summary>
    /// What the match processor does with each match.
    /// </summary>
    internal enum WordMultipleReplaceMatchProcessorAction
    {
        /// <summary>Replaces the matched text (and applies the replacement formatting).</summary>
        Replace = 0,

        /// <summary>Only applies the replacement formatting and highlight; the text stays.</summary>
        ApplyFormatting = 1
    }
}
