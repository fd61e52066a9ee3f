using AddinExpress.MSO;

namespace MinoVel
{
    /// <summary>A keyboard shortcut that AddinModule registered for a command of a tool's task pane.</summary>
    internal class AppToolShortcutBinding
    {
        public AppToolShortcutBinding(AppTool tool, ADXKeyboardShortcut shortcut, ITaskPaneCommand toolCommand)
        {
            Tool = tool;
            Shortcut = shortcut;
            ToolCommand = toolCommand;
        }

        public AppTool Tool { get; }
        public ADXKeyboardShortcut Shortcut { get; }
        public ITaskPaneCommand ToolCommand { get; }
    }
}
