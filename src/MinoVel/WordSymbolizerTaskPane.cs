namespace MinoVel
{
    /// <summary>
    /// Word task pane of the symbolizer, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class WordSymbolizerTaskPane : ToolTaskPane
    {
        public WordSymbolizerTaskPane()
            : base(AppTool.SymbolizerToolWord, "adxRibbonButton_bce12ea0275f408a9f0a3747bdfed65e", Properties.Resources.Tool_Symbolizer_Title)
        {
        }
    }
}
