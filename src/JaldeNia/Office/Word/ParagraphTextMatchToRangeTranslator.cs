using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Turns matches found in a paragraph's text (MatchStart and MatchEnd are offsets into
    /// paraRange.Text, MatchEnd inclusive) into Word ranges. A text offset is usually the
    /// paragraph start plus the offset, but fields, hidden text and objects can make Text and
    /// document positions drift apart; then the offsets are mapped through the paragraph's
    /// characters, each of which knows its position and its text.
    /// </summary>
    internal static class ParagraphTextMatchToRangeTranslator
    {
        /// <summary>
        /// Gives every valid match its range (through SetFromRange, so MatchStart and MatchEnd
        /// become the range's document positions, MatchEnd exclusive). A match whose range text
        /// differs from MatchText is marked invalid.
        /// </summary>
        /// <param name="paraRange">The paragraph whose Text the offsets refer to.</param>
        /// <param name="app">The Word application (kept by the callers' signature).</param>
        /// <param name="wordVersion">Word's major version (kept by the callers' signature).</param>
        /// <param name="matches">Matches, sorted; invalid ones are skipped.</param>
        /// <param name="isEarlyStyleSearch">Map every offset through the characters at once
        /// instead of trying the plain offsets first.</param>
        /// <param name="allowExceptionForRefetchMatchedRange">When the plain offsets give a
        /// range with other text, fetch the range again through the characters; without it such
        /// a match is marked invalid.</param>
        /// <param name="paraStart">The paragraph's start position if the caller has it, -1 to
        /// read it from paraRange.</param>
        /// <param name="paraEnd">The paragraph's end position if the caller has it, -1 to read it
        /// from paraRange; no range goes past it.</param>
        public static void SetMatchRanges(Range paraRange, Application app, int wordVersion, List<IMatchedTextRangeInfo> matches,
            bool isEarlyStyleSearch, bool allowExceptionForRefetchMatchedRange, int paraStart = -1, int paraEnd = -1)
        {
            if (paraRange == null)
                throw new ArgumentNullException("paraRange");
            if (matches == null || matches.Count == 0)
                return;

            if (paraStart < 0)
                paraStart = paraRange.Start;
            if (paraEnd < 0)
                paraEnd = paraRange.End;

            int[] starts = null;
            int[] ends = null;
            foreach (IMatchedTextRangeInfo match in matches)
            {
                if (match == null || !match.IsValid)
                    continue;

                Range range = null;
                if (!isEarlyStyleSearch)
                    range = GetCheckedRange(paraRange, match, paraStart + match.MatchStart, paraStart + match.MatchEnd + 1, paraEnd);

                if (range == null && (isEarlyStyleSearch || allowExceptionForRefetchMatchedRange))
                {
                    if (starts == null)
                        GetCharacterPositions(paraRange, out starts, out ends);
                    int start, end;
                    if (TryGetMatchPositions(starts, ends, match.MatchStart, match.MatchEnd, out start, out end))
                        range = GetCheckedRange(paraRange, match, start, end, paraEnd);
                }

                if (match.Range != null && !ReferenceEquals(match.Range, range))
                    OfficeHelpers.ReleaseComObject(match.Range);
                if (range != null)
                {
                    match.SetFromRange(range);
                }
                else
                {
                    match.Range = null;
                    match.IsValid = false;
                }
            }
        }

        /// <summary>
        /// Document positions of the match at text offsets matchStart to matchEnd (inclusive):
        /// from the start of the character holding the first offset to the end of the one holding
        /// the last. False when an offset is outside the text.
        /// </summary>
        public static bool TryGetMatchPositions(int[] starts, int[] ends, int matchStart, int matchEnd, out int start, out int end)
        {
            start = end = -1;
            if (starts == null || ends == null || matchStart < 0 || matchEnd < matchStart || matchEnd >= starts.Length)
                return false;
            start = starts[matchStart];
            end = ends[matchEnd];
            return true;
        }

        /// <summary>
        /// For each offset of the characters' text, joined in order, the start and end position
        /// of the character it comes from. A character with no text (such as hidden text Word
        /// leaves out) adds no offset; one whose text is longer than one (a field shown by its
        /// result) gives all its offsets its own bounds.
        /// </summary>
        public static void GetOffsetPositions(IEnumerable<Tuple<int, int, string>> characters, out int[] starts, out int[] ends)
        {
            var startList = new List<int>();
            var endList = new List<int>();
            foreach (var character in characters)
            {
                int length = character.Item3 == null ? 0 : character.Item3.Length;
                for (int i = 0; i < length; i++)
                {
                    startList.Add(character.Item1);
                    endList.Add(character.Item2);
                }
            }
            starts = startList.ToArray();
            ends = endList.ToArray();
        }

        private static void GetCharacterPositions(Range paraRange, out int[] starts, out int[] ends)
        {
            var characters = new List<Tuple<int, int, string>>();
            Characters paraCharacters = null;
            try
            {
                paraCharacters = paraRange.Characters;
                foreach (object item in paraCharacters)
                {
                    var character = item as Range;
                    if (character == null)
                        continue;
                    characters.Add(Tuple.Create(character.Start, character.End, character.Text));
                    OfficeHelpers.ReleaseComObject(character);
                }
            }
            finally
            {
                if (paraCharacters != null)
                    OfficeHelpers.ReleaseComObject(paraCharacters);
            }
            GetOffsetPositions(characters, out starts, out ends);
        }

        /// <summary>
        /// A duplicate of paraRange set to start..end, or null (released) when it would pass the
        /// paragraph end or its text is not the match's text.
        /// </summary>
        private static Range GetCheckedRange(Range paraRange, IMatchedTextRangeInfo match, int start, int end, int paraEnd)
        {
            if (start < 0 || end <= start || end > paraEnd)
                return null;
            Range range = paraRange.Duplicate;
            range.SetRange(start, end);
            if (string.Equals(range.Text, match.MatchText, StringComparison.Ordinal))
                return range;
            OfficeHelpers.ReleaseComObject(range);
            return null;
        }
    }
}
