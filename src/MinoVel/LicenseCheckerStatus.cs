namespace MinoVel
{
    /// <summary>
    /// Outcome of the license check dialogue. NoAction is zero, so a dialogue closed without a
    /// result lets nothing through.
    /// </summary>
    internal enum LicenseCheckerStatus
    {
        NoAction = 0,
        LicenseOk,
        Cancel,
        ShowRegistrationDialogue,
        ShowTrialDialogue
    }

    /// <summary>
    /// Outcome of the registration dialogue (RegisterBox).
    /// </summary>
    internal enum RegistrationDialogStatus
    {
        NoAction = 0,
        Cancel,
        RegistrationSuccessful
    }

    /// <summary>
    /// Outcome of the trial dialogue (TrialBox).
    /// </summary>
    internal enum TrialDialogStatus
    {
        NoAction = 0,
        Cancel,
        ContinueTrial,
        RegistrationSuccessful
    }
}
