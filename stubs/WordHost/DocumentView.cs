// Stand-in for Microsoft Word's document window: a story's text one character for one (so that positions in
// the text box are Word's character positions), bold, italic and underline as set, hidden text grey with a
// dotted underline, highlight as back colour, revisions coloured. Mono's RichTextBox draws no back colour,
// so highlight and the dotted underline are painted over the text after each paint.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word.Model;
using Font = System.Drawing.Font;

namespace WordHost
{
    internal sealed class DocumentView : RichTextBox
    {
        private const int WM_PAINT = 0xF;
        private static readonly Color[] Highlights =
        {
            Color.Empty, Color.Black, Color.Blue, Color.Turquoise, Color.Lime, Color.Fuchsia, Color.Red, Color.Yellow,
            Color.White, Color.Navy, Color.Teal, Color.Green, Color.Purple, Color.DarkRed, Color.Olive, Color.Gray, Color.Silver
        };

        /// <summary>Spans to paint over: start, end, the highlight colour (Color.Empty: hidden text's underline), and
        /// the run's font and text colour to write again over the highlight.</summary>
        private readonly List<Tuple<int, int, Color, Font, Color>> _marks = new List<Tuple<int, int, Color, Font, Color>>();
        private string _shownText = "";

        public DocumentView()
        {
            ReadOnly = true;
            BackColor = Color.White;
            HideSelection = false;
            DetectUrls = false;
            Font = new Font(FontFamily.GenericSerif, 11f);
        }

        /// <summary>Shows the story, written as RTF in one go (formatting run by run through the selection is slow
        /// and, under Mono, leaks into the text after the run).</summary>
        public void Render(Story story)
        {
            string raw = story.ToString(), size = ((int)Math.Round(Font.SizeInPoints * 2)).ToString();
            foreach (var mark in _marks)
            {
                mark.Item4?.Dispose();
            }
            _marks.Clear();
            var rtf = new StringBuilder(raw.Length * 2 + 200);
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 ").Append(Font.Name).Append(@";}}")
                .Append(@"{\colortbl ;\red0\green0\blue0;\red128\green128\blue128;\red178\green34\blue34;}");
            var shown = new StringBuilder(raw.Length);
            string runKey = null, markKey = null;
            int markStart = 0;
            for (int i = 0; i <= raw.Length; i++)
            {
                var data = i < raw.Length ? story.Data(i) : default(CharData);
                string key = i < raw.Length ? KeyOf(data) : "", mark = i < raw.Length ? MarkKeyOf(data) : "";
                // A new RTF run only where the written formatting changes: Mono draws some neighbouring runs twice.
                if (key != runKey && i < raw.Length)
                {
                    Format(rtf, data, size);
                    runKey = key;
                }
                if (mark != markKey)
                {
                    if (markKey != null)
                    {
                        Mark(story.Data(markStart), markStart, i);
                    }
                    markKey = mark;
                    markStart = i;
                }
                if (i == raw.Length)
                {
                    break;
                }
                char c = raw[i];
                char v = c == '\r' || c == '\v' || c == '\f' ? '\n' : c == '\a' ? '\u00a4' : c == '\u0013' ? '{' : c == '\u0014' ? '|'
                    : c == '\u0015' ? '}' : c == '\u001e' ? '-' : c == '\u001f' ? '\u00ac' : c < ' ' && c != '\t' ? '\u25ca' : c;
                shown.Append(v);
                rtf.Append(v == '\n' ? "\\par\n" : v == '\t' ? "\\tab " : v == '\\' || v == '{' || v == '}' ? "\\" + v
                    : v > 127 ? "\\u" + (short)v + "?" : v.ToString());
            }
            rtf.Append('}');
            _shownText = shown.ToString();
            Rtf = rtf.ToString();
            Invalidate();
        }

        private static string KeyOf(CharData data)
        {
            var f = data.F ?? PropSet.Empty;
            return $"{f.Hidden}{f.Get("Bold")}{f.Get("Italic")}{f.Get("Underline")}{data.Ins != null}{data.Del != null}";
        }

        private static string MarkKeyOf(CharData data)
        {
            var f = data.F ?? PropSet.Empty;
            return f.Hidden || !0.Equals(f.Get("Highlight")) ? KeyOf(data) + f.Get("Highlight") : "";
        }

        /// <summary>The RTF control words for a run's formatting.</summary>
        private static void Format(StringBuilder rtf, CharData data, string size)
        {
            var f = data.F ?? PropSet.Empty;
            rtf.Append(@"\plain\f0\fs").Append(size)
                .Append(true.Equals(f.Get("Bold")) ? @"\b" : "").Append(true.Equals(f.Get("Italic")) ? @"\i" : "")
                .Append(Convert.ToInt32(f.Get("Underline")) != 0 || data.Ins != null ? @"\ul" : "").Append(data.Del != null ? @"\strike" : "")
                .Append(data.Ins != null || data.Del != null ? @"\cf3" : f.Hidden ? @"\cf2" : @"\cf1").Append(' ');
        }

        /// <summary>Notes a run's highlight and hidden text, painted over the text.</summary>
        private void Mark(CharData data, int start, int end)
        {
            var f = data.F ?? PropSet.Empty;
            int highlight = Convert.ToInt32(f.Get("Highlight"));
            if (highlight > 0 && highlight < Highlights.Length)
            {
                var style = (true.Equals(f.Get("Bold")) ? FontStyle.Bold : 0) | (true.Equals(f.Get("Italic")) ? FontStyle.Italic : 0);
                var colour = data.Ins != null || data.Del != null ? Color.Firebrick : f.Hidden ? Color.Gray : Color.Black;
                _marks.Add(Tuple.Create(start, end, Highlights[highlight], new Font(Font, style), highlight == 1 || highlight == 9 ? Color.White : colour));
            }
            if (f.Hidden)
            {
                _marks.Add(Tuple.Create(start, end, Color.Empty, (Font)null, Color.Empty));
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && _marks.Count > 0 && IsHandleCreated)
            {
                using (var g = CreateGraphics())
                {
                    PaintMarks(g);
                }
            }
        }

        /// <summary>Each mark line by line: highlight as a fill with the text written again over it, hidden text as a
        /// dotted underline (painting the same pixels each time, as Mono paints again without clearing). The selected
        /// characters are left to the text box, which shows them selected.</summary>
        private void PaintMarks(Graphics g)
        {
            int length = _shownText.Length;
            int selStart = SelectionStart, selEnd = SelectionStart + SelectionLength;
            foreach (var mark in _marks)
            {
                int end = Math.Min(mark.Item2, length);
                for (int a = mark.Item1; a < end;)
                {
                    int line = GetLineFromCharIndex(a);
                    int next = GetFirstCharIndexFromLine(line + 1);
                    int b = next <= a ? end : Math.Min(end, next);
                    if (mark.Item3.IsEmpty || selEnd <= a || selStart >= b)
                    {
                        PaintMark(g, mark, a, b, line);
                    }
                    else
                    {
                        PaintMark(g, mark, a, Math.Max(a, selStart), line);
                        PaintMark(g, mark, Math.Min(b, selEnd), b, line);
                    }
                    a = b;
                }
            }
        }

        /// <summary>Paints a mark over the characters a to b of one line; a highlight ends where the next character
        /// starts, so that it covers none of it.</summary>
        private void PaintMark(Graphics g, Tuple<int, int, Color, Font, Color> mark, int a, int b, int line)
        {
            if (a >= b)
            {
                return;
            }
            int lineHeight = Font.Height;
            Point p = GetPositionFromCharIndex(a), q = GetPositionFromCharIndex(b - 1);
            if (p.Y + lineHeight < 0 || p.Y > ClientSize.Height)
            {
                return;
            }
            int right = b < _shownText.Length && _shownText[b - 1] != '\n' && GetLineFromCharIndex(b) == line ? GetPositionFromCharIndex(b).X
                : q.X + TextRenderer.MeasureText(g, _shownText.Substring(b - 1, 1), Font, Size.Empty, TextFormatFlags.NoPadding).Width;
            if (mark.Item3.IsEmpty)
            {
                using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dot })
                {
                    g.DrawLine(pen, p.X, p.Y + lineHeight - 1, right, p.Y + lineHeight - 1);
                }
            }
            else
            {
                using (var brush = new SolidBrush(mark.Item3))
                using (var pen = new SolidBrush(mark.Item5))
                {
                    g.FillRectangle(brush, p.X, p.Y, Math.Max(2, right - p.X), lineHeight);
                    string segment = _shownText.Substring(a, b - a).TrimEnd('\n').Replace('\t', ' ');
                    g.DrawString(segment, mark.Item4, pen, p.X, p.Y, StringFormat.GenericTypographic);
                }
            }
        }
    }
}
