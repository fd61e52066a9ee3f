namespace MinoVel
{
    /// <summary>
    /// The item editor under the name the hide/unhide and highlighting managers open it by; the
    /// form itself is HideUnhideTextItemEditor. Opened by the highlighting tool, it bears that
    /// tool's title instead of the hide/unhide one.
    /// </summary>
    internal class HideUnhideTextItemEditorDlg : HideUnhideTextItemEditor
    {
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (CallingTool is HighlightingToolWord)
                Text = Properties.Resources.Tool_HighlightingTool_Title;
        }
    }
}
