/*
 * Checks the entered name and code, finds the product the code belongs to, then activates it
 * online and writes the result to the registry before closing with OK. Any failure is shown in the
 * status label and leaves the dialog open for another try. Status is set only by a successful
 * activation or by the Cancel button.
 */
using System;
using System.Net;
using System.Windows.Forms;
using JaldeNia.Licensing;

namespace MinoVel
{
    /// <summary>
    /// Registers a license: takes its name and code, finds the product the code was issued for,
    /// activates it on this system through the licensing server and stores it. Status is
    /// RegistrationSuccessful only after the server's activation code has been validated and saved.
    /// </summary>
    internal class RegisterBox : Form
    {
        private FlowLayoutPanel pnlMain;
        private Label lblMessage;
        private Label lblName;
        private TextBox txtName;
        private Label lblCode;
        private TextBox txtCode;
        private Label lblStatus;
        private Button btnRegister;
        private Button btnCancel;

        public RegisterBox()
        {
            InitializeComponent();
        }

        public RegistrationDialogStatus Status { get; private set; }

        private void OnRegisterButtonClick(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // A null result gets the invalid-characters prompt, so the emptiness check below tests
            // the raw text rather than this value.
            string code = LicensingHelpers.NormalizeLicenseCode(txtCode.Text);
            LicenseType licenseType;
            LicensedToolBase tool;
            // The checks run in order and stop at the first failure, so one prompt shows at a
            // time. Only a name and code that match a product reach Activate.
            if (name.Length == 0)
                lblStatus.Text = MinoVel.Properties.Resources.RegisterBox_Prompt_EnterLicenseName;
            else if (txtCode.Text.Trim().Length == 0)
                lblStatus.Text = MinoVel.Properties.Resources.RegisterBox_Prompt_EnterLicenseCode;
            else if (code == null)
                lblStatus.Text = MinoVel.Properties.Resources.RegisterBox_Prompt_LicenseCodeInvalidCharacters;
            else if (!LicensingHelpers.FindLicensedProduct(name, code, out licenseType, out tool))
                lblStatus.Text = MinoVel.Properties.Resources.RegisterBox_Prompt_InvalidLicenseCode;
            else
                Activate(licenseType, tool, name, code);
        }

        /// <summary>
        /// The server's activation info must validate before anything is saved. The license info
        /// and the system id are written only after that, and Status changes only after both writes
        /// have succeeded. ActivationException, LicensingException and WebException leave the
        /// dialog open with a message, and the finally block restores the cursor whatever happens.
        /// </summary>
        private void Activate(LicenseType licenseType, LicensedToolBase tool, string name, string code)
        {
            lblStatus.Text = MinoVel.Properties.Resources.RegisterBox_ProgressLabel_ActivatingLicense;
            Cursor = Cursors.WaitCursor;
            try
            {
                string systemId = LicensingHelpers.GetSystemId();
                var info = LicensingHelpers.GetServerActivationInfo(name, LicensingHelpers.GetInternalProductId(licenseType, tool), systemId);
                if (!LicensingHelpers.ValidateServerActivationInfo(info))
                    throw new LicensingException("Activation code obtained from the licensing server is invalid.");

                LicensingHelpers.SaveRegistryLicenseInfoExt(licenseType, tool, name, code, info.ActivationCode);
                LicensingHelpers.SaveRegistrySystemId(systemId, licenseType, tool);
                Status = RegistrationDialogStatus.RegistrationSuccessful;
                MessageBox.Show(MinoVel.Properties.Resources.RegisterBox_Message_ActivationSuccessful, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult on a form shown modally closes it.
                DialogResult = DialogResult.OK;
            }
            catch (ActivationException ex)
            {
                // Two activation error codes get localized explanations; any other code shows the
                // exception's own message.
                lblStatus.Text = ex.Code == ActivationErrorCode.LimitReached ? MinoVel.Properties.Resources.RegisterBox_Message_ActivationLimitReached
                    : ex.Code == ActivationErrorCode.LicenseNotRegistered ? MinoVel.Properties.Resources.RegisterBox_Message_NoRegisteredLicenseOrDisabledLicense
                    : ex.Message;
            }
            catch (Exception ex) when (ex is LicensingException || ex is WebException)
            {
                lblStatus.Text = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The form's CancelButton is this button, so Escape also ends up here.
        /// </summary>
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            Status = RegistrationDialogStatus.Cancel;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Enter clicks Register through AcceptButton, and Escape clicks Cancel. The status label
        /// wraps at 400 pixels, because a maximum height of 0 leaves its height unbounded.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new FlowLayoutPanel();
            this.lblMessage = new Label();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblCode = new Label();
            this.txtCode = new TextBox();
            this.lblStatus = new Label();
            this.btnRegister = new Button();
            this.btnCancel = new Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            this.pnlMain.AutoSize = true;
            this.pnlMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlMain.FlowDirection = FlowDirection.TopDown;
            this.pnlMain.Padding = new Padding(8);
            this.pnlMain.Controls.AddRange(new Control[] { this.lblMessage, this.lblName, this.txtName, this.lblCode, this.txtCode, this.lblStatus, this.btnRegister, this.btnCancel });
            this.lblMessage.AutoSize = true;
            this.lblMessage.Text = MinoVel.Properties.Resources.RegisterBox_EnterLicense_Message;
            this.lblName.AutoSize = true;
            this.lblName.Text = MinoVel.Properties.Resources.RegisterBox_EnterLicense_Name;
            this.txtName.Width = 400;
            this.lblCode.AutoSize = true;
            this.lblCode.Text = MinoVel.Properties.Resources.RegisterBox_EnterLicense_Code;
            this.txtCode.Multiline = true;
            this.txtCode.Size = new System.Drawing.Size(400, 60);
            this.lblStatus.AutoSize = true;
            this.lblStatus.MaximumSize = new System.Drawing.Size(400, 0);
            this.btnRegister.AutoSize = true;
            this.btnRegister.Text = MinoVel.Properties.Resources.RegisterBox_Register_Button;
            this.btnRegister.Click += new EventHandler(this.OnRegisterButtonClick);
            this.btnCancel.AutoSize = true;
            this.btnCancel.Text = MinoVel.Properties.Resources.LicenseCheck_Button_Cancel;
            this.btnCancel.Click += new EventHandler(this.OnCancelButtonClick);
            this.AcceptButton = this.btnRegister;
            this.CancelButton = this.btnCancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = MinoVel.Properties.Resources.RegisterBox_Title;
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
