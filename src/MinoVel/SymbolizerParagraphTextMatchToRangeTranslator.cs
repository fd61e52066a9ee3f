using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Gives the rule hits found in a paragraph's text their Word ranges. Offsets (inclusive) are
    /// taken from the paragraph start; when fields, hidden text or objects make the text and the
    /// document positions drift apart, they are mapped through the paragraph's characters.
    /// </summary>
    internal static class SymbolizerParagraphTextMatchToRangeTranslator
    {
        /// <summary>
        /// Sets MatchRange and ContextRange of every match; a match whose text cannot be found at
        /// its place gets neither (the caller drops matches without a range).
        /// </summary>
        public static void SetMatchRanges(Range paraRange, Application app, int wordVersion, List<SymbolizerRuleTextMatch> matches)
        {
            if (paraRange == null) { throw new ArgumentNullException("paraRange"); }
            if (matches == null || matches.Count == 0) { return; }

            var map = new RangePositionMap(paraRange);
            foreach (SymbolizerRuleTextMatch match in matches)
            {
                if (match == null) { continue; }
                match.MatchRange = map.GetRange(match.MatchStart, match.MatchEnd, match.MatchText);
                if (match.MatchRange != null)
                {
                    match.ContextRange = map.GetRange(match.ContextStart, match.ContextEnd, match.ContextText);
                }
            }
        }

        /// <summary>
        /// Maps offsets of a range's text to document positions.
        /// </summary>
        internal class RangePositionMap
        {
            private readonly Range _paraRange;
            private readonly int _paraStart;
            private readonly int _paraEnd;
            private List<int> _starts;
            private List<int> _ends;

            public RangePositionMap(Range paraRange)
            {
                _paraRange = paraRange;
                _paraStart = paraRange.Start;
                _paraEnd = paraRange.End;
            }

            /// <summary>
            /// The range of text offsets first to last (inclusive), or null.
            /// </summary>
            public Range GetRange(int first, int last, string text)
            {
                if (first < 0 || last < first) { return null; }
                Range range = GetCheckedRange(_paraStart + first, _paraStart + last + 1, text);
                if (range != null) { return range; }

                if (_starts == null) { ReadCharacters(); }
                if (last >= _starts.Count) { return null; }
                return GetCheckedRange(_starts[first], _ends[last], text);
            }

            private Range GetCheckedRange(int start, int end, string text)
            {
                if (start < _paraStart || end <= start || end > _paraEnd) { return null; }
                Range range = _paraRange.Duplicate;
                range.SetRange(start, end);
                if (text == null || string.Equals(range.Text, text, StringComparison.Ordinal)) { return range; }
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                return null;
            }

            /// <summary>
            /// For each offset of the paragraph's text the bounds of the character it comes from;
            /// a character without text adds none, one shown by longer text adds one per offset.
            /// </summary>
            private void ReadCharacters()
            {
                _starts = new List<int>();
                _ends = new List<int>();
                Characters characters = null;
                try
                {
                    characters = _paraRange.Characters;
                    foreach (object item in characters)
                    {
                        var character = item as Range;
                        if (character == null) { continue; }
                        string text = character.Text ?? string.Empty;
                        for (int i = 0; i < text.Length; i++)
                        {
                            _starts.Add(character.Start);
                            _ends.Add(character.End);
                        }
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(character);
                    }
                }
                finally
                {
                    if (characters != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(characters); }
                }
            }
        }
    }
}
