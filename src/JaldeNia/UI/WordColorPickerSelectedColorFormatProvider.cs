/*
 * Works through string.Format with an instance as provider: GetFormat hands out the instance as
 * the custom formatter, and Format turns the argument into a colour name. The name is looked up in
 * a fresh list of Word2007 palette entries for the chosen mode, with the any-colour and
 * no-highlight entries included. A normal colour matches only on its full ARGB value, alpha
 * included; any other type matches the first entry of that type.
 */
using System;
using System.Globalization;
using System.Linq;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// Formats a WordColorPickerComboBox.SelectedColor for a grid cell: the colour's name (or its
    /// RGB values) put into the format string, e.g. "Color: {0}".
    /// </summary>
    internal class WordColorPickerSelectedColorFormatProvider : IFormatProvider, ICustomFormatter
    {
        private readonly string _format;
        private readonly bool _highlightColors;

        public WordColorPickerSelectedColorFormatProvider(string format, bool highlightColors)
        {
            _format = format ?? "{0}";
            _highlightColors = highlightColors;
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Handles only calls that carry this provider; null lets string.Format fall back to
            // default formatting.
            if (!Equals(formatProvider)) return null;

            var color = arg as ColorSelector.SelectedColor;
            // A null or non-colour argument gets the "none" text.
            if (color == null) return string.Format(_format, Resources.Formatting_Font_Color_None);

            ColorSelectorMode mode = _highlightColors ? ColorSelectorMode.WordHighlightColors : ColorSelectorMode.WordFontColors;
            var entry = ColorSelector.CreateEntries(mode, ColorPalette.Word2007, true, null, true, Enumerable.Empty<ColorSelector.ColorEntry>())
                .FirstOrDefault(e => e.Value.Type == color.Type
                    && (color.Type != ColorSelectorColorType.NormalColor || e.Value.Color.ToArgb() == color.Color.ToArgb()));
            string name = entry != null ? entry.Name
                : string.Format(CultureInfo.CurrentCulture, "RGB({0}, {1}, {2})", color.Color.R, color.Color.G, color.Color.B);
            return string.Format(_format, name);
        }
    }
}
