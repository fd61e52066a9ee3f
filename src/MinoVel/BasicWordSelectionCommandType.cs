namespace MinoVel
{
    /// <summary>
    /// What WordSelectionCmdApplyBasicFormatting resets on the selection.
    /// </summary>
    internal enum BasicWordSelectionCommandType
    {
        ResetFontFormat,
        ResetFontShading,
        ResetParaShading,
        ResetParaAndFontFormat
    }
}
