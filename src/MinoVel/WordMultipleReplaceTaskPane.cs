namespace MinoVel
{
    /// <summary>
    /// Word task pane of the multiple find/replace tool, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class WordMultipleReplaceTaskPane : ToolTaskPane
    {
        public WordMultipleReplaceTaskPane()
            : base(AppTool.MultipleReplaceWord, "adxRibbonButton_8c469f80eb4f42ab8b85385b24ae73a9", Properties.Resources.Tool_MultipleReplace_Title)
        {
        }
    }
}
