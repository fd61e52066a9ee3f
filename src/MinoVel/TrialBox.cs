/*
 * Parses the trial's expiration date, decides IsExpired and fills the title and description from
 * resources, hiding Continue once expired. Each button sets Status and DialogResult, which closes
 * the modal dialog. Continue works only while the trial runs, Register only after RegisterBox
 * reports success, and Close cancels.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using JaldeNia.Licensing;

namespace MinoVel
{
    /// <summary>
    /// Shows a tool's trial: when it expires, or that it has expired. The evaluation can go on
    /// (ContinueTrial) only before the expiration date; Register opens the registration dialogue.
    /// </summary>
    internal class TrialBox : Form
    {
        private FlowLayoutPanel pnlMain;
        private Label lblTitle;
        private Label lblDescription;
        private Button btnContinue;
        private Button btnRegister;
        private Button btnClose;

        /// <param name="expirationDate">The trial's last day (yyyy-MM-dd); unreadable counts as expired.</param>
        public TrialBox(string expirationDate, LicensedToolBase tool)
        {
            if (tool == null)
                throw new ArgumentNullException("tool");

            InitializeComponent();
            DateTime date;
            // Parsed exactly with LicensingHelpers.TrialDateFormat in the invariant culture. A
            // null or unreadable string counts as expired, as does a date before today, so the
            // last day itself still runs.
            bool known = DateTime.TryParseExact(expirationDate, LicensingHelpers.TrialDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
            IsExpired = !known || date.Date < DateTime.Today;
            Text = tool.Title;
            lblTitle.Text = IsExpired ? MinoVel.Properties.Resources.TrialBox_Title_HasExpired
                : string.Format(MinoVel.Properties.Resources.TrialBox_Title_WhenExpires, date, (date.Date - DateTime.Today).Days);
            lblDescription.Text = IsExpired ? MinoVel.Properties.Resources.TrialBox_Description_EvalFinished : MinoVel.Properties.Resources.TrialBox_Description_EvalInProgress;
            btnContinue.Visible = !IsExpired;
        }

        public TrialDialogStatus Status { get; private set; }

        public bool IsExpired { get; private set; }

        private void OnContinueButtonClick(object sender, EventArgs e)
        {
            // Checked again even though the button is hidden when expired.
            if (IsExpired)
                return;
            Status = TrialDialogStatus.ContinueTrial;
            DialogResult = DialogResult.OK;
        }

        private void OnRegisterButtonClick(object sender, EventArgs e)
        {
            using (var registerBox = new RegisterBox())
            {
                registerBox.ShowDialog(this);
                // If registration is cancelled or fails, TrialBox stays open and Status keeps its
                // value.
                if (registerBox.DialogResult != DialogResult.OK || registerBox.Status != RegistrationDialogStatus.RegistrationSuccessful)
                    return;
            }
            Status = TrialDialogStatus.RegistrationSuccessful;
            DialogResult = DialogResult.OK;
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            Status = TrialDialogStatus.Cancel;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds a top-down, auto-sizing panel. MaximumSize width 400 with AutoSize makes both
        /// labels wrap at 400 pixels while the form grows to fit them.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new FlowLayoutPanel();
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.btnContinue = new Button();
            this.btnRegister = new Button();
            this.btnClose = new Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            this.pnlMain.AutoSize = true;
            this.pnlMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlMain.FlowDirection = FlowDirection.TopDown;
            this.pnlMain.Padding = new Padding(8);
            this.pnlMain.Controls.AddRange(new Control[] { this.lblTitle, this.lblDescription, this.btnContinue, this.btnRegister, this.btnClose });
            this.lblTitle.AutoSize = true;
            this.lblTitle.MaximumSize = new System.Drawing.Size(400, 0);
            this.lblDescription.AutoSize = true;
            this.lblDescription.MaximumSize = new System.Drawing.Size(400, 0);
            this.btnContinue.AutoSize = true;
            this.btnContinue.Text = MinoVel.Properties.Resources.TrialBox_Button_ContinueEval;
            this.btnContinue.Click += new EventHandler(this.OnContinueButtonClick);
            this.btnRegister.AutoSize = true;
            this.btnRegister.Text = MinoVel.Properties.Resources.TrialBox_Button_Register;
            this.btnRegister.Click += new EventHandler(this.OnRegisterButtonClick);
            this.btnClose.AutoSize = true;
            this.btnClose.Text = MinoVel.Properties.Resources.TrialBox_Button_Close;
            this.btnClose.Click += new EventHandler(this.OnCloseButtonClick);
            this.CancelButton = this.btnClose;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
