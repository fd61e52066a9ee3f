namespace MinoVel
{
    /// <summary>
    /// The Office application a tool runs in. Unknown, Undefined and NotApplicable are one value,
    /// zero: the host not set yet, which the batch tool's dialogues refuse.
    /// </summary>
    internal enum LicensedToolHostApplication
    {
        Unknown = 0,
        Undefined = Unknown,
        NotApplicable = Unknown,
        Word = 1
    }
}
