using System;
using System.Drawing;

namespace JaldeNia.UI
{
    /// <summary>
    /// Raised by a ColorSelector when the user picks its "selection colour" entry: the handler
    /// reads the colour of the document's selection and reports it back.
    /// </summary>
    internal class RequestSelectionColorEventArgs : EventArgs
    {
        public RequestSelectionColorEventArgs()
        {
            NonStandardColorValue = -1;
        }

        /// <summary>
        /// False when no single colour could be read; the selector then keeps its selection.
        /// </summary>
        public bool IsColorSelected { get; set; }

        public Color SelectedColor { get; set; }

        /// <summary>
        /// A Word colour value that the RGB colour does not carry (a theme colour), or -1.
        /// </summary>
        public int NonStandardColorValue { get; set; }

        public bool NoHighlightColorSelected { get; set; }

        public bool AutomaticFontColorSelected { get; set; }
    }
}
