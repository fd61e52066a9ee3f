using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the dual-language assistant, opened by its ribbon toggle button; it gets the tool's
    /// control with the tool.
    /// </summary>
    internal class WordDualLanguageAssistantTaskPane : ToolTaskPane, ITaskPaneCommandManager
    {
        public WordDualLanguageAssistantTaskPane()
            : base(AppTool.DualLangAssistantWord, "adxRibbonButton_7d58414d1f524560916305dca90fcde0", Properties.Resources.Tool_DualLanguageAssistant_Title)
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
