using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace JaldeNia.RTF
{
    /// <summary>
    /// Builds a small RTF document (for rich text boxes and tool tips) from runs of text in one
    /// font. Colour indexes of runs refer to the colours added with AddColor, from 1 in the order
    /// added; a font colour index of 0 is DefaultForeColor (or the reader's default when that is
    /// empty) and a highlight index of 0 is no highlight.
    /// </summary>
    internal class SimpleRtfGenerator
    {
        /// <summary>
        /// A piece of the document, written in order.
        /// </summary>
        internal abstract class SimpleRichTextRun
        {
            internal abstract void WriteRtf(StringBuilder rtf, SimpleRtfGenerator generator);
        }

        /// <summary>
        /// Text with character formatting; Size 0 takes the generator's FontSize.
        /// </summary>
        internal class TextRun : SimpleRichTextRun
        {
            public string Text { get; set; }
            public bool Bold { get; set; }
            public bool Italic { get; set; }
            public bool Underlined { get; set; }
            public bool Strikethrough { get; set; }
            public bool Subscript { get; set; }
            public bool Superscript { get; set; }
            public bool AllCaps { get; set; }
            public bool SmallCaps { get; set; }
            public int FontColorIndex { get; set; }
            public int HighlightColorIndex { get; set; }
            public float Size { get; set; }

            internal override void WriteRtf(StringBuilder rtf, SimpleRtfGenerator generator)
            {
                rtf.Append('{');
                if (Bold) rtf.Append(@"\b");
                if (Italic) rtf.Append(@"\i");
                if (Underlined) rtf.Append(@"\ul");
                if (Strikethrough) rtf.Append(@"\strike");
                if (Subscript) rtf.Append(@"\sub");
                else if (Superscript) rtf.Append(@"\super");
                if (AllCaps) rtf.Append(@"\caps");
                else if (SmallCaps) rtf.Append(@"\scaps");
                rtf.Append(@"\cf").Append(generator.GetRtfColorIndex(FontColorIndex));
                if (HighlightColorIndex > 0) rtf.Append(@"\highlight").Append(HighlightColorIndex);
                if (Size > 0) rtf.Append(@"\fs").Append((int)System.Math.Round(Size * 2));
                rtf.Append(' ').Append(Escape(Text)).Append('}');
            }
        }

        /// <summary>
        /// RTF written as it is.
        /// </summary>
        private class FreeformRun : SimpleRichTextRun
        {
            private readonly string _rtf;

            public FreeformRun(string rtf)
            {
                _rtf = rtf;
            }

            internal override void WriteRtf(StringBuilder rtf, SimpleRtfGenerator generator)
            {
                rtf.Append(_rtf);
            }
        }

        private readonly List<Color> _colors = new List<Color>();
        private readonly List<SimpleRichTextRun> _runs = new List<SimpleRichTextRun>();

        public string FontName { get; set; } = "Arial";

        public float FontSize { get; set; } = 9f;

        public Color DefaultForeColor { get; set; } = Color.Empty;

        /// <summary>
        /// Adds a colour to the table and returns its index.
        /// </summary>
        public int AddColor(Color color)
        {
            _colors.Add(color);
            return _colors.Count;
        }

        public int AddColor(int red, int green, int blue)
        {
            return AddColor(Color.FromArgb(red, green, blue));
        }

        /// <summary>
        /// Adds DefaultForeColor to the table, so that it has an index of its own.
        /// </summary>
        public int AddDefaultColor()
        {
            return AddColor(DefaultForeColor.IsEmpty ? Color.Black : DefaultForeColor);
        }

        public void AddRun(SimpleRichTextRun run)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }
            _runs.Add(run);
        }

        public TextRun AddRun(string text, bool bold, bool italic, bool underlined, int fontColorIndex = 0, int highlightColorIndex = 0)
        {
            var run = new TextRun
            {
                Text = text,
                Bold = bold,
                Italic = italic,
                Underlined = underlined,
                FontColorIndex = fontColorIndex,
                HighlightColorIndex = highlightColorIndex
            };
            _runs.Add(run);
            return run;
        }

        /// <summary>
        /// Adds the text's lines (split at CR LF, CR or LF) as runs with line breaks between them.
        /// </summary>
        public void AddMultiLineRun(string text, bool bold, bool italic, bool underlined, int fontColorIndex = 0, int highlightColorIndex = 0)
        {
            string[] lines = (text ?? string.Empty).Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    AddLineBreak();
                }
                AddRun(lines[i], bold, italic, underlined, fontColorIndex, highlightColorIndex);
            }
        }

        public void AddLineBreak()
        {
            _runs.Add(new FreeformRun(@"\line "));
        }

        public void AddParaBreak()
        {
            _runs.Add(new FreeformRun(@"\par "));
        }

        public void AddFreeformRtf(string rtf)
        {
            _runs.Add(new FreeformRun(rtf ?? string.Empty));
        }

        public string GetRtf()
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil ");
            rtf.Append(Escape(FontName)).Append(@";}}{\colortbl ;");
            foreach (Color color in _colors)
            {
                AppendColor(rtf, color);
            }
            if (!DefaultForeColor.IsEmpty)
            {
                AppendColor(rtf, DefaultForeColor);
            }
            rtf.Append(@"}\f0\fs").Append((int)System.Math.Round(FontSize * 2)).Append(' ');
            foreach (SimpleRichTextRun run in _runs)
            {
                run.WriteRtf(rtf, this);
            }
            return rtf.Append('}').ToString();
        }

        /// <summary>
        /// Text as RTF: \ { } escaped, tabs as \tab, vertical tabs as \line, other control
        /// characters (CR and LF included) left out, characters past ASCII as \uN?.
        /// </summary>
        public static string Escape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c == '\t')
                {
                    sb.Append(@"\tab ");
                }
                else if (c == '\v')
                {
                    sb.Append(@"\line ");
                }
                else if (c < ' ')
                {
                    continue;
                }
                else if (c > '\x7F')
                {
                    sb.Append(@"\u").Append(((short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private int GetRtfColorIndex(int fontColorIndex)
        {
            if (fontColorIndex > 0)
            {
                return fontColorIndex;
            }
            return DefaultForeColor.IsEmpty ? 0 : _colors.Count + 1;
        }

        private static void AppendColor(StringBuilder rtf, Color color)
        {
            rtf.AppendFormat(CultureInfo.InvariantCulture, @"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);
        }
    }
}
