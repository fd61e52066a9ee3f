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

        /// <summary>Spans to paint over: start, end and the highlight colour (Color.Empty: hidden text's underline).</summary>
        private readonly List<Tuple<int, int, Color>> _marks = new List<Tuple<int, int, Color>>();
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
            _marks.Clear();
            var rtf = new StringBuilder(raw.Length * 2 + 200);
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 ").Append(Font.Name).Append(@";}}")
                .Append(@"{\colortbl ;\red0\green0\blue0;\red128\green128\blue128;\red178\green34\blue34;}");
            var shown = new StringBuilder(raw.Length);
            string runKey = null;
            int runStart = 0;
            for (int i = 0; i <= raw.Length; i++)
            {
                var data = i < raw.Length ? story.Data(i) : default(CharData);
                string key = i < raw.Length ? KeyOf(data) : "";
                if (key != runKey)
                {
                    if (runKey != null)
                    {
                        Mark(story.Data(runStart), runStart, i);
                    }
                    if (i < raw.Length)
                    {
                        Format(rtf, data, size);
                    }
                    runKey = key;
                    runStart = i;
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
            return $"{f.Hidden}{f.Get("Bold")}{f.Get("Italic")}{f.Get("Underline")}/{f.Get("Highlight")}{data.Ins != null}{data.Del != null}";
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
                _marks.Add(Tuple.Create(start, end, Highlights[highlight]));
            }
            if (f.Hidden)
            {
                _marks.Add(Tuple.Create(start, end, Color.Empty));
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

        /// <summary>Each mark line by line: highlight as a translucent fill, hidden text as a dotted underline.</summary>
        private void PaintMarks(Graphics g)
        {
            int lineHeight = Font.Height, length = _shownText.Length;
            foreach (var mark in _marks)
            {
                int end = Math.Min(mark.Item2, length);
                for (int a = mark.Item1; a < end;)
                {
                    int line = GetLineFromCharIndex(a);
                    int next = GetFirstCharIndexFromLine(line + 1);
                    int b = next <= a ? end : Math.Min(end, next);
                    Point p = GetPositionFromCharIndex(a), q = GetPositionFromCharIndex(b - 1);
                    if (p.Y + lineHeight >= 0 && p.Y <= ClientSize.Height)
                    {
                        int right = q.X + TextRenderer.MeasureText(_shownText.Substring(b - 1, 1), Font).Width - 4;
                        if (mark.Item3.IsEmpty)
                        {
                            using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dot })
                            {
                                g.DrawLine(pen, p.X, p.Y + lineHeight - 1, right, p.Y + lineHeight - 1);
                            }
                        }
                        else
                        {
                            using (var brush = new SolidBrush(Color.FromArgb(110, mark.Item3)))
                            {
                                g.FillRectangle(brush, p.X, p.Y, Math.Max(2, right - p.X), lineHeight);
                            }
                        }
                    }
                    a = b;
                }
            }
        }
    }
}
