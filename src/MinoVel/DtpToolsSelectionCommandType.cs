namespace MinoVel
{
    /// <summary>
    /// The kind of a DTP selection command: one of the add-in's own (DtpToolsSelectionCommandBuiltin)
    /// or one the user made from formatting actions (DtpToolsSelectionCommandCustom).
    /// </summary>
    internal enum DtpToolsSelectionCommandType
    {
        BuiltIn,
        Custom
    }
}
