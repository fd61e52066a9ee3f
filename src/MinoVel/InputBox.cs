/*
 * Shows a fixed-size dialogue with a wrapped prompt label, an answer text box, and OK and Cancel
 * buttons that close it with their DialogResult. The constructor lays out every control and wires
 * the text box so each edit re-checks whether OK may be pressed. Title, Prompt and Answer can be
 * set before the box is shown. Setting Prompt moves the text box down and grows the form by
 * however much the wrapped prompt needs. When the box appears, the answer text is selected and
 * focused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Asks the user for one line (or, multiline, a few lines) of text: a prompt, a text box and
    /// OK and Cancel.
    /// </summary>
    internal class InputBox : Form
    {
        private readonly Label _lblPrompt = new Label();
        private readonly TextBox _txtAnswer = new TextBox();
        private readonly Button _btnOK = new Button();
        private readonly Button _btnCancel = new Button();
        private readonly bool _allowEmptyAnswer;

        /// <summary>
        /// This is a single-line box that accepts a blank answer and does not stay on top.
        /// </summary>
        public InputBox() : this(false, true, false)
        {
        }

        /// <param name="multiline">Whether the answer may have several lines.</param>
        /// <param name="allowEmptyAnswer">Whether OK is enabled while the answer is blank.</param>
        /// <param name="topMost">Whether the box stays above other windows.</param>
        public InputBox(bool multiline, bool allowEmptyAnswer, bool topMost)
        {
            _allowEmptyAnswer = allowEmptyAnswer;

            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            TopMost = topMost;
            Text = Resources.AppTitle;
            // The multiline box is 70 pixels taller, which leaves room for the 90-pixel text box
            // in place of the 20-pixel one.
            ClientSize = new Size(380, multiline ? 190 : 120);

            _lblPrompt.SetBounds(12, 12, 356, 20);
            _lblPrompt.AutoSize = false;
            _txtAnswer.Multiline = multiline;
            _txtAnswer.AcceptsReturn = multiline;
            _txtAnswer.ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None;
            _txtAnswer.SetBounds(12, 38, 356, multiline ? 90 : 20);
            _txtAnswer.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _txtAnswer.TextChanged += (sender, e) => UpdateOkButton();

            _btnOK.Text = Resources.Button_OK;
            _btnOK.DialogResult = DialogResult.OK;
            _btnCancel.Text = Resources.Button_Cancel;
            _btnCancel.DialogResult = DialogResult.Cancel;
            // The buttons are placed from the client size: with a width of 380, OK starts at 206
            // and Cancel at 293, both 35 pixels above the bottom. Their right and bottom anchors
            // keep them in the corner when Prompt grows the form.
            _btnOK.SetBounds(ClientSize.Width - 174, ClientSize.Height - 35, 75, 25);
            _btnCancel.SetBounds(ClientSize.Width - 87, ClientSize.Height - 35, 75, 25);
            _btnOK.Anchor = _btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            // In single-line mode Enter presses OK. In multiline mode Enter stays with the text
            // box, which accepts it as a line break.
            AcceptButton = multiline ? null : _btnOK;
            CancelButton = _btnCancel;

            Controls.AddRange(new Control[] { _lblPrompt, _txtAnswer, _btnOK, _btnCancel });
            // Run once here so that, when blank answers are refused, OK starts disabled.
            UpdateOkButton();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// The prompt; the box grows to show a long prompt wrapped.
        /// </summary>
        public string Prompt
        {
            get { return _lblPrompt.Text; }
            set
            {
                _lblPrompt.Text = value;
                // The prompt is measured wrapped at the label's width. For example, a height of 48
                // against the label's 20 gives an extra 28, so the text box moves from 38 to 66
                // and the form grows by 28. A shorter prompt never shrinks anything.
                int height = TextRenderer.MeasureText(value ?? string.Empty, Font, new Size(_lblPrompt.Width, 0), TextFormatFlags.WordBreak).Height;
                int extra = Math.Max(0, height - _lblPrompt.Height);
                _lblPrompt.Height += extra;
                _txtAnswer.Top += extra;
                ClientSize = new Size(ClientSize.Width, ClientSize.Height + extra);
            }
        }

        public string Answer
        {
            get { return _txtAnswer.Text; }
            set { _txtAnswer.Text = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Selecting the whole answer lets typing replace a preset Answer.
            _txtAnswer.SelectAll();
            _txtAnswer.Focus();
        }

        private void UpdateOkButton()
        {
            // An answer made only of whitespace counts as blank.
            _btnOK.Enabled = _allowEmptyAnswer || _txtAnswer.Text.Trim().Length > 0;
        }
    }
}
