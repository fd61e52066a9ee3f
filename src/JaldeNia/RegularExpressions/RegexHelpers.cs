using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JaldeNia.RegularExpressions
{
    internal static class RegexHelpers
    {
        /// <summary>
        /// Regex.Escape, except that spaces stay plain spaces unless escapeSpaces is set (Escape
        /// turns them into "\ ", which only matters with IgnorePatternWhitespace).
        /// </summary>
        public static string Escape(string text, bool escapeSpaces)
        {
            string escaped = Regex.Escape(text ?? string.Empty);
            return escapeSpaces ? escaped : escaped.Replace("\\ ", " ");
        }

        /// <summary>
        /// Cuts text into consecutive pieces: the regex's matches and the (non-empty) stretches
        /// between them, in order, so that joining the pieces gives the text back.
        /// </summary>
        public static IEnumerable<TextMatchInfo> GetTokens(Regex regex, string text)
        {
            if (regex == null)
            {
                throw new ArgumentNullException("regex");
            }
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }
            int position = 0;
            for (Match m = regex.Match(text); m.Success; m = m.NextMatch())
            {
                if (m.Length == 0)
                {
                    continue;
                }
                if (m.Index > position)
                {
                    yield return new TextMatchInfo(text.Substring(position, m.Index - position), position, false);
                }
                yield return new TextMatchInfo(m.Value, m.Index, true);
                position = m.Index + m.Length;
            }
            if (position < text.Length)
            {
                yield return new TextMatchInfo(text.Substring(position), position, false);
            }
        }

        /// <summary>
        /// Whether the pattern is a non-empty regex that .NET accepts.
        /// </summary>
        public static bool IsValidRegexText(string pattern, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                return false;
            }
            try
            {
                new Regex(pattern, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
