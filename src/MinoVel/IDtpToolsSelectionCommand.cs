using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// A DTP selection command: a task pane command (run by its hot key) with the formatting actions
    /// it applies to the selection.
    /// </summary>
    internal interface IDtpToolsSelectionCommand : ITaskPaneCommand
    {
        List<DtpToolsSelectionCommandFormattingAction> FormattingActions { get; }
    }
}
