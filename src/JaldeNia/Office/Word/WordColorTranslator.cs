using System;
using System.Drawing;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Reads Word's colour values (WdColor, as Font.Color returns them). The high byte tells the
    /// kind: 0x00 an RGB colour packed as 0x00BBGGRR, 0xFF000000 automatic, 0x80 a Windows system
    /// colour (its index in the low byte), 0xD0 to 0xDF a theme colour; wdUndefined (9999999)
    /// marks a range with mixed colours.
    /// </summary>
    internal static class WordColorTranslator
    {
        private const int Undefined = 9999999;
        private const int Automatic = unchecked((int)0xFF000000);
        private const int NoTintOrShade = 0xFF;

        /// <summary>
        /// Windows system colours by their GetSysColor index (COLOR_SCROLLBAR is 0); index 25 is
        /// unused.
        /// </summary>
        private static readonly KnownColor[] _systemColors =
        {
            KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption,
            KnownColor.Menu, KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText,
            KnownColor.ActiveCaptionText, KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace,
            KnownColor.Highlight, KnownColor.HighlightText, KnownColor.Control, KnownColor.ControlDark,
            KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText, KnownColor.ControlLightLight,
            KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info, 0,
            KnownColor.HotTrack, KnownColor.GradientActiveCaption, KnownColor.GradientInactiveCaption,
            KnownColor.MenuHighlight, KnownColor.MenuBar
        };

        /// <summary>
        /// The colours of Office's default theme by WdThemeColorIndex: dark 1, light 1, dark 2,
        /// light 2, accents 1 to 6, hyperlink, followed hyperlink, then background 1 (light 1),
        /// text 1 (dark 1), background 2 (light 2) and text 2 (dark 2).
        /// </summary>
        private static readonly int[] _defaultThemeColors =
        {
            0x000000, 0xFFFFFF, 0x44546A, 0xE7E6E6, 0x5B9BD5, 0xED7D31, 0xA5A5A5, 0xFFC000, 0x4472C4,
            0x70AD47, 0x0563C1, 0x954F72, 0xFFFFFF, 0x000000, 0xE7E6E6, 0x44546A
        };

        public static ColorType GetColorType(WdColor color)
        {
            int value = (int)color;
            if (value == Undefined)
                return ColorType.Undefined;
            if (value == Automatic)
                return ColorType.Automatic;

            int kind = (value >> 24) & 0xFF;
            if (kind == 0)
                return ColorType.RGB;
            if (kind == 0x80 && (value & 0xFFFFFF) < _systemColors.Length && _systemColors[value & 0xFFFFFF] != 0)
                return ColorType.System;
            if ((kind & 0xF0) == 0xD0 && ((value >> 16) & 0xFF) == 0)
                return ColorType.Theme;
            return ColorType.Undefined;
        }

        /// <summary>
        /// The colour a WdColor shows. A theme colour is its theme entry made lighter (tint, low
        /// byte) or darker (shade, second byte) by scaling its HSL lightness, 0xFF meaning
        /// unchanged: 0xD400FF99 is accent 1 lightened by 40%. The Word stand-in's documents have
        /// no theme of their own, so theme colours come from Office's default theme whatever the
        /// document (which may be null). Automatic and undefined colours have no RGB and throw
        /// OfficeColorTranslationException.
        /// </summary>
        public static Color GetRgbColor(WdColor color, Document document)
        {
            int value = (int)color;
            switch (GetColorType(color))
            {
                case ColorType.RGB:
                    return Color.FromArgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
                case ColorType.System:
                    return Color.FromKnownColor(_systemColors[value & 0xFFFFFF]);
                case ColorType.Theme:
                    Color themeColor = Color.FromArgb(_defaultThemeColors[(value >> 24) & 0x0F] | Automatic);
                    return ApplyTintAndShade(themeColor, value & 0xFF, (value >> 8) & 0xFF);
                default:
                    throw new OfficeColorTranslationException(string.Format("The Word colour {0} has no RGB value.", value));
            }
        }

        private static Color ApplyTintAndShade(Color color, int tint, int shade)
        {
            if (tint == NoTintOrShade && shade == NoTintOrShade)
                return color;

            double lightness = color.GetBrightness();
            if (tint != NoTintOrShade)
                lightness = 1 - (1 - lightness) * tint / 255.0;
            if (shade != NoTintOrShade)
                lightness = lightness * shade / 255.0;
            return FromHsl(color.GetHue(), color.GetSaturation(), lightness);
        }

        private static Color FromHsl(double hue, double saturation, double lightness)
        {
            double chroma = (1 - System.Math.Abs(2 * lightness - 1)) * saturation;
            double h = hue / 60.0;
            double x = chroma * (1 - System.Math.Abs(h % 2 - 1));
            double r = 0, g = 0, b = 0;
            if (h < 1) { r = chroma; g = x; }
            else if (h < 2) { r = x; g = chroma; }
            else if (h < 3) { g = chroma; b = x; }
            else if (h < 4) { g = x; b = chroma; }
            else if (h < 5) { r = x; b = chroma; }
            else { r = chroma; b = x; }
            double m = lightness - chroma / 2;
            return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static int ToByte(double component)
        {
            return (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, component)) * 255);
        }
    }
}
