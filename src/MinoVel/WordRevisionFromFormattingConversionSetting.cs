/*
 * Holds one immutable conversion rule: a formatting type, the revision type it maps to, and a font
 * color that falls back to 9999999 when the caller omits it.
 */
namespace MinoVel
{
    internal class WordRevisionFromFormattingConversionSetting
    {
        public WordRevisionFromFormattingConversionSetting(WordRevisionFormattingType formattingType, WordRevisionFromFormattingConvertionType revisionType, int fontColor = 9999999)
        {
            FormattingType = formattingType;
            RevisionType = revisionType;
            FontColor = fontColor;
        }

        public int FontColor { get; }
        public WordRevisionFormattingType FormattingType { get; }
        public WordRevisionFromFormattingConvertionType RevisionType { get; }
    }
}
