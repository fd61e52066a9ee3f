using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// Small helpers shared by the dialogues.
    /// </summary>
    internal static class CommonControlHelpers
    {
        /// <summary>
        /// Sets the delays of a tooltip control; a WordWrappedTooltip also gets its line length
        /// when one is given.
        /// </summary>
        public static void ConfigureTooltipControl(ToolTip toolTip, bool showAlways = false, int autoPopDelay = 20000,
            int maximumLineLength = 0)
        {
            if (toolTip == null) return;

            toolTip.ShowAlways = showAlways;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 100;
            toolTip.AutoPopDelay = autoPopDelay;

            var wrapped = toolTip as WordWrappedTooltip;
            if (wrapped != null && maximumLineLength > 0)
            {
                wrapped.MaximumLineLength = maximumLineLength;
            }
        }

        /// <summary>
        /// Copies the whole text of a text box to the clipboard; an empty box leaves the clipboard
        /// as it is.
        /// </summary>
        public static void CopyTextboxContents(TextBoxBase textBox)
        {
            if (textBox == null || string.IsNullOrEmpty(textBox.Text)) return;

            Clipboard.SetText(textBox.Text);
        }
    }
}
