namespace MinoVel
{
    /// <summary>
    /// Word task pane of the revision assistant, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class WordRevAssistantTaskPane : ToolTaskPane
    {
        public WordRevAssistantTaskPane()
            : base(AppTool.RevAssistantWord, "adxRibbonButton_4e122272b0674df6a327a8aec455bacf", Properties.Resources.Tool_WordRevAssistant_Title)
        {
        }
    }
}
