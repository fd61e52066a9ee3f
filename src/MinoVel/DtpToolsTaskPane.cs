using System.Collections.Generic;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the DTP selection tools, opened by its ribbon toggle button: it holds the tool's
    /// control with its manager, and gives AddinModule the listed commands, whose hot keys run them on
    /// the selection.
    /// </summary>
    internal class DtpToolsTaskPane : ToolTaskPane, ITaskPaneCommandManager
    {
        private readonly DtpSelectionToolsCtlUiManager _uiManager;

        public DtpToolsTaskPane()
            : base(AppTool.DtpToolsWord, "adxRibbonButton_0ebae837522142bda5bc9f6eee68c352", Properties.Resources.Tool_DtpTools_Title)
        {
            SelectionToolsControl = new DtpSelectionToolsCtl { Dock = DockStyle.Fill, AddinModule = AddinModule.CurrentInstance };
            _uiManager = new DtpSelectionToolsCtlUiManager(SelectionToolsControl)
            {
                AppObject = AppHelpers.WordApp,
                OpenFileDialog = new OpenFileDialog(),
                SaveFileDialog = new SaveFileDialog(),
            };
            Controls.Add(SelectionToolsControl);
            // While the pane is shown, the add-in's shortcuts follow its list.
            SelectionToolsControl.CommandsChanged += (sender, e) =>
            {
                var addinModule = AddinModule.CurrentInstance;
                if (addinModule != null && Visible && Active) addinModule.ReregisterShortcuts();
            };
        }

        public DtpSelectionToolsCtl SelectionToolsControl { get; }

        /// <summary>The commands of the list shown in the pane.</summary>
        public IEnumerable<ITaskPaneCommand> GetCommands()
        {
            return SelectionToolsControl.Commands;
        }

        /// <summary>Runs a command of the pane's list on the selection of the active document.</summary>
        public void RunCommand(ITaskPaneCommand command)
        {
            var selectionCommand = command as DtpToolsSelectionCommandBase;
            if (selectionCommand != null && AppHelpers.WordApp != null && AppHelpers.WordApp.Documents.Count > 0)
            {
                DtpToolsHelpers.RunCommand(selectionCommand, AppHelpers.WordApp);
            }
        }
    }
}
