/*
 * Counts words and characters in a text and holds the three totals as a value that can be summed
 * with +. GetStatistics checks its input, hands word counting to one shared word-breaker instance,
 * and counts characters by text elements rather than UTF-16 code units.
 */
using System;
using System.Globalization;

namespace MinoVel
{
    internal class WordRevisionCountStatistics
    {
        /// <summary>
        /// Created once for the type and reused by every GetStatistics call, so word counting
        /// always uses this same option set.
        /// </summary>
        private static JaldeNia.Globalization.WordBreaker.WordBreaker _wordCounter = new 
            JaldeNia.Globalization.WordBreaker.WordBreaker(
                JaldeNia.Globalization.WordBreaker.WordBreakOptions.ColonIsIWB
              | JaldeNia.Globalization.WordBreaker.WordBreakOptions.ApostropheIsIWB
              | JaldeNia.Globalization.WordBreaker.WordBreakOptions.HyphenMinusIsIWB
              | JaldeNia.Globalization.WordBreaker.WordBreakOptions.SpaceIsThousandSeparator
                );
        public WordRevisionCountStatistics(int wordCount, int charCount, int charCountNoSpaces)
        {
            WordCount = wordCount;
            CharacterCount = charCount;
            CharacterCountNoSpaces = charCountNoSpaces;
        }
        /// <summary>
        /// Adds the totals field by field into a new instance and leaves both operands unchanged;
        /// e.g. (3,10,8) + (2,5,4) gives (5,15,12).
        /// </summary>
        public static WordRevisionCountStatistics operator +(WordRevisionCountStatistics stats1, 
            WordRevisionCountStatistics stats2)
            => new WordRevisionCountStatistics(stats1.WordCount + stats2.WordCount,
                                                   stats1.CharacterCount + stats2.CharacterCount,
                                                   stats1.CharacterCountNoSpaces + stats2.CharacterCountNoSpaces);
        public int WordCount { get; set; }
        public int CharacterCount { get; set; }
        public int CharacterCountNoSpaces { get; set; }
        public override string ToString()
            => string.Format("Words={0} / Characters={1} / Characters with spaces={2}", WordCount, CharacterCountNoSpaces, CharacterCount);
        public static WordRevisionCountStatistics GetStatistics(string text, WordRevisionCountStatisticsOptions options)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Options are combined flags; None would request nothing, so it throws, while any
            // other combination is accepted and totals not requested come back as 0.
            if (options == WordRevisionCountStatisticsOptions.None)
            {
                throw new ArgumentOutOfRangeException("options", "Options parameter cannot be None.");
            }

            // Empty text returns all zeros without calling the word breaker; because this check
            // runs after the None check, None still throws for empty text.
            if (text == String.Empty)
            {
                return new WordRevisionCountStatistics(0, 0, 0);
            }

            int wordCount = 0;
            int characterCount = 0;
            int characterCountWithoutWhitespaces = 0;

            if ((options & WordRevisionCountStatisticsOptions.WordCount) == WordRevisionCountStatisticsOptions.WordCount)
            {
                wordCount = _wordCounter.Process(text).WordCount;
            }

            bool withCharCount = (options & WordRevisionCountStatisticsOptions.CharCount) == WordRevisionCountStatisticsOptions.CharCount;
            bool withCharCountNoSpaces = (options & WordRevisionCountStatisticsOptions.CharCountNoSpaces) == WordRevisionCountStatisticsOptions.CharCountNoSpaces;

            if (withCharCount || withCharCountNoSpaces)
            {
                // Walks text elements, so a base letter with combining marks or a surrogate pair
                // counts as one character; e.g. "a b" yields three elements.
                TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(text);
                while (enumerator.MoveNext())
                {
                    string currentTextSegment = enumerator.GetTextElement();
                    if (!String.IsNullOrEmpty(currentTextSegment))
                    {
                        characterCount++;

                        if (String.IsNullOrWhiteSpace(currentTextSegment))
                        {
                            // This counter holds whitespace-only elements, not the others; the
                            // result subtracts it from the total, so "a b" gives 3 with spaces and
                            // 2 without.
                            characterCountWithoutWhitespaces++;
                        }
                    }
                }
            }

            return new WordRevisionCountStatistics(wordCount,
                                  withCharCount ? characterCount : 0,
                                  withCharCountNoSpaces ? (characterCount - characterCountWithoutWhitespaces) : 0);
        }
    }
}
