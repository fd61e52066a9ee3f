namespace MinoVel
{
    /// <summary>
    /// The modification option ids (PfcMatchUpdateOptions.UpdateOption) a varying-paragraph match
    /// acts on; the same numbers as the standard options of PfcModificationOptionLibrary. The
    /// normalize ids are bits: size 2048, colour 4096, font 8192.
    /// </summary>
    internal static class PfcCheckerMatchAction
    {
        public const int Ignore = PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE;
        public const int Highlight = PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR;
        public const int NormalizeSize = 2048;
        public const int NormalizeColor = 4096;
        public const int NormalizeFont = 8192;
        public const int NormalizeSizeAndColor = NormalizeSize | NormalizeColor;
        public const int NormalizeSizeAndFont = NormalizeSize | NormalizeFont;
        public const int NormalizeFontAndColor = NormalizeFont | NormalizeColor;
        public const int NormalizeSizeFontAndColor = NormalizeSize | NormalizeFont | NormalizeColor;
    }
}
