namespace MinoVel
{
    /// <summary>
    /// The outcome of updating one match. Pass is OK under another name, returned when a
    /// normalization changed something.
    /// </summary>
    internal enum PfcMatchUpdateResponse
    {
        OK,
        Pass = OK,
        NoChange,
        Fail,
        RangeInvalid,
        RangeModified,
        SkippedFieldOverlap
    }
}
