using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// The preflight checker pane's control: the profile selector and its refresh button, driven
    /// by WordPreflightCheckerCtlUiManager.
    /// </summary>
    internal partial class WordPreflightCheckerCtl : UserControl
    {
        private List<PfcProfile> _profiles = new List<PfcProfile>();

        public event EventHandler RefreshButtonClick;

        public WordPreflightCheckerCtl()
        {
            InitializeComponent();
            this.btnRefresh.Click += (sender, e) => this.RefreshButtonClick?.Invoke(this, e);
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
