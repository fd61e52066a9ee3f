using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Word task pane of the dual-language assistant, opened by its ribbon toggle button. It holds the tool's
    /// control with the Default profile and runs the table or text tool on the active document's selection, from
    /// the control's buttons or from the tools' keyboard shortcuts, and the hide tool on the active document.
    /// </summary>
    internal class WordDualLanguageAssistantTaskPane : ToolTaskPane, ITaskPaneCommandManager
    {
        private readonly WordDualLanguageAssistantCtl _ctl = new WordDualLanguageAssistantCtl() { Dock = DockStyle.Fill };

        public WordDualLanguageAssistantTaskPane()
            : base(AppTool.DualLangAssistantWord, "adxRibbonButton_7d58414d1f524560916305dca90fcde0", Properties.Resources.Tool_DualLanguageAssistant_Title)
        {
            Controls.Add(_ctl);
            _ctl.TableToolRun += (sender, e) => Run(DualLangAssistantShortcutCommandType.ConvertToTable);
            _ctl.TextToolRun += (sender, e) => Run(DualLangAssistantShortcutCommandType.ConvertToText);
            _ctl.SettingsChanged += (sender, e) => SaveDefaultProfile();
            _ctl.HideToolRun += (sender, e) => HideUnhideWizardTaskPane.ShowResult(RunHideTool(AppHelpers.WordApp, false));
            _ctl.UnhideToolRun += (sender, e) => HideUnhideWizardTaskPane.ShowResult(RunHideTool(AppHelpers.WordApp, true));
            // The new hot key is kept in the profile and, while the pane is shown, runs its tool at once.
            _ctl.ShortcutUpdated += (sender, e) =>
            {
                SaveDefaultProfile();
                var addinModule = AddinModule.CurrentInstance;
                if (addinModule != null && Visible && Active) addinModule.ReregisterShortcuts();
            };
            try
            {
                DualLangAssistantHelpers.ApplyProfileToSettingsControl(_ctl,
                    DualLangAssistantHelpers.ReadSingleProfile(DualLangAssistantHelpers.GetDefaultProfileName()));
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public WordDualLanguageAssistantCtl SettingsControl
        {
            get { return _ctl; }
        }

        /// <summary>
        /// Writes the control's settings as the Default profile (a new profile object each time: the factory default
        /// the pane may have read is shared).
        /// </summary>
        public void SaveDefaultProfile()
        {
            try
            {
                var profile = new DualLangAssistantProfile(DualLangAssistantHelpers.GetDefaultProfileName());
                DualLangAssistantHelpers.ReadSettingsControlIntoProfile(_ctl, profile);
                DualLangAssistantHelpers.WriteSingleProfile(profile, System.IO.Path.Combine(DualLangAssistantHelpers.GetProfileFolderPath(),
                    profile.Name + "." + DualLangAssistantHelpers.GetProfileFileExtension()));
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Hides the active document's text with (or without) the hide options' highlight colour, or shows hidden
        /// text again, through HideUnhideDocumentProcessor; null when Word has no document open.
        /// </summary>
        internal JaldeNia.Common.IDocumentProcessingResult RunHideTool(Microsoft.Office.Interop.Word.Application wordApp, bool unhide)
        {
            try
            {
                if (wordApp == null || wordApp.Documents.Count == 0)
                    return null;

                SaveDefaultProfile();
                DualLangAssistantHideOptions options = _ctl.HideToolOptions;
                var proc = new HideUnhideDocumentProcessor
                {
                    HideUnhideAction = unhide ? HideUnhideAction.Unhide : options.Operation,
                    AppObject = wordApp,
                    WordVersion = JaldeNia.Office.Word.WordHelpers.GetVersion(wordApp),
                };
                if (!unhide)
                {
                    proc.HidingOption = HidingOption.HideByColor;
                    proc.HideByColorType = HideByColorType.HighlightColor;
                    proc.AddColor((int)options.HighlightColor);
                }
                return proc.Process(wordApp.ActiveDocument, null);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
                return null;
            }
        }

        public IEnumerable<ITaskPaneCommand> GetCommands()
        {
            return new ITaskPaneCommand[]
            {
                new DualLangAssistantShortcutCommand(DualLangAssistantShortcutCommandType.ConvertToTable, _ctl.TableToolHotKey),
                new DualLangAssistantShortcutCommand(DualLangAssistantShortcutCommandType.ConvertToText, _ctl.TextToolHotKey)
            };
        }

        public void RunCommand(ITaskPaneCommand command)
        {
            var dualLangCommand = command as DualLangAssistantShortcutCommand;
            if (dualLangCommand != null)
                Run(dualLangCommand.CommandType);
        }

        /// <summary>
        /// Runs the table tool or the chosen text preset on the selection of the active document, if Word has one and
        /// the tool supports the selection (the checks warn the user).
        /// </summary>
        public void Run(DualLangAssistantShortcutCommandType commandType)
        {
            Microsoft.Office.Interop.Word.Application wordApp = AppHelpers.WordApp;
            try
            {
                if (wordApp == null || wordApp.Documents.Count == 0)
                    return;

                SaveDefaultProfile();
                var processor = new DualLangAssistantProcessor(null);
                if (commandType == DualLangAssistantShortcutCommandType.ConvertToTable)
                {
                    DualLangAssistantTableOptions options = _ctl.TableToolOptions;
                    if (DualLangAssistantHelpers.IsSelectionSupportedForDualLanguageTable(wordApp, options))
                        processor.SelectionToDualLanguageTable(wordApp, options, CancellationToken.None);
                }
                else
                {
                    DualLangAssistantTextOptions options = _ctl.SelectedTextToolOptions;
                    if (DualLangAssistantHelpers.IsSelectionSupportedForDualLanguageText(wordApp, options))
                        processor.SelectionToDualLanguageText(wordApp, options, CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
    }
}
