/*
 * Hosts a Windows Forms dialog where the user builds an ordered list of processing steps, each
 * wrapping an IBatchOperation, and runs them on Word's active document or on a list of chosen
 * files. Steps are kept in _steps under short numeric keys, and the same keys identify the entries
 * in the ctlSteps list control; the control's order, read through GetOrderedSteps, is the order in
 * which steps run. The Start button first checks licences and step configuration, then calls
 * ProcessCurrentDocument or ProcessMultipleDocuments. Both of those wrap their work in
 * StartLongOperation and StopLongOperation, so the CancellationTokenSource exists and the controls
 * are disabled only while a run is in progress. Each step's processor reports to a shared progress
 * object, whose handler updates the dialog and, for batches, Word's status bar. A run ends in a
 * results dialog or an RTF summary of the step outcomes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

using JaldeNia;
using JaldeNia.Common;
using JaldeNia.Office;
using JaldeNia.Office.Word;
using JaldeNia.RTF;
using JaldeNia.Progress;
using JaldeNia.UI;
using JaldeNia.Registry;

namespace MinoVel {
    /// <summary>
    /// An add-in form: the host sets HostApplication, AppObject and ParentApplicationWindowHandle
    /// before showing it. Both processing paths cast AppObject to a Word Application and throw when
    /// that cast fails.
    /// </summary>
    internal class BatchTool : Form, IAddinForm {
        /// <summary>
        /// Set on the first Activated event, so the host window is attached as parent only once.
        /// </summary>
        private bool _firstActivation = false;

        /// <summary>
        /// True from StartLongOperation until StopLongOperation; while it is set, OnFormClosing
        /// refuses a close started by the user.
        /// </summary>
        private bool _performingLongOperation = false;
        /// <summary>
        /// Raised while a new step's list entry and configuration control are created, so any
        /// selection events fired during that work are skipped. OnAddStepImpl then selects the step
        /// itself once the flag is cleared.
        /// </summary>
        private bool _ignoreAfterStepSelected = false;
        /// <summary>
        /// Highest percentage shown so far. The progress handlers ignore any value that is not
        /// above it, so the displayed figure never moves backwards. It is reset to 0 each time a
        /// progress object is built.
        /// </summary>
        private int _lastProgressValue;
        /// <summary>
        /// Enabled state of each control, captured by StartLongOperation and put back by
        /// StopLongOperation.
        /// </summary>
        private Dictionary<string, bool> _controlEnabledStates;
        /// <summary>
        /// Non-null only during a run. The Cancel button signals it, the processing loops poll it
        /// between documents and between steps, and its token is handed to every processor.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = null;

        /// <summary>
        /// Scope given to every processor. A stored registry value can replace it at startup, and
        /// the value None keeps the Start button disabled.
        /// </summary>
        private WordDocumentExtendedScope _documentScope = WordDocumentExtendedScope.EntireDocument;

        /// <summary>
        /// Indexes into imageList1; they follow the order of the image key names set in
        /// InitializeComponent.
        /// </summary>
        private const int ICON_HIDEUNHIDE = 0;
        private const int ICON_HIGHLIGHTER = 1;
        private const int ICON_MULTIPLEFR = 2;

        /// <summary>
        /// Pairs an operation with the key that names its entry in ctlSteps and its configuration
        /// control.
        /// </summary>
        private class Step {
            public string Key { get; set; }
            public IBatchOperation Operation { get; set; }
            
            public Step() { }
        }

        /// <summary>
        /// Created by the first step that is added and null until then, which is why most readers
        /// check it for null.
        /// </summary>
        private List<Step> _steps;
        private LicensedToolHostApplication _hostApplication = LicensedToolHostApplication.Undefined;
        /// <summary>
        /// Backing counter for GetUniqueStepKey. It is only ever incremented, so the key of a
        /// removed step is never handed out again.
        /// </summary>
        private int _lastKey = 0; // used for Step.Key values.

        /// <summary>
        /// Order matters here. Controls are created and localized before any handler is attached,
        /// and the scope is read from the registry before EnableDisableControls and
        /// UpdateAdditionalSettingsBox use it.
        /// </summary>
        public BatchTool() {
            InitializeComponent();
            LocalizeUi();
            InitializeStepListControl();

            // The progress box stays hidden until ShowLoadingBox displays it during a run.
            ctlProgressIndicator.Visible = false;

            // The designer checks the multiple-documents option, so the file selector starts out
            // enabled.
            EnableDisableFileSelector();

           // Reserves space at the bottom of the scrolling panel equal to a horizontal scroll
           // bar's height. The panel's Layout handler subtracts this margin when it decides
           // whether the step control fits.
           pnlStepConfig.AutoScrollMargin = new Size(0, SystemInformation.HorizontalScrollBarHeight);

            // Lets the file selector offer Word formats and RTF under one filter name.
            ctlFileSelector.AddFileFilter(Properties.Resources._Std_File_FilterName_Word, "*.docx; *.docm; *.doc; *.rtf");
            
            // Restores the saved window size on Load, then centres the form over the host window
            // when a handle was supplied. With a zero handle the designer's CenterParent start
            // position applies.
            Load += (sender, args) => { 
                AppHelpers.RestoreToolWindowSize(new DocumentProcessingToolWord(), this, "DialogWidth", "DialogHeight", "DialogState",
                    0, 0); 
                if (ParentApplicationWindowHandle != IntPtr.Zero) {
                    ControlLayoutHelpers.CenterFormToParentWindow(this, ParentApplicationWindowHandle);
                }
            };
            // Activated fires on every focus change, so the flag limits re-parenting to the first
            // activation.
            Activated += (sender, args) => {
                if (!_firstActivation) {
                    if (ParentApplicationWindowHandle != IntPtr.Zero) {
                        WinApiHelpers.SetParentWindow(Handle, ParentApplicationWindowHandle);
                    }
                    _firstActivation = true;
                }    
            };
            Shown += OnFormShown;
            FormClosing += OnFormClosing;
            ctlFileSelector.BeforeClearFiles += OnFileSelectorBeforeClearFiles;
            ctlFileSelector.BeforeRemoveSelectedFiles += OnFileSelectorBeforeRemoveSelectedFiles;
            ctlFileSelector.ProcessSubfoldersPrompt += OnFileSelectorProcessSubfoldersPrompt;
            ctlFileSelector.FilesChanged += OnFileSelectorFilesChanged;

            ctlSteps.AddStepButtonClick += OnAddStep;
            ctlSteps.BeforeRemoveStep += OnBeforeRemoveStep;
            ctlSteps.AfterRemoveStep += OnAfterRemoveStep;
            ctlSteps.AfterStepSelected += OnAfterStepSelected;
            // Step titles include their position number, so moving a step means renumbering every
            // entry.
            ctlSteps.AfterStepMove += (sender, args) => {
                // We should eventually make the step management control update the title, but for now we'll do it here...
                UpdateStepDescriptions();
            };

            ctlProgressIndicator.CancelButtonClick += OnCancelButtonClick;

            btnProcessingOptions.Click += OnProcessingOptionsButtonClick;
            btnClose.Click += OnCloseButtonClick;
            btnStart.Click += OnStartButtonClick;
            btnHelp.Click += OnHelpButtonClick;
           
            optCurrentDocument.CheckedChanged += OnDocumentOptionRadiobuttonCheckedChanged;
            optMultipleDocuments.CheckedChanged += OnDocumentOptionRadiobuttonCheckedChanged;
            
            // Sizes only the first child of the step panel. It first gets the width that leaves
            // room for a vertical scroll bar, then widens to the full client width when its height
            // fits within the panel height minus the bottom margin. Example with the designer
            // height of 368 and a margin of 17: a control 300 high fits (300 <= 351) and takes the
            // full width, while one 400 high keeps the narrower width.
            pnlStepConfig.Layout += (sender, args) => {
                if (pnlStepConfig.Controls.Count == 0) return;

                Control currControl = pnlStepConfig.Controls[0];   
                currControl.Width = ControlLayoutHelpers.GetClientWidthNoVScroll(pnlStepConfig);
                if (currControl.Height <= pnlStepConfig.ClientSize.Height - pnlStepConfig.AutoScrollMargin.Height) {
                    currControl.Width = ControlLayoutHelpers.GetClientWidthFull(pnlStepConfig);
                }

            };

            // The Start button uses a bold copy of the form font.
            btnStart.Font = new Font(this.Font, FontStyle.Bold);

            // Must run before EnableDisableControls below, because the Start button's state
            // depends on the scope.
            RestoreScopeFromRegistry();

            EnableDisableControls();
            UpdateAdditionalSettingsBox();
        }

        /// <summary>
        /// The setter rejects values that are not defined in the enum, and also Undefined, so the
        /// field stays Undefined only until a host assigns it. OnAddStepImpl offers only operations
        /// whose tool targets this value.
        /// </summary>
        public LicensedToolHostApplication HostApplication { 
            get { 
                return _hostApplication;  
            }
            set {
                if (!Enum.IsDefined(typeof(LicensedToolHostApplication), value)) {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == LicensedToolHostApplication.Undefined) {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hostApplication = value;
            }
        }

        /// <summary>
        /// Host object. Both processing paths require it to be a Word Application, and
        /// CreateStepUserControl passes it on to every step manager.
        /// </summary>
        public object AppObject { get; set; }

        /// <summary>
        /// Lets a host add steps from outside. The operation is registered under a new key and gets
        /// its list entry and configuration control. The step is selected only when it is the first
        /// one, so an existing selection is left alone. A null operation throws
        /// ArgumentNullException.
        /// </summary>
        public void AddStep(IBatchOperation operation) {
            if (operation == null) {
                throw new ArgumentNullException("operation");
            }
            if (_steps == null) {
                _steps = new List<Step>();
            }
            Step step = new Step() {
                Key = GetUniqueStepKey(),
                Operation = operation
            };
            _steps.Add(step);
            
            AddStepControl(step);
            CreateStepUserControl(step);
            if (_steps.Count == 1) {
                Step firstStep = _steps[0];
                ctlSteps.SelectStep(firstStep.Key, false);
            }
        }
        
        #region Protected Methods

        /// <summary>
        /// Lays out every control by hand on each layout pass. The documents group goes at the top
        /// and the Help, Start and Close row is pinned to the bottom. The processing-options row
        /// sits just above the buttons, and the operations group fills the space in between, split
        /// into two equal columns.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent) {
            base.OnLayout(levent);
            
            // DOCUMENTS SELECTION PANEL.

            const int spaceBetweenPanels = 6;
            // Small extra horizontal offset added on top of the controls' own margins.
            const int spaceMarginLikesRatio = 2;
            // Passed to ResizeContainerVerticallyToFitControl when the documents group is fitted
            // around its last radio button.
            const int groupBoxRatio = 4;

            pnlFileSelector.Location = new Point(pnlFileSelector.Margin.Left, pnlFileSelector.Margin.Top);
            pnlFileSelector.Width = (this.ClientSize.Width) - pnlFileSelector.Left - pnlFileSelector.Margin.Right;
            optMultipleDocuments.Location = new Point(optMultipleDocuments.Margin.Left + spaceMarginLikesRatio, 
                                                      optMultipleDocuments.Margin.Top + ControlLayoutHelpers.GroupBoxTopPadding(pnlFileSelector));
            // The file list is indented 25 pixels to the right of the multiple-documents option
            // and placed just below it.
            ctlFileSelector.Location = new Point(optMultipleDocuments.Left + 25, optMultipleDocuments.Bottom + optMultipleDocuments.Margin.Bottom + ctlFileSelector.Margin.Top);
            // Fixed height of 100; the width runs to the group's right padding.
            ctlFileSelector.Size = new Size(pnlFileSelector.ClientSize.Width - pnlFileSelector.Padding.Right - ctlFileSelector.Margin.Right - ctlFileSelector.Left, 100);
            optCurrentDocument.Location = new Point(optMultipleDocuments.Left, ctlFileSelector.Bottom + ctlFileSelector.Margin.Bottom + optCurrentDocument.Margin.Top);
            // The group's height is fitted around the current-document option, which is placed
            // after the file list.
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlFileSelector, optCurrentDocument, groupBoxRatio);
            
            ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(new Button[] { btnHelp, btnStart, btnClose }, this, (this.ClientSize.Width - pnlFileSelector.Right), 150, true);
            // All three buttons share one top edge: the client height minus the form's bottom
            // padding, the Close button's bottom margin and its height.
            btnHelp.Top = btnStart.Top = btnClose.Top = ClientSize.Height - this.Padding.Bottom - btnClose.Margin.Bottom - btnClose.Height;
            // The Help button is aligned with the left edge of the step list.
            btnHelp.Left = pnlFileSelector.Left + ctlSteps.Margin.Left + spaceMarginLikesRatio;
            
            ControlLayoutHelpers.AutosizeSinglelineButton(btnProcessingOptions, ClientSize.Width / 3, 0, false);
            int lblPadding = pnlFileSelector.Left + ctlSteps.Margin.Left + spaceMarginLikesRatio;
            lblProcessingOptions.MaximumSize = new Size(ClientSize.Width - this.Padding.Right - lblPadding - lblProcessingOptions.Margin.Right, 0);
            // The options row is as tall as the taller of the text box and the button, each
            // counted with its vertical margins.
            int maxAddlOptionsControlHeight = Math.Max(txtProcessingOptions.Height + txtProcessingOptions.Margin.Vertical, btnProcessingOptions.Height + btnProcessingOptions.Margin.Vertical);
            // Centres the button vertically in the options row. The row's top is
            // spaceBetweenPanels above the buttons, and half the gap between the row height and
            // the control's outer height is added. With designer sizes the button is 35 plus
            // margins of 10, giving 45, which is the row height, so its offset is 0.
            btnProcessingOptions.Location = new Point(pnlFileSelector.Right - btnProcessingOptions.Width, btnHelp.Top - btnHelp.Margin.Top - spaceBetweenPanels - maxAddlOptionsControlHeight +  btnProcessingOptions.Margin.Top + (maxAddlOptionsControlHeight - (btnProcessingOptions.Height + btnProcessingOptions.Margin.Vertical)) / 2);
            
            // Same centring for the text box: its outer height is 26 plus 10, giving 36, so in a
            // row of 45 it moves down (45 - 36) / 2 = 4 pixels.
            txtProcessingOptions.Location = new Point(lblPadding, btnHelp.Top - btnHelp.Margin.Top - spaceBetweenPanels - maxAddlOptionsControlHeight + txtProcessingOptions.Margin.Top + (maxAddlOptionsControlHeight - (txtProcessingOptions.Height + txtProcessingOptions.Margin.Vertical)) / 2);
            // The text box stretches from the label's left edge up to the button, less both
            // margins.
            txtProcessingOptions.Width = btnProcessingOptions.Left - btnProcessingOptions.Margin.Left - txtProcessingOptions.Margin.Right - txtProcessingOptions.Left;

            // The label sits directly above the options row.
            lblProcessingOptions.Location = new Point(lblPadding, btnHelp.Top - btnHelp.Margin.Top - spaceBetweenPanels - maxAddlOptionsControlHeight - lblProcessingOptions.Margin.Bottom - lblProcessingOptions.Height);

            pnlOperations.Location = new Point(pnlFileSelector.Left, pnlFileSelector.Bottom + pnlFileSelector.Margin.Bottom + pnlOperations.Margin.Top);
            // The operations group runs from below the documents group down to the label, so it
            // takes all the vertical space that is left when the form is resized.
            pnlOperations.Size = new Size(this.ClientSize.Width - pnlOperations.Left - pnlOperations.Margin.Right, lblProcessingOptions.Top - lblProcessingOptions.Margin.Top - pnlOperations.Margin.Bottom - pnlOperations.Top);
            ctlSteps.Location = new Point(ctlSteps.Margin.Left + spaceMarginLikesRatio, ctlSteps.Margin.Top + ControlLayoutHelpers.GroupBoxTopPadding(pnlOperations));
            // The step list gets half of the inner width left after margins; the next lines give
            // the configuration panel the same size to its right, so the two columns are equal.
            ctlSteps.Size = new Size((pnlOperations.ClientSize.Width - ctlSteps.Margin.Horizontal - spaceMarginLikesRatio - pnlStepConfig.Margin.Horizontal) / 2, pnlOperations.ClientSize.Height - pnlOperations.Padding.Bottom - ctlSteps.Margin.Bottom - ctlSteps.Top);
            
            pnlStepConfig.Location = new Point(ctlSteps.Right + ctlSteps.Margin.Right + pnlStepConfig.Margin.Left, ctlSteps.Top);
            pnlStepConfig.Size = new Size(ctlSteps.Width, ctlSteps.Height);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Replaces the designer's text with resource strings, including the titles of the file
        /// selector's own dialogs.
        /// </summary>
        private void LocalizeUi() {
            Text                                   = Properties.Resources.BatchTool_Title;
            pnlFileSelector.Text                   = Properties.Resources.BatchTool_Group_Documents_Title;
            optMultipleDocuments.Text              = Properties.Resources.BatchTool_Option_MultipleDocuments;
            optCurrentDocument.Text                = Properties.Resources.BatchTool_Option_CurrentDocument;
            pnlOperations.Text                     = Properties.Resources.BatchTool_Label_Operations;
            lblProcessingOptions.Text              = Properties.Resources.BatchTool_Label_AdditionalOptions;
            btnProcessingOptions.Text              = Properties.Resources.BatchTool_Button_ChangeOptions;
            btnStart.Text                          = Properties.Resources.BatchTool_Button_Start;
            btnClose.Text                          = Properties.Resources.Button_Close;
            btnHelp.Text                           = Properties.Resources.Button_Help;
            ctlFileSelector.LocalizableStrings.SelectFilesDialogTitle = Properties.Resources.BatchTool_AddWordFiles_Title;
            ctlFileSelector.LocalizableStrings.SelectFolderDialogTitle = Properties.Resources.BatchTool_AddFromFolder_Title;
        }

        /// <summary>
        /// Runs both checks before any work starts. Each check shows its own warning and returns
        /// false, so nothing runs when either fails. The current-document option takes priority
        /// whatever files are selected.
        /// </summary>
        private void OnStartButtonClickImpl() {
            if (!CheckStepLicenses()) {
                return;
            }
            if (!CheckStepValidity()) {
                return;
            }
            if (optCurrentDocument.Checked) {
                ProcessCurrentDocument();
                return;
            }
            ProcessMultipleDocuments();
        }

        /// <summary>
        /// Collects the title of every step whose operation BatchOperationHelpers reports as not
        /// executable, in list order. Distinct drops repeats, since the same operation can appear
        /// in several steps. With no steps it returns false without a message.
        /// </summary>
        private bool CheckStepLicenses() {
            if (_steps == null || _steps.Count == 0) {
                return false;
            }
            List<string> unlicensedTitles = new List<string>();
            foreach (Step step in GetOrderedSteps()) {
                IBatchOperation op = step.Operation;
                if (op != null && !BatchOperationHelpers.CanExecuteBatchOperation(op)) {
                    unlicensedTitles.Add(op.Title);
                }
            }
            if (unlicensedTitles.Count > 0) {
                // Example: unlicensed steps titled A, B, A produce two bullet lines, A then B, one
                // per line.
                string titleList = string.Join(Environment.NewLine, unlicensedTitles.Distinct().Select(s => string.Format("• {0}", s)));
                MessageBox.Show(string.Format(Properties.Resources.BatchTool_Warning_LicensesRequired, titleList), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks each step's processor for IsValidConfiguration. A step with no operation, manager
        /// or processor is skipped and counts as valid. On failure it lists the invalid titles and
        /// selects the first invalid step in list order so its configuration is in view.
        /// </summary>
        private bool CheckStepValidity() {
            if (_steps == null || _steps.Count == 0) {
                return false;
            }
            List<string> invalidTitles = new List<string>();
            string firstInvalidStepKey = null;
            foreach (Step step in GetOrderedSteps()) {
                IBatchOperation op = step.Operation;
                if (op == null) continue;
                IBatchOperationManager mgr = op.GetManager();
                if (mgr == null) continue;
                IDocumentProcessor docProcessor = mgr.GetProcessor();
                if (docProcessor != null && !docProcessor.IsValidConfiguration) {
                    invalidTitles.Add(op.Title);
                    if (firstInvalidStepKey == null) {
                        firstInvalidStepKey = step.Key;
                    }
                }
            }
            if (invalidTitles.Count > 0 && firstInvalidStepKey != null) {
                string titleList = string.Join(Environment.NewLine, invalidTitles.Distinct().Select(s => string.Format("• {0}", s)));
                MessageBox.Show(string.Format(Properties.Resources.BatchTool_Warning_InvalidStepConfiguration, titleList), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ctlSteps.SelectStep(firstInvalidStepKey, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Yields steps in the order of the list control, which the user can rearrange, matching
        /// each entry to a step by key. Entries with no matching step are skipped. It is lazy, so
        /// it reads ctlSteps again each time it is enumerated.
        /// </summary>
        private IEnumerable<Step> GetOrderedSteps() {
            IEnumerable<ProcessingStepListCtl.Step> ctlStepList = ctlSteps.Steps;
            if (ctlStepList == null || _steps == null || _steps.Count == 0) {
                yield break;
            }
            foreach (ProcessingStepListCtl.Step ctlStep in ctlStepList) {
                // A linear search for each entry, so the cost grows with the square of the step
                // count.
                Step matchingStep = _steps.FirstOrDefault(s => s.Key == ctlStep.Key);
                if (matchingStep != null) {
                    yield return matchingStep;
                }
            }
        }

        /// <summary>
        /// Opens, processes and closes each selected file in turn, collecting one result per
        /// processed file, then shows all results in BatchToolResults. Word's status bar is made
        /// visible for progress messages during the run and restored afterwards.
        /// </summary>
        private void ProcessMultipleDocuments() {

            // Initial checks.........

            List<string> selectedFiles = ctlFileSelector.SelectedFiles;
            // Returns without a message when there are no files or no steps; EnableDisableControls
            // keeps Start disabled in both cases.
            if (selectedFiles == null || selectedFiles.Count == 0) return;
            if (_steps == null || _steps.Count == 0) return;
            Microsoft.Office.Interop.Word.Application wordApp = AppObject as Microsoft.Office.Interop.Word.Application;
            if (wordApp == null) {
                throw new InvalidOperationException("AppObject is not set.");
            }

            // Initialisation.......

            WordAppObjectCreator wordAppCreator = new WordAppObjectCreator();

            List<BatchDocumentProcessingResults> results = new List<BatchDocumentProcessingResults>();

            // When this call returns no value, the status bar is neither used for progress nor
            // restored at the end.
            bool? initialStatusBarVisibility = WordHelpers.ChangeStatusBarVisibility(wordApp, true); // We need the status bar for progress information.
            MultiDocumentProgress progress = CreateMultiDocumentProgressObject(selectedFiles, wordApp, initialStatusBarVisibility.HasValue);

            // Creates the cancellation source the loop below polls, so it must run before the
            // loop; otherwise _cancellationTokenSource is null there.
            StartLongOperation();
            bool isCancelled = false;

            Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedDocuments = null, savedFilesOpen = null;
            try {
                // Documents already open in Word, split into unsaved and saved sets. Both maps are
                // passed to every open and close call, and their COM references are released after
                // the loop.
                WordHelpers.GetOpenDocuments(wordApp, out unsavedDocuments, out savedFilesOpen);
                // Paths are compared ignoring case, so a file listed twice with different casing
                // is processed once. The path is recorded in the finally block, even when
                // processing it throws.
                HashSet<string> processedFilenames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < selectedFiles.Count; i++) {
                    if (_cancellationTokenSource.IsCancellationRequested) {
                        isCancelled = true;
                        break;
                    }
                    string docPath = selectedFiles[i];
                    if (!processedFilenames.Contains(docPath)) {
                        try {
                            // The ref flag lets a cancellation seen between two steps of this
                            // document reach the results handling below.
                            BatchDocumentProcessingResults result = MultipleDocumentsProcessOne(docPath, i, wordApp, wordAppCreator, progress, unsavedDocuments, savedFilesOpen, ref isCancelled);
                            results.Add(result);
                        } finally {
                            processedFilenames.Add(docPath);
                        }
                    }

                }
                ReleaseDocumentReferences(unsavedDocuments, savedFilesOpen);
            } finally {
                // Runs even when an exception escapes, so the controls are re-enabled and the
                // cancellation source is dropped.
                StopLongOperation();
                // Return the StatusBar to its original state:
                if (initialStatusBarVisibility.HasValue) {
                    WordHelpers.ChangeStatusBarVisibility(wordApp, initialStatusBarVisibility.Value);
                    // Overwrites the last progress message with a single space.
                    wordApp.StatusBar = " ";
                }
                // Releases the second Word instance, if MultipleDocumentsProcessOne had to create
                // one after a failed open.
                wordAppCreator.Release();
            }
            wordApp.ScreenRefresh();           
            // Adds Cancelled entries for files that were never reached, taken from the position of
            // the current result count. Example: 5 files and a cancel after 2 results give
            // GetRange(2, 3), which adds three Cancelled entries.
            if (isCancelled && results.Count < selectedFiles.Count) {
                List<string> remainingFilenames = selectedFiles.GetRange(results.Count, selectedFiles.Count - results.Count);
                foreach (string sfilename in remainingFilenames) {
                    results.Add(new BatchDocumentProcessingResults() {
                        DocumentPath = sfilename,
                        OverallStatus = DocumentProcessingStatus.Cancelled
                    });
                }
            }
            // The results dialog is modal and is disposed as soon as it closes.
            BatchToolResults form = new BatchToolResults() {
                Results = results
            };
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Releases the COM wrappers for documents that were open before the batch started,
        /// skipping null entries.
        /// </summary>
        private void ReleaseDocumentReferences(Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedDocuments, Dictionary<string, Microsoft.Office.Interop.Word.Document> savedDocuments) {
            if (unsavedDocuments != null) {
                foreach (KeyValuePair<string, Microsoft.Office.Interop.Word.Document> entry in unsavedDocuments) {
                    if (entry.Value != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(entry.Value);
                    }
                }
            }
            if (savedDocuments != null) {
                foreach (KeyValuePair<string, Microsoft.Office.Interop.Word.Document> entry in savedDocuments) {
                    if (entry.Value != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(entry.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Runs every ordered step on one file and returns its result. Apart from the argument
        /// checks at the top, errors are caught and recorded instead of thrown. The overall status
        /// starts at SuccessNothingFound. Failed and Cancelled overwrite it; otherwise it only
        /// moves up the order SuccessNothingFound, Success, SuccessWithNotices, SuccessWithErrors.
        /// </summary>
        private BatchDocumentProcessingResults MultipleDocumentsProcessOne(string docPath, int docIndex, Microsoft.Office.Interop.Word.Application wordApp, WordAppObjectCreator alternativeWordAppCreator, MultiDocumentProgress progress, Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedDocuments, Dictionary<string, Microsoft.Office.Interop.Word.Document> savedDocuments, ref bool isOperationCancelled) {
            // An empty path also throws, with no parameter name.
            if (string.IsNullOrEmpty(docPath)) throw new ArgumentNullException();
            if (wordApp == null) throw new ArgumentNullException("wordApp");
            if (alternativeWordAppCreator == null) throw new ArgumentNullException("alternativeWordAppCreator");
            if (progress == null) throw new ArgumentNullException("progress");
            
            BatchDocumentProcessingResults documentResults = new BatchDocumentProcessingResults();
            // Starting value. A file where no step reports anything beyond SuccessNothingFound
            // keeps it and is not saved.
            documentResults.OverallStatus = DocumentProcessingStatus.SuccessNothingFound;
            documentResults.DocumentPath = docPath;
            
            List<BatchStepProcessingResult> detailedResults = new List<BatchStepProcessingResult>();
            
            bool isDocumentOpenAlready = false;
            Microsoft.Office.Interop.Word.Document doc = null;
            bool resaveDocument = false;

            try {
                // Switches to the second Word instance if the first open fails in a recoverable
                // way; every later call for this file then uses that instance.
                Microsoft.Office.Interop.Word.Application activeWordApp = wordApp;
                try {
                    doc = WordHelpers.OpenDocument(wordApp, docPath, unsavedDocuments, savedDocuments, out isDocumentOpenAlready, true, false, true);    
                }
                catch(Exception ex) {
                    // Only exceptions classed as recoverable lead to a retry in a separate Word
                    // instance created on demand. Non-recoverable ones go to the outer catch, and
                    // the file is marked Failed.
                    ExceptionRecoveryType recoveryType = WordHelpers.GetDocumentOpenExceptionRecoveryType(ex);
                    if (recoveryType == ExceptionRecoveryType.NonRecoverable) {
                        throw;
                    }
                    alternativeWordAppCreator.Create();
                    activeWordApp = alternativeWordAppCreator.WordApplication;
                    doc = WordHelpers.OpenDocument(activeWordApp, docPath, unsavedDocuments, savedDocuments, out isDocumentOpenAlready, true, false, true);    
                }

                if (doc != null) {
                    // Raises the dialog above Word after the open so its progress box stays
                    // visible.
                    BringToFront();
                    WordScreenUpdatingDisabler screenUpdatingDisabler = null;
                    try {
                        screenUpdatingDisabler = new WordScreenUpdatingDisabler(activeWordApp);
                        // Names the current document for the progress object. GoToNextDocumentStep
                        // after each step and FinishCurrentDocument at the end must follow, in
                        // that order.
                        progress.StartDocument(docIndex);
                        foreach (Step step in GetOrderedSteps()) {
                            if (_cancellationTokenSource.IsCancellationRequested) {
                                isOperationCancelled = true;
                                break;
                            }
                            WordUndo undoContainer = null;
                            try {
                                IBatchOperation op = step.Operation;
                                IBatchOperationManager il = op.GetManager();
                                // Points the step's manager at the Word instance that opened this
                                // file, which may be the second instance.
                                il.AppObject = activeWordApp;
                                // Only files that were already open get a WordUndo named after the
                                // operation; files opened by the batch are closed at the end
                                // instead.
                                if (isDocumentOpenAlready) {
                                    undoContainer = new WordUndo(activeWordApp, op.Title);
                                }
                                IDocumentProcessor docProcessor = il.GetProcessor();
                                if (docProcessor != null) {
                                    docProcessor.ProcessingScope = _documentScope;
                                    docProcessor.CancellationToken = _cancellationTokenSource.Token;
                                    IDocumentProcessingResult result = docProcessor.Process(doc, progress);
                                    detailedResults.Add(new BatchStepProcessingResult() {
                                        StepKey = step.Key,
                                        Result = result,
                                        StepTitle = step.Operation.Title
                                    });
                                    // Example: steps returning Success, SuccessWithNotices, then
                                    // SuccessWithErrors move the status from SuccessNothingFound
                                    // to Success, then SuccessWithNotices, then SuccessWithErrors.
                                    // A later Success leaves it unchanged.
                                    if (result.Status == DocumentProcessingStatus.Failed) {
                                        documentResults.OverallStatus = DocumentProcessingStatus.Failed;
                                    }
                                    else if(result.Status == DocumentProcessingStatus.Cancelled) {
                                        documentResults.OverallStatus = DocumentProcessingStatus.Cancelled;
                                    }
                                    else if (result.Status == DocumentProcessingStatus.SuccessWithErrors) {
                                        // Every outcome other than SuccessNothingFound, Failed and
                                        // Cancelled marks the file for saving.
                                        resaveDocument = true;
                                        if (documentResults.OverallStatus == DocumentProcessingStatus.Success
                                            || documentResults.OverallStatus == DocumentProcessingStatus.SuccessNothingFound
                                            || documentResults.OverallStatus == DocumentProcessingStatus.SuccessWithNotices) {
                                            documentResults.OverallStatus = DocumentProcessingStatus.SuccessWithErrors;
                                        }
                                    }
                                    else if (result.Status == DocumentProcessingStatus.SuccessWithNotices) {
                                        resaveDocument = true;
                                        if (documentResults.OverallStatus == DocumentProcessingStatus.Success || documentResults.OverallStatus == DocumentProcessingStatus.SuccessNothingFound) {
                                            documentResults.OverallStatus = DocumentProcessingStatus.SuccessWithNotices;
                                        }
                                        
                                    }
                                    else if (result.Status != DocumentProcessingStatus.SuccessNothingFound) {
                                        if (documentResults.OverallStatus == DocumentProcessingStatus.SuccessNothingFound) {
                                            documentResults.OverallStatus = DocumentProcessingStatus.Success;
                                        }
                                        resaveDocument = true;
                                    }
                                }
                                else {
                                    // A step with no processor marks the whole file Failed; later
                                    // steps still run.
                                    documentResults.OverallStatus = DocumentProcessingStatus.Failed;
                                }
                            }
                            finally {
                                if (undoContainer != null) {
                                    undoContainer.Dispose();
                                }
                                // In the finally block so progress still advances when a step
                                // throws.
                                progress.GoToNextDocumentStep();
                            }
                        }
                    }
                    finally {
                        if (screenUpdatingDisabler != null) {
                            screenUpdatingDisabler.Dispose();
                        }
                        // The file is saved only if no cancellation was seen and at least one step
                        // reported a change. A COM error during the save turns the result into
                        // Failed and keeps the exception.
                        if (!isOperationCancelled && resaveDocument) {
                            try {
                                doc.Save();
                            }
                            catch(COMException ex) {
                                documentResults.OverallStatus = DocumentProcessingStatus.Failed;
                                documentResults.Exception = ex;
                            }
                        }
                        // Closes the document through the helper, passing both snapshot maps, and
                        // leaves the Word application open.
                        WordHelpers.CloseDocumentWithoutClosingApplication(activeWordApp, doc, unsavedDocuments, savedDocuments);
                        progress.FinishCurrentDocument();
                    }
                    // A cancelled file gets no step results at all, even for the steps that
                    // finished.
                    if (isOperationCancelled) {
                        documentResults.OverallStatus = DocumentProcessingStatus.Cancelled;
                    }
                    else {
                        documentResults.StepResults = detailedResults;
                    }
                }
                else {
                    // A null document from the open helper counts as a failure.
                    documentResults.OverallStatus = DocumentProcessingStatus.Failed;
                }
            }
            catch(Exception ex) {
                // Any exception ends up here, including a non-recoverable open error or a failed
                // retry. The file is reported as Failed with the exception attached, and the batch
                // moves on to the next file.
                documentResults.OverallStatus = DocumentProcessingStatus.Failed;
                documentResults.Exception = ex;
            }
            finally {
                // Releases the COM reference only for documents the batch opened; documents that
                // were already open are released through the snapshot maps in
                // ReleaseDocumentReferences.
                if (doc != null && !isDocumentOpenAlready) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                }
            }
            return documentResults;
        }

        /// <summary>
        /// Builds a progress object with one entry per ordered step, each weighted equally so the
        /// steps add up to 100 percent of a document. Example: 4 steps get 25.0 each. An empty file
        /// list throws InvalidOperationException.
        /// </summary>
        private MultiDocumentProgress CreateMultiDocumentProgressObject(List<string> selectedFiles, Microsoft.Office.Interop.Word.Application wordApp, bool useStatusBar) {
            if (wordApp == null) throw new ArgumentNullException("wordApp");
            if (selectedFiles == null) throw new ArgumentNullException("selectedFiles");
            if (selectedFiles.Count == 0) throw new InvalidOperationException("Document List is empty");
            
            MultiDocumentProgress progress = new MultiDocumentProgress(selectedFiles.Count);
            foreach (Step step in GetOrderedSteps()) {
                progress.AddDocumentStep(new ProgressStep() {
                    Key = step.Key,
                    PercentOfTotal = 100.0 / _steps.Count,
                    NotificationSize = 1
                });              
            }
            
            // Processing runs synchronously inside the button handler, so the DoEvents call here
            // is what lets the dialog repaint and the Cancel button respond while the loop is
            // busy.
            progress.ProgressChanged += (sender, args) => {
                try {
                    MultiDocumentProgress localProgress = sender as MultiDocumentProgress;
                    if (localProgress == null) return;
                    int totalPercent = args.Value;
                    // Skips repeated or lower values, so only increases reach the screen.
                    if (totalPercent <= _lastProgressValue) return;
                    _lastProgressValue = totalPercent;
                    // The document number is shown counting from 1: CurrentDocumentIndex 0 of 3
                    // documents reads as document 1 of 3.
                    string progressMessage = string.Format(Properties.Resources._Std_Progress_ProcessingMultipleDocuments, localProgress.CurrentDocumentIndex + 1, localProgress.DocumentCount, totalPercent);
                    
                    // Update dialogue progress indicator:
                    ctlProgressIndicator.Text = progressMessage;
                    if (useStatusBar) {
                        // Update word application status bar:
                        wordApp.StatusBar = progressMessage;
                    }
                    Application.DoEvents();

                }
                catch (Exception) {
                    // There may be unexpected InvalidCastExceptions and we don't want to stop the batch processing task... 
                    // Don't log exceptions, ignore them!
                }
            };
            // Reset after the handler is attached and before processing starts, so a value left
            // from an earlier run cannot hide the first updates.
            _lastProgressValue = 0;
                        
            return progress;
        }

        /// <summary>
        /// Runs every ordered step in place on Word's active document, each wrapped in its own
        /// WordUndo named after the operation, without saving. It then shows either a cancellation
        /// warning or an RTF summary of the step results.
        /// </summary>
        private void ProcessCurrentDocument() {
            if (_steps == null || _steps.Count == 0) {
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = AppObject as Microsoft.Office.Interop.Word.Application;
            if (wordApp == null) {
                throw new InvalidOperationException("AppObject is not set.");
            }
            // When CheckActiveDocument returns false, the run is abandoned before any control is
            // disabled.
            if (!WordHelpers.CheckActiveDocument(wordApp, true)) {
                return;
            }

            List<BatchStepProcessingResult> results = new List<BatchStepProcessingResult>();

            // In order to report progress on a per-document basis, we will use the MultiStepProgress
            // type which will handle communication with all the different processing-unit objects:
            MultiStepProgress progress = new MultiStepProgress();
            // Each step gets an equal weight, as in the multi-document path.
            foreach(Step step in GetOrderedSteps()) {
                progress.AddStep(new ProgressStep() {
                    Key = step.Key,
                    PercentOfTotal = 100.0 / _steps.Count,
                    NotificationSize = 1
                });
            }

            progress.ProgressChanged += (sender, args) => {
                try {
                    SimpleProgress localProgress = sender as SimpleProgress;
                    if (localProgress == null) return;
                    // Passes the event value through GetTotalPercentInt and shows the result only
                    // when it is higher than the last value shown.
                    int currentProgressValue = localProgress.GetTotalPercentInt(args.Value);
                    if (currentProgressValue <= _lastProgressValue) return;
                    _lastProgressValue = currentProgressValue;
                    ctlProgressIndicator.Text = string.Format(Properties.Resources._Std_Progress_ProcessingDocument, currentProgressValue);
                    Application.DoEvents();
                }
                catch (Exception) {
                    // There may be unexpected InvalidCastExceptions and we don't want to stop the batch processing task... 
                    // Don't log exceptions, ignore them!
                }
            };
            // Reset so the first updates of this run are not hidden by an earlier run's value.
            _lastProgressValue = 0;

            WordUndo unit = null;
            WordScreenUpdatingDisabler screenUpdatingDisabler = null;
            Microsoft.Office.Interop.Word.Document doc = null;
            
            StartLongOperation();
            bool isCancelled = false;
            try {
                // The active document's COM reference is released in the finally block below.
                doc = wordApp.ActiveDocument;
                screenUpdatingDisabler = new WordScreenUpdatingDisabler(wordApp);
                // FirstStep before the loop and NextStep after each step keep the progress object
                // in line with the step being run.
                progress.FirstStep();
                foreach (Step step in GetOrderedSteps()) {
                    if (_cancellationTokenSource.IsCancellationRequested) {
                        isCancelled = true;
                        break;
                    }
                    IBatchOperation op = step.Operation;
                    IBatchOperationManager il = op.GetManager();
                    try {
                        // Each step gets its own undo unit; the finally below disposes it and sets
                        // it to null.
                        unit = new WordUndo(wordApp, op.Title);
                        IDocumentProcessor docProcessor = il.GetProcessor();
                        if (docProcessor != null) {
                            docProcessor.ProcessingScope = _documentScope;
                            docProcessor.CancellationToken = _cancellationTokenSource.Token;
                            IDocumentProcessingResult result = docProcessor.Process(doc, progress);
                            results.Add(new BatchStepProcessingResult() {
                                StepKey = step.Key,
                                Result = result,
                                StepTitle = step.Operation.Title
                            });
                        }
                    }
                    finally {
                        if (unit != null) {
                            unit.Dispose();
                            unit = null;
                        }
                        // In the finally block so progress still advances when a step throws.
                        progress.NextStep();
                    }
                }
                // Catches a cancellation requested during the last step, which the check at the
                // top of the loop never sees.
                if (_cancellationTokenSource.IsCancellationRequested) {
                    isCancelled = true;
                }
            }
            finally {
                if (screenUpdatingDisabler != null) {
                    screenUpdatingDisabler.Dispose();
                }
                if (unit != null) {
                    unit.Dispose();
                }
                if (doc != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                }
               StopLongOperation();
            }
            // Redraws Word after the screen-updating disabler has been disposed.
            wordApp.ScreenRefresh();
            if (isCancelled) {
                MessageBox.Show(Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_Cancelled, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else {
                DetailedInfoDlg form = new DetailedInfoDlg();
                form.Text = Properties.Resources.BatchTool_DetailedProcessingResultsDlg_Title;
                // Step results are turned into RTF for the detail dialog; an empty result list
                // produces empty text.
                form.DetailedInformationRtf = GetSingleDocumentProcessingResultsRtf(results, form.Font);
                form.ShowDialog();
                form.Dispose();
            }
        }

        /// <summary>
        /// Combines step statuses using the same order as MultipleDocumentsProcessOne. It starts at
        /// SuccessNothingFound, lets Failed and Cancelled overwrite, and otherwise only moves up
        /// from SuccessNothingFound through Success and SuccessWithNotices to SuccessWithErrors. A
        /// null or empty list gives SuccessNothingFound. Example: Success, Failed,
        /// SuccessWithErrors ends as Failed, because SuccessWithErrors cannot replace Failed.
        /// </summary>
        private DocumentProcessingStatus GetDocumentOverallStatusFromStepResults(List<BatchStepProcessingResult> results) {
            DocumentProcessingStatus status = DocumentProcessingStatus.SuccessNothingFound;
            if (results == null || results.Count == 0) {
                return status;
            }
            foreach (BatchStepProcessingResult result in results) {
                DocumentProcessingStatus stepStatus = result.Result.Status;
                if (stepStatus == DocumentProcessingStatus.Failed) {
                    status = DocumentProcessingStatus.Failed;
                }
                else if (stepStatus == DocumentProcessingStatus.Cancelled) {
                    status = DocumentProcessingStatus.Cancelled;
                }
                else if (stepStatus == DocumentProcessingStatus.SuccessWithErrors) {
                    if (status == DocumentProcessingStatus.Success || status == DocumentProcessingStatus.SuccessNothingFound || status == DocumentProcessingStatus.SuccessWithNotices) {
                        status = DocumentProcessingStatus.SuccessWithErrors;
                    }
                }
                else if (stepStatus == DocumentProcessingStatus.SuccessWithNotices) {
                    if (status == DocumentProcessingStatus.Success || status == DocumentProcessingStatus.SuccessNothingFound) {
                        status = DocumentProcessingStatus.SuccessWithNotices;
                    }
                }
                else if (stepStatus != DocumentProcessingStatus.SuccessNothingFound) {
                    if (status == DocumentProcessingStatus.SuccessNothingFound) {
                        status = DocumentProcessingStatus.Success;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Builds the summary as RTF: a heading, a line with the overall status, then one numbered
        /// line per step in the order the steps ran. Returns empty text for no results or a null
        /// font.
        /// </summary>
        private string GetSingleDocumentProcessingResultsRtf(List<BatchStepProcessingResult> results, Font font) {
            if (results == null || results.Count == 0) {
                return string.Empty;
            }
            if (font == null) {
                return string.Empty;
            }

            SimpleRtfGenerator gen = new SimpleRtfGenerator();
            gen.FontName = this.Font.Name;
            gen.FontSize = this.Font.Size;
            gen.DefaultForeColor = SystemColors.WindowText;
            // Adds red to the generator's color table.
            gen.AddColor(Color.Red);

            DocumentProcessingStatus overallStatus = GetDocumentOverallStatusFromStepResults(results);
            gen.AddRun(Properties.Resources.BatchTool_Result_StatusDetails_Title_Heading, true, false, false, 0, 0);
            gen.AddLineBreak();
            gen.AddRun(BatchOperationHelpers.GetDocumentProcessingStatusDescription(overallStatus, Properties.Resources.BatchTool_Document_Status_Success), false, false, false, 0, 0);
            gen.AddLineBreak();
            gen.AddLineBreak();

            int detailSequentialNum = 0;
            gen.AddRun(Properties.Resources.BatchTool_Result_StepDetails_Title, true, false, false, 0, 0);
            gen.AddLineBreak();
            foreach (BatchStepProcessingResult result in results) {
                detailSequentialNum++;
                string detailedInfo;
                DocumentProcessingStatus status = result.Result.Status;
                // A failed step uses the failure template with the processor's detail text when
                // there is any, or a generic failure line when there is none. A cancelled step
                // gets a fixed line. Every other status shows the processor's own detail text.
                if (status == DocumentProcessingStatus.Failed) {
                    if (!string.IsNullOrEmpty(result.Result.DetailedInformation)) {
                        detailedInfo = string.Format(Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed_Tpl, result.Result.DetailedInformation);
                    }
                    else {
                        detailedInfo = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed;
                    }
                }
                else if (status == DocumentProcessingStatus.Cancelled) {
                    detailedInfo = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationCancelled;
                }
                else {
                    detailedInfo = result.Result.DetailedInformation;
                }
                // Numbering starts at 1 for each summary and follows the order of the result list.
                string detail = string.Format(Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_StepTemplate, detailSequentialNum, result.StepTitle, detailedInfo);
                gen.AddMultiLineRun(detail, false, false, false, 0, 0);
                gen.AddLineBreak();
            }

            return gen.GetRtf();
        }

        /// <summary>
        /// Zero-padded to four digits: the first key is 0001 and the tenth is 0010. Values above
        /// 9999 simply get wider, such as 10000.
        /// </summary>
        private string GetUniqueStepKey() {
            return string.Format("{0:0000}", ++_lastKey);
        }

        private void InitializeBatchOperations() {
            if (_steps != null) {
                // Already initialised.
                return;
            }
            _steps = new List<Step>();
            
            Step step = new Step() {
                Key = GetUniqueStepKey(),
                Operation = new BatchOperationHideUnhideText()
            };
            _steps.Add(step);
            AddStepControl(step);

            step = new Step() {
                Key = GetUniqueStepKey(),
                Operation = new BatchOperationWordApplyHighlighting()
            };
            _steps.Add(step);
            AddStepControl(step);

            step = new Step() {
                Key = GetUniqueStepKey(),
                Operation = new BatchOperationWordClearHighlighting()
            };
            _steps.Add(step);
            AddStepControl(step);

            step = new Step() {
                Key = GetUniqueStepKey(),
                Operation = new BatchOperationWordReplaceAll()
            };
            _steps.Add(step);
            AddStepControl(step);
        }

        /// <summary>
        /// Renumbers every list entry from 1 in its current order and rebuilds its title. An entry
        /// with no matching step gets an empty title.
        /// </summary>
        private void UpdateStepDescriptions() {
            if (_steps == null) {
                // We don't have any steps in the array.
                return;
            }
            int sequentialNumber = 0;
            foreach (ProcessingStepListCtl.Step stepListCtlStep in ctlSteps.Steps) {
                sequentialNumber++;
                Step matchingStep = _steps.FirstOrDefault(s => s.Key == stepListCtlStep.Key);
                if (matchingStep != null) {
                    stepListCtlStep.Text = GetStepTitle(matchingStep, sequentialNumber);
                }
                else {
                    stepListCtlStep.Text = "";
                }
            }
        }

        /// <summary>
        /// Throws for a null step or a number below 1. The title joins the position and the
        /// operation's title through a resource template.
        /// </summary>
        private string GetStepTitle(Step step, int sequentialNumber) {
            if (step == null) {
                throw new ArgumentNullException("step");
            }
            if (sequentialNumber <= 0) {
                throw new ArgumentOutOfRangeException("sequentialNumber");
            }
            return string.Format(Properties.Resources.BatchTool_StepTitleTemplate, sequentialNumber, step.Operation.Title);
        }

        /// <summary>
        /// Reads the saved scope for the current user. A missing value reads as None, and None
        /// leaves the field at its initial EntireDocument.
        /// </summary>
        private void RestoreScopeFromRegistry() {
            string regKeyPath = string.Format("Software\\JaldeNia+\\{0}", new DocumentProcessingToolWord().SettingsRegKeyPath);
            int value = RegistryHelpers.GetIntegerValue(Microsoft.Win32.RegistryHive.CurrentUser, regKeyPath, AppProperties.WordDefaultProcessingScope, (int)WordDocumentExtendedScope.None);
            if (value == (int)WordDocumentExtendedScope.None) {
                return;
            }
            _documentScope = (WordDocumentExtendedScope)value;
        }

        /// <summary>
        /// Replaces the designer's colors with system colors: a light highlight for the selected
        /// step and the window color for the others.
        /// </summary>
        private void InitializeStepListControl() {
            ctlSteps.LocalizableStrings.DeleteStepButtonText = Properties.Resources.BatchTool_Button_StepRemove_Text;
            ctlSteps.LocalizableStrings.MoveUpButtonText = Properties.Resources.BatchTool_Button_StepMoveUp_Text;
            ctlSteps.LocalizableStrings.MoveDownButtonText = Properties.Resources.BatchTool_Button_StepMoveDown_Text;
            ctlSteps.LocalizableStrings.AddStepButtonText = Properties.Resources.BatchTool_Button_StepAdd_Text;
            ctlSteps.LocalizableStrings.DeleteStepButtonTip = Properties.Resources.BatchTool_Button_StepRemove_Tooltip;
            ctlSteps.LocalizableStrings.MoveDownButtonTip = Properties.Resources.BatchTool_Button_StepMoveDown_Tooltip;
            ctlSteps.LocalizableStrings.MoveUpButtonTip = Properties.Resources.BatchTool_Button_StepMoveUp_Tooltip;
            ctlSteps.LocalizableStrings.AddStepButtonTip = Properties.Resources.BatchTool_Button_StepAdd_Tooltip;
            ctlSteps.SelectionBackColor = SystemColors.ControlLight;
            ctlSteps.NormalBackColor = SystemColors.Window;
            ctlSteps.SelectionTextColor = SystemColors.WindowText;
            ctlSteps.NormalTextColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Adds a list entry titled with the number one past the current count, so earlier entries
        /// must already exist. Example: with three entries, the new one is titled as step 4. The
        /// description and icon come from the operation.
        /// </summary>
        private void AddStepControl(Step step) {
            if (step == null) {
                return;
            }
            ProcessingStepListCtl.Step stepCtlStep = ctlSteps.AddStep(GetStepTitle(step, (ctlSteps.StepCount + 1)), step.Key);
            stepCtlStep.Description = step.Operation.Description;
            int iconIndex = GetOperationImageIndex(step.Operation);
            if (iconIndex != -1) {
                stepCtlStep.Image = imageList1.Images[iconIndex];
            }
        }

        /// <summary>
        /// Maps the operation's tool type to an icon constant. A null operation, a null tool or any
        /// other tool type gives -1, meaning no icon.
        /// </summary>
        private int GetOperationImageIndex(IBatchOperation operation) {
            if (operation == null) {
                return -1;
            }
            LicensedToolBase tool = operation.Tool;
            if (tool == null) {
                return -1;
            }
            if (tool is MultipleReplaceWord) {
                return ICON_MULTIPLEFR;
            }
            if (tool is HighlightingToolWord) {
                return ICON_HIGHLIGHTER;
            }
            if (tool is HideUnhideToolWord) {
                return ICON_HIDEUNHIDE;
            }
            return -1;
        }

        /// <summary>
        /// Start is enabled only when there is a target (the current-document option, or at least
        /// one selected file), at least one step in both the list control and _steps, and a scope
        /// other than None.
        /// </summary>
        private void EnableDisableControls() {
            bool startEnabled = ((optCurrentDocument.Checked || ctlFileSelector.SelectedFileCount > 0) && ctlSteps.StepCount > 0 && _steps != null && _steps.Count > 0 && _documentScope != WordDocumentExtendedScope.None);
            btnStart.Enabled = startEnabled;
        }

        /// <summary>
        /// Shows the current scope's description in the read-only options box.
        /// </summary>
        private void UpdateAdditionalSettingsBox() {
            txtProcessingOptions.Text = string.Format(Properties.Resources.BatchTool_ScopeTemplate, WordHelpers.GetDocumentScopeDescription(_documentScope));
        }

        /// <summary>
        /// Prepares a step's configuration control. The manager receives the form's file dialogs,
        /// tooltip and host object, then returns its control named after the step key. A control
        /// not yet in the panel is added hidden, at the width that leaves room for a vertical
        /// scroll bar; OnAfterStepSelectedImpl shows it later.
        /// </summary>
        private void CreateStepUserControl(Step step)  {
            if (step == null) {
                return;
            }
            IBatchOperation operation = step.Operation;
            if (operation == null) {
                return;
            }
            IBatchOperationManager mgr = operation.GetManager();
            if (mgr == null) {
                return;
            }
            mgr.OpenFileDialog = openFileDialog1;
            mgr.SaveFileDialog = saveFileDialog1;
            mgr.ToolTipControl = toolTip1;
            mgr.AppObject = AppObject;
            bool userCtrlCreated = mgr.IsUserControlCreated;
            Control ctrl = mgr.GetUserControl(string.Format("ctlStep{0}UserControl", step.Key));
            if (ctrl == null) {
                return;
            }
            // The IndexOf check stops the same control from being added twice when the manager
            // returns one it already built.
            if (pnlStepConfig.Controls.IndexOf(ctrl) == -1) {
                ctrl.Visible = false;
                ctrl.Width = ControlLayoutHelpers.GetClientWidthNoVScroll(pnlStepConfig);
                pnlStepConfig.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Removes from the configuration panel every control that no remaining step's manager
        /// holds; it runs after a step has left _steps. The loop goes backwards so RemoveAt does
        /// not shift indexes it has not reached yet.
        /// </summary>
        private void RemoveDeletedStepUserControls() {
            if (_steps == null) {
                return;
            }
            HashSet<Control> usableControls = new HashSet<Control>();
            foreach (Step step in _steps) {
                IBatchOperation op = step.Operation;
                if (op == null) continue;
                IBatchOperationManager mgr = op.GetManager();
                if (mgr == null) continue;
                if (mgr.UserControl != null) {
                    usableControls.Add(mgr.UserControl);
                }
            }
            for (int i = pnlStepConfig.Controls.Count - 1; i >= 0; i--) {
                Control ctrl = pnlStepConfig.Controls[i];
                if (!usableControls.Contains(ctrl)) pnlStepConfig.Controls.RemoveAt(i);
            }
        }

        /// <summary>
        /// Only raises the signal. The loops see it at their next check and the processors through
        /// their token. A click outside a run finds no source and does nothing.
        /// </summary>
        private void OnCancelButtonClickImpl() {
            if (_cancellationTokenSource != null) {
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Shows the add-step dialog after telling it how many existing steps use each operation
        /// available for this host. On OK, the chosen operation becomes a new step; its entry and
        /// control are created with selection events suppressed, then the step is selected.
        /// </summary>
        private void OnAddStepImpl() {
            BatchToolAddStep dlg = new BatchToolAddStep();
            dlg.HostApplication = this.HostApplication;
            if (_steps != null && _steps.Count > 0) {
                // Counts only operations whose tool targets the current HostApplication, and
                // matches them by OperationId, so two steps of the same operation count as 2.
                foreach (IBatchOperation op in BatchOperationHelpers.GetAllBatchOperations().Where(op => op.Tool.HostApplication == this.HostApplication)) {
                    int cnt = _steps.Count(s => s.Operation.OperationId == op.OperationId);
                    if (cnt > 0) {
                        dlg.AddStepCountInfo(op, cnt);
                    }
                }
            }
            IBatchOperation operation = null;

            if (dlg.ShowDialog() == DialogResult.OK) {
                operation = dlg.SelectedOperation;
            }
            // SelectedOperation has already been read, so the dialog can be disposed before the
            // step is built.
            dlg.Dispose();
            if(operation != null) {
                if (_steps == null) {
                    _steps = new List<Step>();
                }
                Step step = new Step() {
                    Key = GetUniqueStepKey(),
                    Operation = operation
                };
                _steps.Add(step);
                try {
                    // Suppresses selection handling while the entry and control are created; the
                    // finally block clears the flag even if creation throws.
                    _ignoreAfterStepSelected = true;
                    AddStepControl(step);
                    CreateStepUserControl(step);
                }
                finally {
                    _ignoreAfterStepSelected = false;
                }
                // Runs after the flag is cleared, so the selection handler shows the new step's
                // configuration control.
                ctlSteps.SelectStep(step.Key, true);
            }
            // Runs even when the dialog was cancelled.
            EnableDisableControls();
        }
        
        
        /// <summary>
        /// Temporarily disables all user interface controls to prevent user interaction with the dialogue while a long operation is being processed.
        /// A CancellationTokenSource object is created. This object will be used to stop any Word-processing operations.
        /// </summary>
        private void StartLongOperation() {
            // Saved before anything is disabled, so StopLongOperation can restore each control's
            // earlier state instead of enabling everything.
            _controlEnabledStates = ControlEnabledStates.SaveContainerControlEnabledStates(this);
            _cancellationTokenSource = new CancellationTokenSource();
            _performingLongOperation = true;
            // The progress indicator is left out so its Cancel button stays usable.
            ControlEnabledStates.DisableContainerControls(this, new string[] { ctlProgressIndicator.Name });
            ShowLoadingBox();
        }

        /// <summary>
        /// Restores user interface control states following a long operation, and performs cleanup.
        /// </summary>
        private void StopLongOperation() {
            try {
                HideLoadingBox();
                ControlEnabledStates.RestoreContainerControlEnabledStates(this, _controlEnabledStates);
            }
            finally {
                // Cleared in the finally block so the run state ends even if the restore throws;
                // later Cancel clicks then find no source.
                _performingLongOperation = false;
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Shows the loading box.
        /// </summary>
        private void ShowLoadingBox() {
            // Hidden while it is resized and centred, then shown. It is at most 350 by 150, and
            // smaller on a smaller form: a client area 300 wide gives a width of 280.
            ctlProgressIndicator.Visible = false;
            ctlProgressIndicator.Width = Math.Min(this.ClientSize.Width - 20, 350);
            ctlProgressIndicator.Height = Math.Min(this.ClientSize.Height - 20, 150);
            ctlProgressIndicator.CenterInsideParent();
            ctlProgressIndicator.Enabled = true;
            ctlProgressIndicator.Text = Properties.Resources._Std_Progress_LoadingWait;
            ctlProgressIndicator.Visible = true;
            // Brought to the front so it draws over the panels it overlaps.
            ctlProgressIndicator.BringToFront();
        }

        /// <summary>
        /// Hides the loading box.
        /// </summary>
        private void HideLoadingBox() {
            ctlProgressIndicator.Visible = false;
        }

        private void EnableDisableFileSelector() {
            // The file list can be used only while the multiple-documents option is checked.
            bool enableFileSelector = optMultipleDocuments.Checked;
            ctlFileSelector.Enabled = enableFileSelector;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called after the list control has removed the entry. It renumbers the remaining entries,
        /// drops the step from _steps, selects the first entry if none is selected, removes the
        /// unused configuration control and updates the Start button.
        /// </summary>
        private void OnAfterRemoveStepImpl(StepEventArgs e) {
            // We should have already removed the step control from the collection, so the
            // steps list operation info is out of sync if we call UpdateStepDescriptions. 
            UpdateStepDescriptions();
            if (_steps != null) {
                // A key with no matching step, or a null _steps, is ignored.
                Step stpToRemove = _steps.FirstOrDefault(s => s.Key == e.Key);
                if (stpToRemove != null) {
                    _steps.Remove(stpToRemove);
                }
            }
            if (ctlSteps.SelectedStep == null) {
                // We need to select a step:
                ProcessingStepListCtl.Step step = ctlSteps.Steps.FirstOrDefault();
                if (step != null) {
                    step.IsSelected = true;
                }
            }
            RemoveDeletedStepUserControls();
            EnableDisableControls();
        }

        /// <summary>
        /// Hides every configuration control, then shows only the selected step's. If the manager
        /// returns a control that is not in the panel, nothing is shown.
        /// </summary>
        private void OnAfterStepSelectedImpl(StepEventArgs e) {
            if (_ignoreAfterStepSelected) {
                // Used when we add a step or select a new step via user interface actions.
                // Yes, it's a workaround to some limitations with our ProcessingStepList control.
                return;
            }
            // A key with no matching step leaves the panel's visibility as it was.
            Step selectedStep = _steps.FirstOrDefault(s => s.Key == e.Key);
            if (selectedStep != null) {
                foreach (Control ctrl in pnlStepConfig.Controls) {
                    ctrl.Visible = false;
                }
                IBatchOperation op = selectedStep.Operation;
                if (op == null) {
                    return;
                }
                IBatchOperationManager opMgr = op.GetManager();
                if (opMgr == null) {
                    return;
                }
                // Requests the control with the same name pattern CreateStepUserControl uses.
                Control opControl = opMgr.GetUserControl(string.Format("ctlStep{0}UserControl", e.Key));
                if (opControl == null) {
                    return;
                }
                if (pnlStepConfig.Controls.IndexOf(opControl) != -1) {
                    opControl.Visible = true;
                }
            }
        }

        /// <summary>
        /// Each handler below passes any exception to AppExceptionHandler instead of letting it
        /// escape the UI event.
        /// </summary>
        void OnCancelButtonClick(object sender, EventArgs eventArgs) {
            try {
                OnCancelButtonClickImpl();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnHelpButtonClick(object sender, EventArgs eventArgs) {
            try {
                AppHelpers.OpenHelp(new DocumentProcessingToolWord(), "");
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Exceptions from a run, such as AppObject not being a Word Application, arrive here after
        /// StopLongOperation has restored the controls.
        /// </summary>
        void OnStartButtonClick(object sender, EventArgs eventArgs) {
            try {
                OnStartButtonClickImpl();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }
    
        void OnCloseButtonClick(object sender, EventArgs eventArgs) {
            try {
                Close();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }
    
        /// <summary>
        /// Both radio buttons share this handler, and CheckedChanged fires for the one being
        /// checked and for the one being cleared.
        /// </summary>
        void OnDocumentOptionRadiobuttonCheckedChanged(object sender, EventArgs eventArgs) {
            try {
                EnableDisableFileSelector();
                EnableDisableControls();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }
    
        /// <summary>
        /// ChangeDocumentScopeSettings returns the chosen scope. Only a changed scope updates the
        /// text box and the Start button.
        /// </summary>
        void OnProcessingOptionsButtonClick(object sender, EventArgs eventArgs) {
            try {
                WordDocumentExtendedScope scope = WordHelpers.ChangeDocumentScopeSettings(_documentScope, new DocumentProcessingToolWord());
                if (scope != _documentScope) {
                    _documentScope = scope;
                    UpdateAdditionalSettingsBox();
                    EnableDisableControls();
                }
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnAfterStepSelected(object sender, StepEventArgs e) {
            if (_ignoreAfterStepSelected) {
                // Used when we add a step or select a new step via user interface actions.
                // Yes, it's a workaround to some limitations with our ProcessingStepList control.
                return;
            }
            try {
                OnAfterStepSelectedImpl(e);
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnAfterRemoveStep(object sender, StepEventArgs e) {
            OnAfterRemoveStepImpl(e);
        }

        /// <summary>
        /// Answering No sets Cancel on the event arguments, so the step is not removed.
        /// </summary>
        private void OnBeforeRemoveStep(object sender, StepRemoveEventArgs e) {
            try {
                if (MessageBox.Show(Properties.Resources.BatchTool_Confirmation_RemoveStep, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                    e.Cancel = true;
                }
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnAddStep(object sender, EventArgs e) {
            try {
                OnAddStepImpl();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Adding or clearing files can change whether Start is enabled.
        /// </summary>
        void OnFileSelectorFilesChanged(object sender, EventArgs eventArgs) {
            try {
                EnableDisableControls();
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The Yes/No answer is written back to ProcessSubfolders on the event arguments.
        /// </summary>
        void OnFileSelectorProcessSubfoldersPrompt(object sender, ProcessSubfoldersEventArgs processSubfoldersEventArgs) {
            try {
                bool yes = MessageBox.Show(Properties.Resources.BatchTool_Confirmation_ProcessSubfolders, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                processSubfoldersEventArgs.ProcessSubfolders = yes;
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Any answer other than Yes cancels the removal.
        /// </summary>
        void OnFileSelectorBeforeRemoveSelectedFiles(object sender, CancelEventArgs cancelEventArgs) {
            try {
                if (MessageBox.Show(Properties.Resources.BatchTool_Confirmation_RemoveSelectedDocs, Properties.Resources.BatchTool_Confirmation_RemoveSelectedDocs_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {            
                    cancelEventArgs.Cancel = true;
                }            
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }
    
        private void OnFileSelectorBeforeClearFiles(object sender, CancelEventArgs cancelEventArgs) {
            try {
                // Any answer other than Yes keeps the file list as it is.
                if (MessageBox.Show(Properties.Resources.BatchTool_Confirmation_RemoveAllDocuments, Properties.Resources.BatchTool_Confirmation_RemoveAllDocuments_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    cancelEventArgs.Cancel = true;
                }
            }
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs the update check once the form is first shown, then raises the form.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e) {
            LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            this.BringToFront();
        }

        /// <summary>
        /// Only closes started by the user are checked. While the file selector is busy or a run is
        /// in progress, the close is refused with a warning; otherwise the window size is saved.
        /// Closes for any other reason skip both steps.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs formClosingEventArgs) {
            try {
                if (formClosingEventArgs.CloseReason == CloseReason.UserClosing) {
                    if (ctlFileSelector.InProgress || _performingLongOperation) {
                        MessageBox.Show(Properties.Resources._Std_Message_CloseDialogueWhenInProgress, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        formClosingEventArgs.Cancel = true;
                    }
                    if (!formClosingEventArgs.Cancel) {
                        AppHelpers.SaveToolWindowSize(new DocumentProcessingToolWord(), this, "DialogWidth", "DialogHeight", "DialogState",
                            0, 0);
                    }
                }
            } 
            catch (Exception ex) {
                AppExceptionHandler.HandleException(ex);
            }          
        }
    
        #endregion
        #region IAddinForm Members

        /// <summary>
        /// Host window handle. IntPtr.Zero skips both centring on Load and re-parenting on first
        /// activation.
        /// </summary>
        public IntPtr ParentApplicationWindowHandle { get; set;  }

        #endregion

        #region Dispose Machinery (Designer)

        /// <summary>
        /// Disposes the components container that owns the tooltip and image list, then lets the
        /// base class dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion        

        #region Designer

        private IContainer components;
        private ToolTip toolTip1;
        private Label lblProcessingOptions;
        private TextBox txtProcessingOptions;
        private Button btnProcessingOptions;
        private Button btnStart;
        /// <summary>
        /// Image order 0, 1, 2 matches the ICON_ constants, set through the key names in
        /// InitializeComponent.
        /// </summary>
        private ImageList imageList1;
        /// <summary>
        /// Shared with every step manager through CreateStepUserControl.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private Button btnClose;
        /// <summary>
        /// Hidden in the constructor and excluded from disabling during runs.
        /// </summary>
        private FormProgressIndicator ctlProgressIndicator;
        private GroupBox pnlFileSelector;
        private RadioButton optCurrentDocument;
        private RadioButton optMultipleDocuments;
        private FileSelector ctlFileSelector;
        private GroupBox pnlOperations;
        private Panel pnlStepConfig;
        /// <summary>
        /// Holds the visible step entries; its order decides the order in which steps run.
        /// </summary>
        private ProcessingStepListCtl ctlSteps;
        private Button btnHelp;

        /// <summary>
        /// Designer-built setup. OnLayout later overwrites most positions and sizes set here, and
        /// LocalizeUi replaces the text.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchTool));
            toolTip1 = new ToolTip(components);
            lblProcessingOptions = new Label();
            txtProcessingOptions = new TextBox();
            btnProcessingOptions = new Button();
            btnStart = new Button();
            imageList1 = new ImageList(components);
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            btnClose = new Button();
            pnlFileSelector = new GroupBox();
            optCurrentDocument = new RadioButton();
            optMultipleDocuments = new RadioButton();
            ctlFileSelector = new FileSelector();
            pnlOperations = new GroupBox();
            pnlStepConfig = new Panel();
            ctlSteps = new ProcessingStepListCtl();
            btnHelp = new Button();
            ctlProgressIndicator = new FormProgressIndicator();
            pnlFileSelector.SuspendLayout();
            pnlOperations.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProcessingOptions
            // 
            lblProcessingOptions.AutoSize = true;
            lblProcessingOptions.Location = new Point(18, 772);
            lblProcessingOptions.Margin = new Padding(4, 0, 4, 0);
            lblProcessingOptions.Name = "lblProcessingOptions";
            lblProcessingOptions.Size = new Size(220, 20);
            lblProcessingOptions.TabIndex = 2;
            lblProcessingOptions.Text = "Additional processing options:";
            // 
            // txtProcessingOptions
            // 
            txtProcessingOptions.Location = new Point(18, 803);
            txtProcessingOptions.Margin = new Padding(4, 5, 4, 5);
            txtProcessingOptions.Name = "txtProcessingOptions";
            txtProcessingOptions.ReadOnly = true;
            txtProcessingOptions.Size = new Size(1024, 26);
            txtProcessingOptions.TabIndex = 3;
            // 
            // btnProcessingOptions
            // 
            btnProcessingOptions.Location = new Point(1053, 803);
            btnProcessingOptions.Margin = new Padding(4, 5, 4, 5);
            btnProcessingOptions.Name = "btnProcessingOptions";
            btnProcessingOptions.Size = new Size(120, 35);
            btnProcessingOptions.TabIndex = 4;
            btnProcessingOptions.Text = "Change...";
            btnProcessingOptions.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            btnStart.Location = new Point(924, 874);
            btnStart.Margin = new Padding(4, 5, 4, 5);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(120, 35);
            btnStart.TabIndex = 6;
            btnStart.Text = "Start...";
            btnStart.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "hideunhide");
            imageList1.Images.SetKeyName(1, "highlighter");
            imageList1.Images.SetKeyName(2, "multiplefr");
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnClose
            // 
            btnClose.Location = new Point(1053, 874);
            btnClose.Margin = new Padding(4, 5, 4, 5);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(120, 35);
            btnClose.TabIndex = 7;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // pnlFileSelector
            // 
            pnlFileSelector.Controls.Add(optCurrentDocument);
            pnlFileSelector.Controls.Add(optMultipleDocuments);
            pnlFileSelector.Controls.Add(ctlFileSelector);
            pnlFileSelector.Location = new Point(14, 18);
            pnlFileSelector.Margin = new Padding(4, 5, 4, 5);
            pnlFileSelector.Name = "pnlFileSelector";
            pnlFileSelector.Padding = new Padding(4, 5, 4, 5);
            pnlFileSelector.Size = new Size(1164, 343);
            pnlFileSelector.TabIndex = 0;
            pnlFileSelector.TabStop = false;
            pnlFileSelector.Text = "Which documents would you like to process?";
            // 
            // optCurrentDocument
            // 
            optCurrentDocument.AutoSize = true;
            optCurrentDocument.Location = new Point(4, 303);
            optCurrentDocument.Margin = new Padding(4, 5, 4, 5);
            optCurrentDocument.Name = "optCurrentDocument";
            optCurrentDocument.Size = new Size(283, 24);
            optCurrentDocument.TabIndex = 2;
            optCurrentDocument.Text = "Process current (active) documents";
            optCurrentDocument.UseVisualStyleBackColor = true;
            // 
            // optMultipleDocuments
            // 
            optMultipleDocuments.AutoSize = true;
            optMultipleDocuments.Checked = true;
            optMultipleDocuments.Location = new Point(4, 29);
            optMultipleDocuments.Margin = new Padding(4, 5, 4, 5);
            optMultipleDocuments.Name = "optMultipleDocuments";
            optMultipleDocuments.Size = new Size(228, 24);
            optMultipleDocuments.TabIndex = 0;
            optMultipleDocuments.TabStop = true;
            optMultipleDocuments.Text = "Process several documents";
            optMultipleDocuments.UseVisualStyleBackColor = true;
            // 
            // ctlFileSelector
            // 
            ctlFileSelector.Location = new Point(24, 55);
            ctlFileSelector.Margin = new Padding(6, 8, 6, 8);
            ctlFileSelector.MinimumSize = new Size(375, 154);
            ctlFileSelector.Name = "ctlFileSelector";
            ctlFileSelector.ShowLocationColumn = true;
            ctlFileSelector.Size = new Size(1126, 285);
            ctlFileSelector.TabIndex = 1;
            ctlFileSelector.ToolTipControl = toolTip1;
            // 
            // pnlOperations
            // 
            pnlOperations.Controls.Add(pnlStepConfig);
            pnlOperations.Controls.Add(ctlSteps);
            pnlOperations.Location = new Point(14, 371);
            pnlOperations.Margin = new Padding(4, 5, 4, 5);
            pnlOperations.Name = "pnlOperations";
            pnlOperations.Padding = new Padding(4, 5, 4, 5);
            pnlOperations.Size = new Size(1160, 397);
            pnlOperations.TabIndex = 1;
            pnlOperations.TabStop = false;
            pnlOperations.Text = "Processing operations:";
            // 
            // pnlStepConfig
            // 
            pnlStepConfig.AutoScroll = true;
            pnlStepConfig.Location = new Point(604, 29);
            pnlStepConfig.Margin = new Padding(4, 5, 4, 5);
            pnlStepConfig.Name = "pnlStepConfig";
            pnlStepConfig.Size = new Size(546, 368);
            pnlStepConfig.TabIndex = 1;
            // 
            // ctlSteps
            // 
            ctlSteps.AutoScroll = true;
            ctlSteps.BorderStyle = BorderStyle.FixedSingle;
            ctlSteps.Location = new Point(9, 29);
            ctlSteps.Margin = new Padding(6, 8, 6, 8);
            ctlSteps.Name = "ctlSteps";
            ctlSteps.NormalBackColor = SystemColors.Control;
            ctlSteps.NormalTextColor = SystemColors.ControlText;
            ctlSteps.Padding = new Padding(0, 0, 0, 9);
            ctlSteps.SelectionBackColor = SystemColors.ControlDark;
            ctlSteps.SelectionTextColor = SystemColors.ControlText;
            ctlSteps.Size = new Size(586, 367);
            ctlSteps.TabIndex = 0;
            ctlSteps.ToolTipControl = null;
            // 
            // btnHelp
            // 
            btnHelp.Location = new Point(18, 874);
            btnHelp.Margin = new Padding(4, 5, 4, 5);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new Size(120, 35);
            btnHelp.TabIndex = 5;
            btnHelp.Text = "Help";
            btnHelp.UseVisualStyleBackColor = true;
            // 
            // ctlProgressIndicator
            // 
            ctlProgressIndicator.BorderColor = Color.Black;
            ctlProgressIndicator.BorderStyle = BorderStyle.Fixed3D;
            ctlProgressIndicator.Location = new Point(370, 803);
            ctlProgressIndicator.Margin = new Padding(6, 8, 6, 8);
            ctlProgressIndicator.MinimumSize = new Size(148, 4);
            ctlProgressIndicator.Name = "ctlProgressIndicator";
            ctlProgressIndicator.ShowCancelButton = true;
            ctlProgressIndicator.Size = new Size(318, 115);
            ctlProgressIndicator.TabIndex = 8;
            ctlProgressIndicator.Text = "Please wait...";
            // 
            // BatchTool
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1187, 924);
            this.Controls.Add(btnHelp);
            this.Controls.Add(pnlOperations);
            this.Controls.Add(pnlFileSelector);
            this.Controls.Add(ctlProgressIndicator);
            this.Controls.Add(btnClose);
            this.Controls.Add(btnStart);
            this.Controls.Add(btnProcessingOptions);
            this.Controls.Add(txtProcessingOptions);
            this.Controls.Add(lblProcessingOptions);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(800, 700);
            this.Name = "BatchTool";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "BatchTool";
            pnlFileSelector.ResumeLayout(false);
            pnlFileSelector.PerformLayout();
            pnlOperations.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
