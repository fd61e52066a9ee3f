/*
 * Records one counted piece of revision text: its item kind, the text, the revision type, its
 * untrimmed start and end, and count statistics for the text. One constructor validates its input
 * and works out the statistics from the item kind. The other validates the same way but takes
 * ready-made statistics. StoryRangeIndex is set by neither constructor and stays 0 until assigned.
 */
using System;

namespace MinoVel
{
    internal class WordRevisionStatsItem
    {
        public WordRevisionStatsItem()
        {
        }

        /// <summary>
        /// The text must be non-null, and both enum values must be defined members, or the
        /// constructor throws. The range ends are stored without any check, including start after
        /// end.
        /// </summary>
        public WordRevisionStatsItem(WordRevisionStatsItemType type, string text, CountableWordRevisionType revisionType,
            int nonTrimmedRangeStart, int nonTrimmedRangeEnd)
            : this()
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (!Enum.IsDefined(typeof(WordRevisionStatsItemType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            if (!Enum.IsDefined(typeof(CountableWordRevisionType), revisionType))
            {
                throw new ArgumentOutOfRangeException("revisionType");
            }

            Type = type;
            Text = text;
            RevisionType = revisionType;
            NonTrimmedRangeStart = nonTrimmedRangeStart;
            NonTrimmedRangeEnd = nonTrimmedRangeEnd;

            // Whitespace items skip counting. They take the text length as the middle of the three
            // values and zeros for the other two, so a run of three spaces gives (0, 3, 0).
            if (type == WordRevisionStatsItemType.Whitespaces || type == WordRevisionStatsItemType.WhitespaceOnlyRevision)
            {
                Statistics = new WordRevisionCountStatistics(0, text.Length, 0);
            }
            else if (type == WordRevisionStatsItemType.Characters
                || type == WordRevisionStatsItemType.PunctuationWhitespaces
                || type == WordRevisionStatsItemType.PunctuationOnlyRevision
                || type == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
            {
                // Character and punctuation kinds request only the two character counts, with and
                // without spaces. Every other kind uses the Default options.
                Statistics = WordRevisionCountStatistics.GetStatistics(
                    text, WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
            }
            else
            {
                Statistics = WordRevisionCountStatistics.GetStatistics(
                    text, WordRevisionCountStatisticsOptions.Default);
            }
        }

        /// <summary>
        /// Runs the same three checks as the other constructor, but stores stats exactly as given,
        /// including null, and never recomputes it from the text.
        /// </summary>
        public WordRevisionStatsItem(WordRevisionStatsItemType type, string text, CountableWordRevisionType revisionType,
            WordRevisionCountStatistics stats, int nonTrimmedRangeStart, int nonTrimmedRangeEnd)
            : this()
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (!Enum.IsDefined(typeof(WordRevisionStatsItemType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            if (!Enum.IsDefined(typeof(CountableWordRevisionType), revisionType))
            {
                throw new ArgumentOutOfRangeException("revisionType");
            }

            Type = type;
            Text = text;
            RevisionType = revisionType;
            NonTrimmedRangeStart = nonTrimmedRangeStart;
            NonTrimmedRangeEnd = nonTrimmedRangeEnd;
            Statistics = stats;
        }

        public WordRevisionStatsItemType Type { get; set; }

        public WordRevisionCountStatistics Statistics { get; set; }

        public CountableWordRevisionType RevisionType { get; set; }

        public string Text { get; set; }

        public int NonTrimmedRangeStart { get; set; }

        public int NonTrimmedRangeEnd { get; set; }

        public int StoryRangeIndex { get; set; }
    }
}
