namespace MinoVel
{
    /// <summary>
    /// Word task pane of the preflight checker, opened by its ribbon toggle button; it holds the
    /// tool's control with its manager.
    /// </summary>
    internal class WordPreflightCheckerTaskPane : ToolTaskPane
    {
        public WordPreflightCheckerTaskPane()
            : base(AppTool.PreflightCheckerWord, "adxRibbonButton_43432ce71a8f4139aa06a1ba966be755", Properties.Resources.Tool_PreflightChecker_Title)
        {
            var control = new WordPreflightCheckerCtl { Dock = System.Windows.Forms.DockStyle.Fill };
            Controls.Add(control);
            Manager = new WordPreflightCheckerCtlUiManager(control) { AppObject = AppHelpers.WordApp };
            Manager.ConnectCheckButtons();
        }

        public WordPreflightCheckerCtlUiManager Manager { get; }
    }
}
