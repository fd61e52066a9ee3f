/*
 * Process gives every UTF-16 unit a category with GetCategory, then asks GetBreak for the kind of
 * each gap between neighbouring units; the gaps at both ends are main breaks. Main breaks cut the
 * text into segments, and those holding a letter or digit become the words. GetBoundary then names
 * each of the n + 1 gaps from its break kind and from whether the segments beside it are words,
 * and each character receives the boundaries before and after it. The constructor's options are
 * read only by the interword and thousand-separator tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// Splits text into words by the word boundary rules of Unicode UAX #29 (WB3 to WB13b, one
    /// UTF-16 unit at a time), with the options' changes: a colon, an apostrophe or a hyphen
    /// between word characters joins them into one word and leaves an interword boundary on each
    /// side of it, instead of its usual role (the colon and the hyphen otherwise break words; the
    /// apostrophe keeps joining letters, as in "it's", but with no interword boundary); a space
    /// followed by a group of exactly three digits after a digit joins the number.
    /// </summary>
    internal class WordBreaker
    {
        private enum BreakKind
        {
            None,
            Main,
            Interword
        }

        private readonly WordBreakOptions _options;

        public WordBreaker(WordBreakOptions options)
        {
            _options = options;
        }

        public WordBreakingResult Process(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            int n = text.Length;
            var categories = new WordBreakCategory[n];
            for (int i = 0; i < n; i++)
            {
                categories[i] = GetCategory(text[i]);
            }
            // breaks[p] is the gap before text[p], so slot n is the gap after the last character.
            // For an empty string both ends share slot 0, and the result holds no words and no
            // character boundaries.
            var breaks = new BreakKind[n + 1];
            breaks[0] = breaks[n] = BreakKind.Main;
            for (int i = 1; i < n; i++)
            {
                breaks[i] = GetBreak(text, categories, i);
            }

            // Main breaks cut the text into segments; those holding a letter or digit are words.
            var words = new List<Word>();
            var segmentIsWord = new bool[n];
            // end starts one past start, so every segment holds at least one character, and the
            // inner scan always stops because breaks[n] is Main.
            for (int start = 0; start < n;)
            {
                int end = start + 1;
                while (breaks[end] != BreakKind.Main)
                {
                    end++;
                }
                // char.IsLetterOrDigit decides, not the categories: a run of spaces is no word,
                // while an ideograph, which GetCategory makes Other, still is.
                bool isWord = false;
                for (int i = start; i < end && !isWord; i++)
                {
                    isWord = char.IsLetterOrDigit(text[i]);
                }
                for (int i = start; i < end; i++)
                {
                    segmentIsWord[i] = isWord;
                }
                if (isWord)
                {
                    words.Add(new Word(text.Substring(start, end - start), start));
                }
                start = end;
            }

            // Worked case "ab cd": main breaks fall at 0, 2, 3 and 5. Position 0 is MainInitial; 2
            // is MainFinal, since the space after it is no word but "b" before it is; 3 is
            // MainInitial; 5 is MainFinal.
            var boundaries = new WordBoundary[n + 1];
            for (int p = 0; p <= n; p++)
            {
                boundaries[p] = GetBoundary(text, breaks[p], p, segmentIsWord);
            }
            var characterBoundaries = new CharacterWordBoundaries[n];
            for (int i = 0; i < n; i++)
            {
                characterBoundaries[i] = new CharacterWordBoundaries(boundaries[i], boundaries[i + 1]);
            }
            return new WordBreakingResult(text, words, characterBoundaries);
        }

        private static WordBoundary GetBoundary(string text, BreakKind kind, int position, bool[] segmentIsWord)
        {
            switch (kind)
            {
                case BreakKind.Main:
                    // A word starting here wins over one ending here, so between "中" and "文", each
                    // its own word, the gap is MainInitial.
                    if (position < text.Length && segmentIsWord[position])
                    {
                        return WordBoundary.MainInitial;
                    }
                    return position > 0 && segmentIsWord[position - 1] ? WordBoundary.MainFinal : WordBoundary.MainOther;
                case BreakKind.Interword:
                    // Interword breaks are set only for gaps 1 to n - 1, so text[position] exists.
                    // In "a-b" the gap before the hyphen is InterwordFinal and the gap before "b"
                    // is InterwordInitial.
                    return char.IsLetterOrDigit(text[position]) ? WordBoundary.InterwordInitial : WordBoundary.InterwordFinal;
                default:
                    return WordBoundary.None;
            }
        }

        /// <summary>
        /// The kind of boundary between text[i - 1] and text[i].
        /// </summary>
        private BreakKind GetBreak(string text, WordBreakCategory[] c, int i)
        {
            WordBreakCategory left = c[i - 1], right = c[i];
            // WB3, WB3a and WB3b: a carriage return keeps its following line feed, and any newline
            // is cut off from both neighbours.
            if (left == WordBreakCategory.CarriageReturn && right == WordBreakCategory.LineFeed)
            {
                return BreakKind.None;
            }
            if (IsNewline(left) || IsNewline(right))
            {
                return BreakKind.Main;
            }
            // WB4: marks and format characters attach to what precedes them; the rules below skip
            // over them through Previous and Next.
            if (right == WordBreakCategory.Extend || right == WordBreakCategory.Format)
            {
                return BreakKind.None;
            }
            // a is the nearest earlier unit that is not Extend or Format; when only such units
            // precede, as in a text opening with a combining mark, nothing joins and the gap is a
            // main break.
            int a = Previous(c, i);
            if (a < 0)
            {
                return BreakKind.Main;
            }
            // AA and BB reach one unit further out on each side, None past either end, for the
            // rules that look across a middle character.
            int aa = Previous(c, a), bb = Next(c, i);
            WordBreakCategory A = c[a], B = right;
            WordBreakCategory AA = aa >= 0 ? c[aa] : WordBreakCategory.None;
            WordBreakCategory BB = bb >= 0 ? c[bb] : WordBreakCategory.None;

            // Checked before the UAX rules so it overrides them: the apostrophe in "it's" would
            // otherwise be joined with no break by WB6 and WB7. The first clause is the gap before
            // the interword character, the second the gap after it; digits and katakana count as
            // word characters, so "3-4" joins too.
            if ((IsInterwordChar(text[i]) && IsWordCategory(A) && IsWordCategory(BB))
                || (IsInterwordChar(text[a]) && IsWordCategory(AA) && IsWordCategory(B)))
            {
                return BreakKind.Interword;
            }
            // The first clause is the gap between a digit and the space, the second the gap after
            // the space. In "1 000" both are None and WB8 joins the zeros into one word; in "1
            // 0000" four digits follow, so both gaps become main breaks.
            if ((A == WordBreakCategory.Numeric && IsThousandSeparator(text, i))
                || (B == WordBreakCategory.Numeric && AA == WordBreakCategory.Numeric && IsThousandSeparator(text, a)))
            {
                return BreakKind.None;
            }
            bool joined =
                (IsAHLetter(A) && IsAHLetter(B))                                                   // WB5
                || (IsAHLetter(A) && IsMidLetterQ(B) && IsAHLetter(BB))                            // WB6
                || (IsAHLetter(AA) && IsMidLetterQ(A) && IsAHLetter(B))                            // WB7
                || (A == WordBreakCategory.Numeric && B == WordBreakCategory.Numeric)              // WB8
                || (IsAHLetter(A) && B == WordBreakCategory.Numeric)                               // WB9
                || (A == WordBreakCategory.Numeric && IsAHLetter(B))                               // WB10
                || (AA == WordBreakCategory.Numeric && IsMidNumQ(A) && B == WordBreakCategory.Numeric) // WB11
                || (A == WordBreakCategory.Numeric && IsMidNumQ(B) && BB == WordBreakCategory.Numeric) // WB12
                || (A == WordBreakCategory.Katakana && B == WordBreakCategory.Katakana)            // WB13
                || ((IsWordCategory(A) || A == WordBreakCategory.ExtendNumLet) && B == WordBreakCategory.ExtendNumLet) // WB13a
                || (A == WordBreakCategory.ExtendNumLet && IsWordCategory(B));                     // WB13b
            return joined ? BreakKind.None : BreakKind.Main;
        }

        /// <summary>
        /// A space after a digit and before exactly three digits, with SpaceIsThousandSeparator.
        /// </summary>
        private bool IsThousandSeparator(string text, int i)
        {
            // Only the four space characters listed can separate thousands, and only with the
            // option set.
            if ((_options & WordBreakOptions.SpaceIsThousandSeparator) == 0
                || (text[i] != ' ' && text[i] != '\u00A0' && text[i] != '\u202F' && text[i] != '\u2009'))
            {
                return false;
            }
            int digits = 0;
            // Counts the run of decimal digits right after the space, stopping at the text's end;
            // a fourth digit makes the answer false.
            while (i + 1 + digits < text.Length && char.IsDigit(text[i + 1 + digits]))
            {
                digits++;
            }
            return digits == 3;
        }

        private bool IsInterwordChar(char ch)
        {
            switch (ch)
            {
                case ':':
                case '\uFF1A':
                    return (_options & WordBreakOptions.ColonIsIWB) != 0;
                case '\'':
                case '\u2019':
                    return (_options & WordBreakOptions.ApostropheIsIWB) != 0;
                case '-':
                case '\u2010':
                case '\u2011':
                    return (_options & WordBreakOptions.HyphenMinusIsIWB) != 0;
                default:
                    return false;
            }
        }

        private static int Previous(WordBreakCategory[] c, int i)
        {
            int j = i - 1;
            while (j >= 0 && (c[j] == WordBreakCategory.Extend || c[j] == WordBreakCategory.Format))
            {
                j--;
            }
            return j;
        }

        private static int Next(WordBreakCategory[] c, int i)
        {
            int j = i + 1;
            while (j < c.Length && (c[j] == WordBreakCategory.Extend || c[j] == WordBreakCategory.Format))
            {
                j++;
            }
            return j < c.Length ? j : -1;
        }

        private static bool IsNewline(WordBreakCategory c)
        {
            return c == WordBreakCategory.CarriageReturn || c == WordBreakCategory.LineFeed || c == WordBreakCategory.Newline;
        }

        private static bool IsAHLetter(WordBreakCategory c)
        {
            return c == WordBreakCategory.Letter || c == WordBreakCategory.Hebrew_Letter;
        }

        private static bool IsWordCategory(WordBreakCategory c)
        {
            return IsAHLetter(c) || c == WordBreakCategory.Numeric || c == WordBreakCategory.Katakana;
        }

        private static bool IsMidLetterQ(WordBreakCategory c)
        {
            return c == WordBreakCategory.MidLetter || c == WordBreakCategory.MidNumLet || c == WordBreakCategory.Single_Quote;
        }

        private static bool IsMidNumQ(WordBreakCategory c)
        {
            return c == WordBreakCategory.MidNum || c == WordBreakCategory.MidNumLet || c == WordBreakCategory.Single_Quote;
        }

        /// <summary>
        /// The word break property of a character, close to UAX #29's table: ideographs, kana
        /// other than katakana and other scripts without spaces are Other, so each forms a word
        /// of its own. The colon and the hyphen are Other (they join words only as interword
        /// characters).
        /// </summary>
        private WordBreakCategory GetCategory(char ch)
        {
            switch (ch)
            {
                case '\r': return WordBreakCategory.CarriageReturn;
                case '\n': return WordBreakCategory.LineFeed;
                case '\v': case '\f': case '\u0085': case '\u2028': case '\u2029': return WordBreakCategory.Newline;
                case '"': return WordBreakCategory.Double_Quote;
                case '\'': return WordBreakCategory.Single_Quote;
                case '.': case '\u2018': case '\u2019': case '\u2024': case '\uFE52': case '\uFF07': case '\uFF0E':
                    return WordBreakCategory.MidNumLet;
                case '\u00B7': case '\u0387': case '\u05F4': case '\u2027': case '\uFE13': case '\uFE55':
                    return WordBreakCategory.MidLetter;
                case ',': case ';': case '\u037E': case '\u0589': case '\u060C': case '\u060D': case '\u066C':
                case '\u07F8': case '\u2044': case '\uFE10': case '\uFE14': case '\uFE50': case '\uFE54': case '\uFF0C': case '\uFF1B':
                    return WordBreakCategory.MidNum;
                // Zero-width non-joiner and joiner are Extend, so they attach to the preceding
                // unit.
                case '\u200C': case '\u200D': return WordBreakCategory.Extend;
                // U+200B has the Unicode Format category, under which it would be skipped like a
                // mark; as Other it breaks words.
                case '\u200B': return WordBreakCategory.Other;
            }
            // Tested before the category switch, which would make these letters Letter; as
            // Katakana they join one another by WB13 but not Latin letters.
            if ((ch >= '\u30A0' && ch <= '\u30FF') || (ch >= '\u31F0' && ch <= '\u31FF') || (ch >= '\uFF66' && ch <= '\uFF9F'))
            {
                return WordBreakCategory.Katakana;
            }
            // IsAHLetter treats Hebrew_Letter like Letter, so Hebrew letters join as other letters
            // do.
            if (ch >= '\u05D0' && ch <= '\u05F2')
            {
                return WordBreakCategory.Hebrew_Letter;
            }
            switch (CharUnicodeInfo.GetUnicodeCategory(ch))
            {
                case UnicodeCategory.DecimalDigitNumber:
                    return WordBreakCategory.Numeric;
                case UnicodeCategory.NonSpacingMark:
                case UnicodeCategory.SpacingCombiningMark:
                case UnicodeCategory.EnclosingMark:
                    return WordBreakCategory.Extend;
                case UnicodeCategory.Format:
                    return WordBreakCategory.Format;
                // Connector punctuation such as the underscore makes "a_b" one word by WB13a and
                // WB13b.
                case UnicodeCategory.ConnectorPunctuation:
                    return WordBreakCategory.ExtendNumLet;
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.LowercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                case UnicodeCategory.ModifierLetter:
                case UnicodeCategory.OtherLetter:
                    // No rule joins Other with anything, so letters of these scripts split one per
                    // unit, while their combining marks, being Extend, still attach.
                    return IsNoSpaceScript(ch) ? WordBreakCategory.Other : WordBreakCategory.Letter;
                default:
                    return WordBreakCategory.Other;
            }
        }

        /// <summary>
        /// Scripts written without spaces between words: Thai, Lao, Myanmar, Khmer, Hiragana and
        /// the CJK ideographs.
        /// </summary>
        private static bool IsNoSpaceScript(char ch)
        {
            return (ch >= '\u0E00' && ch <= '\u0EFF') || (ch >= '\u1000' && ch <= '\u109F') || (ch >= '\u1780' && ch <= '\u17FF')
                || (ch >= '\u3040' && ch <= '\u309F') || (ch >= '\u3400' && ch <= '\u4DBF') || (ch >= '\u4E00' && ch <= '\u9FFF')
                || (ch >= '\uF900' && ch <= '\uFAFF');
        }
    }
}
