/*
 * Runs a four-page wizard that rewrites author names in revisions, comments and document
 * properties of Word files: either the active document or a list built in the file selector.
 * Moving forward from page one validates the input, then checks each file's Remove Personal
 * Information On Save setting, and visits the warning page only when some file has it. Moving
 * forward from the backup page runs ProcessFiles. ProcessFiles matches queued files to documents
 * open in Word, converts files not in Open XML format to Open XML temporary copies through Word,
 * and copies the remaining files to the temp folder. It then updates the copies on pool threads
 * and writes the results back with optional backups, reopening documents the user had open. Word
 * objects stay on the UI thread: the WinForms synchronization context saved at Load is restored
 * before awaits, and StartLongOperation and StopLongOperation bracket long work by disabling
 * controls and owning the cancellation source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using JaldeNia.Strings;
using JaldeNia.Threading;
using JaldeNia.UI;
using Application = Microsoft.Office.Interop.Word.Application;
using Document = Microsoft.Office.Interop.Word.Document;
using WdSaveFormat = Microsoft.Office.Interop.Word.WdSaveFormat;

namespace MinoVel
{
    internal partial class AuthorAnonymizerDlg : Form, IAddinForm
    {
        #region Nested types

        /// <summary>
        /// Per-file state that ProcessFiles carries through its passes and that the finish report
        /// reads. Once Exception is set, later passes skip the file for updating. The cleanup loop
        /// still runs for it, deleting any temporary file and reopening the document in Word when
        /// IsOpen is true.
        /// </summary>
        private class DocumentProcessingInfo
        {
            public DocumentProcessingInfo()
            {
                // Starts as the UnknownSaveFormat marker. Only a successful
                // ConvertDocumentToOpenXml in ProcessFiles replaces it, and
                // PerformCleanupAfterProcessing refuses to convert a file back while it is still
                // unknown.
                OriginalSaveFormat = UnknownSaveFormat;
            }

            public string OriginalFilePath { get; set; }
            public WordDocumentType OriginalFileType { get; set; }
            public WdSaveFormat OriginalSaveFormat { get; set; }

            /// <summary>
            /// Path in the system temp folder of the copy that gets updated. For Open XML files it
            /// is a plain file copy; when IsConverted is true it is the copy Word saved. Cleanup
            /// deletes it in every case, and ExtractAuthorNames deletes it after reading.
            /// </summary>
            public string TemporaryFilePath { get; set; }
            public bool CleanupSuccess { get; set; }

            /// <summary>
            /// COM reference to the document when it was already open in the main Word at queue
            /// time. The pre-processing pass releases it and sets it back to null, and cleanup
            /// releases any reference still left.
            /// </summary>
            public Document OpenDocument { get; set; }

            /// <summary>
            /// IsOpen records that the user had the file open, so cleanup reopens it after the file
            /// on disk has been replaced. IsConverted marks files whose temporary copy came from
            /// Word conversion; these must be saved back through Word rather than moved over the
            /// original.
            /// </summary>
            public bool IsOpen { get; set; }
            public bool IsConverted { get; set; }

            /// <summary>
            /// Exception holds the first failure for the file and is shown in the finish report.
            /// Status starts as None, which SetCancelledDocuments turns into Cancelled when the run
            /// was stopped.
            /// </summary>
            public Exception Exception { get; set; }
            public ProcessingStatus Status { get; set; }

        }

        /// <summary>
        /// Outcome per file. None means no outcome has been recorded yet.
        /// DocumentProcessingStatusToString maps None and UnspecifiedError to a fixed fallback
        /// sentence instead of a resource string.
        /// </summary>
        private enum ProcessingStatus
        {
            None = 0,
            Success,
            Cancelled,
            NoChanges,
            BackupCreationFailure,
            OpenXmlUpdateFailure,
            GeneralCleanupError,
            BackConversionFailure,
            OriginalFileOverwriteFailure,
            OriginalFileConversionToOpenXml,
            OriginalFileCopyingToTempFile,
            UnspecifiedError = 20
        }

        /// <summary>
        /// Return bundle of ExtractAuthorNames: the queue it walked, with per-file exceptions
        /// filled in, and the union of every author name the enabled extractors found.
        /// </summary>
        private class AuthorNameExtractionResult
        {
            public List<DocumentProcessingInfo> ProcessingQueue { get; set; }
            public HashSet<string> ExtractedAuthors { get; set; }
        }

        /// <summary>
        /// Argument bundle for ExtractAuthorNames, which receives it typed as object and casts it
        /// back, so its type must be exactly this class.
        /// </summary>
        private class ExtractAuthorNamesMethodParameters
        {
            public List<DocumentProcessingInfo> ProcessingQueue { get; set; }
            public AuthorAnonymizerUpdateScope ProcessingScope { get; set; }

        }
        #endregion

        #region Fields

        /// <summary>
        /// Enabled state of each control, saved by StartLongOperation. StopLongOperation uses it to
        /// put every control back as it was, so controls that were disabled before the operation
        /// stay disabled afterwards.
        /// </summary>
        private Dictionary<string, bool> _controlEnabledStates;
        /// <summary>
        /// _performingLongOperation and _inProgress are set by StartLongOperation and cleared by
        /// StopLongOperation. _closingRequested and _forceClosing are reset to false at every
        /// start.
        /// </summary>
        private bool _performingLongOperation;
        private bool _closingRequested;
        private bool _forceClosing;

        /// <summary>
        /// Created fresh by StartLongOperation and set to null by StopLongOperation, so the cancel
        /// handlers act only while an operation runs. ProcessFiles copies its token before any pass
        /// starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _inProgress;

        /// <summary>
        /// Set by ProcessFiles and read by DisplayPage to choose the finish caption. Cancelled wins
        /// over succeeded, and succeeded requires that no file ended with an exception.
        /// </summary>
        private bool _operationSucceeded;
        private bool _operationCancelled;
        /// <summary>
        /// True while one of the page layout methods is moving and resizing controls. It stops the
        /// ctlSettings Resize handler from starting another layout of page one from inside a
        /// layout, which would otherwise recurse.
        /// </summary>
        private bool _layoutInProgress;
        /// <summary>
        /// Stays false until the first Activated event has run. That handler parents the dialog to
        /// the Word window once and then sets this to true, so later activations skip the call.
        /// </summary>
        private bool _firstActivation;
        /// <summary>
        /// Highest whole percent shown so far in the current run. The progress handler ignores
        /// values that are not higher, so the displayed text never moves backwards.
        /// GetProcessingProgressObject resets it to 0 for each new run.
        /// </summary>
        private int _lastProgressValue;
        /// <summary>
        /// Thread DPI awareness context captured before background work and restored afterwards by
        /// RestoreThreadDpiAwarenessContextIfChanged. IntPtr.Zero means nothing was captured, and
        /// the restore then does nothing.
        /// </summary>
        private IntPtr _previousThreadDpiAwarenessCtx;
        /// <summary>
        /// Synchronization context saved when the form loads. Methods restore it before awaiting,
        /// so continuations return to the UI thread, where Word objects and controls are used.
        /// </summary>
        private SynchronizationContext _uiSynchronizationContext;

        /// <summary>
        /// Marker meaning the save format is not known yet, cast from -1.
        /// </summary>
        private const WdSaveFormat UnknownSaveFormat = (WdSaveFormat)(-1);

        /// <summary>
        /// Set when moving forward from page one finds at least one analyzed file with Remove
        /// Personal Information On Save active, and reset to false each time that move starts. It
        /// decides whether the warning page is visited, where Previous goes from the backup page,
        /// and which files GetProcessableDocuments drops.
        /// </summary>
        private bool _hasFilesWithRemovePersonalInfoSetting;

        #endregion

        #region AuthorAnonymizerDlg

        /// <summary>
        /// The order of steps matters. Controls exist only after InitializeComponent, and texts are
        /// localized before the pages are initialized. Layout and event handlers are attached
        /// before SetUpWizardPages shows the first page. The loading box is hidden from the start,
        /// so it appears only during long operations.
        /// </summary>
        public AuthorAnonymizerDlg()
        {
            InitializeComponent();
            HideLoadingBox();
            LocalizeUi();

            lblWizardCaption.Font = new Font(Font, FontStyle.Bold);

            InitializeFilesAndOptionsPageUI();
            InitializeRemovePersonalInfoSettingPageUI();
            InitializeBackupPageUI();
            InitializeFinishPageUI();

            pnlStepOne.Layout += OnFilesAndOptionsPanelLayout;
            pnlStepTwo.Layout += OnRemovePersonalInfoPageLayout;
            pnlStepThree.Layout += OnBackupPageLayout;
            pnlFinish.Layout += OnFinishPageLayout;
            pnlTopBar.Layout += OnTopBarLayout;

            // When the settings control changes size on its own, page one is laid out again so the
            // options group box grows or shrinks with it. Resizes made by that layout itself are
            // ignored through _layoutInProgress.
            ctlSettings.Resize += delegate
            {
                if (_layoutInProgress)
                    return;

                OnFilesAndOptionsPanelLayoutImpl();
            };

            // Captured on Load, when the WinForms context of the UI thread is current, and kept
            // for the restore calls before each await. Centering on the Word window happens only
            // when ParentApplicationWindowHandle is nonzero.
            Load += delegate
            {
                _uiSynchronizationContext = ThreadingHelpers.SaveWinformsUiSynchronizationContext();

                if (ParentApplicationWindowHandle != IntPtr.Zero)
                {
                    ControlLayoutHelpers.CenterFormToParentWindow(this, ParentApplicationWindowHandle);
                }
            };

            // On the first activation only, the dialog is attached to the Word window given in
            // ParentApplicationWindowHandle. Later activations do nothing because _firstActivation
            // is then true.
            Activated += (o, args) =>
            {
                if (!_firstActivation)
                {
                    if (ParentApplicationWindowHandle != IntPtr.Zero)
                    {
                        WinApiHelpers.SetParentWindow(Handle, ParentApplicationWindowHandle);
                    }

                    _firstActivation = true;
                }
            };

            Shown += OnFormShown;

            // FileSelector-related events

            ctlFileSelector.BeforeClearFiles += OnFileSelectorBeforeClearFiles;
            ctlFileSelector.BeforeRemoveSelectedFiles += OnFileSelectorBeforeRemoveSelectedFiles;
            ctlFileSelector.ProcessSubfoldersPrompt += OnFileSelectorProcessSubfoldersPrompt;
            ctlFileSelector.FilesChanged += OnFileSelectorFilesChanged;

            // File processing mode buttons

            optMultipleDocuments.CheckedChanged += OnDocumentModeCheckedChanged;

            // UI Events

            ctlProfiles.BeforeAddProfile += OnBeforeAddProfile;
            ctlProfiles.BeforeRemoveProfile += OnBeforeRemoveProfile;
            ctlProfiles.LoadButtonClick += OnLoadProfile;
            ctlProfiles.SaveButtonClick += OnSaveProfile;
            ctlSettings.OptionsChanged += OnSettingsChanged;

            ctlSettings.AddFromSelectedDocuments += OnAddAuthorsFromSelectedDocuments;
            ctlSettings.AddFromCustomDocuments += OnAddAuthorsFromCustomDocuments;
            ctlProgressIndicator.CancelButtonClick += OnCancelButtonClick;

            // Wizard

            btnNext.Click += OnWizardNextButtonClick;
            btnPrev.Click += OnWizardPreviousButtonClick;
            btnHelp.Click += OnWizardHelpButtonClick;
            // Builds the page array and shows page one with its buttons and caption. The next line
            // then raises page one's panel above the others.
            SetUpWizardPages();

            pnlStepOne.BringToFront();
        }

        /// <summary>
        /// Word Application object the dialog works on. GetWordApp throws ApplicationException when
        /// it is null or not a Word Application. A ParentApplicationWindowHandle of IntPtr.Zero
        /// skips centering on the Word window and parenting to it.
        /// </summary>
        public object AppObject { get; set; }
        public IntPtr ParentApplicationWindowHandle { get; set; }

        #endregion

        #region Miscellaneous method

        /// <summary>
        /// The file selector is usable only in multiple-documents mode. Both radio buttons sit in
        /// the same group box, so switching either one changes optMultipleDocuments.Checked, and
        /// that single CheckedChanged handler covers both buttons.
        /// </summary>
        private void EnableDisableFileSelectorUI()
        {
            bool useFileSelector = optMultipleDocuments.Checked;
            ctlFileSelector.Enabled = useFileSelector;
        }

        /// <summary>
        /// Replaces the designer's placeholder texts with resource strings. DisplayPage sets the
        /// step caption and the Next button text again for each page.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Properties.Resources.AuthorAnonymizer_Title;

            // -------- files and options pane -------------------

            pnlFileSelector.Text = Properties.Resources.BatchTool_Group_Documents_Title;
            optMultipleDocuments.Text = Properties.Resources.BatchTool_Option_MultipleDocuments;
            optCurrentDocument.Text = Properties.Resources.BatchTool_Option_CurrentDocument;

            pnlOptions.Text = Properties.Resources.AuthorAnonymizer_Group_MainOptions;

            // --------- remove personal data pane ---------

            lblRemPersonalInfoFiles.Text = Properties.Resources.AuthorAnonymizer_Label_DocsRemovePersonalInfoOnSave_Update;
            pnlRemPersonalInfoFiles.Text = Properties.Resources.AuthorAnonymizer_Group_OptionsDocsRemovePersonalInfoOnSave;
            optRemPersonalInfoFilesOptionDeactivate.Text = Properties.Resources.AuthorAnonymizer_Option_DeactivateRemovePersonalInfoOnSaveSetting;
            optRemPersonalInfoFilesOptionSkip.Text = Properties.Resources.AuthorAnonymizer_Option_SkipDocsRemovePersonalInfoOnSaveSetting;

            // --------- backup pane ------------

            chkBackup.Text = Properties.Resources.AuthorAnonymizer_Checkbox_BackUp;
            lblBackupNote.Text = Properties.Resources.AuthorAnonymizer_Label_BackUpNotes;

            // --------- finish pane ---------

            lblFinish.Text = Properties.Resources.AuthorAnonymizer_Label_FinishReport;

            // ---------- wizard pane ---------

            btnNext.Text = Properties.Resources.Wizard_Button_Next;
            btnPrev.Text = Properties.Resources.Wizard_Button_Prev;
        }

        /// <summary>
        /// Sizes the progress box to at most 350 by 150 pixels, and to 20 pixels less than the
        /// client area when that is smaller. It then centers the box and shows it above the pages.
        /// For the designer's 931 by 681 client area the box becomes 350 by 150.
        /// </summary>
        private void ShowLoadingBox()
        {
            ctlProgressIndicator.Visible = false;
            ctlProgressIndicator.Width = Math.Min(ClientSize.Width - 20, 350);
            ctlProgressIndicator.Height = Math.Min(ClientSize.Height - 20, 150);
            ctlProgressIndicator.CenterInsideParent();

            ctlProgressIndicator.Enabled = true;
            ctlProgressIndicator.Text = Properties.Resources.Label_Wait;
            ctlProgressIndicator.Visible = true;
            ctlProgressIndicator.BringToFront();
        }

        private void HideLoadingBox()
        {
            ctlProgressIndicator.Visible = false;
        }

        /// <summary>
        /// Files are checked one after another, awaiting each, never in parallel. Word-based checks
        /// therefore always run on the UI thread between awaits.
        /// </summary>
        private async Task<List<AuthorAnonymizerDocumentAnalysisResult>> AnalyzeFilesForRemovePersonalInfoOnSaveSetting()
        {
            var resultList = new List<AuthorAnonymizerDocumentAnalysisResult>();

            // Only files still present after GetProcessableDocuments are analyzed, in
            // SelectedFiles order (or the active document in current-document mode), and path
            // matching ignores case.
            List<string> processableDocuments = GetProcessableDocuments();
            HashSet<string> normalizedProcessableDocuments = new HashSet<string>(processableDocuments, StringComparer.OrdinalIgnoreCase);

            foreach (string filePath in optCurrentDocument.Checked ? processableDocuments : ctlFileSelector.SelectedFiles)
            {
                if (!normalizedProcessableDocuments.Contains(filePath))
                {
                    continue;
                }

                AuthorAnonymizerDocumentAnalysisResult analysisResult = await AnalyzeDocumentForRemovePersonalInfoOnSaveSetting(filePath);

                resultList.Add(analysisResult);
            }

            return resultList;
        }

        /// <summary>
        /// Reads the flag without Word. A processor with Scope None and only the checker attached
        /// as its settings-part processor walks the file, and the checker's
        /// DocumentRemovePersonalInformation is returned. It is called on a pool thread by
        /// AnalyzeDocumentForRemovePersonalInfoOnSaveSetting.
        /// </summary>
        private bool GetOpenXmlDocumentRemovePersonalInfoOnSaveSetting(string documentPath)
        {
            AuthorAnonymizerOpenXmlRemovePersonalInfoChecker checker = new AuthorAnonymizerOpenXmlRemovePersonalInfoChecker();
            var processor = new AuthorAnonymizerOpenXmlProcessor()
            {
                DocumentSettingsPartProcessor = checker,
                Scope = AuthorAnonymizerUpdateScope.None,
            };

            processor.ProcessDocument(documentPath);

            return checker.DocumentRemovePersonalInformation;
        }

        /// <summary>
        /// Open XML types (DocX, DocM, DotX, DotM) are read directly on a background thread. Other
        /// formats are opened through Word on the calling thread. Both branches return a result
        /// holding the path, the document type and the flag.
        /// </summary>
        private async Task<AuthorAnonymizerDocumentAnalysisResult> AnalyzeDocumentForRemovePersonalInfoOnSaveSetting(string documentPath)
        {
            // Open using OpenXML
            WordDocumentType type = WordHelpers.GetDocumentTypeByPath(documentPath);
            
            if (type == WordDocumentType.DocX || type == WordDocumentType.DocM || type == WordDocumentType.DotX || type == WordDocumentType.DotM)
            {
                try
                {
                    // The DPI context is saved before the background read and put back in the
                    // finally block if the work changed it. A failed lookup stores IntPtr.Zero,
                    // which turns the restore into a no-op.
                    if (DpiAwareness.TryGetThreadDpiAwarenessContext(out _previousThreadDpiAwarenessCtx) == false)
                    {
                        _previousThreadDpiAwarenessCtx = IntPtr.Zero;
                    }

                    ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);

                    bool value = await Task<bool>.Run(() =>
                    {
                        return GetOpenXmlDocumentRemovePersonalInfoOnSaveSetting(documentPath);
                    });

                    return new AuthorAnonymizerDocumentAnalysisResult(documentPath, type)
                    {
                        RemovePersonalInfoOnSave = value,
                    };
                }
                finally
                {
                    RestoreThreadDpiAwarenessContextIfChanged();
                }
            }
            else
            {
                // Word path: it reuses the document if the user already has it open. Otherwise it
                // opens the file in the main Word, falling back to a separate Word instance when
                // the open fails in a recoverable way.
                Application wordApp = GetWordApp();

                WordAppObjectCreator alternativeWordAppCreator = new WordAppObjectCreator();
                Document document = null;
                Microsoft.Office.Interop.Word.Documents documents = null;

                try
                {
                    documents = wordApp.Documents;

                    // A document already open in the main Word is analyzed as it is and left open.
                    bool alreadyOpen = false;
                    // Each enumerated document is a COM reference. All but the first path match
                    // are released at once, so no extra references stay alive. The path comparison
                    // ignores case.
                    foreach (Document openDocument in documents)
                    {
                        if (document == null &&
                            string.Equals(WordHelpers.GetFullDocumentPath(openDocument), documentPath, StringComparison.OrdinalIgnoreCase))
                        {
                            document = openDocument;
                            alreadyOpen = true;
                        }
                        else
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(openDocument);
                        }
                    }

                    try
                    {
                        // Opened read-only; this method only reads the format and one property.
                        if (document == null)
                            document = documents.Open(documentPath, ReadOnly: true);

                    }
                    catch (Exception ex)
                    {
                        // Non-recoverable failures propagate to the caller, which cancels the page
                        // move. Any other failure opens the file in a second Word instance created
                        // by WordAppObjectCreator, and the finally block releases that instance.
                        if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                            throw;

                        alternativeWordAppCreator.Create();
                        bool useDummyDocument;
                        document = WordHelpers.OpenDocument(alternativeWordAppCreator.WordApplication, documentPath, null, null,
                            out useDummyDocument, false, true, true);
                    }

                    if (document != null)
                    {
                        AuthorAnonymizerDocumentAnalysisResult result = AnalyzeDocumentObjectForRemovePersonalInfoOnSaveSetting(document, documentPath);

                        // If this was the last document open, Word might exit. To avoid this, add a new document
                        if (!alreadyOpen && documents.Count == 1)
                        {
                            try
                            {
                                documents.Add();
                            }
                            catch (Exception ex)
                            {
                                if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                                    throw;
                            }
                        }

                        // A document the user already had open stays open; one that this method
                        // opened is closed without saving.
                        if (!alreadyOpen)
                            document.Close(false);

                        return result;
                    }

                }
                finally
                {
                    // This will also close the alternative Word document

                    if (document != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);

                    if (documents != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);

                    alternativeWordAppCreator.Release();
                }

                return null;    // This should normally never run
            }
        }

        private Application GetWordApp()
        {
            var wordApp = AppObject as Application;
            if (wordApp == null)
                throw new ApplicationException("AppObject is null");
            return wordApp;
        }

        /// <summary>
        /// The document type comes from the format Word reports for the loaded document, not from
        /// the file extension. The flag comes from the document's RemovePersonalInformation
        /// property.
        /// </summary>
        private AuthorAnonymizerDocumentAnalysisResult AnalyzeDocumentObjectForRemovePersonalInfoOnSaveSetting(
            Document document, string documentPath)
        {
            return new AuthorAnonymizerDocumentAnalysisResult(documentPath, WordHelpers.SaveFormatToDocumentType((WdSaveFormat)document.SaveFormat))
            {
                RemovePersonalInfoOnSave = document.RemovePersonalInformation
            };
        }

        /// <summary>
        /// Forward-move handler. It first validates the page being left and cancels the move if
        /// validation fails. It then runs that page's async work: leaving page one analyzes the
        /// files and picks the next page, and leaving the backup page processes the files. Any
        /// exception cancels the move and goes to AppExceptionHandler.
        /// </summary>
        private async Task OnBeforeWizardPageMoveForward(object sender, CancellableWizardPageChangeEventArgs args)
        {
            try
            {
                switch (args.FromPageIndex)
                {
                    case WIZPAGEINDEX_FILESANDOPTIONS:
                        // Cleared before each analysis, so a flag from an earlier pass with a
                        // different file selection cannot affect routing or filtering.
                        _hasFilesWithRemovePersonalInfoSetting = false;
                        args.Cancel = !CanMoveForwardFromPage(args.FromPageIndex, true);
                        break;

                    case WIZPAGEINDEX_REMOVEPERSONALINFOSETTING:
                        args.Cancel = !CanMoveForwardFromPage(args.FromPageIndex, true);
                        break;

                    case WIZPAGEINDEX_BACKUP:
                        args.Cancel = !CanMoveForwardFromPage(args.FromPageIndex, true);
                        break;

                    case WIZPAGEINDEX_FINISH:
                        args.Cancel = !CanMoveForwardFromPage(args.FromPageIndex, true);
                        break;
                }

                if (args.Cancel)
                {
                    return;
                }

                if (args.FromPageIndex == WIZPAGEINDEX_FILESANDOPTIONS)
                {
                    ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);
                    await OnBeforeWizardPageMoveForwardFromFilesAndOptionsPage(args);
                }
                else if (args.FromPageIndex == WIZPAGEINDEX_BACKUP)
                {
                    ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);
                    await OnBeforeWizardPageMoveForwardFromBackupPage(args);
                }

            }
            catch (Exception ex)
            {
                args.Cancel = true;
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs the processing and, unless the move was cancelled, fills the finish report with one
        /// line per file. Each line holds the path and the status text from the
        /// AuthorAnonymizer_FinalReport_File template, plus the exception message when one was
        /// recorded. A cancelled run gets a note at the top.
        /// </summary>
        private async Task OnBeforeWizardPageMoveForwardFromBackupPage(CancellableWizardPageChangeEventArgs args)
        {
            ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);
            List<DocumentProcessingInfo> processedDocuments = await ProcessFiles(args);

            if (!args.Cancel)
            {
                var sb = new StringBuilder();
                if (_operationCancelled)
                {
                    sb.AppendLine("Operation was cancelled.");
                    sb.AppendLine();
                }

                foreach (DocumentProcessingInfo document in processedDocuments)
                {
                    sb.Append(string.Format(Properties.Resources.AuthorAnonymizer_FinalReport_File, document.OriginalFilePath, DocumentProcessingStatusToString(document.Status)));
                    if (document.Exception != null)
                    {
                        sb.Append(" ");
                        sb.Append(string.Format(Properties.Resources.AuthorAnonymizer_FinalReport_ErrorTpl, document.Exception.Message));
                    }
                    sb.AppendLine();
                }

                txtFinishReport.Text = sb.ToString();
            }
        }

        private string DocumentProcessingStatusToString(ProcessingStatus status)
        {
            switch (status)
            {
                case ProcessingStatus.Success: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_Success;
                case ProcessingStatus.BackConversionFailure: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_BackConversionFailure;
                case ProcessingStatus.BackupCreationFailure: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_BackupCreationFailure;
                case ProcessingStatus.Cancelled: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_Cancelled;
                case ProcessingStatus.GeneralCleanupError: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_GeneralCleanupError;
                case ProcessingStatus.NoChanges: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_NoChanges;
                case ProcessingStatus.OpenXmlUpdateFailure: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_OpenXmlUpdateFailure;
                case ProcessingStatus.OriginalFileConversionToOpenXml: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_OriginalFileConversionToOpenXml;
                case ProcessingStatus.OriginalFileCopyingToTempFile: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_OriginalFileCopyingToTempFile;
                case ProcessingStatus.OriginalFileOverwriteFailure: return Properties.Resources.AuthorAnonymizer_ProcessingStatus_OriginalFileOverwriteFailure;
                default: return "Processing operation was not completed.";
            }
        }

        /// <summary>
        /// Returns the selector's files with files in non-normal locations removed, without
        /// prompting. An empty selection comes back as it is, and when every file is invalid the
        /// result is a new empty list.
        /// </summary>
        private List<string> GetFileSelectorFilesWithoutInvalidFiles()
        {
            List<string> filePaths = ctlFileSelector.SelectedFiles;

            if (filePaths.Count == 0)
            {
                return filePaths;
            }

            if (!CheckDocumentListForInvalidFiles(filePaths, true))
            {
                return new List<string>();
            }

            return filePaths;
        }

        /// <summary>
        /// Routes the wizard. If any analyzed file has Remove Personal Information On Save active,
        /// the warning page is filled and becomes the target. Otherwise the warning page is skipped
        /// and the move goes straight to the backup page.
        /// </summary>
        private async Task OnBeforeWizardPageMoveForwardFromFilesAndOptionsPage(CancellableWizardPageChangeEventArgs args)
        {
            // Automatically switch to second page if one or more of the files have the transformation option active

            ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);

            List<AuthorAnonymizerDocumentAnalysisResult> analysisList = await AnalyzeFilesForRemovePersonalInfoOnSaveSetting();

            BringToFront();

            if (analysisList == null)
            {
                args.Cancel = true;
                return;
            }

            if (analysisList.Any(d => d.RemovePersonalInfoOnSave))
            {
                _hasFilesWithRemovePersonalInfoSetting = true;

                // File names alone are shown when all selected files share one folder; otherwise
                // FileListItem shows full paths.
                bool showFileNameOnly = ListsShouldShowFileNameOnly();

                // Populate checkbox list

                lstRemPersonalInfoFiles.Items.Clear();
                foreach (AuthorAnonymizerDocumentAnalysisResult item in analysisList.Where(f => f.RemovePersonalInfoOnSave))
                {
                    lstRemPersonalInfoFiles.Items.Add(new FileListItem(item.FilePath, showFileNameOnly));
                }

                SetUpRemovePrivateInfoOnSavePage();

                args.ToPageIndex = WIZPAGEINDEX_REMOVEPERSONALINFOSETTING;
            }
            else
            {
                args.ToPageIndex = WIZPAGEINDEX_BACKUP;
            }
        }

        /// <summary>
        /// Errors while showing the new page are reported, but they do not undo the move, which has
        /// already happened.
        /// </summary>
        private void OnAfterWizardPageMoveForward(object sender, WizardPageChangeEventArgs args)
        {
            try
            {
                DisplayPage(args.ToPageIndex);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Back navigation mirrors the forward routing. The backup page returns to the warning page
        /// only when that page was used, and the finish page always returns to the backup page.
        /// Page one has nothing before it, so the handler returns unchanged.
        /// </summary>
        private void OnBeforeWizardPageMoveBack(object sender, CancellableWizardPageChangeEventArgs args)
        {
            switch (args.FromPageIndex)
            {
                case WIZPAGEINDEX_FILESANDOPTIONS:
                    return;

                case WIZPAGEINDEX_REMOVEPERSONALINFOSETTING:
                    args.ToPageIndex = WIZPAGEINDEX_FILESANDOPTIONS;
                    break;

                case WIZPAGEINDEX_BACKUP:
                    if (_hasFilesWithRemovePersonalInfoSetting)
                    {
                        args.ToPageIndex = WIZPAGEINDEX_REMOVEPERSONALINFOSETTING;
                    }
                    else
                    {
                        args.ToPageIndex = WIZPAGEINDEX_FILESANDOPTIONS;
                    }
                    break;
                case WIZPAGEINDEX_FINISH:
                    args.ToPageIndex = WIZPAGEINDEX_BACKUP;
                    break;
            }
        }

        private void OnAfterWizardPageMoveBack(object sender, WizardPageChangeEventArgs args)
        {
            DisplayPage(args.ToPageIndex);
        }

        /// <summary>
        /// With showPrompts false, DisplayPage can ask whether Next should be enabled without any
        /// message box appearing. Unknown page indices return false.
        /// </summary>
        private bool CanMoveForwardFromPage(int oldPageIndex, bool showPrompts=true)
        {
            switch (oldPageIndex)
            {
                case WIZPAGEINDEX_FILESANDOPTIONS:
                    return CanMoveForwardFromFilesOptionsSelector(showPrompts);

                case WIZPAGEINDEX_REMOVEPERSONALINFOSETTING:
                    return CanMoveForwardFromWarningPage(showPrompts);

                case WIZPAGEINDEX_BACKUP:
                    return CanMoveForwardFromBackupPage(showPrompts);

                case WIZPAGEINDEX_FINISH:
                    return true;    // This will close the wizard form

                default:
                    return false;
            }
        }

        /// <summary>
        /// The backup page has no requirements; the backup checkbox may be on or off.
        /// </summary>
        private bool CanMoveForwardFromBackupPage(bool showPrompts)
        {
            return true;
        }

        /// <summary>
        /// Decides whether processing can go on, given the files flagged on the warning page. In
        /// Update mode with Deactivate chosen, all files are kept, so the page is always passable.
        /// Otherwise flagged files are dropped, so the move is allowed only if at least one valid
        /// selected file is not flagged. In current-document mode the single document is the
        /// flagged one, so the move is refused.
        /// </summary>
        private bool CanMoveForwardFromWarningPage(bool showPrompts)
        {
            if (!_hasFilesWithRemovePersonalInfoSetting)
            {
                // Not supposed to happen, but in case it does - skip the page
                return true;
            }

            AuthorAnonymizerAction action = ctlSettings.Action;

            if (action == AuthorAnonymizerAction.Update && optRemPersonalInfoFilesOptionDeactivate.Checked)
            {
                return true;
            }

            if (optCurrentDocument.Checked)
            {
                if (showPrompts)
                {
                    if (action == AuthorAnonymizerAction.RemoveAll)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoProcessableDocuments,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoMoreDocumentsIfCurrentSkipped,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
                return false;
            }

            // Normalize processable documents according to StringComparer.OrdinalIgnoreCase
            HashSet<string> normalizedRemovePersonalDataDocs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (FileListItem item in lstRemPersonalInfoFiles.Items.Cast<FileListItem>())
            {
                normalizedRemovePersonalDataDocs.Add(item.FilePath);
            }

            // Check if non-queued documents are available

            bool queueHasNonSkippableFiles = false;
            // Files in unsupported locations are removed silently here. If none remain, the move
            // is refused without a message.
            List<string> filePaths = GetFileSelectorFilesWithoutInvalidFiles();

            if (filePaths.Count == 0)
            {
                return false;
            }

            // Example: the selector holds C:\d\a.docx and C:\d\b.docx, and the flagged list holds
            // C:\D\B.DOCX. a.docx is not in the set, so the loop stops and the move is allowed.
            // With only b.docx selected, no unflagged file exists and the warning is shown.
            foreach (string filePath in filePaths)
            {
                if (!normalizedRemovePersonalDataDocs.Contains(filePath))
                {
                    queueHasNonSkippableFiles = true;
                    break;
                }
            }

            // No non-queued documents were found

            if (!queueHasNonSkippableFiles)
            {
                if (showPrompts)
                {
                    if (action == AuthorAnonymizerAction.RemoveAll)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoProcessableDocuments,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoMoreDocumentsIfSkipped,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// In RemoveAll mode flagged files are always left out, so the choice group is hidden and a
        /// different label text is used. In Update mode the user picks between deactivating the
        /// setting and skipping the files.
        /// </summary>
        private void SetUpRemovePrivateInfoOnSavePage()
        {
            if (ctlSettings.Action == AuthorAnonymizerAction.RemoveAll)
            {
                lblRemPersonalInfoFiles.Text = Properties.Resources.AuthorAnonymizer_Label_DocsRemovePersonalInfoOnSave_RemoveAll;
                pnlRemPersonalInfoFiles.Visible = false;
            }
            else
            {
                lblRemPersonalInfoFiles.Text = Properties.Resources.AuthorAnonymizer_Label_DocsRemovePersonalInfoOnSave_Update;
                pnlRemPersonalInfoFiles.Visible = true;
            }
        }

        /// <summary>
        /// True when every selected file lies in the same folder, compared ignoring case; an empty
        /// or one-file selection also gives true. Example: C:\a\x.docx and c:\A\y.doc share a
        /// folder, and adding C:\b\z.rtf would make the result false.
        /// </summary>
        private bool ListsShouldShowFileNameOnly()
        {
            List<string> queuedDocs = ctlFileSelector.SelectedFiles;

            string firstDirectoryName = null;

            foreach (string filePath in queuedDocs)
            {
                string parent = Path.GetDirectoryName(filePath);
                if (firstDirectoryName == null)
                {
                    firstDirectoryName = parent;
                }
                else if (!string.Equals(firstDirectoryName, parent, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Completes the report after a cancelled run. Entries still at None become Cancelled, and
        /// any processable path missing from the list, compared ignoring case, is appended as
        /// Cancelled. Example: processable a, b, c with entries a (Success) and b (None) gives a
        /// Success, b Cancelled and c Cancelled.
        /// </summary>
        private void SetCancelledDocuments(List<DocumentProcessingInfo> processedDocuments, List<string> processableDocuments)
        {
            if (processedDocuments == null)
            {
                throw new ArgumentNullException("processedDocuments");
            }

            if (processableDocuments == null)
            {
                throw new ArgumentNullException("processableDocuments");
            }

            // Documents left with the "None" status are marked as cancelled
            foreach (DocumentProcessingInfo processedDocument in processedDocuments)
            {
                if (processedDocument.Status == ProcessingStatus.None)
                {
                    processedDocument.Status = ProcessingStatus.Cancelled;
                }
            }

            var processedSet = new HashSet<string>(processedDocuments.Select(d => d.OriginalFilePath), StringComparer.OrdinalIgnoreCase);

            // Add unprocessed
            foreach (string queuedDocPath in processableDocuments)
            {
                if (!processedSet.Contains(queuedDocPath))
                {
                    var info = new DocumentProcessingInfo { OriginalFilePath = queuedDocPath, Status = ProcessingStatus.Cancelled };
                    processedDocuments.Add(info);
                }
            }
        }

        /// <summary>
        /// Main processing run, in five passes over the queue. It matches queued paths to documents
        /// open in Word, converts files not in Open XML format to temporary Open XML copies while
        /// closing open Open XML ones, and copies the remaining Open XML files to the temp folder.
        /// It then updates the temporary copies on pool threads and writes the results back. The
        /// second to fourth passes stop before the next file once cancellation is requested; the
        /// cleanup pass runs for every entry.
        /// </summary>
        private async Task<List<DocumentProcessingInfo>> ProcessFiles(CancellableWizardPageChangeEventArgs args)
        {
            // Input for method
            List<string> processableDocuments = GetProcessableDocuments();

            // The result
            List<DocumentProcessingInfo> processedDocuments = new List<DocumentProcessingInfo>();

            Application wordApp = GetWordApp();

            WordAppObjectCreator alternativeWordAppCreator = new WordAppObjectCreator();
            // Progress is shown only in the progress box, not in Word's status bar.
            MultiStepProgress processingProgress = GetProcessingProgressObject(wordApp, false);

            // Disables the dialog and creates the cancellation source before its token is read.
            // The outer finally block calls StopLongOperation and releases the second Word
            // instance even when a pass throws.
            StartLongOperation();
            CancellationToken cancellationTokenToUse = _cancellationTokenSource.Token;

            try
            {
                // Word-based objects must be used on the UI thread
                ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);

                // Backup file suffix

                String backupSuffix = ctlSettings.BackupSuffix;

                // An empty suffix setting falls back to
                // AuthorAnonymizerHelpers.GetRealDefaultBackupSuffix.
                if (string.IsNullOrEmpty(backupSuffix))
                {
                    backupSuffix = AuthorAnonymizerHelpers.GetRealDefaultBackupSuffix();
                }

                bool performBackup = chkBackup.Checked;

                // Authors to update and the replacement values

                AuthorAnonymizerUpdateScope updateScope = ctlSettings.Scope;
                HashSet<string> updatableAuthors = null;

                // Only the Update action limits the run to listed authors, matched with or without
                // case depending on UpdateAuthorsMatchCase. For any other action the set stays
                // null, and the updaters receive null.
                if (ctlSettings.Action == AuthorAnonymizerAction.Update)
                {
                    updatableAuthors = new HashSet<string>(ctlSettings.AuthorList,
                        ctlSettings.UpdateAuthorsMatchCase ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
                }

                string newAuthorName = ctlSettings.NewAuthor ?? string.Empty;
                // Initials are the first character of each space-separated word of the new name.
                // "Review Team" gives "RT", and an empty name or one made only of spaces gives an
                // empty string. Document properties get the full name through newAuthorProps.
                string newAuthorInitials = new string(newAuthorName
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(word => word[0])
                    .ToArray());
                string newAuthorProps = newAuthorName;

                // Find the queued documents which are open in Word

                processingProgress.SelectStep("open-docs-into-queue");

                int progressCount = 0;
                // The Documents collection is enumerated once per queued path, so n queued paths
                // and m open documents cost n times m path comparisons. References that are not
                // kept are released at once, and the collection itself is released in the finally
                // block.
                Microsoft.Office.Interop.Word.Documents documents = wordApp.Documents;

                try
                {
                    foreach (string docPath in processableDocuments)
                    {
                        var info = new DocumentProcessingInfo
                        {
                            OriginalFilePath = docPath,
                            OriginalFileType = WordHelpers.GetDocumentTypeByPath(docPath)
                        };

                        foreach (Document openDocument in documents)
                        {
                            if (info.OpenDocument == null &&
                                string.Equals(WordHelpers.GetFullDocumentPath(openDocument), docPath, StringComparison.OrdinalIgnoreCase))
                            {
                                info.OpenDocument = openDocument;
                                info.IsOpen = true;
                            }
                            else
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(openDocument);
                            }
                        }

                        processedDocuments.Add(info);
                        processingProgress.CurrentStepProgress = ++progressCount;
                    }
                }
                finally
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
                }

                // Convert documents in other formats to Open XML, and close open Open XML documents

                processingProgress.SelectStep("pre-process-open-docs");

                progressCount = 0;
                foreach (DocumentProcessingInfo d in processedDocuments)
                {
                    if (cancellationTokenToUse.IsCancellationRequested)
                    {
                        break;
                    }

                    WordDocumentType documentType = d.OriginalFileType;
                    // Open XML types are edited as they are; every other type goes through Word
                    // conversion first.
                    bool isOpenXml = documentType == WordDocumentType.DocX || documentType == WordDocumentType.DocM ||
                                     documentType == WordDocumentType.DotX || documentType == WordDocumentType.DotM;

                    try
                    {
                        // A file not in Open XML format is saved by Word to a temporary Open XML
                        // copy, reusing the already-open document when there is one. An open Open
                        // XML document is closed without saving, so its file on disk can be copied
                        // and later replaced.
                        if (!isOpenXml)
                        {
                            WdSaveFormat saveFormat;
                            d.TemporaryFilePath = ConvertDocumentToOpenXml(d.OriginalFilePath, d.OpenDocument,
                                alternativeWordAppCreator, out saveFormat);
                            d.OriginalSaveFormat = saveFormat;
                            d.IsConverted = true;
                        }
                        else if (d.OpenDocument != null)
                        {
                            CloseDocumentNoSaveChanges(d.OpenDocument);
                        }
                    }
                    catch (Exception ex)
                    {
                        d.Exception = ex;
                        // The status records which kind of step failed: conversion for other
                        // formats, and a generic error when closing an open Open XML file failed.
                        d.Status = isOpenXml ? ProcessingStatus.UnspecifiedError : ProcessingStatus.OriginalFileConversionToOpenXml;
                    }
                    finally
                    {
                        // The COM reference is released whatever happened.
                        // ConvertDocumentToOpenXml leaves releasing a passed-in document to this
                        // caller.
                        if (d.OpenDocument != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(d.OpenDocument);
                            d.OpenDocument = null;
                        }
                    }

                    processingProgress.CurrentStepProgress = ++progressCount;
                }

                // Copy Open XML documents to temporary files

                processingProgress.SelectStep("pre-process-other-docs");

                progressCount = 0;
                foreach (DocumentProcessingInfo d in processedDocuments)
                {
                    if (cancellationTokenToUse.IsCancellationRequested)
                    {
                        break;
                    }

                    // Converted files already have their temporary copy, and failed files are
                    // skipped. File.Copy does not overwrite, so it would fail on an existing name;
                    // GetTempFilePath returns only names that were free when checked.
                    if (d.Exception == null && !d.IsConverted)
                    {
                        string tempFilePath = GetTempFilePath(d.OriginalFilePath, d.OriginalFileType);
                        try
                        {
                            File.Copy(d.OriginalFilePath, tempFilePath);
                            d.TemporaryFilePath = tempFilePath;
                        }
                        catch (Exception ex)
                        {
                            // A partial copy is deleted before the failure is recorded.
                            FileFolderHelpers.DeleteFileIfExistsNoErrors(tempFilePath);

                            d.Exception = ex;
                            d.Status = ProcessingStatus.OriginalFileCopyingToTempFile;
                        }
                    }

                    processingProgress.CurrentStepProgress = ++progressCount;
                }

                // Update the temporary documents

                processingProgress.SelectStep("process");

                progressCount = 0;
                foreach (DocumentProcessingInfo documentInfo in processedDocuments)
                {
                    if (cancellationTokenToUse.IsCancellationRequested)
                    {
                        break;
                    }

                    if (documentInfo.Exception == null)
                    {
                        try
                        {
                            // ProcessFile runs on a pool thread because it touches only the
                            // temporary file, not Word objects. The await returns to the UI thread
                            // through the restored context. True means at least one updater
                            // changed something.
                            bool authorsUpdated = await Task.Run(() => ProcessFile(documentInfo, updatableAuthors,
                                newAuthorName, newAuthorInitials, newAuthorProps, updateScope));

                            documentInfo.Status = authorsUpdated ? ProcessingStatus.Success : ProcessingStatus.NoChanges;
                        }
                        catch (Exception ex)
                        {
                            documentInfo.Exception = ex;
                            documentInfo.Status = ProcessingStatus.OpenXmlUpdateFailure;
                        }
                    }

                    processingProgress.CurrentStepProgress = ++progressCount;
                }

                // Captured after the update pass, so a cancel request that arrives during cleanup
                // no longer marks the run as cancelled.
                _operationCancelled = cancellationTokenToUse.IsCancellationRequested;

                // Cleanup

                foreach (DocumentProcessingInfo docAfterProcessing in processedDocuments)
                {
                    // Any COM reference still held is released before cleanup, which may reopen
                    // the file in Word.
                    if (docAfterProcessing.OpenDocument != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(docAfterProcessing.OpenDocument);
                        docAfterProcessing.OpenDocument = null;
                    }

                    try
                    {
                        // Only Success triggers backup and write-back. Any other status just has
                        // its temporary file deleted and, if the document was open before, the
                        // original reopened.
                        PerformCleanupAfterProcessing(docAfterProcessing, alternativeWordAppCreator, performBackup,
                            docAfterProcessing.Status == ProcessingStatus.Success, backupSuffix);
                    }
                    catch (Exception ex)
                    {
                        docAfterProcessing.Exception = ex;
                        docAfterProcessing.Status = ProcessingStatus.GeneralCleanupError;
                    }
                }

                if (_operationCancelled)
                {
                    SetCancelledDocuments(processedDocuments, processableDocuments);
                }

                _operationSucceeded = !_operationCancelled && processedDocuments.All(d => d.Exception == null);

                return processedDocuments;
            }
            finally
            {
                StopLongOperation();

                alternativeWordAppCreator.Release();
            }
        }

        /// <summary>
        /// Builds the progress tracker with four steps whose keys must match the SelectStep calls
        /// in ProcessFiles: 5, 15 and 25 percent for the three preparation passes, and a process
        /// step with no share set. The handler shows the total as a whole percent, and only when it
        /// rises.
        /// </summary>
        private MultiStepProgress GetProcessingProgressObject(Application wordApp, bool useStatusBar)
        {
            var multiStepProgress = new MultiStepProgress();
            multiStepProgress.AddStep(new ProgressStep { Key = "open-docs-into-queue", PercentOfTotal = 5.0 });
            multiStepProgress.AddStep(new ProgressStep { Key = "pre-process-open-docs", PercentOfTotal = 15.0 });
            multiStepProgress.AddStep(new ProgressStep { Key = "pre-process-other-docs", PercentOfTotal = 25.0 });
            multiStepProgress.AddStep(new ProgressStep { Key = "process" });
            multiStepProgress.NotificationSize = 1;
            multiStepProgress.ProgressChanged += (sender, args) =>
            {
                try
                {
                    var progress = sender as MultiStepProgress;
                    if (progress == null) return;

                    int totalPercentInt = progress.GetTotalPercentInt(args.Value);
                    if (totalPercentInt > _lastProgressValue)
                    {
                        _lastProgressValue = totalPercentInt;

                        string progressTemplate = Properties.Resources.AuthorAnonymizer_Progress_ProcessingDocuments;
                        string text = string.Format(progressTemplate, totalPercentInt);
                        ctlProgressIndicator.Text = text;

                        if (useStatusBar)
                        {
                            wordApp.StatusBar = text;
                        }
                        // DoEvents lets the form repaint and handle the cancel button while passes
                        // run on the UI thread between awaits.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                catch (Exception)
                {
                    // Never fail
                }
            };

            _lastProgressValue = 0;

            return multiStepProgress;
        }

        /// <summary>
        /// Writes one file's result back and always tidies up. When authorsUpdated is true, the
        /// original is first moved to a backup name if requested, then replaced: converted files
        /// are saved back through Word in their original format, and Open XML copies are moved over
        /// the original. A failure sets Exception and Status and returns false. The finally block
        /// still deletes the temporary file and reopens a document that was open.
        /// </summary>
        private bool PerformCleanupAfterProcessing(DocumentProcessingInfo documentInfo,
            WordAppObjectCreator alternativeWordAppCreator, bool performBackup, bool authorsUpdated, string backupSuffix)
        {
            if (alternativeWordAppCreator == null)
            {
                throw new ArgumentNullException("alternativeWordAppCreator");
            }

            // An entry without a path has nothing to write back and no temporary file to clean up.
            if (documentInfo.OriginalFilePath == null)
            {
                return false;
            }

            try
            {
                if (authorsUpdated)
                {
                    // Perform backup if necessary

                    if (performBackup)
                    {
                        string backupFilePath;
                        string folder = Path.GetDirectoryName(documentInfo.OriginalFilePath);
                        string fileName = Path.GetFileNameWithoutExtension(documentInfo.OriginalFilePath);
                        string extension = Path.GetExtension(documentInfo.OriginalFilePath);
                        // The backup name is the original name plus the suffix, with _1, _2 and so
                        // on added until the name is free. Example: report.docx with suffix _bak
                        // tries report_bak.docx, then report_bak_1.docx.
                        int counter = 0;
                        do
                        {
                            string extraPart = counter > 0 ? string.Format("_{0}", counter) : "";
                            string backupFileName = fileName + backupSuffix + extraPart + extension;
                            backupFilePath = Path.Combine(folder, backupFileName);
                            ++counter;
                        } while (File.Exists(backupFilePath));

                        try
                        {
                            // The original is moved, not copied, so its path is free for the
                            // write-back step.
                            AppHelpers.RetryAction(() => File.Move(documentInfo.OriginalFilePath, backupFilePath), 2, 500);
                        }
                        catch (Exception ex)
                        {
                            documentInfo.Exception = ex;
                            documentInfo.Status = ProcessingStatus.BackupCreationFailure;
                            return false;
                        }
                    }

                    if (documentInfo.IsConverted)
                    {
                        try
                        {
                            // A converted file whose original format is unknown cannot be saved
                            // back, so this case is reported as a back-conversion failure.
                            if (documentInfo.OriginalSaveFormat == UnknownSaveFormat)
                            {
                                throw new InvalidOperationException(
                                    "Document could not be saved back to its original format because its format could not be determined.");
                            }
                            ConvertDocumentToOriginalFormat(documentInfo, alternativeWordAppCreator);
                        }
                        catch (Exception ex)
                        {
                            documentInfo.Exception = ex;
                            documentInfo.Status = ProcessingStatus.BackConversionFailure;
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            // The original is deleted first because File.Move does not overwrite.
                            // After a backup move the file is already gone, and the delete does
                            // nothing.
                            AppHelpers.RetryAction(() => FileFolderHelpers.DeleteFileIfExists(documentInfo.OriginalFilePath), 2, 500);
                            File.Move(documentInfo.TemporaryFilePath, documentInfo.OriginalFilePath);
                        }
                        catch (Exception ex)
                        {
                            documentInfo.Exception = ex;
                            documentInfo.Status = ProcessingStatus.OriginalFileOverwriteFailure;
                            return false;
                        }
                    }
                }
            }
            finally
            {
                // CleanupSuccess is set even when an earlier step failed; it only records that
                // cleanup ran.
                FileFolderHelpers.DeleteFileIfExistsNoErrors(documentInfo.TemporaryFilePath);
                documentInfo.CleanupSuccess = true;

                if (documentInfo.IsOpen)
                {
                    try
                    {
                        // Reopening in the main Word puts the user's document back after it was
                        // closed for processing.
                        ReopenDocument(documentInfo.OriginalFilePath);
                    }
                    catch (Exception)
                    {
                        // Ignore - the document was modified, and it likely was not supposed to be open anyway
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one processor per enabled scope flag, each given the author filter and the new
        /// name. It runs them all over the temporary file in one ProcessDocument pass and reports
        /// whether any of them changed something. Runs on a pool thread, so it must not touch Word
        /// or controls.
        /// </summary>
        private bool ProcessFile(DocumentProcessingInfo documentInfo,
            HashSet<string> updatableAuthors,
            string newAuthorName,
            string newAuthorInitials,
            string newAuthorProps,
            AuthorAnonymizerUpdateScope updateScope)
        {
            AuthorAnonymizerOpenXmlRevisionAuthorUpdater revisionUpdater;
            if ((updateScope & AuthorAnonymizerUpdateScope.Revisions) == AuthorAnonymizerUpdateScope.Revisions)
            {
                revisionUpdater = new AuthorAnonymizerOpenXmlRevisionAuthorUpdater
                {
                    NewAuthorName = newAuthorName,
                    UpdatableAuthors = updatableAuthors,
                };
            }
            else
            {
                revisionUpdater = null;
            }

            AuthorAnonymizerOpenXmlCommentAuthorUpdater commentUpdater;
            if ((updateScope & AuthorAnonymizerUpdateScope.Comments) == AuthorAnonymizerUpdateScope.Comments)
            {
                commentUpdater = new AuthorAnonymizerOpenXmlCommentAuthorUpdater
                {
                    NewAuthorName = newAuthorName,
                    NewAuthorInitials = newAuthorInitials,
                    UpdatableAuthors = updatableAuthors
                };
            }
            else
            {
                commentUpdater = null;
            }

            AuthorAnonymizerOpenXmlCoreFilePropsUpdater coreFilePropsUpdater;
            // Author and last-saved-by share one core-properties updater, whose flags say which of
            // the two to touch. Company and manager likewise share the extended-properties
            // updater.
            if ((updateScope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor ||
                (updateScope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy)
            {
                coreFilePropsUpdater = new AuthorAnonymizerOpenXmlCoreFilePropsUpdater
                {
                    NewAuthorName = newAuthorProps,
                    UpdatableAuthors = updatableAuthors,
                    ProcessAuthorProperty = (updateScope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor,
                    ProcessLastSavedByProperty = (updateScope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy
                };
            }
            else
            {
                coreFilePropsUpdater = null;
            }

            AuthorAnonymizerOpenXmlExtendedFilePropsUpdater extendedFilePropsUpdater;
            if ((updateScope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany ||
                (updateScope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager)
            {
                extendedFilePropsUpdater = new AuthorAnonymizerOpenXmlExtendedFilePropsUpdater
                {
                    NewAuthorName = newAuthorProps,
                    UpdatableAuthors = updatableAuthors,
                    ProcessCompanyProperty = (updateScope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany,
                    ProcessManagerProperty = (updateScope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager
                };
            }
            else
            {
                extendedFilePropsUpdater = null;
            }

            // The settings-part remover is attached for every processed file, whatever the scope.
            // Its work is not counted in the return value, so a file changed only there reports
            // NoChanges.
            var removePersonalInfoRemover = new AuthorAnonymizerOpenXmlRemovePersonalInfoRemover();

            var processor = new AuthorAnonymizerOpenXmlProcessor
            {
                CommentProcessor = commentUpdater,
                RevisionProcessor = revisionUpdater,
                DocumentSettingsPartProcessor = removePersonalInfoRemover,
                CoreFilePropertiesPartProcessor = coreFilePropsUpdater,
                ExtendedFilePropertiesPartProcessor = extendedFilePropsUpdater,
                Scope = updateScope,
            };

            processor.ProcessDocument(documentInfo.TemporaryFilePath);

            if ((revisionUpdater != null && revisionUpdater.ChangesMade) ||
                (commentUpdater != null && commentUpdater.ChangesMade) ||
                (coreFilePropsUpdater != null && coreFilePropsUpdater.ChangesMade) ||
                (extendedFilePropsUpdater != null && extendedFilePropsUpdater.ChangesMade))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Treats any path whose location type is not FileLocationType.Normal as invalid; null or
        /// empty input gives false. When invalid files exist, a non-silent call asks Yes/No with a
        /// bullet list, using the OneDrive text only if OneDrive web is the sole invalid kind. No
        /// gives false and leaves the list unchanged. Otherwise invalid entries are removed in
        /// place and true is returned, or, when all were invalid, the list is cleared and false is
        /// returned.
        /// </summary>
        private bool CheckDocumentListForInvalidFiles(List<string> filePaths, bool isSilent=false)
        {
            if (filePaths == null || filePaths.Count == 0)
            {
                return false;
            }

            List<Tuple<string, int>> invalidDocuments = new List<Tuple<string, int>>(filePaths.Count);
            HashSet<FileLocationType> fileLocationTypes = new HashSet<FileLocationType>();

            for (int i=0; i < filePaths.Count; i++)
            {
                string filePath = filePaths[i];
                FileLocationType locationType = FileFolderHelpers.GetFileLocationType(filePath);
                if (locationType != FileLocationType.Normal)
                {
                    fileLocationTypes.Add(locationType);
                    invalidDocuments.Add(new Tuple<string, int>(filePath, i));
                }
            }

            if (invalidDocuments.Count == 0)
            {
                return true;
            }

            if (!isSilent)
            {
                // Construct a message containing the invalid files

                string invalidFileList = string.Join(Environment.NewLine, invalidDocuments.Select(f => "• " + f.Item1));
                string promptMessage;

                if (fileLocationTypes.Contains(FileLocationType.OneDriveWeb) && fileLocationTypes.Count == 1)
                {
                    promptMessage = Properties.Resources._Std_Message_ProcessingQueueHasInvalidFiles_OneDrive;
                }
                else
                {
                    promptMessage = Properties.Resources._Std_Message_ProcessingQueueHasInvalidFiles_CloudStorageOther;
                }

                if (MessageBox.Show(string.Format(promptMessage, invalidFileList),
                     Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return false;
                }
            }

            // Remove the invalid files. Check if there are valid files in the processing queue
            if (invalidDocuments.Count < filePaths.Count)
            {
                // Remove in reverse to collection to avoid destroying indexes
                for (int i=invalidDocuments.Count - 1; i >= 0; i--)
                {
                    // Example: invalid indices 1 and 3 in [a, b, c, d] remove d, then b, leaving
                    // [a, c]. Removing index 1 first would shift d to index 2 and make RemoveAt(3)
                    // fail.
                    filePaths.RemoveAt(invalidDocuments[i].Item2);
                }
                return true;
            }

            if (!isSilent)
            {
                // No valid documents remaining, inform and cancel
                MessageBox.Show(Properties.Resources.AuthorAnonymizer_Prompt_NoProcessableDocuments,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            filePaths.Clear();
            return false;
        }

        /// <summary>
        /// Collects author names from the queued files without changing them, using extractors
        /// chosen by the scope flags in the same way as the updaters in ProcessFile. A file with a
        /// temporary copy is read from the copy, which is deleted afterwards; otherwise the
        /// original is read. Per-file errors are stored in the entry and do not stop the loop.
        /// Names are merged case-sensitively.
        /// </summary>
        private AuthorNameExtractionResult ExtractAuthorNames(object processingParamsObj)
        {
            ExtractAuthorNamesMethodParameters processingParams =
                (ExtractAuthorNamesMethodParameters)processingParamsObj;

            List<DocumentProcessingInfo> processingQueue = processingParams.ProcessingQueue;
            AuthorAnonymizerUpdateScope processingScope = processingParams.ProcessingScope;

            // Determine processing scope

            AuthorAnonymizerOpenXmlRevisionAuthorExtractor revisionExtractor;
            if ((processingScope & AuthorAnonymizerUpdateScope.Revisions) == AuthorAnonymizerUpdateScope.Revisions)
            {
                revisionExtractor = new AuthorAnonymizerOpenXmlRevisionAuthorExtractor();
            }
            else
            {
                revisionExtractor = null;
            }

            AuthorAnonymizerOpenXmlCommentAuthorExtractor commentExtractor;
            if ((processingScope & AuthorAnonymizerUpdateScope.Comments) == AuthorAnonymizerUpdateScope.Comments)
            {
                commentExtractor = new AuthorAnonymizerOpenXmlCommentAuthorExtractor();
            }
            else
            {
                commentExtractor = null;
            }

            AuthorAnonymizerOpenXmlCoreFilePropsAuthorExtractor coreFilePropsExtractor;
            if ((processingScope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor ||
                (processingScope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy)
            {
                coreFilePropsExtractor = new AuthorAnonymizerOpenXmlCoreFilePropsAuthorExtractor
                {
                    ProcessAuthorProperty = (processingScope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor,
                    ProcessLastSavedByProperty = (processingScope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy
                };
            }
            else
            {
                coreFilePropsExtractor = null;
            }

            AuthorAnonymizerOpenXmlExtendedFilePropsAuthorExtractor extendedFilePropsExtractor;
            if ((processingScope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany ||
                (processingScope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager)
            {
                extendedFilePropsExtractor = new AuthorAnonymizerOpenXmlExtendedFilePropsAuthorExtractor
                {
                    ProcessCompanyProperty = (processingScope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany,
                    ProcessManagerProperty = (processingScope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager
                };
            }
            else
            {
                extendedFilePropsExtractor = null;
            }

            // A single processor instance serves every file, and the extractors' names are read
            // only after the loop, once for all files.
            var processor = new AuthorAnonymizerOpenXmlProcessor()
            {
                CommentProcessor = commentExtractor,
                RevisionProcessor = revisionExtractor,
                CoreFilePropertiesPartProcessor = coreFilePropsExtractor,
                ExtendedFilePropertiesPartProcessor = extendedFilePropsExtractor,

                Scope = processingScope,
            };

            foreach (var doc in processingQueue)
            {
                if (doc.Exception == null)
                {
                    try
                    {
                        // Use the temporary doc if available, otherwise process the original
                        if (!string.IsNullOrEmpty(doc.TemporaryFilePath))
                        {
                            try
                            {
                                processor.ProcessDocument(doc.TemporaryFilePath);
                            }
                            finally
                            {
                                File.Delete(doc.TemporaryFilePath);
                                doc.CleanupSuccess = true;
                            }
                        }
                        else
                        {
                            processor.ProcessDocument(doc.OriginalFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        doc.Exception = ex;
                    }
                }
            }

            var removeAllAuthors = new HashSet<string>(StringComparer.Ordinal);

            if (revisionExtractor != null)
            {
                removeAllAuthors.UnionWith(revisionExtractor.ExtractedAuthors);
            }

            if (commentExtractor != null)
            {
                removeAllAuthors.UnionWith(commentExtractor.ExtractedAuthors);
            }

            if (coreFilePropsExtractor != null)
            {
                removeAllAuthors.UnionWith(coreFilePropsExtractor.ExtractedAuthors);
            }

            if (extendedFilePropsExtractor != null)
            {
                removeAllAuthors.UnionWith(extendedFilePropsExtractor.ExtractedAuthors);
            }

            return new AuthorNameExtractionResult
            {
                ExtractedAuthors = removeAllAuthors,
                ProcessingQueue = processingQueue,
            };
        }

        /// <summary>
        /// Continuation for the author-extraction task. It restores the DPI context, then merges
        /// the found names into the settings list only when the task ran to completion with a
        /// result. Faults and cancellation leave the list as it was. The finally block ends the
        /// long operation and brings the dialog forward in every case.
        /// </summary>
        private void FinishAddAuthorNamesFromDocuments(Task<AuthorNameExtractionResult> previousTask)
        {
            try
            {
                RestoreThreadDpiAwarenessContextIfChanged();

                if (previousTask.IsFaulted && previousTask.Exception != null)
                {
                    previousTask.Exception.Flatten();
                    return;
                }

                if (previousTask.IsCanceled)
                {
                    return;
                }

                if (previousTask.Result == null)
                {
                    return;
                }

                AuthorNameExtractionResult operationResult = previousTask.Result;

                // Names are merged case-sensitively and sorted ordinally, so names that differ
                // only in case both stay, and uppercase sorts first. Example: existing [b, A] and
                // found [a, b] give [A, a, b].
                if (operationResult.ExtractedAuthors.Count > 0)
                {
                    // Sort 
                    StringComparer stringComparer = StringComparer.Ordinal;

                    var newAuthors = new HashSet<string>(operationResult.ExtractedAuthors, stringComparer);
                    newAuthors.UnionWith(ctlSettings.AuthorList);

                    var newAuthorList = new List<string>(newAuthors);
                    newAuthorList.Sort(stringComparer);
                    ctlSettings.AuthorList = newAuthorList;
                }
            }
            finally
            {
                StopLongOperation();
                BringToFront();
            }
        }

        /// <summary>
        /// Opens the file again in the main Word, not read-only, and releases only the COM
        /// references, so the document stays open for the user.
        /// </summary>
        private void ReopenDocument(string documentPath)
        {
            Application wordApp = GetWordApp();
            Microsoft.Office.Interop.Word.Documents documents = null;
            Document loadedDocument = null;

            try
            {
                documents = wordApp.Documents;
                loadedDocument = documents.Open(documentPath);
            }
            finally
            {
                if (loadedDocument != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(loadedDocument);
                }

                if (documents != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Closes the given document without saving. The caller still owns the document reference
        /// and releases it.
        /// </summary>
        private void CloseDocumentNoSaveChanges(Document document)
        {
            Application wordApp = GetWordApp();
            Microsoft.Office.Interop.Word.Documents documents = null;

            try
            {
                documents = wordApp.Documents;

                // If this is the last document, Word quits. To avoid this, add a placeholder document.
                if (documents.Count == 1)
                {
                    documents.Add();
                }

                document.Close(false);
            }
            finally
            {
                if (documents != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Opens the updated temporary Open XML copy and saves it over the original path in the
        /// recorded original format, then closes it. Returns silently for a null entry, a null
        /// creator or an unconverted file. Open failures fall back to a second Word instance unless
        /// they are non-recoverable.
        /// </summary>
        private void ConvertDocumentToOriginalFormat(DocumentProcessingInfo documentInfo, WordAppObjectCreator alternativeWordAppCreator)
        {
            if (documentInfo == null)
            {
                return;
            }

            if (alternativeWordAppCreator == null)
            {
                return;
            }

            if (!documentInfo.IsConverted)
            {
                return;
            }

            Application wordApp = GetWordApp();

            Microsoft.Office.Interop.Word.Documents documents = null;
            Document loadedDocument = null;

            try
            {
                documents = wordApp.Documents;

                try
                {
                    loadedDocument = documents.Open(documentInfo.TemporaryFilePath, AddToRecentFiles: false);
                }
                catch (Exception ex)
                {
                    if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                        throw;

                    alternativeWordAppCreator.Create();
                    bool useDummyDocument;
                    loadedDocument = WordHelpers.OpenDocument(alternativeWordAppCreator.WordApplication, documentInfo.TemporaryFilePath, null, null,
                        out useDummyDocument, false, false, false);
                }

                try
                {
                    loadedDocument.SaveAs(documentInfo.OriginalFilePath, documentInfo.OriginalSaveFormat, AddToRecentFiles: false);
                }
                finally
                {
                    // A blank document is added before closing when the loaded one is the only
                    // document open.
                    if (documents.Count == 1)
                    {
                        // Not supposed to happen
                        try
                        {
                            documents.Add();
                        }
                        catch (Exception ex)
                        {
                            if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                                throw;
                        }
                    }

                    loadedDocument.Close(false);
                }
            }
            finally
            {
                // This will also close the alternative Word document

                if (loadedDocument != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(loadedDocument);
                }

                if (documents != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Saves a file that is not in Open XML format as an Open XML copy in the temp folder and
        /// returns the copy's path, reporting through saveFormat the format Word read it in. A
        /// document passed in, one the user had open, is used and closed here. Otherwise the file
        /// is opened here, with the same second-instance fallback, and its reference is released
        /// here.
        /// </summary>
        private string ConvertDocumentToOpenXml(string documentPath, Document document, 
            WordAppObjectCreator alternativeWordAppCreator, out WdSaveFormat saveFormat)
        {
            // In order to convert the document to new format, we need to instantiate (if not already existing) a Word document, either the main Word application, or an alternative one
            // Then we execute save as

            saveFormat = UnknownSaveFormat;

            Application wordApp = GetWordApp();

            Microsoft.Office.Interop.Word.Documents documents = null;
            bool createdNewDoc = false;

            try
            {
                documents = wordApp.Documents;

                if (document == null)
                {
                    try
                    {
                        document = documents.Open(documentPath, AddToRecentFiles: false);
                    }
                    catch (Exception ex)
                    {
                        if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                            throw;

                        alternativeWordAppCreator.Create();
                        bool useDummyDocument;
                        document = WordHelpers.OpenDocument(alternativeWordAppCreator.WordApplication, documentPath, null, null,
                            out useDummyDocument, false, false, false);
                    }

                    createdNewDoc = true;
                }

                // Example: a .doc file read as wdFormatDocument is saved as
                // wdFormatXMLDocumentMacroEnabled into a temp file with the matching extension,
                // and wdFormatDocument is kept for the way back.
                saveFormat = (WdSaveFormat)document.SaveFormat;
                WdSaveFormat openXmlCompatibleFormat = GetCompatibleOpenXmlSaveFormat((WdSaveFormat)document.SaveFormat);

                string tempPath = GetTempFilePath(documentPath, WordHelpers.SaveFormatToDocumentType(openXmlCompatibleFormat));

                try
                {
                    document.SaveAs(tempPath, openXmlCompatibleFormat, AddToRecentFiles: false);
                }
                finally
                {
                    if (documents.Count == 1)
                    {
                        try
                        {
                            documents.Add();
                        }
                        catch (Exception ex)
                        {
                            if (WordHelpers.GetDocumentOpenExceptionRecoveryType(ex) == ExceptionRecoveryType.NonRecoverable)
                                throw;
                        }
                    }

                    // The document is closed without saving after SaveAs, including one the user
                    // had open; cleanup reopens those later.
                    document.Close(false);
                }

                return tempPath;
            }
            finally
            {
                // This will also close the alternative Word document

                if (createdNewDoc && document != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
                }

                if (documents != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
                }
            }
        }

        /// <summary>
        /// Picks a random file name with the extension for the given type in the system temp
        /// folder, drawing again until no file with that name exists.
        /// </summary>
        private string GetTempFilePath(string documentPath, WordDocumentType documentType)
        {
            // The document path is no help here, open XMl files can be explicitly transferred to the system temporary folder
            // at least for our purposes
            string extension = WordHelpers.GetDocumentExtensionByType(documentType);

            string folder = Path.GetTempPath();

            string tempFilePath;

            do
            {
                tempFilePath = Path.Combine(folder, Path.GetRandomFileName() + extension);
            }
            while (File.Exists(tempFilePath));

            return tempFilePath;
        }

        /// <summary>
        /// Maps Word's binary and RTF formats to Open XML ones: the .doc and .dot formats to the
        /// macro-enabled document and template formats, and RTF to the plain document format.
        /// Formats not listed, including Open XML ones, come back unchanged.
        /// </summary>
        private WdSaveFormat GetCompatibleOpenXmlSaveFormat(WdSaveFormat currentSaveFormat)
        {
            switch (currentSaveFormat)
            {
                case WdSaveFormat.wdFormatDocument:
                    return WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
                case WdSaveFormat.wdFormatRTF:
                    return WdSaveFormat.wdFormatXMLDocument;
                case WdSaveFormat.wdFormatTemplate:
                    return WdSaveFormat.wdFormatXMLTemplateMacroEnabled;
                default:
                    return currentSaveFormat;
            }
        }

        /// <summary>
        /// Same mapping keyed by document type, except that any other type throws
        /// InvalidOperationException instead of passing through.
        /// </summary>
        private WdSaveFormat GetCompatibleOpenXmlSaveFormat(WordDocumentType documentType)
        {
            switch (documentType)
            {
                case WordDocumentType.Doc:
                    return WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
                case WordDocumentType.Rtf:
                    return WdSaveFormat.wdFormatXMLDocument;
                case WordDocumentType.Dot:
                    return WdSaveFormat.wdFormatXMLTemplateMacroEnabled;
                default:
                    throw new InvalidOperationException("Document has no compatible Save Format.");
            }
        }
        #endregion

        #region Event Subscribers

        /// <summary>
        /// Cancellation is cooperative. ProcessFiles checks the token between files, so the file
        /// being handled finishes before the run stops. Outside a long operation the source is null
        /// and nothing happens.
        /// </summary>
        private void OnCancelButtonClickImpl()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            BringToFront();
        }
        #endregion

        #region Long-operation methods

        /// <summary>
        /// Puts back the DPI context saved in _previousThreadDpiAwarenessCtx when the thread's
        /// current context differs. Does nothing if none was saved or if the current one cannot be
        /// read.
        /// </summary>
        private void RestoreThreadDpiAwarenessContextIfChanged()
        {
            if (_previousThreadDpiAwarenessCtx == IntPtr.Zero)
            {
                return;
            }

            IntPtr currentContext;
            if (DpiAwareness.TryGetThreadDpiAwarenessContext(out currentContext))
            {
                if (!DpiAwareness.IsDpiAwarenessContextsEqual(currentContext, _previousThreadDpiAwarenessCtx))
                {
                    DpiAwareness.SetThreadDpiAwarenessContext(_previousThreadDpiAwarenessCtx);
                }
            }
        }
        #endregion

        #region Queue processing

        /// <summary>
        /// Works out the final list of paths to process from the mode, the action and the choice on
        /// the warning page. Current-document mode gives the active document's path, or nothing if
        /// that document was flagged and will be skipped. Multiple-documents mode gives the valid
        /// selector files and drops the flagged ones, except when nothing was flagged or the action
        /// is Update with Deactivate chosen.
        /// </summary>
        private List<string> GetProcessableDocuments()
        {
            AuthorAnonymizerAction action = ctlSettings.Action;

            if (optCurrentDocument.Checked)
            {
                if (_hasFilesWithRemovePersonalInfoSetting)
                {
                    // A flagged current document is dropped when the user chose to skip flagged
                    // files or the action is RemoveAll. It was the only candidate, so the list is
                    // empty.
                    if ((action == AuthorAnonymizerAction.Update && optRemPersonalInfoFilesOptionSkip.Checked) ||
                        action == AuthorAnonymizerAction.RemoveAll)
                    {
                        return new List<string>();
                    }
                }

                var result = new List<string>();
                result.Add(WordHelpers.GetActiveDocumentPath(GetWordApp()));

                // The active document's path also goes through the silent location check; an
                // unsupported location gives an empty list.
                if (!CheckDocumentListForInvalidFiles(result, true))
                {
                    return new List<string>();
                }

                return result;
            }
            else
            {
                List<string> processableDocuments = GetFileSelectorFilesWithoutInvalidFiles();
                if (processableDocuments.Count == 0)
                {
                    return processableDocuments;
                }

                if (!_hasFilesWithRemovePersonalInfoSetting)
                {
                    return processableDocuments;
                }

                if (action == AuthorAnonymizerAction.Update && optRemPersonalInfoFilesOptionDeactivate.Checked)
                {
                    return processableDocuments;
                }

                // Normalize file selector documents according to StringComparer.OrdinalIgnoreCase
                var normalizedPriorityDocuments = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Paths compare ignoring case, the same way the warning list is matched in
                // CanMoveForwardFromWarningPage.
                foreach (FileListItem item in lstRemPersonalInfoFiles.Items.Cast<FileListItem>())
                {
                    normalizedPriorityDocuments.Add(item.FilePath);
                }

                // Filter out prioritized documents

                List<string> outputList = new List<string>(processableDocuments.Count - normalizedPriorityDocuments.Count);
                foreach(string docPath in processableDocuments)
                {
                    if (!normalizedPriorityDocuments.Contains(docPath))
                    {
                        outputList.Add(docPath);
                    }
                }

                return outputList;
            }
        }
        #endregion

        /// <summary>
        /// Validates page one. Multiple-documents mode needs at least one selected file with a Word
        /// extension, and the user confirms dropping files in unsupported locations.
        /// Current-document mode needs a saved, supported active document in a usable location.
        /// After that, the Update action needs a non-empty author list and a non-blank new name,
        /// and every action needs a scope other than None.
        /// </summary>
        private bool CanMoveForwardFromFilesOptionsSelector(bool showPrompts)
        {
            // Check document selection

            if (optMultipleDocuments.Checked)
            {
                if (ctlFileSelector.SelectedFileCount == 0)
                {
                    if (showPrompts)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoDocumentsSelected,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    return false;
                }

                List<string> outFiles = ctlFileSelector.SelectedFiles;
                // One matching file is enough to pass here; files with other extensions stay in
                // the list.
                List<Regex> fileExtensions = FileFolderHelpers.GetDocumentExtensionRegexMatchers("*.docx; *.docm; *.dotx; *.dotm; *.doc; *.dot; *.rtf");

                bool containedValidFile = false;

                foreach (string filePath in outFiles)
                {
                    string fileName = Path.GetFileName(filePath);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }
                    if (fileExtensions.Any(fileExtensionRegex => fileExtensionRegex.IsMatch(fileName)))
                    {
                        containedValidFile = true;
                        break;
                    }
                }

                if (!containedValidFile)
                {
                    if (showPrompts)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoDocumentsSelected,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    return false;
                }


                // Check if selected files are really invalid for our purposes, and advise users
                if (!CheckDocumentListForInvalidFiles(outFiles))
                {
                    return false;
                }
            }
            else
            {
                Application wordApp = GetWordApp();

                if (!WordHelpers.CheckActiveDocument(wordApp, true))
                {
                    return false;
                }

                // New documents have no path and cannot be processed from this tool
                if (WordHelpers.IsActiveDocumentNew(wordApp))
                {
                    if (showPrompts)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_CannotProcessNewDocument,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    return false;
                }

                // Active documents that are not supported cannot be processed

                Document activeDocument = null;
                // The path is read while the COM reference is held. The reference is released in
                // the finally block, before the location check uses the path.
                string documentPath = null;
                try
                {
                    activeDocument = wordApp.ActiveDocument;

                    if (activeDocument != null)
                    {
                        documentPath = WordHelpers.GetFullDocumentPath(activeDocument);
                    }

                    if (activeDocument != null && !AuthorAnonymizerHelpers.IsValidDocumentFormat(activeDocument))
                    {
                        if (showPrompts)
                        {
                            MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_CurrentDocumentUnsupported,
                                MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        return false;
                    }

                }
                finally
                {
                    if (activeDocument != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeDocument);
                    }
                }

                // Check if selected file is really invalid for our purposes, and advise users
                if (documentPath != null)
                {
                    if (!CheckDocumentListForInvalidFiles(new List<string>{documentPath }))
                    {
                        return false;
                    }
                }
            }

            if (ctlSettings.Action == AuthorAnonymizerAction.Update)
            {
                if (ctlSettings.AuthorList.Count == 0)
                {
                    if (showPrompts)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_EmptyAuthorList,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    return false;
                }

                if (string.IsNullOrWhiteSpace(ctlSettings.NewAuthor))
                {
                    if (showPrompts)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_EmptyNewAuthor,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    return false;
                }
            }

            if (ctlSettings.Scope == AuthorAnonymizerUpdateScope.None)
            {
                if (showPrompts)
                {
                    MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_EmptyScope,
                        MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                return false;
            }

            return true;
        }

        #region File action prompts

        private void OnCancelButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnCancelButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnDocumentModeCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableDisableFileSelectorUI();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Profile Panel Events

        /// <summary>
        /// Saves the settings under the selected profile's name, or under the default profile name
        /// for the default entry. The profile is first written to a temp file in the profile
        /// folder. Only after a successful write is the old file deleted and the new one moved in,
        /// so a failed write leaves the old profile untouched.
        /// </summary>
        private void OnSaveProfile(object sender, EventArgs e)
        {
            try
            {
                ProfilePanelItem selectedProfile = ctlProfiles.SelectedProfile;
                if (selectedProfile == null)
                {
                    return;
                }

                string profileName = (selectedProfile.Type == ProfilePanelItemType.DefaultProfile) ?
                    AuthorAnonymizerHelpers.GetDefaultProfileName() : selectedProfile.Text;

                var profileToSave = new AuthorAnonymizerProfile(profileName);
                AuthorAnonymizerHelpers.ReadSettingsControlIntoProfile(ctlSettings, profileToSave);

                string profileFolderPath = AuthorAnonymizerHelpers.GetProfileFolderPath();
                // The file name is the profile name with invalid file-name characters removed,
                // plus the profile extension. OnBeforeAddProfile and OnBeforeRemoveProfile build
                // the same name for the same profile.
                string originalFileName = StringHelpers.RemoveInvalidFileNameChars(profileName) + "." + AuthorAnonymizerHelpers.GetProfileFileExtension();
                string originalFilePath = Path.Combine(profileFolderPath, originalFileName);

                string tempFilePath = FileFolderHelpers.GetTempFilePath(profileFolderPath, "");
                if (AuthorAnonymizerHelpers.WriteSingleProfile(profileToSave, tempFilePath))
                {
                    if (File.Exists(originalFilePath))
                    {
                        File.Delete(originalFilePath);
                    }

                    File.Move(tempFilePath, originalFilePath);

                    ctlProfiles.ShowSavedTooltip();
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Loads the selected profile, using the default name for the default entry, into the
        /// settings control. A null result leaves the settings unchanged and shows no tooltip.
        /// </summary>
        private void OnLoadProfile(object sender, EventArgs e)
        {
            try
            {
                ProfilePanelItem selectedProfile = ctlProfiles.SelectedProfile;
                if (selectedProfile == null)
                {
                    return;
                }

                AuthorAnonymizerProfile loadedProfile = AuthorAnonymizerHelpers.ReadSingleProfile(
                    (selectedProfile.Type == ProfilePanelItemType.DefaultProfile) ?
                        AuthorAnonymizerHelpers.GetDefaultProfileName() : selectedProfile.Text);

                if (loadedProfile != null)
                {
                    AuthorAnonymizerHelpers.ApplyProfileToSettingsControl(ctlSettings, loadedProfile);
                    ctlProfiles.ShowLoadedTooltip();
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the profile's file; answering No cancels without
        /// touching the file. An IOException while deleting shows the error and cancels the
        /// removal, so the panel keeps listing a profile whose file still exists.
        /// </summary>
        private void OnBeforeRemoveProfile(object sender, CancellableProfileActionEventArgs e)
        {
            try
            {
                DialogResult dialogResult = MessageBox.Show(
                    string.Format(Properties.Resources._ProfilePanel_RemoveProfile, e.ProfileName),
                    Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                e.Cancel = (dialogResult == DialogResult.No);
                if (e.Cancel)
                {
                    return;
                }

                string profileFolderPath = AuthorAnonymizerHelpers.GetProfileFolderPath();
                string fileName = StringHelpers.RemoveInvalidFileNameChars(e.ProfileName) + "." +
                    AuthorAnonymizerHelpers.GetProfileFileExtension();
                string filePath = Path.Combine(profileFolderPath, fileName);

                try
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (IOException ex)
                {
                    MessageBox.Show(
                        string.Format(Properties.Resources.AuthorAnonymizer_Prompt_ProfileDeleteError, 
                                      e.ProfileName, ex.Message),
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Do not delete profile from panel
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Rejects a new profile whose name equals the default profile name ignoring case, or whose
        /// file already exists in the profile folder. Setting Cancel stops the panel from adding
        /// it.
        /// </summary>
        private void OnBeforeAddProfile(object sender, CancellableProfileActionEventArgs e)
        {
            try
            {
                if (string.Equals(e.ProfileName, AuthorAnonymizerHelpers.GetDefaultProfileName(), StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show(string.Format(Properties.Resources.AuthorAnonymizer_Prompt_ProfileExists, e.ProfileName),
                                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }

                string profileFolderPath = AuthorAnonymizerHelpers.GetProfileFolderPath();
                string fileName = StringHelpers.RemoveInvalidFileNameChars(e.ProfileName) + "." +
                    AuthorAnonymizerHelpers.GetProfileFileExtension();
                string filePath = Path.Combine(profileFolderPath, fileName);

                if (File.Exists(filePath))
                {
                    MessageBox.Show(string.Format(Properties.Resources.AuthorAnonymizer_Prompt_ProfileExists, e.ProfileName),
                                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region File selector events
        /// <summary>
        /// Any answer other than Yes sets Cancel, which stops the file selector from clearing its
        /// list.
        /// </summary>
        private void OnFileSelectorBeforeClearFiles(object sender, CancelEventArgs cancelEventArgs)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show(
                    MinoVel.Properties.Resources.BatchTool_Confirmation_RemoveAllDocuments,
                    MinoVel.Properties.Resources.BatchTool_Confirmation_RemoveAllDocuments_Title,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    cancelEventArgs.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnFileSelectorBeforeRemoveSelectedFiles(object sender, CancelEventArgs cancelEventArgs)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show(
                    MinoVel.Properties.Resources.BatchTool_Confirmation_RemoveSelectedDocs,
                    MinoVel.Properties.Resources.BatchTool_Confirmation_RemoveSelectedDocs_Title,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    cancelEventArgs.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// The answer goes back through the event arguments. If the message box throws,
        /// ProcessSubfolders keeps whatever value it already had.
        /// </summary>
        private void OnFileSelectorProcessSubfoldersPrompt(object sender, JaldeNia.UI.ProcessSubfoldersEventArgs processSubfoldersEventArgs)
        {
            try
            {
                bool result = System.Windows.Forms.MessageBox.Show(
                    MinoVel.Properties.Resources.BatchTool_Confirmation_ProcessSubfolders,
                    MinoVel.Properties.Resources.AppTitle,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes;

                processSubfoldersEventArgs.ProcessSubfolders = result;
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnFileSelectorFilesChanged(object sender, EventArgs eventArgs)
        {
        }
        #endregion

        #region Author acquisition from documents on disk

        /// <summary>
        /// Lets the user pick any Word files and passes their paths to AddAuthorNamesFromDocuments;
        /// these files need not be part of the processing selection. The file name box is cleared
        /// so no earlier value is preset.
        /// </summary>
        private void OnAddAuthorsFromCustomDocuments(object sender, EventArgs e)
        {
            try
            {
                string filter = Properties.Resources._Std_File_FilterName_Word_All +
                    "|*.docx; *.docm; *.dotx; *.dotm; *.doc; *.dot; *.rtf";

                openFileDialog1.Title = Properties.Resources.AuthorAnonymizer_ExtractAuthors_SelectDialogTitle;
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.CheckPathExists = true;
                openFileDialog1.Filter = filter;
                openFileDialog1.DereferenceLinks = true;
                openFileDialog1.Multiselect = true;
                openFileDialog1.FileName = string.Empty;

                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string[] fileNames = openFileDialog1.FileNames;

                AddAuthorNamesFromDocuments(fileNames.ToList());
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Collects paths for author extraction according to the mode: the selector files as they
        /// are in multiple-documents mode, or the saved active document otherwise. A message and an
        /// early return follow when there is nothing usable.
        /// </summary>
        private void OnAddAuthorsFromSelectedDocuments(object sender, EventArgs e)
        {
            try
            {
                List<string> filePaths;

                if (optMultipleDocuments.Checked)
                {
                    filePaths = ctlFileSelector.SelectedFiles;
                    if (filePaths.Count == 0)
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_NoDocumentsSelected,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    Application wordApp = GetWordApp();

                    if (!WordHelpers.CheckActiveDocument(wordApp, true))
                    {
                        return;
                    }

                    if (WordHelpers.IsActiveDocumentNew(wordApp))
                    {
                        MessageBox.Show(MinoVel.Properties.Resources.AuthorAnonymizer_Prompt_CannotProcessNewDocument,
                            MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }

                    filePaths = new List<string>{WordHelpers.GetActiveDocumentPath(wordApp)};
                }

                AddAuthorNamesFromDocuments(filePaths);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Layout / page setup

        private void InitializeFinishPageUI()
        {
        }

        /// <summary>
        /// Backups start switched on each time the dialog opens.
        /// </summary>
        private void InitializeBackupPageUI()
        {
            chkBackup.Checked = true;
        }

        /// <summary>
        /// A scroll margin the height of a horizontal scrollbar is added below page two's content.
        /// </summary>
        private void InitializeRemovePersonalInfoSettingPageUI()
        {
            pnlStepTwo.AutoScrollMargin = new Size(0, SystemInformation.HorizontalScrollBarHeight);
        }

        /// <summary>
        /// Prepares page one: the file filter, the profile list and the initial settings. The
        /// default profile is not added by name because the panel shows it separately. Its stored
        /// copy is applied to the settings, or the factory default when none was found. If several
        /// stored profiles match the default name, the last one wins.
        /// </summary>
        private void InitializeFilesAndOptionsPageUI()
        {
            pnlStepOne.AutoScrollMargin = new Size(0, SystemInformation.HorizontalScrollBarHeight);

            // Display options based on file selector

            EnableDisableFileSelectorUI();

            // Set file filters
            ctlFileSelector.AddFileFilter(Properties.Resources._Std_File_FilterName_Word_All, "*.docx; *.docm; *.dotx; *.dotm; *.doc; *.dot; *.rtf");

            ctlProfiles.ShowDefaultProfile = true;

            var profiles = AuthorAnonymizerHelpers.GetAllProfiles();

            AuthorAnonymizerProfile defaultProfile = null;
            foreach (AuthorAnonymizerProfile profile in profiles)
            {
                if (string.Equals(profile.Name, AuthorAnonymizerHelpers.GetDefaultProfileName(), 
                                 StringComparison.OrdinalIgnoreCase))
                {
                    defaultProfile = profile;
                }
                else
                {
                    ctlProfiles.AddProfile(profile.Name);
                }
            }

            if (defaultProfile == null)
            {
                defaultProfile = AuthorAnonymizerHelpers.GetFactoryDefaultProfile();
            }

            AuthorAnonymizerHelpers.ApplyProfileToSettingsControl(ctlSettings, defaultProfile);
        }
        #endregion

        #region Control layout

        private void OnFilesAndOptionsPanelLayout(object sender, LayoutEventArgs e)
        {
            OnFilesAndOptionsPanelLayoutImpl();
        }

        /// <summary>
        /// Lays page one out top to bottom from margins and paddings: the file group with its radio
        /// buttons and selector, then the options group with profiles and settings, each group
        /// resized to fit its last control. The scroll position is reset to the origin during
        /// layout, so positions are computed unscrolled, and restored afterwards.
        /// </summary>
        private void OnFilesAndOptionsPanelLayoutImpl()
        {
            var parentContainer = this.pnlStepOne;
            Point scrollPosition = parentContainer.AutoScrollPosition;

            try
            {
                _layoutInProgress = true;
                parentContainer.AutoScrollPosition = new Point(0, 0);

                pnlFileSelector.Location = new Point(
                    pnlFileSelector.Margin.Left + parentContainer.Padding.Left,
                    pnlFileSelector.Margin.Top + parentContainer.Padding.Top);
                pnlFileSelector.Width = parentContainer.ClientSize.Width - pnlFileSelector.Left -
                                             pnlFileSelector.Margin.Right - parentContainer.Padding.Right;

                optMultipleDocuments.Location = new Point(
                    pnlFileSelector.Padding.Left + optMultipleDocuments.Margin.Left,
                    ControlLayoutHelpers.GroupBoxTopPadding(pnlFileSelector) + optMultipleDocuments.Margin.Top
                    );
                ControlLayoutHelpers.AutosizeMultilineRadiobutton(optMultipleDocuments,
                    pnlFileSelector.ClientSize.Width - pnlFileSelector.Padding.Right -
                    optMultipleDocuments.Margin.Right - optMultipleDocuments.Left
                );

                // The file selector is placed 26 pixels to the right of the radio button's left
                // edge, directly below it.
                ctlFileSelector.Location = new Point(
                    optMultipleDocuments.Left + 26,
                    optMultipleDocuments.Bottom + optMultipleDocuments.Margin.Bottom + ctlFileSelector.Margin.Top
                );
                ctlFileSelector.Width = pnlFileSelector.ClientSize.Width - pnlFileSelector.Padding.Right -
                    ctlFileSelector.Margin.Right - ctlFileSelector.Left;

                optCurrentDocument.Location = new Point(
                    optMultipleDocuments.Left,
                    ctlFileSelector.Bottom + ctlFileSelector.Margin.Bottom + optCurrentDocument.Margin.Top
                );
                ControlLayoutHelpers.AutosizeMultilineRadiobutton(optCurrentDocument,
                    pnlFileSelector.ClientSize.Width - pnlFileSelector.Padding.Right -
                    optCurrentDocument.Margin.Right - optCurrentDocument.Left
                );

                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlFileSelector, optCurrentDocument, 0);

                pnlOptions.Location = new Point(
                    pnlFileSelector.Left,
                    pnlFileSelector.Bottom + pnlFileSelector.Margin.Bottom + pnlOptions.Margin.Top);
                pnlOptions.Width = parentContainer.ClientSize.Width - pnlOptions.Left - pnlOptions.Margin.Right -
                                        parentContainer.Padding.Right;

                ctlProfiles.Location = new Point(
                   ctlProfiles.Margin.Left + pnlOptions.Padding.Left,
                   ControlLayoutHelpers.GroupBoxTopPadding(pnlOptions) + ctlProfiles.Margin.Top
                );
                ctlProfiles.Width = pnlOptions.ClientSize.Width - ctlProfiles.Left - ctlProfiles.Margin.Right -
                    pnlOptions.Padding.Right;
                ctlProfiles.PerformLayout();

                ctlSettings.Location = new Point(
                    ctlProfiles.Left,
                    ctlProfiles.Bottom + ctlProfiles.Margin.Bottom + ctlSettings.Margin.Top
                );
                ctlSettings.Width = pnlOptions.ClientSize.Width - ctlSettings.Left - ctlSettings.Margin.Right -
                                               pnlOptions.Padding.Right;

                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlOptions, ctlSettings, 0);
            }
            finally
            {
                parentContainer.AutoScrollPosition = scrollPosition;
                _layoutInProgress = false;
            }
        }

        /// <summary>
        /// The label goes at the top, and the report box fills the rest of the page's client area
        /// inside paddings and margins.
        /// </summary>
        private void OnFinishPageLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                _layoutInProgress = true;
                var pagePanel = pnlFinish;

                lblFinish.Location = new Point(
                    lblFinish.Margin.Left + pagePanel.Padding.Left,
                    lblFinish.Margin.Top + pagePanel.Padding.Top
                );
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblFinish, pagePanel, 0);

                txtFinishReport.Location = new Point(
                    txtFinishReport.Margin.Left + pagePanel.Padding.Left,
                    lblFinish.Bottom + lblFinish.Margin.Bottom + txtFinishReport.Margin.Top
                );
                txtFinishReport.Size = new Size(
                    pagePanel.ClientSize.Width - txtFinishReport.Left - txtFinishReport.Margin.Right - pagePanel.Padding.Right,
                    pagePanel.ClientSize.Height - txtFinishReport.Top - txtFinishReport.Margin.Bottom - pagePanel.Padding.Bottom
                ); 
            }
            finally
            {
                _layoutInProgress = false;
            }
        }

        /// <summary>
        /// The checkbox wraps to the page width, and the note sits 26 pixels in from the checkbox,
        /// below it, limited to the page width.
        /// </summary>
        private void OnBackupPageLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                _layoutInProgress = true;
                var pagePanel = pnlStepThree;

                chkBackup.Location = new Point(
                    chkBackup.Margin.Left + pagePanel.Padding.Left,
                    chkBackup.Margin.Top + pagePanel.Padding.Top
                );
                ControlLayoutHelpers.AutosizeMultilineCheckbox(chkBackup, pagePanel.ClientSize.Width - chkBackup.Left -
                                                               chkBackup.Margin.Right - pagePanel.Padding.Right);

                lblBackupNote.Location = new Point(
                    chkBackup.Left + 26,
                    chkBackup.Bottom + chkBackup.Margin.Bottom + lblBackupNote.Margin.Top
                );
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblBackupNote, pagePanel, 0);
            }
            finally
            {
                _layoutInProgress = false;
            }
        }

        /// <summary>
        /// Same scheme as page one: label, file list, then the option group sized to fit its two
        /// radio buttons, with the scroll position reset during layout and restored afterwards.
        /// </summary>
        private void OnRemovePersonalInfoPageLayout(object sender, LayoutEventArgs e)
        {
            var parentContainer = pnlStepTwo;
            Point scrollPosition = parentContainer.AutoScrollPosition;

            try
            {
                _layoutInProgress = true;
                parentContainer.AutoScrollPosition = new Point(0, 0);

                lblRemPersonalInfoFiles.Location = new Point(
                    lblRemPersonalInfoFiles.Margin.Left + parentContainer.Padding.Left,
                    lblRemPersonalInfoFiles.Margin.Top + parentContainer.Padding.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblRemPersonalInfoFiles, parentContainer, 0);

                lstRemPersonalInfoFiles.Location = new Point(
                    lstRemPersonalInfoFiles.Margin.Left + parentContainer.Padding.Left,
                    lblRemPersonalInfoFiles.Bottom + lblRemPersonalInfoFiles.Margin.Bottom + lstRemPersonalInfoFiles.Margin.Top);
                lstRemPersonalInfoFiles.Width = parentContainer.ClientSize.Width - lstRemPersonalInfoFiles.Left - lstRemPersonalInfoFiles.Margin.Right -
                                                        parentContainer.Padding.Right;

                pnlRemPersonalInfoFiles.Location = new Point(
                    lstRemPersonalInfoFiles.Left,
                    lstRemPersonalInfoFiles.Bottom + lstRemPersonalInfoFiles.Margin.Bottom + pnlRemPersonalInfoFiles.Margin.Top);
                pnlRemPersonalInfoFiles.Width = parentContainer.ClientSize.Width - pnlRemPersonalInfoFiles.Left - pnlRemPersonalInfoFiles.Margin.Right -
                                         parentContainer.Padding.Right;

                optRemPersonalInfoFilesOptionDeactivate.Location = new Point(
                    pnlRemPersonalInfoFiles.Padding.Left + optRemPersonalInfoFilesOptionDeactivate.Margin.Left,
                    ControlLayoutHelpers.GroupBoxTopPadding(pnlRemPersonalInfoFiles) + optRemPersonalInfoFilesOptionDeactivate.Margin.Top
                );
                ControlLayoutHelpers.AutosizeMultilineRadiobutton(optRemPersonalInfoFilesOptionDeactivate,
                    pnlRemPersonalInfoFiles.ClientSize.Width - pnlRemPersonalInfoFiles.Padding.Right -
                        optRemPersonalInfoFilesOptionDeactivate.Margin.Right - optRemPersonalInfoFilesOptionDeactivate.Left
                );

                optRemPersonalInfoFilesOptionSkip.Location = new Point(
                    optRemPersonalInfoFilesOptionDeactivate.Left,
                    optRemPersonalInfoFilesOptionDeactivate.Bottom + optRemPersonalInfoFilesOptionDeactivate.Margin.Bottom + optRemPersonalInfoFilesOptionSkip.Margin.Top
                );
                ControlLayoutHelpers.AutosizeMultilineRadiobutton(optRemPersonalInfoFilesOptionSkip,
                    pnlRemPersonalInfoFiles.ClientSize.Width - pnlRemPersonalInfoFiles.Padding.Right -
                    optRemPersonalInfoFilesOptionSkip.Margin.Right - optRemPersonalInfoFilesOptionSkip.Left
                );

                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlRemPersonalInfoFiles, optRemPersonalInfoFilesOptionSkip, 0);
            }
            finally
            {
                parentContainer.AutoScrollPosition = scrollPosition;
                _layoutInProgress = false;
            }
        }
        #endregion

        #region Frame sharing

        /// <summary>
        /// Saves and disables every control except the progress box, shows the loading box, clears
        /// the per-run flags and creates a new cancellation source. It must be paired with
        /// StopLongOperation, which restores the saved states.
        /// </summary>
        private void StartLongOperation()
        {
            _controlEnabledStates = ControlEnabledStates.SaveContainerControlEnabledStates(this);

            ControlEnabledStates.DisableContainerControls(this, new string[] { ctlProgressIndicator.Name });
            ShowLoadingBox();

            _closingRequested = false;
            _forceClosing = false;

            _performingLongOperation = true;
            _operationCancelled = false;
            _operationSucceeded = false;

            _inProgress = true;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Restores the controls and drops the cancellation source. The finally block clears the
        /// flags even when restoring fails.
        /// </summary>
        private void StopLongOperation()
        {
            try
            {
                HideLoadingBox();
                ControlEnabledStates.RestoreContainerControlEnabledStates(this, _controlEnabledStates);
            }
            finally
            {
                _performingLongOperation = false;
                _inProgress = false;
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Cancels the running operation if there is one, with the same effect as
        /// OnCancelButtonClickImpl.
        /// </summary>
        private void OnProgressIndicatorCancelButtonClick(object sender, EventArgs e)
        {
            if (_cancellationTokenSource == null)
            {
                return;
            }

            _cancellationTokenSource.Cancel();
        }
        #endregion

        #region Base class event overrides

        /// <summary>
        /// Computes the client height needed to show page one, counting the top bar, the button
        /// strip and the page-one controls, but only half of the settings control. That height
        /// becomes the minimum height and the starting height. AppHelpers.RestoreToolWindowSize is
        /// then called with it, and the form is centered on the Word window if there is one.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            int controlHeight = pnlTopBar.Height + pnlTopBar.Margin.Vertical;
            controlHeight += pnlButtonStrip.Height + pnlButtonStrip.Margin.Vertical + pnlButtonStrip.Padding.Vertical;

            controlHeight += ControlLayoutHelpers.GroupBoxTopPadding(pnlFileSelector);
            controlHeight += optMultipleDocuments.Height + optMultipleDocuments.Margin.Vertical;
            controlHeight += ctlFileSelector.Height + ctlFileSelector.Margin.Vertical;
            controlHeight += optCurrentDocument.Height + optCurrentDocument.Margin.Vertical;
            controlHeight += pnlFileSelector.Padding.Bottom;
            controlHeight += pnlFileSelector.Margin.Vertical;
            controlHeight += ControlLayoutHelpers.GroupBoxTopPadding(pnlOptions);
            controlHeight += ctlProfiles.Height + ctlProfiles.Margin.Vertical;
            controlHeight += ctlSettings.Margin.Vertical;
            controlHeight += ctlSettings.Height / 2;
            controlHeight += pnlOptions.Padding.Bottom;

            // Example: a computed height of 600 with a minimum height of 400 raises the minimum to
            // 600, and the client area is then set to exactly 600.
            MinimumSize = new Size(MinimumSize.Width, Math.Max(MinimumSize.Height, controlHeight));
            ClientSize = new Size(ClientSize.Width, controlHeight);

            AppHelpers.RestoreToolWindowSize(new AuthorAnonymizerWord(), this, "DialogWidth", "DialogHeight", "DialogState", 0, controlHeight + (Width - ClientSize.Width));

            if (ParentApplicationWindowHandle != IntPtr.Zero)
            {
                ControlLayoutHelpers.CenterFormToParentWindow(this, ParentApplicationWindowHandle);
            }
        }

        /// <summary>
        /// The window size is saved only when the user closes the dialog, not for other close
        /// reasons such as Windows shutting down.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }

            AppHelpers.SaveToolWindowSize(new AuthorAnonymizerWord(), this, "DialogWidth", "DialogHeight", "DialogState", 0, 0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
        }


        /// <summary>
        /// Sizes the three buttons to their text, each capped at a quarter of the client width.
        /// Help and Previous get the height of Next, and the button strip is fitted to that height.
        /// Skipped while minimized.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            ControlLayoutHelpers.AutosizeSinglelineButton(btnHelp, ClientSize.Width / 4, 0, true);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnPrev, ClientSize.Width / 4, 0, false);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnNext, ClientSize.Width / 4, 0, false);

            btnHelp.Height = btnPrev.Height = btnNext.Height;
            pnlButtonStrip.Height = btnHelp.Height + btnHelp.Margin.Vertical + pnlButtonStrip.Padding.Vertical;
        }
        #endregion

        #region Wizard-sidebar, page and event methods
        #region Page logic/events


        /// <summary>
        /// Setting this changes only the stored index; WizardMoveToPage also swaps the visible
        /// panel.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                _pageIndex = value;
            }
        }

        /// <summary>
        /// Sets the buttons, caption and header image for a page. On the warning and backup pages,
        /// Next is enabled by a validation check that shows no prompts, and the backup page labels
        /// it as the process button. The finish page hides Next, keeps Previous, and picks its
        /// caption from _operationCancelled first, then _operationSucceeded.
        /// </summary>
        private void DisplayPage(int pageIndex)
        {
            _showNextButton = true;

            switch (pageIndex)
            {
                case WIZPAGEINDEX_FILESANDOPTIONS:
                    WizardUpdateButtons(false, true, true, Properties.Resources.Wizard_Button_Next);
                    lblWizardCaption.Text = string.Format(Properties.Resources.AuthorAnonymizer_StepTitle_FilesOptions, 1);
                    picHeaderImage.Image = Properties.Resources.configure_blue_32;
                    break;

                case WIZPAGEINDEX_REMOVEPERSONALINFOSETTING:
                    WizardUpdateButtons(true, CanMoveForwardFromPage(pageIndex, false), true, Properties.Resources.Wizard_Button_Next);
                    lblWizardCaption.Text = Properties.Resources.AuthorAnonymizer_StepTitle_RemovePersonalInfoOptions;
                    picHeaderImage.Image = Properties.Resources.notice_32;
                    break;

                case WIZPAGEINDEX_BACKUP:
                    WizardUpdateButtons(true, CanMoveForwardFromPage(pageIndex, false), true, Properties.Resources.AuthorAnonymizer_Button_Process);
                    lblWizardCaption.Text = Properties.Resources.AuthorAnonymizer_StepTitle_BackupSettings;
                    picHeaderImage.Image = Properties.Resources.save_blue_32;
                    break;

                case WIZPAGEINDEX_FINISH:
                    WizardUpdateButtons(true, false, false, Properties.Resources.AuthorAnonymizer_Button_Process);
                    if (_operationCancelled)
                    {
                        lblWizardCaption.Text = Properties.Resources.AuthorAnonymizer_StepTitle_Cancelled;
                        picHeaderImage.Image = Properties.Resources.notice_32;
                    }
                    else if (_operationSucceeded)
                    {
                        lblWizardCaption.Text = Properties.Resources.AuthorAnonymizer_StepTitle_Finish;
                        picHeaderImage.Image = Properties.Resources.success_32;
                    }
                    else
                    {
                        lblWizardCaption.Text = Properties.Resources.AuthorAnonymizer_StepTitle_Failed;
                        picHeaderImage.Image = Properties.Resources.notice_32;
                    }
                    break;
            }
        }

        /// <summary>
        /// Limits the caption width to the bar, centers the image vertically and aligns the caption
        /// with the image.
        /// </summary>
        private void OnTopBarLayout(object sender, LayoutEventArgs e)
        {
            Panel parentContainer = pnlTopBar;

            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblWizardCaption, parentContainer, 0);
            ControlLayoutHelpers.CenterControlVerticallyInsideContainer(picHeaderImage, parentContainer);
            ControlLayoutHelpers.VerticallyAlignToControl(lblWizardCaption, picHeaderImage);
        }
        #endregion

        #region Wizard logic
        /// <summary>
        /// Page indices; they must match the order of _pagePanels in SetUpWizardPages.
        /// </summary>
        private const int WIZPAGEINDEX_FILESANDOPTIONS = 0;
        private const int WIZPAGEINDEX_REMOVEPERSONALINFOSETTING = 1;
        private const int WIZPAGEINDEX_BACKUP = 2;
        private const int WIZPAGEINDEX_FINISH = 3;

        /// <summary>
        /// _nextButtonBold tracks whether Next uses a bold font, so the font is replaced only when
        /// its style actually changes.
        /// </summary>
        private bool _nextButtonBold;
        private int _pageIndex;
        private bool _showNextButton = true;

        private Panel[] _pagePanels;

        /// <summary>
        /// Loads all pages in the wizard into the view.
        /// </summary>
        private void SetUpWizardPages()
        {
            // Add wizard pages / card elements into main panel
            _pagePanels = new Panel[] { pnlStepOne, pnlStepTwo, pnlStepThree, pnlFinish };

            WizardInitiallyLayoutPages();


            // Show initial screen
            WizardMoveToPage(WIZPAGEINDEX_FILESANDOPTIONS);
            DisplayPage(WIZPAGEINDEX_FILESANDOPTIONS);
        }


        /// <summary>
        /// Next: asks the forward handler, which may cancel the move or redirect it by changing
        /// ToPageIndex. It then checks that the target is a valid page, switches panels and updates
        /// the buttons. Does nothing on the last page. It is async void because it is an event
        /// handler, and it catches exceptions so none escape.
        /// </summary>
        private async void OnWizardNextButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (_pageIndex >= _pagePanels.Length - 1)
                {
                    return;
                }

                var beforeChangePageArgs = new CancellableWizardPageChangeEventArgs(_pageIndex, _pageIndex + 1);

                ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);
                await WizardOnBeforeMoveForward(beforeChangePageArgs);

                if (beforeChangePageArgs.Cancel)
                {
                    return;
                }

                if (beforeChangePageArgs.ToPageIndex < 0 || beforeChangePageArgs.ToPageIndex >= _pagePanels.Length)
                {
                    throw new InvalidOperationException("Page index is out of bounds");
                }
                WizardMoveToPage(beforeChangePageArgs.ToPageIndex);

                var afterChangePageArgs = new WizardPageChangeEventArgs(beforeChangePageArgs.FromPageIndex, beforeChangePageArgs.ToPageIndex);
                WizardOnAfterMoveForward(afterChangePageArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Previous: the back handler picks the target page, which must lie below the current one;
        /// anything else throws and is reported. Does nothing on page one.
        /// </summary>
        private void OnWizardPreviousButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (_pageIndex < 1)
                {
                    return;
                }

                var beforeChangePageArgs = new CancellableWizardPageChangeEventArgs(_pageIndex, _pageIndex - 1);
                WizardOnBeforeMoveBack(beforeChangePageArgs);

                if (beforeChangePageArgs.Cancel)
                {
                    return;
                }

                if (beforeChangePageArgs.ToPageIndex < 0 || beforeChangePageArgs.ToPageIndex >= _pageIndex ||
                    beforeChangePageArgs.ToPageIndex >= _pagePanels.Length)
                {
                    throw new InvalidOperationException("Page index is out of bounds");
                }
                WizardMoveToPage(beforeChangePageArgs.ToPageIndex);

                var afterChangePageArgs = new WizardPageChangeEventArgs(beforeChangePageArgs.FromPageIndex, beforeChangePageArgs.ToPageIndex);
                WizardOnAfterMoveBack(afterChangePageArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnWizardHelpButtonClick(object sender, EventArgs e)
        {
            try
            {
                AppHelpers.OpenHelp(new AuthorAnonymizerWord(), "");
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Gives every page the designer location and size of page one, then docks and shows page
        /// one. The other pages stay hidden and undocked until WizardMoveToPage selects them.
        /// </summary>
        private void WizardInitiallyLayoutPages()
        {
            if (_pagePanels == null || _pagePanels.Length == 0)
            {
                return;
            }

            // Hide all panels

            WizardUndockAndHideAllPages();

            // Copy wizard page size to panels

            Point location = _pagePanels[WIZPAGEINDEX_FILESANDOPTIONS].Location;
            Size panelSize = _pagePanels[WIZPAGEINDEX_FILESANDOPTIONS].Size;

            for (int i = 1; i < _pagePanels.Length; i++)
            {
                _pagePanels[i].Location = location;
                _pagePanels[i].Size = panelSize;
            }

            // Show current page
            _pagePanels[WIZPAGEINDEX_FILESANDOPTIONS].Dock = DockStyle.Fill;
            _pagePanels[WIZPAGEINDEX_FILESANDOPTIONS].Visible = true;
            _pagePanels[WIZPAGEINDEX_FILESANDOPTIONS].BringToFront();
        }

        private void WizardUndockAndHideAllPages()
        {
            if (_pagePanels == null)
            {
                return;
            }

            foreach (Panel control in _pagePanels)
            {
                control.Visible = false;
                control.Dock = DockStyle.None;
            }
        }

        private int WizardGetStepNumber()
        {
            return _pageIndex;
        }

        private void WizardDisableNextButton()
        {
            btnNext.Enabled = false;
        }

        /// <summary>
        /// Hides and undocks all pages, then docks the target to fill, shows it and records its
        /// index. Throws when the page array is not set up or the index is out of range.
        /// </summary>
        private void WizardMoveToPage(int toPageIndex)
        {
            if (_pagePanels == null)
            {
                throw new InvalidOperationException("Page panels are not initialized");
            }

            if (toPageIndex < 0 || toPageIndex >= _pagePanels.Length)
            {
                throw new ArgumentOutOfRangeException("toPageIndex");
            }
            WizardUndockAndHideAllPages();

            _pagePanels[toPageIndex].Dock = DockStyle.Fill;
            _pagePanels[toPageIndex].BringToFront();
            _pagePanels[toPageIndex].Visible = true;

            _pageIndex = toPageIndex;
        }

        /// <summary>
        /// A bold font is created only when Next is not already bold, so repeated calls do not keep
        /// replacing the font.
        /// </summary>
        private void WizardMakeNextButtonBold()
        {
            if (!_nextButtonBold)
            {
                btnNext.Font = new Font(btnPrev.Font, FontStyle.Bold);
                _nextButtonBold = true;
            }
        }

        /// <summary>
        /// Applies the visibility, enabled state and caption of the navigation buttons, and always
        /// returns Next to a regular font.
        /// </summary>
        private void WizardUpdateButtons(bool showPrevious, bool enableNext, bool showNext, string nextButtonCaption)
        {
            _showNextButton = showNext;
            btnPrev.Visible = showPrevious;
            btnNext.Visible = showNext;
            btnNext.Enabled = enableNext;
            btnNext.Text = nextButtonCaption;
            if (_nextButtonBold)
            {
                btnNext.Font = new Font(btnPrev.Font, FontStyle.Regular);
                _nextButtonBold = false;
            }
        }

        /// <summary>
        /// Restores the UI context before awaiting, so the handler's work continues on the UI
        /// thread.
        /// </summary>
        private async Task WizardOnBeforeMoveForward(CancellableWizardPageChangeEventArgs e)
        {
            ThreadingHelpers.RestoreWinformsUiSynchronizationContext(_uiSynchronizationContext);
            await OnBeforeWizardPageMoveForward(this, e);
        }

        private void WizardOnAfterMoveForward(WizardPageChangeEventArgs e)
        {
            OnAfterWizardPageMoveForward(this, e);
        }

        private void WizardOnBeforeMoveBack(CancellableWizardPageChangeEventArgs e)
        {
            OnBeforeWizardPageMoveBack(this, e);
        }

        private void WizardOnAfterMoveBack(WizardPageChangeEventArgs e)
        {
            OnAfterWizardPageMoveBack(this, e);
        }
        #endregion
        #endregion

        #region Wizard-sidebar, nested types
        /// <summary>
        /// FromPageIndex is fixed at creation. ToPageIndex is settable so before-move handlers can
        /// redirect navigation, as the page-one handler does to skip the warning page.
        /// </summary>
        private class WizardPageChangeEventArgs : EventArgs
        {
            public WizardPageChangeEventArgs(int fromPageIndex, int toPageIndex)
            {
                FromPageIndex = fromPageIndex;
                ToPageIndex = toPageIndex;
            }

            public int FromPageIndex { get; private set; }
            public int ToPageIndex { get; set; }
        }

        /// <summary>
        /// Cancel, when set by a before-move handler, stops the navigation; both button handlers
        /// check it before moving.
        /// </summary>
        private class CancellableWizardPageChangeEventArgs : WizardPageChangeEventArgs
        {
            public CancellableWizardPageChangeEventArgs(int fromPageIndex, int toPageIndex)
                : base(fromPageIndex, toPageIndex)
            {
            }

            public bool Cancel { get; set; }
        }
        #endregion
    }
}
