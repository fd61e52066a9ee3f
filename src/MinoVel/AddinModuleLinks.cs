namespace MinoVel
{
    // The calls from the start's classes into AddinModule. Listed in MinoVel.csproj with AddinModule,
    // whose build they join.

    internal partial class BuiltInShortcutManager
    {
        /// <summary>Binds the built-in shortcuts to the keyboard shortcuts the add-in preallocates.</summary>
        public BuiltInShortcutManager(AddinModule addinModule)
            : this(addinModule, addinModule.GetPreallocatedBuiltInShortcuts())
        {
        }
    }

    internal partial class ConfigurationDlg
    {
        partial void OnShortcutsSaved()
        {
            var addinModule = AddinModule.CurrentInstance;
            if (addinModule != null) addinModule.ReregisterShortcuts();
        }
    }

    internal partial class ToolTaskPane
    {
        partial void OnPaneVisibleChanged()
        {
            var addinModule = AddinModule.CurrentInstance;
            if (addinModule == null) return;

            addinModule.NotifyTaskPaneActiveChanged(Tool, Visible && Active);
            // While a ribbon click creates the pane, or the ribbon itself asks, the button is right.
            if (!addinModule.PanelInitializing && !addinModule.InvalidatingRibbonControl)
            {
                addinModule.UpdateRibbonToggleButton(RibbonButtonId);
            }
        }
    }
}
