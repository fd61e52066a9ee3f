namespace MinoVel
{
    /// <summary>
    /// The button of a DoNotAskMeAgainMessageBox that Enter presses.
    /// </summary>
    internal enum DoNotAskMeAgainDefaultButton
    {
        OK = 0,
        Cancel = 1,
        Yes = 2,
        No = 3
    }
}
