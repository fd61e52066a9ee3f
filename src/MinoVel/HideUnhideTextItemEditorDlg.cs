namespace MinoVel
{
    /// <summary>
    /// The item editor under the name the hide/unhide and highlighting managers open it by; the
    /// form itself is HideUnhideTextItemEditor.
    /// </summary>
    internal class HideUnhideTextItemEditorDlg : HideUnhideTextItemEditor
    {
    }
}
