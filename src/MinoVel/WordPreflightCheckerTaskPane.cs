namespace MinoVel
{
    /// <summary>
    /// Word task pane of the preflight checker, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class WordPreflightCheckerTaskPane : ToolTaskPane
    {
        public WordPreflightCheckerTaskPane()
            : base(AppTool.PreflightCheckerWord, "adxRibbonButton_43432ce71a8f4139aa06a1ba966be755", Properties.Resources.Tool_PreflightChecker_Title)
        {
        }
    }
}
