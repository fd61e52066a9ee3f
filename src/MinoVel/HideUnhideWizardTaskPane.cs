using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the hide/unhide tool, opened by its ribbon toggle button: it holds the tool's
    /// control with its manager and, when the user applies, hides or unhides in the active document
    /// what the control's settings name.
    /// </summary>
    internal class HideUnhideWizardTaskPane : ToolTaskPane
    {
        private readonly HideUnhideCtlUiManager _uiManager;
        private HideUnhideDocumentProcessor _processor;

        public HideUnhideWizardTaskPane()
            : base(AppTool.HideUnhideToolWord, "adxRibbonButton_dd92173cdfe042849a125ed532489702", Properties.Resources.Tool_HideUnhide_Title)
        {
            ToolControl = new HideUnhideCtl
            {
                Dock = DockStyle.Fill,
                ToolTipControl = new ToolTip(),
                ShowSelectionColorOption = false,
            };
            _uiManager = new HideUnhideCtlUiManager(ToolControl)
            {
                AppObject = AppHelpers.WordApp,
                OpenFileDialog = new OpenFileDialog(),
                SaveFileDialog = new SaveFileDialog(),
            };
            ToolControl.ApplyButtonClick += (sender, e) => OnApplyButtonClick(AppHelpers.WordApp);
            Controls.Add(ToolControl);
        }

        public HideUnhideCtl ToolControl { get; }

        /// <summary>
        /// Applies the control's settings once the user has said what to do with hidden formatting
        /// already in the document, then tells how it went and which listed items could not be
        /// searched.
        /// </summary>
        private void OnApplyButtonClick(Word.Application app)
        {
            if (!CheckExistingHiddenFormatting(app))
                return;
            IDocumentProcessingResult result = Apply(app);
            if (result == null)
                return;
            ShowResult(result);
            AppFindReplaceHelpers.ShowSearchItemListErrors(_processor.FailedItemsInfo, true);
        }

        /// <summary>
        /// Before a hide, looks in the active document for text that already has the formatting
        /// that hides (with double strikethrough, then for single strikethrough too) and asks the
        /// user what to do with it: Ignore goes on, Preserve keeps that text hidden, Review
        /// selects it and stops, Cancel stops. False when the hide is not to run.
        /// </summary>
        internal bool CheckExistingHiddenFormatting(Word.Application app)
        {
            ToolControl.HiddenTextClearingOptions = HiddenTextClearingOptions.None;
            if (app == null || app.Documents.Count == 0 || ToolControl.SelectedAction == HideUnhideAction.Unhide)
                return true;

            Word.Document document = app.ActiveDocument;
            var finder = new HiddenFormattingFinder(document) { ApplicationObject = app, HiddenTextFormatting = ToolControl.HiddenTextFormatting };
            var documentProcessor = new WordDocumentProcessor { RangeProcessor = finder, ExitOnSuccess = true };
            WordHelpers.DisplayStatusBarMessage(app, Properties.Resources.HideUnhide_Progress_FindingHiddenFormatting);
            bool found = documentProcessor.ProcessDocument(document);
            if (!found && finder.HiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
            {
                finder.FindAlternativeHiddenFormatting = true;
                found = documentProcessor.ProcessDocument(document);
            }
            WordHelpers.DisplayStatusBarMessage(app, null);
            if (!found)
                return true;

            HiddenFormattingWarningResponse response;
            using (var warning = new HideUnhideWarning())
            {
                if (warning.ShowDialog() != DialogResult.OK)
                    return false;
                response = warning.Response;
            }
            if (response == HiddenFormattingWarningResponse.Preserve)
                ToolControl.HiddenTextClearingOptions = HiddenTextClearingOptions.Preserve;
            if (response != HiddenFormattingWarningResponse.Review)
                return true;

            finder.SelectFoundText = true;
            documentProcessor.ProcessDocument(document);
            MessageBox.Show(finder.FindAlternativeHiddenFormatting ? Properties.Resources.HideUnhide_Prompt_ReviewSingleStrikethrough
                : Properties.Resources.HideUnhide_Prompt_ReviewHiddenFormatting, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// Runs the control's settings through HideUnhideDocumentProcessor on the active document;
        /// null when Word has no document open.
        /// </summary>
        internal IDocumentProcessingResult Apply(Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
                return null;

            var proc = new HideUnhideDocumentProcessor
            {
                HiddenTextFormatting = ToolControl.HiddenTextFormatting,
                HideUnhideAction = ToolControl.SelectedAction,
                AppObject = app,
                WordVersion = WordHelpers.GetVersion(app),
            };
            if (proc.HideUnhideAction != HideUnhideAction.Unhide)
            {
                proc.HidingOption = ToolControl.HidingOption;
                proc.HiddenTextClearingOptions = ToolControl.HiddenTextClearingOptions;
                if (proc.HidingOption == HidingOption.HideByColor)
                {
                    proc.HideByColorType = ToolControl.HideByColorType;
                    foreach (var selectedColor in ToolControl.SelectedColors)
                    {
                        int vbaColor = selectedColor.GetVbaColorValue(proc.HideByColorType == HideByColorType.HighlightColor);
                        if (vbaColor != -1)
                            proc.AddColor(vbaColor);
                    }
                }
                else if (proc.HidingOption == HidingOption.HideByTextRegex)
                {
                    proc.AddTextItems(ToolControl.TextItems);
                    proc.FoundTextHighlightColor = ToolControl.FoundTextHighlightColor;
                    proc.HighlightFoundText = proc.FoundTextHighlightColor > 0;
                }
                else
                {
                    proc.HideByContentType = ToolControl.HideByContentType;
                    proc.HideByContentTableOptions = ToolControl.HideByContentTableOptions;
                }
            }
            _processor = proc;
            return proc.Process(app.ActiveDocument, null);
        }

        /// <summary>Tells the user how a run of the pane's tool went.</summary>
        internal static void ShowResult(IDocumentProcessingResult result)
        {
            if (result == null)
                return;
            // When nothing is found the processors give the status text itself as the detail.
            string detail = result.DetailedInformation ?? string.Empty;
            if (detail == BatchOperationHelpers.GetDocumentProcessingStatusDescription(result.Status))
                detail = string.Empty;
            MessageBox.Show(BatchOperationHelpers.GetDocumentProcessingStatusDescription(result.Status, detail),
                Properties.Resources.AppTitle, MessageBoxButtons.OK,
                result.Status == DocumentProcessingStatus.Failed ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }
    }
}
