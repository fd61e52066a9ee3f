namespace JaldeNia.UI
{
    /// <summary>
    /// A control hosted as a grid cell editor that tells the grid how tall its row should be.
    /// </summary>
    internal interface IGridCellEditorControl
    {
        int GetPreferredHeight();
    }
}
