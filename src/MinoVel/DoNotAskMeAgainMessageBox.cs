/*
 * Shows a modal message box with a check box and remembers the answer in the registry when the box
 * is ticked. Show first reads a stored value under the given hive, key path and value name; if
 * that value is one of the set's results and is not Cancel, it is returned and no dialog appears.
 * Otherwise the form is built, with the label sized to the measured text and the check box and
 * button row stacked below it. The form is then shown, and the result is written back as a DWORD
 * if the box was ticked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// A message box with a "do not ask me again" check box. When it is ticked, the answer is
    /// stored in the registry and later calls return it without asking. Cancel is never stored.
    /// </summary>
    internal class DoNotAskMeAgainMessageBox : Form
    {
        private readonly Label lblMessage = new Label();
        private readonly CheckBox chkDoNotAsk = new CheckBox();
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel();

        private DoNotAskMeAgainMessageBox(string text, string caption, string checkboxText,
            DoNotAskMeAgainButtonSet buttons, DoNotAskMeAgainDefaultButton defaultButton)
        {
            Font = SystemFonts.MessageBoxFont;
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;

            // Measures the wrapped text at the label's 380-pixel width so the label is tall enough
            // for it; null text is measured as empty. The check box, button panel and client
            // height are all placed from lblMessage.Bottom onward.
            Size textSize = TextRenderer.MeasureText(text ?? string.Empty, Font, new Size(380, 0), TextFormatFlags.WordBreak);
            lblMessage.SetBounds(12, 16, 380, textSize.Height + 4);
            lblMessage.Text = text;
            chkDoNotAsk.Text = checkboxText;
            chkDoNotAsk.AutoSize = true;
            chkDoNotAsk.Location = new Point(12, lblMessage.Bottom + 14);
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.SetBounds(12, chkDoNotAsk.Bottom + 12, 380, 32);

            var results = GetResults(buttons);
            // The panel flows right to left, so adding in reverse shows the buttons in set order
            // from left to right. For example, for YesNoCancel, Cancel is added first and ends up
            // rightmost.
            foreach (DialogResult result in Enumerable.Reverse(results))
            {
                var button = new Button { Text = GetButtonText(result), DialogResult = result };
                pnlButtons.Controls.Add(button);
                // Matches by enum name, so Yes picks the Yes button, while Cancel in a YesNo set
                // matches no button.
                if (result.ToString() == defaultButton.ToString()) AcceptButton = button;
                // Escape presses Cancel; in a set without Cancel it presses No; in an OK-only set
                // no button gets Escape.
                if (result == DialogResult.Cancel || (result == DialogResult.No && !results.Contains(DialogResult.Cancel))) CancelButton = button;
            }
            // The last control added is the set's first result, such as OK or Yes, and it becomes
            // the default when defaultButton names no button in the set.
            if (AcceptButton == null) AcceptButton = (IButtonControl)pnlButtons.Controls[pnlButtons.Controls.Count - 1];

            ClientSize = new Size(404, pnlButtons.Bottom + 10);
            Controls.AddRange(new Control[] { lblMessage, chkDoNotAsk, pnlButtons });
        }

        private static DialogResult[] GetResults(DoNotAskMeAgainButtonSet buttons)
        {
            switch (buttons)
            {
                case DoNotAskMeAgainButtonSet.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case DoNotAskMeAgainButtonSet.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case DoNotAskMeAgainButtonSet.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static string GetButtonText(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Yes: return Resources.Button_Yes;
                case DialogResult.No: return Resources.Button_No;
                case DialogResult.Cancel: return Resources.Button_Cancel;
                default: return Resources.Button_OK;
            }
        }

        /// <summary>
        /// Returns the stored answer under hive\regKeyPath\valueName if there is one; otherwise
        /// asks, and stores the answer when the check box is ticked.
        /// </summary>
        public static DialogResult Show(string text, string caption, string checkboxText,
            DoNotAskMeAgainButtonSet buttons, DoNotAskMeAgainDefaultButton defaultButton,
            string regKeyPath, string valueName, RegistryHive hive)
        {
            DialogResult stored = ReadStoredAnswer(hive, regKeyPath, valueName);
            // A missing value reads as None, which is in no set. A stored result outside the set
            // is ignored and the dialog is shown, for example Yes stored but asked with OKCancel.
            if (GetResults(buttons).Contains(stored) && stored != DialogResult.Cancel) return stored;

            using (var box = new DoNotAskMeAgainMessageBox(text, caption, checkboxText, buttons, defaultButton))
            {
                DialogResult result = box.ShowDialog();
                // Closing the window without pressing a button also returns Cancel, so that case
                // is not stored either.
                if (box.chkDoNotAsk.Checked && result != DialogResult.Cancel)
                {
                    using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                    using (RegistryKey key = baseKey.CreateSubKey(regKeyPath))
                    {
                        // Stores the DialogResult's integer value, which ReadStoredAnswer casts
                        // back.
                        key.SetValue(valueName, (int)result, RegistryValueKind.DWord);
                    }
                }
                return result;
            }
        }

        private static DialogResult ReadStoredAnswer(RegistryHive hive, string regKeyPath, string valueName)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(regKeyPath))
            {
                object value = key == null ? null : key.GetValue(valueName);
                // A value of any other registry kind, such as a string, is not an int and reads as
                // None, so the dialog is shown.
                return value is int ? (DialogResult)(int)value : DialogResult.None;
            }
        }
    }
}
