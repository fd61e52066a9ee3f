using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// A task pane whose tool has commands with keyboard shortcuts: AddinModule registers their
    /// shortcuts while the pane is active and runs a command when Word passes its shortcut on.
    /// </summary>
    internal interface ITaskPaneCommandManager
    {
        /// <summary>The tool's commands, or null while it has none to offer.</summary>
        IEnumerable<ITaskPaneCommand> GetCommands();

        void RunCommand(ITaskPaneCommand command);
    }
}
