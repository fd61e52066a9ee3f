namespace JaldeNia.UI
{
    /// <summary>
    /// A control inside a task pane that recolours itself when the pane's colour scheme changes.
    /// </summary>
    internal interface ITaskPaneControlColorUpdate
    {
        void Update(PanelColorScheme colorScheme);
    }
}
