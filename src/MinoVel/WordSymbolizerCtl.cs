using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JaldeNia.Languages;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// The symbolizer pane's control: the profile selector and its refresh button, driven by
    /// WordSymbolizerCtlUiManager; it finds the selected profile's rule matches in the active
    /// document, lists them (checked for correction; selecting one selects it in the document) and
    /// corrects the checked ones.
    /// </summary>
    internal partial class WordSymbolizerCtl : UserControl
    {
        private List<SymbolizerProfile> _profiles = new List<SymbolizerProfile>();
        private List<SymbolizerRuleMatchRecord> _matches = new List<SymbolizerRuleMatchRecord>();
        private Microsoft.Office.Interop.Word.Application _appObject;

        public event EventHandler RefreshButtonClick;

        public WordSymbolizerCtl()
        {
            InitializeComponent();
            this.btnRefresh.Click += (sender, e) => this.RefreshButtonClick?.Invoke(this, e);
            this.btnFind.Click += (sender, e) => Run(FindMatches);
            this.btnCorrect.Click += (sender, e) => Run(CorrectCheckedMatches);
            this.lstMatches.SelectedIndexChanged += (sender, e) => Run(() =>
            {
                if (this.lstMatches.SelectedIndex >= 0) _matches[this.lstMatches.SelectedIndex].Match.WorkingRange.Select();
            });
            this.mnuMatches.ItemClicked += (sender, e) =>
            {
                for (int i = 0; i < this.lstMatches.Items.Count; i++) this.lstMatches.SetItemChecked(i, (bool)e.ClickedItem.Tag);
            };
        }

        /// <summary>
        /// The Word application whose active document the control works on; unset, the add-in's.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Microsoft.Office.Interop.Word.Application AppObject
        {
            get { return _appObject ?? AppHelpers.WordApp; }
            set { _appObject = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExtendedLanguageInfoProvider LanguageInfoProvider { get; set; }

        /// <summary>
        /// The profiles the selector lists, in order; setting them selects the first.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SymbolizerProfile> Profiles
        {
            get { return _profiles; }
            set
            {
                _profiles = value ?? new List<SymbolizerProfile>();
                this.cboProfile.BeginUpdate();
                this.cboProfile.Items.Clear();
                foreach (SymbolizerProfile profile in _profiles)
                {
                    this.cboProfile.Items.Add(SymbolizerHelpers.GetProfileUiDescription(profile, true));
                }
                if (this.cboProfile.Items.Count > 0)
                {
                    this.cboProfile.SelectedIndex = 0;
                }
                this.cboProfile.EndUpdate();
            }
        }

        /// <summary>
        /// Lists the visible matches of the selected profile's rules in every story of the active
        /// document, all checked; the language filter is every language the profile has rules for.
        /// </summary>
        private void FindMatches()
        {
            ClearMatches();
            if (this.cboProfile.SelectedIndex < 0 || !WordHelpers.CheckActiveDocument(AppObject, true)) return;
            SymbolizerProfile profile = _profiles[this.cboProfile.SelectedIndex];
            var finder = new SymbolizerRangeProcessor(string.Empty, WordHelpers.GetVersion(AppObject)) { AppObject = AppObject };
            finder.ConfigureFromProfile(profile, profile.GetLanguageSpecificRuleLanguageCodes());
            new WordDocumentProcessor()
            {
                RangeProcessor = finder,
                ExitOnSuccess = false,
                ProcessEmptyRanges = false,
                StoryFilter = WordDocumentStoryTypeFilter.All
            }.ProcessDocument(AppObject.ActiveDocument);

            _matches = finder.Matches.FindAll(m => m.IsVisible);
            this.lstMatches.Items.AddRange(_matches.Select(m => (object)m.Match.Description).ToArray());
            for (int i = 0; i < _matches.Count; i++) this.lstMatches.SetItemChecked(i, true);
            this.btnCorrect.Enabled = _matches.Count > 0;
        }

        /// <summary>
        /// Corrects the checked matches by their default options, reports the outcome and finds
        /// the matches again.
        /// </summary>
        private void CorrectCheckedMatches()
        {
            var matches = this.lstMatches.CheckedIndices.Cast<int>().Select(i => new SymbolizerRuleMatchRecordProcessingInfo()
            {
                MatchRecord = _matches[i],
                ModificationOption = _matches[i].Match.DefaultModificationOption.Type
            }).ToList();
            if (matches.Count == 0) return;

            var processor = new WordSymbolizerMatchProcessor() { AppObject = AppObject, Action = WordSymbolizerMatchProcessorAction.Correct };
            processor.Process(matches, null, CancellationToken.None);
            MessageBox.Show(new WordSymbolizerMatchProcessorReportGenerator().GetTextReport(processor), Properties.Resources.AppTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            FindMatches();
        }

        private void ClearMatches()
        {
            _matches.ForEach(m => m.Match.ReleaseComObjects());
            _matches = new List<SymbolizerRuleMatchRecord>();
            this.lstMatches.Items.Clear();
            this.btnCorrect.Enabled = false;
        }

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
