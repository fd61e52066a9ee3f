namespace MinoVel
{
    /// <summary>
    /// Whether a match's range still holds what was found.
    /// </summary>
    internal enum SymbolizerMatchVerificationResult
    {
        OK,
        RangeInvalid,   // the range was deleted or cannot be read
        RangeModified   // the range's text changed since the search
    }
}
