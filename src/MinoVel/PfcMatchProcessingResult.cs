namespace MinoVel
{
    /// <summary>
    /// The outcome PfcMatchProcessor counts for each processed match.
    /// </summary>
    internal enum PfcMatchProcessingResult
    {
        Success,
        SkippedNoChange,
        SkippedFieldOverlap,
        RangeChanged,
        RangeDeleted,
        BookmarkDoesNotExist,
        Failure
    }
}
