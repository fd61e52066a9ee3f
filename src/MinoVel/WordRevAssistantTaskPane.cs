using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the revision assistant, opened by its ribbon toggle button; it holds the
    /// tool's control, which acts on the add-in's Word application.
    /// </summary>
    internal class WordRevAssistantTaskPane : ToolTaskPane
    {
        private readonly WordRevAssistantCtl _ctl = new WordRevAssistantCtl() { Dock = DockStyle.Fill };

        public WordRevAssistantTaskPane()
            : base(AppTool.RevAssistantWord, "adxRibbonButton_4e122272b0674df6a327a8aec455bacf", Properties.Resources.Tool_WordRevAssistant_Title)
        {
            Controls.Add(_ctl);
        }
    }
}
