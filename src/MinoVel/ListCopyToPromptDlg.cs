/*
 * Builds a fixed-size modal dialogue in code: a message, a drop-down of lists, and Continue and
 * Cancel buttons that close it with OK or Cancel. Callers fill Lists, can set a replacement
 * message through LocalizationStrings and call ApplyToUi, show the dialogue, and read
 * UserSelectedList after an OK result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.IO;

namespace MinoVel
{
    /// <summary>
    /// Asks which of the given lists an item is copied to.
    /// </summary>
    internal class ListCopyToPromptDlg : Form
    {
        private readonly Label lblMessage = new Label();
        private readonly ComboBox cboLists = new ComboBox();
        private readonly Button btnContinue = new Button();
        private readonly Button btnCancel = new Button();
        /// <summary>
        /// Created with this form as its parent, so its ApplyToUi can reach the private label.
        /// </summary>
        private readonly UiStrings _uiStrings;

        public ListCopyToPromptDlg()
        {
            _uiStrings = new UiStrings(this);

            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            Text = Properties.Resources.ListCopyToPrompt_Title;
            ClientSize = new Size(360, 125);

            lblMessage.SetBounds(12, 12, 336, 36);
            lblMessage.Text = Properties.Resources.ListCopyToPrompt_Message;
            cboLists.SetBounds(12, 52, 336, 21);
            cboLists.DropDownStyle = ComboBoxStyle.DropDownList;
            // This handler is the only thing that enables Continue. Setting Lists to a non-empty
            // list selects the first entry and so enables it.
            cboLists.SelectedIndexChanged += (sender, args) => btnContinue.Enabled = cboLists.SelectedItem != null;

            btnContinue.Text = Properties.Resources.Button_Continue;
            btnContinue.DialogResult = DialogResult.OK;
            btnContinue.Enabled = false;
            btnContinue.SetBounds(186, 90, 80, 25);
            btnCancel.Text = Properties.Resources.Button_Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(272, 90, 76, 25);
            // Enter and Esc act as Continue and Cancel, and those buttons' DialogResult values
            // close the modal dialogue.
            AcceptButton = btnContinue;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { lblMessage, cboLists, btnContinue, btnCancel });
        }

        public UiStrings LocalizationStrings
        {
            get { return _uiStrings; }
        }

        /// <summary>
        /// The lists offered; the first is preselected.
        /// </summary>
        public List<ToolItemList> Lists
        {
            get
            {
                var lists = new List<ToolItemList>();
                // Rebuilt from the drop-down's items on each read, so changing the returned list
                // does not change the dialogue.
                foreach (ToolItemList list in cboLists.Items) lists.Add(list);
                return lists;
            }
            set
            {
                cboLists.Items.Clear();
                // Null leaves the drop-down empty and Continue disabled.
                if (value == null) return;

                cboLists.Items.AddRange(value.ToArray());
                if (cboLists.Items.Count > 0) cboLists.SelectedIndex = 0;
            }
        }

        public ToolItemList UserSelectedList
        {
            // Null when nothing is selected.
            get { return cboLists.SelectedItem as ToolItemList; }
        }

        /// <summary>
        /// Caller-supplied texts; ApplyToUi puts those that are set on the dialogue.
        /// </summary>
        public class UiStrings
        {
            private readonly ListCopyToPromptDlg _form;

            public UiStrings(ListCopyToPromptDlg parent)
            {
                _form = parent;
            }

            public string Message { get; set; }

            public void ApplyToUi()
            {
                if (!string.IsNullOrEmpty(Message))
                    _form.lblMessage.Text = Message;
            }
        }
    }
}
