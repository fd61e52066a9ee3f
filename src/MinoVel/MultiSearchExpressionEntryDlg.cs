/*
 * Builds a resizable dialogue in code for entering many find texts in a grid, plus replacement
 * texts when it is constructed with replacements. One set of type and option controls, exposed by
 * the properties, applies to every row. Rows can be typed, added from clipboard lines or removed
 * after confirmation. In regular-expression mode each find text is compiled as a Regex, and
 * invalid cells are tinted and given a tooltip whenever a cell is validated or the type changes.
 * OK closes the dialogue only if at least one row has a find text and none of those is an invalid
 * pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JaldeNia.Common;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Enters many search expressions at once, typed into a grid or pasted one per line, with the
    /// search options they all share. With replacements, each row also has a replacement text.
    /// </summary>
    internal class MultiSearchExpressionEntryDlg : Form
    {
        private readonly DataGridView grdExpressions = new DataGridView();
        private readonly Button btnAddFromClipboard = new Button();
        private readonly Button btnRemove = new Button();
        private readonly RadioButton optText = new RadioButton();
        private readonly RadioButton optRegex = new RadioButton();
        private readonly CheckBox chkMatchCase = new CheckBox();
        private readonly CheckBox chkWholeWords = new CheckBox();
        private readonly CheckBox chkWildcards = new CheckBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        /// <summary>
        /// Fixed for the dialogue's life. It decides whether the grid has a second column and
        /// whether pasted lines and SearchExpressions use it.
        /// </summary>
        private readonly bool _withReplacements;

        /// <param name="withReplacements">Whether each row has a replacement text as well.</param>
        public MultiSearchExpressionEntryDlg(bool withReplacements)
        {
            _withReplacements = withReplacements;

            Font = SystemFonts.MessageBoxFont;
            Text = Resources.MultiSearchExpressionEditor_Title;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(620, 400);
            MinimumSize = new Size(420, 320);

            grdExpressions.SetBounds(12, 12, 410, 270);
            grdExpressions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdExpressions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdExpressions.RowHeadersWidth = 24;
            grdExpressions.Columns.Add("FindWhat", Resources.MultiSearchExpressionEditor_Column_FindWhat);
            if (withReplacements) grdExpressions.Columns.Add("ReplaceWith", Resources.MultiSearchExpressionEditor_Column_ReplaceWith);
            // Rechecks the row after each cell edit. The check reads only column 0, so an edit to
            // the replacement column just repeats it.
            grdExpressions.CellValidated += (sender, e) => MarkInvalidRow(grdExpressions.Rows[e.RowIndex]);

            SetButton(btnAddFromClipboard, Resources.MultiSearchExpressionEditor_Button_AddFromClipboard, 12, OnAddFromClipboard);
            SetButton(btnRemove, Resources.MultiSearchExpressionEditor_Button_Remove, 44, OnRemove);

            optText.Text = Resources.FindReplace_ItemEditor_TypeText;
            optRegex.Text = Resources.FindReplace_ItemEditor_TypeRegex;
            chkMatchCase.Text = Resources.FindReplace_Option_MatchCase;
            chkWholeWords.Text = Resources.FindReplace_Option_WholeWords;
            chkWildcards.Text = Resources.FindReplace_Option_WordWildcards;
            var options = new Control[] { optText, optRegex, chkMatchCase, chkWholeWords, chkWildcards };
            for (int i = 0; i < options.Length; i++)
            {
                // Lays the options out in two rows: indices 0 and 1 (the radio buttons) at y 292,
                // and indices 2 to 4 (the check boxes) at y 318, each 200 apart. For example, i =
                // 3 gives x = 12 + 1*200 = 212 and y = 292 + 26 = 318.
                options[i].SetBounds(12 + (i < 2 ? i * 200 : (i - 2) * 200), 292 + (i < 2 ? 0 : 26), 195, 24);
                options[i].Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            }
            optText.Checked = true;
            // Whole words and wildcards apply only to plain text, so they are disabled in regex
            // mode. Every row is revalidated because IsValid depends on the type.
            optText.CheckedChanged += (sender, e) =>
            {
                chkWholeWords.Enabled = chkWildcards.Enabled = optText.Checked;
                foreach (DataGridViewRow row in grdExpressions.Rows) MarkInvalidRow(row);
            };

            btnOK.Text = Resources.Button_OK;
            btnOK.SetBounds(452, 363, 75, 25);
            // OK has no DialogResult of its own. OnOk sets it only after validation, so the
            // dialogue stays open after a warning.
            btnOK.Click += OnOk;
            btnCancel.Text = Resources.Button_Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(533, 363, 75, 25);
            btnOK.Anchor = btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { grdExpressions, btnAddFromClipboard, btnRemove, btnOK, btnCancel });
            Controls.AddRange(options);
        }

        /// <summary>
        /// Places a button in the column to the right of the grid, at the given top, anchored so it
        /// follows the right edge when the dialogue is resized.
        /// </summary>
        private void SetButton(Button button, string text, int top, EventHandler onClick)
        {
            button.Text = text;
            button.SetBounds(430, top, 178, 26);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += onClick;
            Controls.Add(button);
        }

        /// <summary>
        /// The entered expressions (rows with a find text): the find text and the replacement
        /// text, empty without replacements.
        /// </summary>
        public List<Tuple<string, string>> SearchExpressions
        {
            get
            {
                // Skips the grid's new-row placeholder and rows with an empty find text, so a row
                // holding only a replacement is dropped.
                return grdExpressions.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && !string.IsNullOrEmpty(CellText(r, 0)))
                    .Select(r => Tuple.Create(CellText(r, 0), _withReplacements ? CellText(r, 1) : string.Empty)).ToList();
            }
        }

        public SearchableTextItemType Type
        {
            get { return optRegex.Checked ? SearchableTextItemType.RegularExpression : SearchableTextItemType.Text; }
        }

        public bool CaseSensitive
        {
            get { return chkMatchCase.Checked; }
        }

        public bool WholeWords
        {
            // Reads false in regex mode even if the box stayed checked; UseWildcard does the same.
            get { return optText.Checked && chkWholeWords.Checked; }
        }

        public bool UseWildcard
        {
            get { return optText.Checked && chkWildcards.Checked; }
        }

        private static string CellText(DataGridViewRow row, int column)
        {
            // A cell that was never edited holds null, and this returns an empty string for it.
            return Convert.ToString(row.Cells[column].Value) ?? string.Empty;
        }

        private bool IsValid(string findText)
        {
            // Plain text always passes. A regular expression is checked by building a Regex, and
            // an ArgumentException marks a bad pattern.
            if (Type != SearchableTextItemType.RegularExpression) return true;

            try
            {
                new Regex(findText);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private void MarkInvalidRow(DataGridViewRow row)
        {
            if (row.IsNewRow) return;

            bool valid = IsValid(CellText(row, 0));
            // Color.Empty restores the default cell colour, clearing a mark left by an earlier
            // check.
            row.Cells[0].Style.BackColor = valid ? Color.Empty : Color.MistyRose;
            row.Cells[0].ToolTipText = valid ? string.Empty : Resources.MultiSearchExpressionEditor_Tooltip_RegexError;
        }

        private void OnAddFromClipboard(object sender, EventArgs e)
        {
            string text = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            // Windows line ends are normalized before splitting, and empty lines are dropped, so
            // "a\r\n\r\nb" yields two rows, a and b.
            var lines = text.Replace("\r\n", "\n").Split('\n').Where(l => l.Length > 0).ToList();
            if (lines.Count == 0)
            {
                MessageBox.Show(this, Resources.MultiSearchExpressionEditor_Warning_ClipboardEmpty, Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (string line in lines)
            {
                // With replacements, a tab separates the find text from the replacement text.
                string[] parts = line.Split(new[] { '\t' }, 2);
                // Only the first tab splits a line, so "x\ty\tz" gives find "x" and replacement
                // "y\tz". Without replacements, the text after the first tab is discarded.
                int index = grdExpressions.Rows.Add();
                grdExpressions.Rows[index].Cells[0].Value = parts[0];
                if (_withReplacements && parts.Length > 1) grdExpressions.Rows[index].Cells[1].Value = parts[1];
                MarkInvalidRow(grdExpressions.Rows[index]);
            }
        }

        private void OnRemove(object sender, EventArgs e)
        {
            // Takes the distinct rows of all selected cells, so several selected cells in one row
            // remove that row once. The new-row placeholder is excluded.
            var rows = grdExpressions.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().Where(r => !r.IsNewRow).ToList();
            if (rows.Count == 0) return;

            string prompt = rows.Count == 1 ? Resources.MultiSearchExpressionEditor_Prompt_RemoveRow : Resources.MultiSearchExpressionEditor_Prompt_RemoveSelRows;
            if (MessageBox.Show(this, prompt, Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            foreach (DataGridViewRow row in rows) grdExpressions.Rows.Remove(row);
        }

        private void OnOk(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so its text counts in SearchExpressions
            // and in the validity check.
            grdExpressions.EndEdit();
            var expressions = SearchExpressions;
            if (expressions.Count == 0)
            {
                MessageBox.Show(this, Resources.MultiSearchExpressionEditor_Warning_NoValidRows, Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Counts every invalid row so the warning can state the number. In text mode IsValid
            // is always true, so the count is zero.
            int invalid = expressions.Count(x => !IsValid(x.Item1));
            if (invalid > 0)
            {
                MessageBox.Show(this, string.Format(Resources.MultiSearchExpressionEditor_Warning_InvalidRowsExist_Tpl, invalid),
                    Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
