/*
 * Shows a text box that stays multiline, with word wrap and a vertical scrollbar, but accepts only
 * single-line input. Its height is fixed to two text lines: it is measured from the font once the
 * handle exists, measured again on font changes, and imposed on every height request through
 * SetBoundsCore. Enter, newline and tab characters typed are dropped, Ctrl+Tab is swallowed while
 * editable, and pasted line breaks and tabs become spaces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    internal class SingleLineScrollTextBox : TextBox
    {
        private const int WM_PASTE = 0x0302;
        /// <summary>
        /// Zero until the handle exists; while it is zero, height requests pass through unchanged.
        /// </summary>
        private int _twoLineHeight;

        public SingleLineScrollTextBox()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
            WordWrap = true;
        }

        public override sealed bool Multiline
        {
            get => base.Multiline;
            set => base.Multiline = value;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RecalculateTwoLineHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RecalculateTwoLineHeight();
        }

        private void RecalculateTwoLineHeight()
        {
            if (!IsHandleCreated) return;
            using (var g = CreateGraphics())
            {
                int lineHeight = TextRenderer.MeasureText(g, "Ag", Font).Height;
                // With a measured line height of 15 this gives 36: two lines plus 6 pixels.
                _twoLineHeight = lineHeight * 2 + 6;
            }
            if (_twoLineHeight > 0 && Height != _twoLineHeight)
            {
                Height = _twoLineHeight;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Replaces any requested height, including one from layout or anchoring, once the
            // two-line height is known.
            if (_twoLineHeight > 0 && (specified & BoundsSpecified.Height) == BoundsSpecified.Height)
            {
                height = _twoLineHeight;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n' || e.KeyChar == '\t')
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Consuming Ctrl+Tab keeps it from entering a tab character when the box is editable.
            if (!ReadOnly && e.Control && e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PASTE)
            {
                if (Clipboard.ContainsText())
                {
                    string text = Clipboard.GetText();
                    // Replacing the whole newline sequence first turns a "\r\n" pair into one
                    // space rather than two.
                    text = text.Replace(Environment.NewLine, " ");
                    text = text.Replace('\t', ' ');
                    text = text.Replace('\r', ' ').Replace('\n', ' ');
                    SelectedText = text;
                }
                // Returns without calling the base even when the clipboard has no text, so no
                // paste of another format happens.
                return;
            }
            base.WndProc(ref m);
        }
    }
}
