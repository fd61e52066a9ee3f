namespace MinoVel
{
    /// <summary>
    /// The license check dialogue that LicenseValidator shows: the LicenseChecker form (system ID,
    /// stored license, reactivation, trial from the licensing server), shown modally.
    /// </summary>
    internal class LicenseCheckerDlg : LicenseChecker
    {
    }
}
