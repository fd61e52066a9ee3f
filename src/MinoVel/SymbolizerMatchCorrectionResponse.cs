namespace MinoVel
{
    /// <summary>
    /// What a match's Correct did.
    /// </summary>
    internal enum SymbolizerMatchCorrectionResponse
    {
        OK,
        NoChange,             // the option was "keep unchanged"
        Fail,                 // unknown option or nothing to correct
        RangeInvalid,
        RangeModified,
        SkippedFieldOverlap   // the range overlaps a field's code
    }
}
