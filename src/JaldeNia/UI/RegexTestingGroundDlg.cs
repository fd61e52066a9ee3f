/*
 * Builds a fixed-layout dialogue around a sample box that highlights the expression's matches. The
 * findOnly flag hides the replacement box, the result box and the find-and-replace option. The
 * readOnly flag hides the update button and all options, and locks the expression. Each edit of
 * the expression, the replacement, match case or the sample runs UpdateMatches. It compiles the
 * expression to check it, shows any error, passes the settings to the sample's highlighter and
 * fills in the replaced text. After the dialogue closes, the caller reads the edited texts and
 * UpdateAction.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// Tries a regular expression on a sample text: the matches (or the chosen capturing group)
    /// are highlighted as the expression changes and, with a replacement, the replaced text is
    /// shown. OK hands the edited expression back with how the caller is to use it.
    /// </summary>
    internal class RegexTestingGroundDlg : Form
    {
        /// <summary>
        /// How the caller takes the dialogue's result.
        /// </summary>
        internal enum UpdateActionType
        {
            /// <summary>
            /// UpdateAction returns None for any close other than the update button; the other
            /// three values follow the radio button that was checked.
            /// </summary>
            None = 0,
            ReplaceCurrentRegex = 1,
            UpdateAllFindOnly = 2,
            UpdateAllFindReplace = 3
        }

        private readonly TextBox txtFindWhat = new TextBox();
        private readonly TextBox txtReplaceWith = new TextBox();
        private readonly CheckBox chkMatchCase = new CheckBox();
        private readonly RegexHighlightRichTextBox rtbSample = new RegexHighlightRichTextBox();
        private readonly TextBox txtResult = new TextBox();
        private readonly Label lblError = new Label();
        private readonly RadioButton optRegexOnly = new RadioButton();
        private readonly RadioButton optFindOnly = new RadioButton();
        private readonly RadioButton optFindReplace = new RadioButton();
        private readonly Button btnUpdate = new Button();
        private readonly Button btnClose = new Button();
        /// <summary>
        /// Fixed for the dialogue's life and passed only to the highlighter; the replace result
        /// always works on whole matches.
        /// </summary>
        private readonly int _capturingGroupIndex;
        /// <summary>
        /// Line mode adds RegexOptions.Multiline, so ^ and $ also match at the start and end of
        /// each line of the sample.
        /// </summary>
        private readonly bool _useLineMode;

        /// <param name="findWhat">The expression to try.</param>
        /// <param name="matchCase">Whether matching is case-sensitive.</param>
        /// <param name="capturingGroupIndex">The group that is highlighted; 0 for the whole match.</param>
        /// <param name="useLineMode">Whether the sample is matched line by line.</param>
        /// <param name="replaceWith">The replacement text.</param>
        /// <param name="findOnly">Whether the expression has no replacement (the replacement parts are hidden).</param>
        /// <param name="readOnly">Whether the expression may not be handed back (no update button).</param>
        public RegexTestingGroundDlg(string findWhat, bool matchCase, int capturingGroupIndex, bool useLineMode,
            string replaceWith, bool findOnly, bool readOnly)
        {
            _capturingGroupIndex = capturingGroupIndex;
            _useLineMode = useLineMode;

            Font = SystemFonts.MessageBoxFont;
            Text = Resources.RegexTestingGround_Title;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // All bounds below assume this 600×460 client area; the anchors keep them in place
            // when the form is resized.
            ClientSize = new Size(600, 460);
            MinimumSize = new Size(420, 360);

            var anchorTop = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtFindWhat.SetBounds(12, 12, 576, 22);
            txtFindWhat.Anchor = anchorTop;
            txtFindWhat.Text = findWhat;
            txtReplaceWith.SetBounds(12, 40, 576, 22);
            txtReplaceWith.Anchor = anchorTop;
            txtReplaceWith.Text = replaceWith;
            txtReplaceWith.Visible = !findOnly;
            chkMatchCase.Text = Resources.FindReplace_Option_MatchCase;
            chkMatchCase.Checked = matchCase;
            chkMatchCase.SetBounds(12, 68, 200, 22);
            lblError.SetBounds(220, 68, 368, 22);
            lblError.ForeColor = Color.DarkRed;
            lblError.Anchor = anchorTop;

            // In find-only mode the sample takes the hidden result box's room: 96 + 260 = 356, the
            // same bottom edge as the result box (272 + 84).
            rtbSample.SetBounds(12, 96, 576, findOnly ? 260 : 170);
            rtbSample.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtResult.SetBounds(12, 272, 576, 84);
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            txtResult.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtResult.Visible = !findOnly;

            optRegexOnly.Text = Resources.RegexTestingGround_UpdateExpression_Option_UpdateRegexOnly;
            optFindOnly.Text = Resources.RegexTestingGround_UpdateExpression_Option_UpdateAll_FindOnly;
            optFindReplace.Text = Resources.RegexTestingGround_UpdateExpression_Option_UpdateAll_FindReplace;
            optFindReplace.Visible = !findOnly;
            optRegexOnly.Checked = true;
            var options = new[] { optRegexOnly, optFindOnly, optFindReplace };
            for (int i = 0; i < options.Length; i++)
            {
                // Stacked 24 pixels apart at 364, 388 and 412, above the buttons at 424.
                options[i].SetBounds(12, 364 + i * 24, 400, 22);
                options[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                // The &= keeps find-and-replace hidden when findOnly hid it, and readOnly hides
                // all three options.
                options[i].Visible &= !readOnly;
            }

            btnUpdate.Text = Resources.RegexTestingGround_Button_UpdateExpression;
            btnUpdate.SetBounds(404, 424, 100, 25);
            btnUpdate.Visible = !readOnly;
            // Setting DialogResult closes the modal dialogue with OK, which is what lets
            // UpdateAction report the chosen option.
            btnUpdate.Click += (sender, e) => DialogResult = DialogResult.OK;
            btnClose.Text = Resources.Button_Close;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.SetBounds(513, 424, 75, 25);
            btnUpdate.Anchor = btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Escape acts as Close, which leaves DialogResult as Cancel and UpdateAction as None.
            CancelButton = btnClose;

            Controls.AddRange(new Control[] { txtFindWhat, txtReplaceWith, chkMatchCase, lblError, rtbSample, txtResult, btnUpdate, btnClose });
            Controls.AddRange(options);

            txtFindWhat.ReadOnly = readOnly;
            txtFindWhat.TextChanged += (sender, e) => UpdateMatches();
            txtReplaceWith.TextChanged += (sender, e) => UpdateMatches();
            chkMatchCase.CheckedChanged += (sender, e) => UpdateMatches();
            rtbSample.TextChanged += (sender, e) => UpdateMatches();
        }

        public string FindWhat
        {
            get { return txtFindWhat.Text; }
        }

        public string ReplaceWith
        {
            get { return txtReplaceWith.Text; }
        }

        public bool MatchCase
        {
            get { return chkMatchCase.Checked; }
        }

        /// <summary>
        /// The chosen update; None unless the dialogue was closed with the update button.
        /// </summary>
        public UpdateActionType UpdateAction
        {
            get
            {
                // Reading this before the dialogue closes, or after Close or Escape, gives None.
                if (DialogResult != DialogResult.OK) return UpdateActionType.None;
                if (optFindOnly.Checked) return UpdateActionType.UpdateAllFindOnly;
                if (optFindReplace.Checked) return UpdateActionType.UpdateAllFindReplace;
                return UpdateActionType.ReplaceCurrentRegex;
            }
        }

        /// <summary>
        /// Guards against re-entry: any TextChanged raised while one update is running comes back
        /// here and returns at once.
        /// </summary>
        private bool _updating;

        private void UpdateMatches()
        {
            if (_updating) return;

            _updating = true;
            try
            {
                // Match case unchecked means IgnoreCase; line mode below adds Multiline on top of
                // that.
                var options = chkMatchCase.Checked ? RegexOptions.None : RegexOptions.IgnoreCase;
                // Building the Regex checks the expression. An invalid pattern throws
                // ArgumentException before any control is changed, and the catch below handles it.
                var regex = new Regex(txtFindWhat.Text, _useLineMode ? options | RegexOptions.Multiline : options);
                lblError.Text = string.Empty;
                btnUpdate.Enabled = true;
                rtbSample.SetRegex(txtFindWhat.Text, chkMatchCase.Checked, _capturingGroupIndex, _useLineMode);
                // An empty expression shows the sample unchanged. Regex.Replace with an empty
                // pattern would insert the replacement at every position, so "ab" with "x" would
                // give "xaxbx". Nothing is computed while the result box is hidden.
                if (txtResult.Visible) txtResult.Text = txtFindWhat.Text.Length == 0 ? rtbSample.Text : regex.Replace(rtbSample.Text, txtReplaceWith.Text);
            }
            catch (ArgumentException ex)
            {
                // The parser's message is shown and the update button is disabled, so an invalid
                // expression cannot be handed back. The old highlights are also removed.
                lblError.Text = ex.Message;
                btnUpdate.Enabled = false;
                rtbSample.ClearRegex();
            }
            finally
            {
                // Cleared even after an error, so later edits update the matches again.
                _updating = false;
            }
        }
    }
}
