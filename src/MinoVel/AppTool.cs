namespace MinoVel
{
    /// <summary>
    /// The add-in's tools, one value per LicensedToolBase subclass (its EnumId); None stands for
    /// no tool, as when AddinModule re-registers the shortcuts of every shortcut-enabled pane.
    /// </summary>
    internal enum AppTool
    {
        None = 0,
        HideUnhideToolWord,
        HighlightingToolWord,
        MultipleReplaceWord,
        SymbolizerToolWord,
        DtpToolsWord,
        RevAssistantWord,
        PreflightCheckerWord,
        AuthorAnonymizerWord,
        DualLangAssistantWord,
        DocumentProcessingToolWord
    }
}
