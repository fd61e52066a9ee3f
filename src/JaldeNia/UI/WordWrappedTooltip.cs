using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A tooltip whose texts set with SetWrappedTooltip are broken into lines of at most
    /// MaximumLineLength characters at word boundaries.
    /// </summary>
    internal class WordWrappedTooltip : ToolTip
    {
        private int _maximumLineLength = 50;

        public WordWrappedTooltip()
        {
        }

        public WordWrappedTooltip(IContainer container) : base(container)
        {
        }

        [DefaultValue(50)]
        public int MaximumLineLength
        {
            get { return _maximumLineLength; }
            set { _maximumLineLength = value > 0 ? value : 50; }
        }

        public void SetWrappedTooltip(Control control, string text)
        {
            SetToolTip(control, WrapText(text, MaximumLineLength));
        }

        /// <summary>
        /// Wraps each line of the text at spaces; a word longer than the limit stays whole on its
        /// own line. Example with 10: "one two three four" gives "one two\nthree four".
        /// </summary>
        internal static string WrapText(string text, int maximumLineLength)
        {
            if (string.IsNullOrEmpty(text)) return text;

            var result = new StringBuilder();
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) result.Append('\n');

                int lineLength = 0;
                foreach (string word in lines[i].Split(' '))
                {
                    if (lineLength > 0 && lineLength + 1 + word.Length > maximumLineLength)
                    {
                        result.Append('\n');
                        lineLength = 0;
                    }
                    else if (lineLength > 0)
                    {
                        result.Append(' ');
                        lineLength++;
                    }
                    result.Append(word);
                    lineLength += word.Length;
                }
            }
            return result.ToString();
        }
    }
}
