using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JaldeNia.Strings
{
    /// <summary>
    /// Character classes and small string conversions shared by the tools.
    /// </summary>
    internal static class StringHelpers
    {
        public const char SpaceChar = ' ';
        public const char NbspChar = '\u00A0';
        public const string NBSP = "\u00A0";

        /// <summary>
        /// Space characters other than the tab: the space, the no-break spaces and the fixed-width
        /// spaces (en, em, thin, hair...). Zero-width characters are not spaces here.
        /// </summary>
        private const string SpaceCharacters = " \u00A0\u2000\u2001\u2002\u2003\u2004\u2005\u2006\u2007\u2008\u2009\u200A\u202F\u205F\u3000";

        private const string QuotationMarks = "\"'\u00AB\u00BB\u2018\u2019\u201A\u201B\u201C\u201D\u201E\u201F\u2039\u203A\u300C\u300D\u300E\u300F";

        private const string BulletCharacters = "\u2022\u00B7\u25AA\u25AB\u25CF\u25CB\u25A0\u25A1\u25BA\u25B6\u2023\u2043\u2013\u2014\u2713\u2714\u27A2\u00A7-*+o";

        private static readonly Regex _numberingRegex = new Regex(
            @"^\(?([0-9]{1,3}|[a-zA-Z]|[ivxlcdmIVXLCDM]{1,6})([.)]([0-9]{1,3}[.)]?)*)?\)?$", RegexOptions.CultureInvariant);

        /// <summary>
        /// The space characters, with the tab when includeTab is set (for Word's character-set
        /// arguments such as MoveStartUntil).
        /// </summary>
        public static string GetSpaceCharacters(bool includeTab)
        {
            return includeTab ? SpaceCharacters + "\t" : SpaceCharacters;
        }

        public static bool IsSpace(this char c, bool includeTab = false)
        {
            return SpaceCharacters.IndexOf(c) >= 0 || (includeTab && c == '\t');
        }

        public static bool IsLetter(this char c)
        {
            return char.IsLetter(c);
        }

        /// <summary>
        /// Decimal digits of any script.
        /// </summary>
        public static bool IsNumber(this char c)
        {
            return char.IsDigit(c);
        }

        public static bool IsLetterOrNumber(this char c)
        {
            return char.IsLetter(c) || char.IsDigit(c);
        }

        /// <summary>
        /// Letters, numbers (any Unicode number, such as ½) and symbols.
        /// </summary>
        public static bool IsLetterNumberOrSymbol(this char c)
        {
            return char.IsLetter(c) || char.IsNumber(c) || char.IsSymbol(c);
        }

        /// <summary>
        /// Whether c may stand next to a letter or number without joining it into a word: anything
        /// but letters, numbers and combining marks.
        /// </summary>
        public static bool IsWordboundaryForLetterOrNumber(this char c)
        {
            UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(c);
            return !char.IsLetter(c) && !char.IsNumber(c) && category != UnicodeCategory.NonSpacingMark
                && category != UnicodeCategory.SpacingCombiningMark && category != UnicodeCategory.EnclosingMark;
        }

        public static bool IsQuotationMark(this char c)
        {
            return QuotationMarks.IndexOf(c) >= 0;
        }

        /// <summary>
        /// Counts the space characters (tabs included) at the start and at the end of text; for
        /// text made only of spaces the leading count covers it all and the trailing count is 0.
        /// </summary>
        public static void CountInitialAndTrailingSpaces(this string text, out int initialCount, out int trailingCount)
        {
            initialCount = trailingCount = 0;
            if (text == null)
            {
                return;
            }
            while (initialCount < text.Length && IsSpace(text[initialCount], true))
            {
                initialCount++;
            }
            while (trailingCount < text.Length - initialCount && IsSpace(text[text.Length - 1 - trailingCount], true))
            {
                trailingCount++;
            }
        }

        /// <summary>
        /// Cuts text at the separator's matches: the pieces between matches and each match as a
        /// piece of its own, in order, leaving out empty pieces.
        /// </summary>
        public static IEnumerable<string> BreakIntoChunks(this string text, Regex separator)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }
            int position = 0;
            for (Match m = separator.Match(text); m.Success; m = m.NextMatch())
            {
                if (m.Length == 0)
                {
                    continue;
                }
                if (m.Index > position)
                {
                    yield return text.Substring(position, m.Index - position);
                }
                yield return m.Value;
                position = m.Index + m.Length;
            }
            if (position < text.Length)
            {
                yield return text.Substring(position);
            }
        }

        /// <summary>
        /// Replaces every run of space characters (tabs included) with replacement.
        /// </summary>
        public static string CompactSpaces(string text, string replacement)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var sb = new StringBuilder(text.Length);
            bool inSpaces = false;
            foreach (char c in text)
            {
                if (IsSpace(c, true))
                {
                    if (!inSpaces)
                    {
                        sb.Append(replacement);
                    }
                    inSpaces = true;
                }
                else
                {
                    sb.Append(c);
                    inSpaces = false;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns every whitespace character (spaces, tabs, breaks) into a plain space, keeping the
        /// length, so texts read from differently formatted ranges compare equal.
        /// </summary>
        public static string NormalizeWhitespace(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (char.IsWhiteSpace(chars[i]) || IsSpace(chars[i]))
                {
                    chars[i] = SpaceChar;
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Shows non-printing characters as the symbols Word displays for them: no-break spaces
        /// always (°), the others only when asked for: tabs (→), paragraph breaks (¶), line breaks
        /// (↵), zero-width characters (¦) and plain spaces (·).
        /// </summary>
        public static string ConvertNonPrintingSymbols(this string text, bool tabs, bool paragraphBreaks,
            bool lineBreaks, bool zeroWidthChars, bool spaces)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case NbspChar:
                    case '\u202F':
                        sb.Append('\u00B0');
                        break;
                    case '\t':
                        sb.Append(tabs ? '\u2192' : c);
                        break;
                    case '\r':
                        sb.Append(paragraphBreaks ? '\u00B6' : c);
                        break;
                    case '\v':
                    case '\n':
                        sb.Append(lineBreaks ? '\u21B5' : c);
                        break;
                    case '\u200B':
                    case '\u200C':
                    case '\u200D':
                        sb.Append(zeroWidthChars ? '\u00A6' : c);
                        break;
                    case SpaceChar:
                        sb.Append(spaces ? '\u00B7' : c);
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// "Yes" or "No".
        /// </summary>
        public static string BoolToString_English(this bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// True for "yes", "true", "on" and "1" in any case (surrounding spaces ignored); false for
        /// anything else, null included.
        /// </summary>
        public static bool StringToBool(this string text)
        {
            if (text == null)
            {
                return false;
            }
            switch (text.Trim().ToLowerInvariant())
            {
                case "yes":
                case "true":
                case "on":
                case "1":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Substring that never throws: the part of [startIndex, startIndex + length) that lies
        /// inside the text, or an empty string.
        /// </summary>
        public static string SubstringEx(string text, int startIndex, int length)
        {
            if (text == null || startIndex >= text.Length || length <= 0)
            {
                return string.Empty;
            }
            if (startIndex < 0)
            {
                length += startIndex;
                startIndex = 0;
            }
            return length <= 0 ? string.Empty : text.Substring(startIndex, System.Math.Min(length, text.Length - startIndex));
        }

        /// <summary>
        /// Up to length characters from startIndex, or the rest of the text when it is shorter.
        /// </summary>
        public static string SubstringOrRemainder(string text, int startIndex, int length)
        {
            return startIndex + length <= text.Length ? text.Substring(startIndex, length) : text.Substring(startIndex);
        }

        /// <summary>
        /// Strips the enclosing double quotes and turns doubled or backslashed quotes inside into
        /// single ones; text that is not quoted comes back as it is.
        /// </summary>
        public static string UnquoteDoubleQuotedString(string text)
        {
            if (text == null || text.Length < 2 || text[0] != '"' || text[text.Length - 1] != '"')
            {
                return text;
            }
            return text.Substring(1, text.Length - 2).Replace("\\\"", "\"").Replace("\"\"", "\"");
        }

        public static string RemoveInvalidFileNameChars(string fileName)
        {
            if (fileName == null)
            {
                return null;
            }
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(fileName.Where(c => Array.IndexOf(invalid, c) < 0).ToArray());
        }

        /// <summary>
        /// Text that may be a bullet or a list number: a single bullet-like symbol, or a number,
        /// letter or roman numeral followed by '.' or ')' (also multi-level such as "1.2.3").
        /// </summary>
        public static bool IsPotentialBulletText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            text = text.Trim();
            if (text.Length == 1)
            {
                return BulletCharacters.IndexOf(text[0]) >= 0 || char.IsDigit(text[0])
                    || CharUnicodeInfo.GetUnicodeCategory(text[0]) == UnicodeCategory.PrivateUse;
            }
            return _numberingRegex.IsMatch(text) && (text.IndexOfAny(".)".ToCharArray()) >= 0);
        }

        /// <summary>
        /// True when one of the regexes, run over precedingContext + matchText + followingContext,
        /// finds a match that covers the whole of matchText.
        /// </summary>
        public static bool IsContextualRegexMatch(string matchText, string precedingContext, string followingContext,
            IEnumerable<Regex> regexCheckers)
        {
            matchText = matchText ?? string.Empty;
            precedingContext = precedingContext ?? string.Empty;
            string text = precedingContext + matchText + followingContext;
            int start = precedingContext.Length;
            int end = start + matchText.Length;
            foreach (Regex regex in regexCheckers)
            {
                for (Match m = regex.Match(text); m.Success; m = m.NextMatch())
                {
                    if (m.Index > start)
                    {
                        break;
                    }
                    if (m.Index + m.Length >= end)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Every occurrence of the needles, left to right and without overlaps: at each position the
        /// longest needle that matches wins and the search goes on after it.
        /// </summary>
        public static List<NeedleInfo> FindAllNeedles(string text, IEnumerable<string> needles, StringComparison comparison)
        {
            var result = new List<NeedleInfo>();
            string[] sorted = needles.Where(n => !string.IsNullOrEmpty(n)).OrderByDescending(n => n.Length).ToArray();
            int i = 0;
            while (i < text.Length)
            {
                string found = sorted.FirstOrDefault(n => i + n.Length <= text.Length && string.Compare(text, i, n, 0, n.Length, comparison) == 0);
                if (found == null)
                {
                    i++;
                    continue;
                }
                result.Add(new NeedleInfo(i, found.Length));
                i += found.Length;
            }
            return result;
        }
    }
}
