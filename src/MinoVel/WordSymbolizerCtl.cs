using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.Languages;
using JaldeNia.Office.Word;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// The symbolizer pane's control: the profile selector with its refresh, edit and manage
    /// buttons and the options button, driven by WordSymbolizerCtlUiManager; it finds the selected
    /// profile's rule matches in the active document, lists them (checked for correction; selecting
    /// one selects it in the document; grouped under headings by type when the options say so) and
    /// corrects the checked ones.
    /// </summary>
    internal partial class WordSymbolizerCtl : UserControl
    {
        private List<SymbolizerProfile> _profiles = new List<SymbolizerProfile>();
        private List<SymbolizerRuleMatchRecord> _matches = new List<SymbolizerRuleMatchRecord>();
        private Microsoft.Office.Interop.Word.Application _appObject;

        public event EventHandler RefreshButtonClick;
        public event EventHandler EditProfileButtonClick;
        public event EventHandler ManageProfilesButtonClick;
        public event EventHandler OptionsButtonClick;

        public WordSymbolizerCtl()
        {
            InitializeComponent();
            this.btnRefresh.Click += (sender, e) => this.RefreshButtonClick?.Invoke(this, e);
            this.btnEditProfile.Click += (sender, e) => this.EditProfileButtonClick?.Invoke(this, e);
            this.btnManageProfiles.Click += (sender, e) => this.ManageProfilesButtonClick?.Invoke(this, e);
            this.btnOptions.Click += (sender, e) => this.OptionsButtonClick?.Invoke(this, e);
            this.btnFind.Click += (sender, e) => Run(FindMatches);
            this.btnCorrect.Click += (sender, e) => Run(CorrectCheckedMatches);
            this.lstMatches.SelectedIndexChanged += (sender, e) => Run(() =>
            {
                if (this.lstMatches.SelectedIndex >= 0) _matches[this.lstMatches.SelectedIndex]?.Match.WorkingRange.Select();
            });
            // Headings and notes (rows without a match) cannot be checked.
            this.lstMatches.ItemCheck += (sender, e) =>
            {
                if (_matches[e.Index] == null) e.NewValue = CheckState.Unchecked;
            };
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
        /// The languages whose language-specific rules Find All checks.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> DefaultDocumentLanguages { get; set; } = new List<string>();

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ResultAppearanceMode ResultAppearanceMode { get; set; }

        /// <summary>
        /// The selected profile's name; setting a name that no listed profile has changes nothing.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedProfileName
        {
            get { return this.cboProfile.SelectedIndex < 0 ? null : _profiles[this.cboProfile.SelectedIndex].Name; }
            set
            {
                int index = _profiles.FindIndex(p => p.Name == value);
                if (index >= 0) this.cboProfile.SelectedIndex = index;
            }
        }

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
        /// document, all checked; language-specific rules are checked for the default document
        /// languages, and with none a warning heads the list. Grouped by type, the matches are
        /// ordered by rule and each rule's matches follow its heading.
        /// </summary>
        private void FindMatches()
        {
            ClearMatches();
            if (this.cboProfile.SelectedIndex < 0 || !WordHelpers.CheckActiveDocument(AppObject, true)) return;
            SymbolizerProfile profile = _profiles[this.cboProfile.SelectedIndex];
            var finder = new SymbolizerRangeProcessor(string.Empty, WordHelpers.GetVersion(AppObject)) { AppObject = AppObject };
            finder.ConfigureFromProfile(profile, DefaultDocumentLanguages);
            new WordDocumentProcessor()
            {
                RangeProcessor = finder,
                ExitOnSuccess = false,
                ProcessEmptyRanges = false,
                StoryFilter = WordDocumentStoryTypeFilter.All
            }.ProcessDocument(AppObject.ActiveDocument);

            var found = finder.Matches.FindAll(m => m.IsVisible);
            var rows = new List<KeyValuePair<string, SymbolizerRuleMatchRecord>>();
            if (DefaultDocumentLanguages.Count == 0)
                rows.Add(new KeyValuePair<string, SymbolizerRuleMatchRecord>(Properties.Resources.Symbolizer_RuleSummary_Warning_DocumentLanguageEmpty, null));
            if (ResultAppearanceMode == ResultAppearanceMode.GroupByType)
            {
                foreach (var group in found.OrderBy(m => SymbolizerHelpers.GetMatchRuleOrderValue(m.Match.Rule)).GroupBy(m => SymbolizerHelpers.GetMatchRuleGroupingText(m.Match.Rule)))
                {
                    rows.Add(new KeyValuePair<string, SymbolizerRuleMatchRecord>(group.Key, null));
                    rows.AddRange(group.Select(m => new KeyValuePair<string, SymbolizerRuleMatchRecord>("    " + m.Match.Description, m)));
                }
            }
            else
            {
                rows.AddRange(found.Select(m => new KeyValuePair<string, SymbolizerRuleMatchRecord>(m.Match.Description, m)));
            }
            _matches = rows.Select(r => r.Value).ToList();
            // Each row is an object of its own: Mono's CheckedListBox keeps check states by item,
            // so two matches with the same text would share one.
            this.lstMatches.Items.AddRange(rows.Select(r => (object)new ListItem(r.Key)).ToArray());
            for (int i = 0; i < _matches.Count; i++) this.lstMatches.SetItemChecked(i, true);
            this.btnCorrect.Enabled = found.Count > 0;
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
            _matches.ForEach(m => m?.Match.ReleaseComObjects());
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
