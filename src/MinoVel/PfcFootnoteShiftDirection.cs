namespace MinoVel
{
    /// <summary>
    /// Where PfcFootnoteShifter moves a note reference. Before is BeforePrecedingPunctuation under
    /// a shorter name.
    /// </summary>
    internal enum PfcFootnoteShiftDirection
    {
        BeforePrecedingPunctuation,
        Before = BeforePrecedingPunctuation,
        AfterFollowingPunctuation
    }
}
