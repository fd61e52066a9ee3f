namespace MinoVel
{
    /// <summary>
    /// Word task pane of the highlighting tool, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class HighlightingToolTaskPane : ToolTaskPane
    {
        public HighlightingToolTaskPane()
            : base(AppTool.HighlightingToolWord, "adxRibbonButton_bb602a715f4745a7b30025ee7a4b9029", Properties.Resources.Tool_HighlightingTool_Title)
        {
        }
    }
}
