/*
 * Lays out a fixed dialog: the constructor sizes and anchors a read-only rich text box above a
 * Copy and a Close button, and the caller fills the box through DetailedInformationRtf before
 * showing it. Closing by either the button or Esc returns Cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// Shows a read-only rich text report (the caller sets the title and the RTF) with a Copy and
    /// a Close button.
    /// </summary>
    internal class DetailedInfoDlg : Form
    {
        private readonly RichTextBox rtbInfo = new RichTextBox();
        private readonly Button btnCopy = new Button();
        private readonly Button btnClose = new Button();

        public DetailedInfoDlg()
        {
            Font = SystemFonts.MessageBoxFont;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 380);
            MinimumSize = new Size(300, 200);

            // The bounds keep a 12-pixel margin inside the 560x380 client area (12 + 536 + 12 =
            // 560), and the four-way anchor makes the box grow with the form.
            rtbInfo.SetBounds(12, 12, 536, 320);
            rtbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            rtbInfo.ReadOnly = true;
            rtbInfo.BackColor = SystemColors.Window;

            btnCopy.Text = Resources.Button_CopyClipboard;
            btnCopy.SetBounds(12, 343, 140, 25);
            btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCopy.Click += (sender, e) =>
            {
                // Copies the plain text only, not the formatting; an empty box leaves the
                // clipboard untouched.
                if (rtbInfo.TextLength > 0) Clipboard.SetText(rtbInfo.Text);
            };
            btnClose.Text = Resources.Button_Close;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.SetBounds(473, 343, 75, 25);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Pressing Esc clicks this button, which closes the dialog with Cancel.
            CancelButton = btnClose;

            Controls.AddRange(new Control[] { rtbInfo, btnCopy, btnClose });
        }

        public string DetailedInformationRtf
        {
            get { return rtbInfo.Rtf; }
            set { rtbInfo.Rtf = value; }
        }
    }
}
