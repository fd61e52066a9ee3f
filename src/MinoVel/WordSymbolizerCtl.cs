using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using JaldeNia.Languages;

namespace MinoVel
{
    /// <summary>
    /// The symbolizer pane's control: the profile selector and its refresh button, driven by
    /// WordSymbolizerCtlUiManager.
    /// </summary>
    internal partial class WordSymbolizerCtl : UserControl
    {
        private List<SymbolizerProfile> _profiles = new List<SymbolizerProfile>();

        public event EventHandler RefreshButtonClick;

        public WordSymbolizerCtl()
        {
            InitializeComponent();
            this.btnRefresh.Click += (sender, e) => this.RefreshButtonClick?.Invoke(this, e);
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
    }
}
