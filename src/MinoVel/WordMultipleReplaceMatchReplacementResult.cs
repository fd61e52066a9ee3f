namespace MinoVel
{
    /// <summary>
    /// The outcome of replacing (or formatting) one match.
    /// </summary>
    internal enum WordMultipleReplaceMatchReplacementResult
    {
        /// <summary>The match was replaced or formatted.</summary>
        Success = 0,

        /// <summary>Nothing to change: same text, no formatting, no highlight.</summary>
        SkippedNoChange = 1,

        /// <summary>The match holds part of a field, so it was left alone.</summary>
        SkippedFieldOverlap = 2,

        /// <summary>The text under the match is no longer the text that was found.</summary>
        RangeChanged = 3,

        /// <summary>The match's range no longer exists.</summary>
        RangeDeleted = 4,

        /// <summary>The formatting under the match changed since it was found.</summary>
        RangeFormattingChanged = 5,

        /// <summary>Word refused the change.</summary>
        Failure = 6
    }
}
