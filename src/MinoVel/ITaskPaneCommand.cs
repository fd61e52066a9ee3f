using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>A command of a tool's task pane that runs from its keyboard shortcut.</summary>
    internal interface ITaskPaneCommand
    {
        /// <summary>The command's shortcut; empty when it has none.</summary>
        HotKey HotKey { get; }
    }
}
