using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// The preflight checker pane's control: the profile selector and its refresh button, the
    /// check and correct buttons and one results list per active check, driven by
    /// WordPreflightCheckerCtlUiManager.
    /// </summary>
    internal partial class WordPreflightCheckerCtl : UserControl
    {
        private List<PfcProfile> _profiles = new List<PfcProfile>();

        public event EventHandler RefreshButtonClick;
        public event EventHandler CheckButtonClick;
        public event EventHandler CorrectButtonClick;
        public event EventHandler OptionsButtonClick;

        public WordPreflightCheckerCtl()
        {
            InitializeComponent();
            this.btnRefresh.Click += (sender, e) => this.RefreshButtonClick?.Invoke(this, e);
            this.btnCheck.Click += (sender, e) => this.CheckButtonClick?.Invoke(this, e);
            this.btnCorrect.Click += (sender, e) => this.CorrectButtonClick?.Invoke(this, e);
            this.btnOptions.Click += (sender, e) => this.OptionsButtonClick?.Invoke(this, e);
        }

        /// <summary>
        /// The profile picked in the selector, or null.
        /// </summary>
        public PfcProfile SelectedProfile
        {
            get { return (this.cboProfile.SelectedIndex < 0) ? null : _profiles[this.cboProfile.SelectedIndex]; }
        }

        /// <summary>
        /// The results lists, one per active check of the last run, in the profile's order.
        /// </summary>
        public List<PfcResultsListCtl> ResultLists { get; } = new List<PfcResultsListCtl>();

        /// <summary>
        /// Replaces the results lists with one list per check active in the profile, each holding
        /// that check's matches (found in the document of app, which the lists select them in).
        /// </summary>
        public void ShowResults(PfcProfile profile, List<PfcMatchRecord> foundIssues, Microsoft.Office.Interop.Word.Application app)
        {
            ClearResults();
            foreach (PfcCheckType checkType in (profile.ChecksOrder.Count > 0) ? profile.ChecksOrder : PfcHelpers.GetAvailableChecks())
            {
                if (!profile.IsCheckActive(checkType))
                    continue;
                var list = new PfcResultsListCtl(checkType, profile.GetCheckSettings(checkType).Parameters, app) { Dock = DockStyle.Top };
                list.AddResults(foundIssues.FindAll(record => record.Match.CheckType == checkType));
                ResultLists.Add(list);
                this.pnlResults.Controls.Add(list);
                list.BringToFront();
            }
        }

        public void ClearResults()
        {
            foreach (PfcResultsListCtl list in ResultLists)
            {
                list.ClearResults();
                list.Dispose();
            }
            ResultLists.Clear();
            this.pnlResults.Controls.Clear();
        }

        /// <summary>
        /// The profiles the selector lists, in order; setting them selects the first.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PfcProfile> Profiles
        {
            get { return _profiles; }
            set
            {
                _profiles = value ?? new List<PfcProfile>();
                if (_profiles.Count == 0)
                {
                    // With no saved profile, the built-in default one (every check with its default settings) is offered.
                    _profiles.Add(new PfcProfile { IsBuiltIn = true, Name = Properties.Resources._DefaultProfileName });
                }
                this.cboProfile.BeginUpdate();
                this.cboProfile.Items.Clear();
                foreach (PfcProfile profile in _profiles)
                {
                    this.cboProfile.Items.Add(PfcHelpers.GetProfileUiDescription(profile, true));
                }
                if (this.cboProfile.Items.Count > 0)
                {
                    this.cboProfile.SelectedIndex = 0;
                }
                this.cboProfile.EndUpdate();
            }
        }
    }
}
