namespace MinoVel
{
    /// <summary>
    /// The buttons of a DoNotAskMeAgainMessageBox.
    /// </summary>
    internal enum DoNotAskMeAgainButtonSet
    {
        OK = 0,
        OKCancel = 1,
        YesNo = 2,
        YesNoCancel = 3
    }
}
