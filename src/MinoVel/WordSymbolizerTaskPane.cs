using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the symbolizer, opened by its ribbon toggle button; it holds the tool's
    /// control with its manager, acting on the add-in's Word application.
    /// </summary>
    internal class WordSymbolizerTaskPane : ToolTaskPane
    {
        private readonly WordSymbolizerCtl _ctl = new WordSymbolizerCtl() { Dock = DockStyle.Fill };
        private readonly WordSymbolizerCtlUiManager _manager;

        public WordSymbolizerTaskPane()
            : base(AppTool.SymbolizerToolWord, "adxRibbonButton_bce12ea0275f408a9f0a3747bdfed65e", Properties.Resources.Tool_Symbolizer_Title)
        {
            _manager = new WordSymbolizerCtlUiManager(_ctl) { AppObject = AppHelpers.WordApp };
            Controls.Add(_ctl);
        }
    }
}
