using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the multiple find/replace tool, opened by its ribbon toggle button; it holds the tool's
    /// control with the manager that joins it to the document, the list files and the dialogues.
    /// </summary>
    internal class WordMultipleReplaceTaskPane : ToolTaskPane
    {
        private readonly WordMultipleReplaceCtlUiManager _manager;

        public WordMultipleReplaceTaskPane()
            : base(AppTool.MultipleReplaceWord, "adxRibbonButton_8c469f80eb4f42ab8b85385b24ae73a9", Properties.Resources.Tool_MultipleReplace_Title)
        {
            var ctl = new WordMultipleReplaceCtl { Name = "wordMultipleReplaceCtl", Dock = DockStyle.Fill, ToolTipControl = new ToolTip() };
            Controls.Add(ctl);
            _manager = new WordMultipleReplaceCtlUiManager(ctl)
            {
                AppObject = AppHelpers.WordApp,
                OpenFileDialog = new OpenFileDialog(),
                SaveFileDialog = new SaveFileDialog()
            };
        }
    }
}
