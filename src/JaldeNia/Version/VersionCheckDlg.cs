/*
 * The caller sets VersionCheckResult and ShowDoNotCheckUpdatesControls before showing the
 * dialogue; the Load handler fills the controls from them, so later changes to these properties
 * are not shown. All controls sit in one top-down, auto-sized flow panel, where hidden controls
 * take no space. The download link opens the address it shows.
 */
using System;
using System.Windows.Forms;

namespace JaldeNia.Version
{
    /// <summary>
    /// Shows the result of a version check: a newer version with its changes and download address,
    /// or that the version in use is the latest. Optionally lets the user postpone the next
    /// automatic check (NextCheckInterval, read after the dialogue closes with OK).
    /// </summary>
    internal class VersionCheckDlg : Form
    {
        private FlowLayoutPanel pnlMain;
        private Label lblVersion;
        private Label lblChanges;
        private TextBox txtChanges;
        private LinkLabel lnkDownload;
        private CheckBox chkDoNotCheck;
        private ComboBox cboInterval;
        private Button btnOk;

        public VersionCheckDlg()
        {
            InitializeComponent();
            Load += (sender, e) => DisplayResult();
        }

        public VersionCheckResult VersionCheckResult { get; set; }

        public bool ShowDoNotCheckUpdatesControls { get; set; }

        /// <summary>
        /// Week or Month when the user ticked "do not check", otherwise Never.
        /// </summary>
        public VersionCheckInterval NextCheckInterval
        {
            get
            {
                if (!chkDoNotCheck.Checked)
                    return VersionCheckInterval.Never;
                // Index 1 is the month choice; index 0, the week, is selected by default.
                return cboInterval.SelectedIndex == 1 ? VersionCheckInterval.Month : VersionCheckInterval.Week;
            }
        }

        private void DisplayResult()
        {
            // A missing result is replaced by a new one, so the lookups below need no null checks.
            var result = VersionCheckResult ?? new VersionCheckResult();
            bool newer = result.IsNewerVersionAvailable;
            lblVersion.Text = newer
                ? string.Format(MinoVel.Properties.Resources.VersionCheck_LatestVersion_Tpl, result.ProductVersion, result.LatestProductVersion)
                : string.Format(MinoVel.Properties.Resources.VersionCheck_NotUsingLatestVersion_Para2_Tpl, result.ProductVersion);
            txtChanges.Text = result.LatestChanges ?? string.Empty;
            // The changes and their label show only for a newer version that has change text.
            lblChanges.Visible = txtChanges.Visible = newer && !string.IsNullOrEmpty(result.LatestChanges);
            lnkDownload.Text = result.DownloadUrl ?? string.Empty;
            lnkDownload.Visible = newer && !string.IsNullOrEmpty(result.DownloadUrl);
            // The interval list shows and hides together with the check box, and NextCheckInterval
            // reads the check box first.
            chkDoNotCheck.Visible = cboInterval.Visible = ShowDoNotCheckUpdatesControls;
        }

        private void OnDownloadLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with an address opens it through the shell's default handler.
            System.Diagnostics.Process.Start(lnkDownload.Text);
        }

        /// <summary>
        /// Adds the controls in flow order: version text, changes label and box, link, the "do not
        /// check" controls, then OK, which closes the dialogue with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new FlowLayoutPanel();
            this.lblVersion = new Label();
            this.lblChanges = new Label();
            this.txtChanges = new TextBox();
            this.lnkDownload = new LinkLabel();
            this.chkDoNotCheck = new CheckBox();
            this.cboInterval = new ComboBox();
            this.btnOk = new Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            this.pnlMain.AutoSize = true;
            this.pnlMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlMain.FlowDirection = FlowDirection.TopDown;
            this.pnlMain.Padding = new Padding(8);
            this.pnlMain.Controls.AddRange(new Control[] { this.lblVersion, this.lblChanges, this.txtChanges, this.lnkDownload, this.chkDoNotCheck, this.cboInterval, this.btnOk });
            this.lblVersion.AutoSize = true;
            this.lblVersion.MaximumSize = new System.Drawing.Size(420, 0);
            this.lblChanges.AutoSize = true;
            this.lblChanges.Text = MinoVel.Properties.Resources.VersionCheck_LatestChanges;
            this.txtChanges.Multiline = true;
            this.txtChanges.ReadOnly = true;
            this.txtChanges.ScrollBars = ScrollBars.Vertical;
            this.txtChanges.Size = new System.Drawing.Size(420, 120);
            this.lnkDownload.AutoSize = true;
            this.lnkDownload.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnDownloadLinkClicked);
            this.chkDoNotCheck.AutoSize = true;
            this.chkDoNotCheck.Text = MinoVel.Properties.Resources.VersionCheck_Label_DoNotCheckUpdates;
            this.cboInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboInterval.Width = 300;
            this.cboInterval.Items.AddRange(new object[] {
                MinoVel.Properties.Resources.VersionCheck_Choice_DoNotCheckUpdates_Week,
                MinoVel.Properties.Resources.VersionCheck_Choice_DoNotCheckUpdates_Month });
            this.cboInterval.SelectedIndex = 0;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Text = "OK";
            this.AcceptButton = this.btnOk;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = MinoVel.Properties.Resources.VersionCheck_DialogTitle;
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
