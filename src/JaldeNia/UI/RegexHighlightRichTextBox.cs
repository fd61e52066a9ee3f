/*
 * Paints a background color over regex matches in a RichTextBox, repainting whenever the text,
 * pattern or colors change. SetRegex and ClearRegex store the pattern, the group to highlight and
 * the line mode, then call Rehighlight, as do the color setters and every text change. Rehighlight
 * sets a flag so that calls reached while a pass is running do nothing. HighlightMatches resets
 * all text to plain formatting, colors matches either line by line or over the whole text, then
 * restores the user's selection. Ctrl+V and WM_PASTE both go to PastePlainText, which inserts only
 * the clipboard's Unicode text.
 */
using System;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    internal class RegexHighlightRichTextBox : RichTextBox
    {
        private const int WM_PASTE = 0x0302;
        /// <summary>
        /// True while a highlight pass runs; Rehighlight returns at once when it is set, so a
        /// change raised during the pass does not start a nested pass.
        /// </summary>
        private bool _internalUpdate;
        private System.Text.RegularExpressions.Regex _highlightRegex;
        /// <summary>
        /// Zero highlights the whole match; a positive value highlights only that numbered group.
        /// </summary>
        private int _capturingGroupIndex;
        private System.Drawing.Color _highlightColorMain = System.Drawing.Color.Yellow;
        private System.Drawing.Color _highlightColorAlternative = System.Drawing.Color.Orange;
        /// <summary>
        /// When true, the pattern runs on each line separately, so matches never cross a line break
        /// and ^ and $ anchor to the line's ends.
        /// </summary>
        private bool _useLineMode = true;

        public RegexHighlightRichTextBox()
        {
            this.DetectUrls = false;
            this.HideSelection = true;
        }

        public System.Drawing.Color HighlightColorMain
        {
            get { return _highlightColorMain; }
            set { if (_highlightColorMain != value) { _highlightColorMain = value; Rehighlight(); } }
        }

        public System.Drawing.Color HighlightColorAlternative
        {
            get { return _highlightColorAlternative; }
            set { if (_highlightColorAlternative != value) { _highlightColorAlternative = value; Rehighlight(); } }
        }

        public void ClearRegex()
        {
            _highlightRegex = null;
            _capturingGroupIndex = 0;
            _useLineMode = true;
            Rehighlight();
        }

        public void SetRegex(string regexExpression, bool caseSensitive, int capturingGroupIndex = 0, bool useLineMode = true)
        {
            // A null or empty pattern acts as ClearRegex, which also resets line mode to true
            // whatever was passed.
            if (string.IsNullOrEmpty(regexExpression))
            {
                ClearRegex();
                return;
            }
            var options = System.Text.RegularExpressions.RegexOptions.None;
            if (!caseSensitive) options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            try
            {
                _highlightRegex = new System.Text.RegularExpressions.Regex(regexExpression, options);
                _capturingGroupIndex = capturingGroupIndex;
            }
            catch (System.ArgumentException)
            {
                // An invalid pattern leaves no regex, so nothing is highlighted instead of an
                // exception reaching the caller; the line mode below is still stored.
                _highlightRegex = null;
                _capturingGroupIndex = 0;
            }
            _useLineMode = useLineMode;
            Rehighlight();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Marking the key suppressed keeps the base control from running its own paste as
            // well.
            if (e.Control && e.KeyCode == Keys.V)
            {
                PastePlainText();
                e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void WndProc(ref Message m)
        {
            // Catches pastes that arrive as a window message rather than through Ctrl+V.
            if (m.Msg == WM_PASTE)
            {
                PastePlainText();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Every edit recolors the whole text, so the cost grows with the text's length.
            Rehighlight();
            base.OnTextChanged(e);
        }

        private void Rehighlight()
        {
            if (_internalUpdate) return;
            try
            {
                _internalUpdate = true;
                HighlightMatches();
            }
            finally
            {
                _internalUpdate = false;
            }
        }

        private void PastePlainText()
        {
            if (!Clipboard.ContainsText()) return;
            // The caret ends up right after the inserted text. With caret 5 and 3 pasted
            // characters, it ends at 8.
            // The inserted length is read back from the control, which may store a line break as
            // one character or two.
            var caret = this.SelectionStart;
            // Number of characters the paste will keep: with 20 characters and 4 selected, 16 are
            // kept.
            var keptLength = this.TextLength - this.SelectionLength;
            var text = Clipboard.GetText(TextDataFormat.UnicodeText);
            this.SelectedText = text;
            this.SelectionStart = caret + this.TextLength - keptLength;
        }

        private void HighlightMatches()
        {
            var savedStart = this.SelectionStart;
            var savedLength = this.SelectionLength;

            try
            {
                // Clearing everything first removes highlights left at old positions by earlier
                // text or an earlier pattern.
                this.SelectAll();
                this.SelectionBackColor = this.BackColor;
                this.SelectionFont = this.Font;

                // Returning here still runs the finally block, so the selection is restored.
                if (string.IsNullOrEmpty(this.Text) || _highlightRegex == null) return;

                if (_useLineMode)
                {
                    HighlightMatchesLineMode();
                }
                else
                {
                    HighlightMatchesFullText();
                }
            }
            finally
            {
                // The restored range is reset to plain back color and font so that typing at the
                // caret does not pick up a highlight color; a highlight inside a non-empty
                // restored selection is cleared as well.
                this.Select(savedStart, savedLength);
                this.SelectionBackColor = this.BackColor;
                this.SelectionFont = this.Font;
            }
        }

        private void HighlightMatchesLineMode()
        {
            var text = this.Text;
            var pos = 0;
            // For "ab\r\ncd", the first pass finds '\n' at 3, trims the '\r' and colors "ab" at
            // offset 0; the second finds no '\n' and colors "cd" at offset 4. A text ending in
            // '\n' gets one last empty pass, which the <= allows.
            while (pos <= text.Length)
            {
                int eol = text.IndexOf('\n', pos);
                int lineLen = (eol >= 0 ? eol : text.Length) - pos;
                if (lineLen > 0 && text[pos + lineLen - 1] == '\r') lineLen--;
                if (lineLen > 0)
                {
                    var segment = text.Substring(pos, lineLen);
                    HighlightMatchesInSegment(segment, pos);
                }
                if (eol < 0) break;
                pos = eol + 1;
            }
        }

        private void HighlightMatchesFullText()
        {
            HighlightMatchesInSegment(this.Text, 0);
        }

        private void HighlightMatchesInSegment(string text, int offset)
        {
            var matches = _highlightRegex.Matches(text);
            if (matches.Count == 0) return;

            // End of the last colored span in this segment. Spans [0,3), [3,5) and [5,8) get main,
            // alternative and main, so touching spans stay distinct; any gap starts again with
            // main.
            int prevEnd = -1;
            bool useAlternative = false;

            foreach (System.Text.RegularExpressions.Match m in matches)
            {
                // 捕获组模式：取指定捕获组的位置
                // 默认模式：取整个匹配的位置
                int start, length;
                if (_capturingGroupIndex > 0)
                {
                    // A group number beyond the pattern's groups, or a group that did not take
                    // part or matched nothing, leaves that match uncolored.
                    if (_capturingGroupIndex >= m.Groups.Count) continue;
                    var group = m.Groups[_capturingGroupIndex];
                    if (!group.Success || group.Length <= 0) continue;
                    start = group.Index;
                    length = group.Length;
                }
                else
                {
                    // Zero-length matches have no characters to color.
                    if (m.Length <= 0) continue;
                    start = m.Index;
                    length = m.Length;
                }

                System.Drawing.Color color;
                if (prevEnd >= 0 && start == prevEnd)
                {
                    color = useAlternative ? HighlightColorAlternative : HighlightColorMain;
                    useAlternative = !useAlternative;
                }
                else
                {
                    color = HighlightColorMain;
                    useAlternative = true;
                }

                // The offset turns a position within the line into a position in the control's
                // text.
                this.Select(offset + start, length);
                this.SelectionBackColor = color;
                prevEnd = start + length;
            }
        }
    }
}
