using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the DTP selection tools, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class DtpToolsTaskPane : ToolTaskPane, ITaskPaneCommandManager
    {
        public DtpToolsTaskPane()
            : base(AppTool.DtpToolsWord, "adxRibbonButton_0ebae837522142bda5bc9f6eee68c352", Properties.Resources.Tool_DtpTools_Title)
        {
        }

        /// <summary>The tool's commands come from its control; none while the pane has no control.</summary>
        public IEnumerable<ITaskPaneCommand> GetCommands()
        {
            return null;
        }

        public void RunCommand(ITaskPaneCommand command)
        {
        }
    }
}
