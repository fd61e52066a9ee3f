using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the highlighting tool, opened by its ribbon toggle button: one page applies
    /// a highlight colour to the listed text, one finds the next text highlighted in the chosen
    /// colours, one removes highlighting of the chosen colours, each in the active document.
    /// </summary>
    internal class HighlightingToolTaskPane : ToolTaskPane
    {
        private readonly HighlightApplyCtlUiManager _applyUiManager;
        private readonly HighlightRemoveCtlUiManager _removeUiManager;

        public HighlightingToolTaskPane()
            : base(AppTool.HighlightingToolWord, "adxRibbonButton_bb602a715f4745a7b30025ee7a4b9029", Properties.Resources.Tool_HighlightingTool_Title)
        {
            var toolTip = new ToolTip();
            ApplyControl = new HighlightApplyCtl { Dock = DockStyle.Fill, ToolTipControl = toolTip, ShowSelectionColorOption = false };
            FindControl = new HighlightFindRemoveCtl { Dock = DockStyle.Fill, ToolTipControl = toolTip };
            RemoveControl = new HighlightFindRemoveCtl { Dock = DockStyle.Fill, ToolTipControl = toolTip };
            _applyUiManager = new HighlightApplyCtlUiManager(ApplyControl)
            {
                AppObject = AppHelpers.WordApp,
                OpenFileDialog = new OpenFileDialog(),
                SaveFileDialog = new SaveFileDialog(),
            };
            // The manager switches its control into Remove mode.
            _removeUiManager = new HighlightRemoveCtlUiManager(RemoveControl) { AppObject = AppHelpers.WordApp };

            ApplyControl.ApplyButtonClick += (sender, e) => HideUnhideWizardTaskPane.ShowResult(ApplyHighlighting(AppHelpers.WordApp));
            FindControl.FindRemoveButtonClick += (sender, e) => FindNext(AppHelpers.WordApp);
            RemoveControl.FindRemoveButtonClick += (sender, e) => HideUnhideWizardTaskPane.ShowResult(RemoveHighlighting(AppHelpers.WordApp));

            // The tabs bear the short names of their buttons, which fit the pane's width side by side.
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(Page(Properties.Resources.HighlightingTool_ApplyTool_Button, ApplyControl));
            tabs.TabPages.Add(Page(Properties.Resources.HighlightingTool_FindTool_Button, FindControl));
            tabs.TabPages.Add(Page(Properties.Resources.HighlightingTool_RemoveTool_Button, RemoveControl));
            Controls.Add(tabs);
        }

        public HighlightApplyCtl ApplyControl { get; }

        public HighlightFindRemoveCtl FindControl { get; }

        public HighlightFindRemoveCtl RemoveControl { get; }

        private static TabPage Page(string title, Control control)
        {
            var page = new TabPage(title);
            page.Controls.Add(control);
            return page;
        }

        /// <summary>Highlights the listed text of the active document in the chosen colour; null without a document.</summary>
        internal IDocumentProcessingResult ApplyHighlighting(Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
                return null;

            var proc = new HighlightApplyDocumentProcessor
            {
                HighlightColor = ApplyControl.HighlightColor,
                AppObject = app,
                WordVersion = WordHelpers.GetVersion(app),
            };
            proc.AddTextItems(ApplyControl.TextItems);
            return proc.Process(app.ActiveDocument, null);
        }

        /// <summary>Removes the chosen highlight colours (or all others) in the active document; null without a document.</summary>
        internal IDocumentProcessingResult RemoveHighlighting(Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
                return null;

            var proc = new HighlightClearDocumentProcessor
            {
                LookInHiddenText = RemoveControl.LookInHiddenText,
                ClearExceptSelectedColors = RemoveControl.ClearExceptSelectedColors,
            };
            foreach (var selectedColor in RemoveControl.SelectedColors)
                proc.AddColor(selectedColor.GetVbaColorValue(true));
            return proc.Process(app.ActiveDocument, null);
        }

        /// <summary>
        /// The first text of the active document's main story, after the selection or from the
        /// start, highlighted in one of the chosen colours; null when there is none.
        /// </summary>
        internal Word.Range FindHighlighting(Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
                return null;

            Word.Document document = app.ActiveDocument;
            var finder = new HighlightFinderRangeProcessor(document)
            {
                LookInHiddenText = FindControl.LookInHiddenText,
                WordVersion = WordHelpers.GetVersion(app),
            };
            foreach (var selectedColor in FindControl.SelectedColors)
            {
                int vbaColor = selectedColor.GetVbaColorValue(true);
                if (vbaColor != -1)
                    finder.AddColor(vbaColor);
            }
            Word.Range range = document.Content;
            if (!FindControl.StartFromBeginning)
                range.Start = app.Selection.End;
            return finder.Validate() && finder.Process(range, null) ? finder.FirstMatch : null;
        }

        private void FindNext(Word.Application app)
        {
            Word.Range found = FindHighlighting(app);
            if (found != null)
                found.Select();
            else if (app != null && app.Documents.Count > 0)
                MessageBox.Show(Properties.Resources.BatchTool_Result_SuccessNothingFound, Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
