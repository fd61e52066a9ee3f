namespace MinoVel
{
    /// <summary>
    /// Correction codes of the NBSP rules that rewrite the spaces next to a match: the Type values
    /// of the option library's standard "use NBSP" and "use regular space" options.
    /// </summary>
    internal enum OveridingSpaceCorrectionOption
    {
        UseNbsp_Override = 0b0000010000000100,
        UseRegularSpace_Override = 0b0000100000001000
    }
}
