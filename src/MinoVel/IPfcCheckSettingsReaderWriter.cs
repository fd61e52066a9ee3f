namespace MinoVel
{
    /// <summary>
    /// An option editor that shows one check's settings and writes the user's changes back.
    /// </summary>
    internal interface IPfcCheckSettingsReaderWriter
    {
        void ReadFrom(PfcCheckSettings checkSettings);
        void WriteTo(PfcCheckSettings checkSettings);
    }
}
