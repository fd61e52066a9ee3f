/*
 * Builds the About dialogue in code, fills its texts from the resources, and centres it on the
 * Word window when the caller has set that window's handle before showing it. Without a handle, it
 * stays centred on the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// The About box: the add-in's name, version and copyright, and the licences of the
    /// third-party software it includes.
    /// </summary>
    internal class AboutBox : Form, IAddinForm
    {
        private readonly Label lblAppTitle = new Label();
        private readonly Label lblAppVersion = new Label();
        private readonly Label lblCopyright = new Label();
        private readonly Label lblThirdParty = new Label();
        private readonly TextBox txtLicenses = new TextBox();
        private readonly Button btnOK = new Button();

        public AboutBox()
        {
            InitializeComponent();
            LocalizeUi();

            // The centring waits for Load so that a handle set after construction, before
            // ShowDialog, is still used.
            Load += (sender, args) =>
            {
                if (ParentApplicationWindowHandle != IntPtr.Zero)
                {
                    ControlLayoutHelpers.CenterFormToParentWindow(this, ParentApplicationWindowHandle);
                }
            };
        }

        /// <summary>Handle of the Word window the box is centred on (zero: centred on the screen).</summary>
        public IntPtr ParentApplicationWindowHandle { get; set; }

        /// <summary>
        /// Row 4 takes all the height the auto-sized rows leave, so only the licence text grows or
        /// scrolls. OK is both Accept and Cancel button, so Enter and Esc both close the box with
        /// DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 6, Padding = new Padding(12) };
            foreach (var label in new[] { lblAppTitle, lblAppVersion, lblCopyright, lblThirdParty })
            {
                label.AutoSize = true;
                label.Margin = new Padding(3, 3, 3, 6);
            }
            lblAppTitle.Font = new Font(Font.FontFamily, Font.Size * 2f, FontStyle.Bold);
            lblThirdParty.Font = new Font(Font, FontStyle.Bold);

            txtLicenses.Multiline = true;
            txtLicenses.ReadOnly = true;
            txtLicenses.ScrollBars = ScrollBars.Vertical;
            txtLicenses.Dock = DockStyle.Fill;

            btnOK.DialogResult = DialogResult.OK;
            btnOK.Anchor = AnchorStyles.Right;
            btnOK.AutoSize = true;

            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(lblAppTitle, 0, 0);
            layout.Controls.Add(lblAppVersion, 0, 1);
            layout.Controls.Add(lblCopyright, 0, 2);
            layout.Controls.Add(lblThirdParty, 0, 3);
            layout.Controls.Add(txtLicenses, 0, 4);
            layout.Controls.Add(btnOK, 0, 5);

            Controls.Add(layout);
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(460, 380);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void LocalizeUi()
        {
            Text = Properties.Resources.AboutBox_Title;
            lblAppTitle.Text = Properties.Resources.AppTitle;
            // Filled with the three-part version from GetVersionString, such as "2.8.1".
            lblAppVersion.Text = string.Format(Properties.Resources.AboutBox_VersionTemplate, AppHelpers.GetVersionString());

            // As in the licence checker: "2017" in 2017, "2017–2020" in 2020.
            int currentYear = DateTime.Now.Year;
            // A clock set before 2017 also gives just "2017".
            string years = (currentYear > 2017) ? string.Format("2017–{0}", currentYear) : "2017";
            lblCopyright.Text = string.Format(Properties.Resources.AboutBox_CopyrightTemplate, years);

            lblThirdParty.Text = Properties.Resources.AboutBox_ThirdPartySoftware;
            // The two licences are separated by one blank line.
            txtLicenses.Text = Properties.Resources.AboutBox_Licenses_NHunspell + Environment.NewLine + Environment.NewLine
                + Properties.Resources.AboutBox_Licenses_SystemDataSqlite;
            btnOK.Text = Properties.Resources.Button_OK;
        }
    }
}
