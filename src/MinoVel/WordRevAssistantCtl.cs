/*
 * Builds the revision assistant pane in code: a count button, a grid of tracked-change statistics,
 * export format and separator choices with an export button, the formatting-to-revision options
 * and a convert button, stacked in a one-column table. Counting walks every story of the active
 * document with a WordRevisionCounter and hands its totals to the output manager, which fills the
 * grid and later exports it. Converting copies the options into the profile read on Load, saves
 * it, and runs a converter over the same story walk. The export choices persist in the current
 * user's registry, and every button action runs through Run.
 */
using System;
using System.Windows.Forms;
using CsvFile;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using TenTec.Windows.iGridLib;
using JaldeNia.Office.Word;
using JaldeNia.Registry;

namespace MinoVel
{
    /// <summary>
    /// The revision assistant's pane content: counts the active document's tracked changes into the
    /// grid and exports them, and converts formatted text into tracked changes by the settings of the
    /// options control (kept in the Default profile).
    /// </summary>
    internal class WordRevAssistantCtl : UserControl
    {
        /// <summary>
        /// Holds the results between counting and export; Export writes whatever it last received.
        /// </summary>
        private readonly WordRevCountOutputManager _outputManager = new WordRevCountOutputManager();
        private readonly TableLayoutPanel _table = new TableLayoutPanel();
        private readonly Button _btnCount = new Button();
        private readonly iGrid _grid = new iGrid();
        private readonly ComboBox _cboFormat = new ComboBox();
        private readonly ComboBox _cboSeparator = new ComboBox();
        private readonly Button _btnExport = new Button();
        private readonly WordRevisionFromFormattingOptionsCtl _ctlOptions = new WordRevisionFromFormattingOptionsCtl();
        private readonly Button _btnConvert = new Button();
        /// <summary>
        /// Null until the Load handler has read it; while null, ConvertFormatting returns at once.
        /// </summary>
        private WordRevisionFromFormattingConvProfile _profile;
        private Microsoft.Office.Interop.Word.Application _appObject;

        public WordRevAssistantCtl()
        {
            _btnCount.Text = Properties.Resources.RevCount_Button_CreateReport;
            _btnExport.Text = Properties.Resources.RevCount_Button_Export;
            _btnConvert.Text = Properties.Resources.RevConverter_Button_Process;
            _cboFormat.Items.AddRange(new object[] { Properties.Resources._Std_File_FilterName_CSV, Properties.Resources._Std_File_FilterName_Excel });
            // In CsvSeparator's order: Tab, Semicolon.
            _cboSeparator.Items.AddRange(new object[] { Properties.Resources.RevCount_ExportDlg_Option_Tab, Properties.Resources.RevCount_ExportDlg_Option_Semicolon });
            // Stored values are clamped to 0..1, so a stray registry value still selects an
            // existing item; for example 5 gives 1 and -3 gives 0.
            _cboFormat.SelectedIndex = Math.Min(1, Math.Max(0, GetSetting(AppProperties.RevAssistantExportFormatRegValueName, 0)));
            // Export casts this index straight to CsvSeparator, so the items must stay in the
            // enum's order.
            _cboSeparator.SelectedIndex = Math.Min(1, Math.Max(0, GetSetting(AppProperties.RevAssistantCsvSeparatorRegValueName, (int)CsvSeparator.Semicolon)));
            _cboFormat.DropDownStyle = _cboSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
            // A separator only applies to CSV (index 0). The line after repeats the rule because
            // the indexes above were set before this handler existed.
            _cboFormat.SelectedIndexChanged += (sender, e) => _cboSeparator.Enabled = _cboFormat.SelectedIndex == 0;
            _cboSeparator.Enabled = _cboFormat.SelectedIndex == 0;
            // Nothing to export until a count has filled the output manager.
            _btnExport.Enabled = false;

            var exportPanel = new FlowLayoutPanel() { AutoSize = true, Dock = DockStyle.Fill, WrapContents = true };
            exportPanel.Controls.AddRange(new Control[] { _cboFormat, _cboSeparator, _btnExport });
            _btnCount.AutoSize = _btnExport.AutoSize = _btnConvert.AutoSize = true;
            _grid.Dock = _ctlOptions.Dock = DockStyle.Fill;
            // The fourth row's absolute style reads this height, so it has to be set before the
            // row styles are added.
            _ctlOptions.Height = 160;

            _table.Dock = DockStyle.Fill;
            _table.ColumnCount = 1;
            _table.RowCount = 5;
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // The grid's row takes all leftover height; the other rows size to their content, or
            // for the options to a fixed 160.
            _table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _table.RowStyles.Add(new RowStyle(SizeType.Absolute, _ctlOptions.Height));
            _table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // Added in row order, each control takes the next cell of the single column.
            _table.Controls.AddRange(new Control[] { _btnCount, _grid, exportPanel, _ctlOptions, _btnConvert });
            Controls.Add(_table);

            _outputManager.ManageGrid(_grid);
            // The output manager writes its own header rows; the grid's column header would stay blank.
            _grid.Header.Visible = false;
            _btnCount.Click += (sender, e) => Run(CountRevisions);
            _btnExport.Click += (sender, e) => Run(Export);
            _btnConvert.Click += (sender, e) => Run(ConvertFormatting);
            // The profile is read when the control loads; a failure is reported by Run and leaves
            // _profile null.
            Load += (sender, e) => Run(() =>
            {
                _profile = WordRevisionFromFormattingConvertionHelpers.ReadSingleProfile(
                    WordRevisionFromFormattingConvertionHelpers.GetDefaultProfileName());
                WordRevisionFromFormattingConvertionHelpers.ApplyProfileToSettingsControl(_ctlOptions, _profile);
            });
        }

        /// <summary>
        /// The Word application whose active document the pane works on; unset, the add-in's.
        /// </summary>
        public Microsoft.Office.Interop.Word.Application AppObject
        {
            // The fallback is evaluated on each read, so assigning null returns the pane to the
            // add-in's application.
            get { return _appObject ?? AppHelpers.WordApp; }
            set { _appObject = value; }
        }

        /// <summary>
        /// Counts the tracked changes of every story of the active document and shows them.
        /// </summary>
        private void CountRevisions()
        {
            Document document = GetActiveDocument();
            if (document == null) return;

            var counter = new WordRevisionCounter() { AppObject = AppObject };
            try
            {
                // The story walk comes first; the three analyses and FinalizeAnalysis then run on
                // what the counter gathered from it.
                ProcessDocument(document, counter);
                counter.AnalyzeDocumentInsertions(null);
                counter.AnalyzeDocumentDeletions(null);
                counter.AnalyzeDocumentMoves(null);
                counter.FinalizeAnalysis();
                _outputManager.SetAnalysisResults(new WordRevisionAnalysisResults()
                {
                    ExtractedStatsItems = counter.ExtractedStatsItems,
                    DistinctInsertions = counter.DistinctInsertions,
                    DistinctDeletions = counter.DistinctDeletions,
                    DistinctMoves = counter.DistinctMoves
                });
                // Each column as wide as its texts, so that none is cut in the pane's width.
                foreach (iGCol col in _grid.Cols)
                    col.AutoWidth();
                // Enabled only after the results reach the output manager; an exception earlier
                // leaves the button as it was.
                _btnExport.Enabled = true;
            }
            finally
            {
                // The counter's and the document's COM objects are released even when counting
                // throws; the warning below only follows a count that did not throw.
                counter.ReleaseObjects();
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
            }

            // The grid keeps the results that were found, and the user is only warned that not
            // every revision could be enumerated.
            if (counter.ErrorEnumeratingAllRevs)
            {
                MessageBox.Show(Properties.Resources.RevCount_Message_ErrorEnumeratingAllRevs_Header + Environment.NewLine
                    + Properties.Resources.RevCount_Message_ErrorEnumeratingAllRevs_ResaveTo_Docx,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes the last count to a CSV file (with the chosen separator) or an Excel workbook; the
        /// choices are kept for the next time.
        /// </summary>
        private void Export()
        {
            // Index 1 is the Excel item, as added in the constructor.
            bool toExcel = _cboFormat.SelectedIndex == 1;
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = toExcel ? Properties.Resources._Std_File_FilterName_Excel + "|*.xlsx"
                    : Properties.Resources._Std_File_FilterName_CSV + "|*.csv";
                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                // Saved only after a file is chosen, so a cancelled dialog keeps the previous
                // choices; the separator is saved even for an Excel export.
                SaveSetting(AppProperties.RevAssistantExportFormatRegValueName, _cboFormat.SelectedIndex);
                SaveSetting(AppProperties.RevAssistantCsvSeparatorRegValueName, _cboSeparator.SelectedIndex);
                // The returned flag picks both the message and its icon: information on success,
                // warning on failure.
                bool exported = toExcel ? _outputManager.ExportToExcel(dialog.FileName)
                    : _outputManager.ExportToCsv(dialog.FileName, (CsvSeparator)_cboSeparator.SelectedIndex);
                MessageBox.Show(exported ? Properties.Resources._Std_Message_ExportDataSuccess : Properties.Resources._Std_Message_ExportDataFailure,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, exported ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Turns the formatted text of the active document into tracked changes by the options'
        /// settings, which are saved as the Default profile first.
        /// </summary>
        private void ConvertFormatting()
        {
            // Null when the Default profile could not be read on Load; the button then does
            // nothing and shows no message.
            if (_profile == null) return;
            Document document = GetActiveDocument();
            if (document == null) return;

            try
            {
                // The options are written to the profile file before the converter validates them,
                // so even a configuration rejected below is kept.
                WordRevisionFromFormattingConvertionHelpers.ReadSettingsControlIntoProfile(_ctlOptions, _profile);
                // The file is the profile's name plus the helpers' extension, inside the helpers'
                // profile folder.
                WordRevisionFromFormattingConvertionHelpers.WriteSingleProfile(_profile, System.IO.Path.Combine(
                    WordRevisionFromFormattingConvertionHelpers.GetProfileFolderPath(),
                    _profile.Name + "." + WordRevisionFromFormattingConvertionHelpers.GetProfileFileExtension()));

                var converter = new WordRevisionFromFormattingConverter(AppObject, document);
                foreach (WordRevisionFromFormattingConversionSetting setting in _profile.ConversionSettings)
                {
                    converter.AddFormattingSettings(setting.FormattingType, setting.RevisionType, setting.FontColor);
                }
                string message;
                // An invalid set of conversion settings stops here with the converter's own
                // message, before any range is processed.
                if (!converter.IsValidConfiguration(out message))
                {
                    MessageBox.Show(message, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ProcessDocument(document, converter);

                // Two notes share one message, overlapping formatting and more than one original
                // colour recorded; either alone is enough to show it.
                if (converter.OverlapCount > 0 || converter.OriginalColorsAssigned.Count > 1)
                {
                    MessageBox.Show((converter.OverlapCount > 0 ? Properties.Resources.RevConverter_Warning_OverlapsFound + Environment.NewLine : "")
                        + (converter.OriginalColorsAssigned.Count > 1 ? Properties.Resources.RevConverter_Warning_MultipleOriginalColors : ""),
                        Properties.Resources.RevConverter_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
            }
        }

        private static void ProcessDocument(Document document, IWordRangeProcessor rangeProcessor)
        {
            // Visits all story types and every range (ExitOnSuccess false) and skips empty ones;
            // counting and converting share this walk.
            new WordDocumentProcessor()
            {
                RangeProcessor = rangeProcessor,
                ExitOnSuccess = false,
                ProcessEmptyRanges = false,
                StoryFilter = WordDocumentStoryTypeFilter.All
            }.ProcessDocument(document);
        }

        /// <summary>
        /// The active document, or null (after a warning) when Word has none.
        /// </summary>
        private Document GetActiveDocument()
        {
            if (AppObject == null)
            {
                // Only reached when both the assigned application and the add-in's are null.
                throw new InvalidOperationException("AppObject is not set.");
            }
            return WordHelpers.CheckActiveDocument(AppObject, true) ? AppObject.ActiveDocument : null;
        }

        private static int GetSetting(string valueName, int defaultValue)
        {
            // Values live under the current user's hive at the assistant's settings key; the
            // constructor clamps whatever comes back.
            return RegistryHelpers.GetIntegerValue(RegistryHive.CurrentUser, AppProperties.WordRevAssistantSettingsRegKeyPath, valueName, defaultValue);
        }

        private static void SaveSetting(string valueName, int value)
        {
            RegistryHelpers.SaveIntegerValue(RegistryHive.CurrentUser, AppProperties.WordRevAssistantSettingsRegKeyPath, valueName, value);
        }

        /// <summary>
        /// Keeps exceptions from leaving the button and Load handlers; each one goes to the
        /// application-wide handler instead.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
    }
}
