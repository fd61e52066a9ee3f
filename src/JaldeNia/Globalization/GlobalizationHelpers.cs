namespace JaldeNia.Globalization
{
    internal static class GlobalizationHelpers
    {
        /// <summary>
        /// Whether text is right-to-left: with anyCharacter, when it holds any right-to-left
        /// character; otherwise when its first letter (strong character) is right-to-left.
        /// </summary>
        public static bool IsRTL(this string text, bool anyCharacter)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char c in text)
            {
                if (IsRtlChar(c))
                {
                    return true;
                }
                if (!anyCharacter && char.IsLetter(c))
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Hebrew, Arabic, Syriac, Thaana, NKo and the other right-to-left blocks, their
        /// presentation forms and the right-to-left marks.
        /// </summary>
        private static bool IsRtlChar(char c)
        {
            return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF' && c != '\uFEFF')
                || c == '\u200F' || c == '\u202B' || c == '\u202E';
        }
    }
}
