namespace MinoVel
{
    /// <summary>
    /// Word task pane of the hide/unhide tool, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class HideUnhideWizardTaskPane : ToolTaskPane
    {
        public HideUnhideWizardTaskPane()
            : base(AppTool.HideUnhideToolWord, "adxRibbonButton_dd92173cdfe042849a125ed532489702", Properties.Resources.Tool_HideUnhide_Title)
        {
        }
    }
}
