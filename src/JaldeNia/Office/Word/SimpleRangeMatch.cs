using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia.DataStructures.RangeTree;
using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Class used for holding <see cref="Range"/> ranges along with relevant match information from other objects (<see cref="StringTable"/>, find/replace objects...).
    /// IMPORTANT: pay attention to releasing COM objects!
    /// </summary>
    internal class SimpleRangeMatch : IMatchedTextRangeInfo, IRangeProvider<int>, IRangeBoundsInvalidate
    {
        /// <summary>
        /// This COM object is owned by the match; the filter helpers release it and set it to null
        /// when the match is dropped.
        /// </summary>
        public Range Range { get; set; }
        public int MatchStart { get; set; }
        public int MatchEnd { get; set; }
        public string MatchText { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// Only the match bounds are taken from the range; MatchText, IsValid and the cached
        /// RangeBounds are left as they are.
        /// </summary>
        public void SetFromRange(Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            Range = range;
            MatchStart = range.Start;
            MatchEnd = range.End;
        }
        
        #region IRangeProvider
        public object SearchItem { get; set; }
        private RangeBounds<int> _rangeBounds;
        public RangeBounds<int> RangeBounds
        {
            get
            {
                // Bounds are computed once and cached; after the Range moves, call
                // InvalidateRangeBounds or the tree will see stale values.
                if (_rangeBounds == null)
                {
                    if (Range == null)
                    {
                        // A match without a Range gets empty bounds at 0 so tree queries do not
                        // dereference null.
                        _rangeBounds = new RangeBounds<int>(0, 0);
                    }
                    else
                    {
                        _rangeBounds = new RangeBounds<int>(Range.Start, Range.End);
                    }
                }
                return _rangeBounds;
            }
        }
        #endregion
        #region IRangeBoundsInvalidate
        public void InvalidateRangeBounds() => _rangeBounds = null;
        #endregion
    }
    
    
    /// <summary>
    /// <see cref="SimpleRangeMatch"/> object helpers.
    /// </summary>
    internal static class SimpleRangeMatchHelpers
    {
        /// <summary>
        /// Gets balanced search tree of the matches. Call <see cref="SortAndFilterRegexMatches"/> first.
        /// </summary>
        /// <param name="matches">SimpleMatchInfo collection.</param>
        /// <returns>Balanced search tree.</returns>
        public static RangeTree<int, SimpleRangeMatch> GetMatchesRangeTree(IEnumerable<SimpleRangeMatch> matches)
        {
            var matches_range_tree = new RangeTree<int, SimpleRangeMatch>(
                new SimpleRangeMatchComparer());
            if (matches != null)
            {
                // Build on these matches after sorting and filtering so that invalid overlapping
                // matches are not mixed in.
                matches_range_tree.Add(matches);
                matches_range_tree.Rebuild();
            }
            return matches_range_tree;
        }
        
        /// <summary>
        /// Sorts matches (ascending) and removes all conflicting including duplicates.
        /// So if matches.[0] becomes valid any other matches range that conflicts with it is marked invalid.
        /// </summary>
        /// <param name="matches">SimpleMatchInfo collection to sort and filter.</param>
        /// <remarks>The conflicting matches are freed from COM resources.</remarks>
        public static void SortAndFilterAllMatchesEx(List<SimpleRangeMatch> matches)
        {
            // A single match is not re-validated, so its IsValid stays as it was.
            if (matches == null || matches.Count <= 1)
                return;
            matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
            var last_valid = -1;
            for (var match_index = 0; match_index < matches.Count; match_index++)
            {
                var current_match = matches[match_index];
                // Leading invalid matches are skipped until the first valid one becomes the
                // reference.
                if (last_valid == -1)
                {
                    if (current_match.IsValid)
                        last_valid = match_index;
                    continue;
                }

                if (!current_match.IsValid)
                    continue;
                // Simple Match conflict resolution. For usage examples see MatchedTextRangeInfoHelpers.SortAndFilterAllMatches.
                if (current_match.MatchStart == matches[last_valid].MatchStart)
                {
                    // At equal start the longer match wins, e.g. 10-20 replaces 10-15, and the
                    // shorter one is released.
                    if (current_match.MatchEnd > matches[last_valid].MatchEnd)
                    {
                        matches[last_valid].IsValid = false;
                        // This is also the right time to release COM resources.
                        if (matches[last_valid].Range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(matches[last_valid].Range);
                            matches[last_valid].Range = null;
                        }

                        last_valid = match_index;
                    }
                    else
                    {
                        current_match.IsValid = false;
                        if (current_match.Range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(current_match.Range);
                            current_match.Range = null;
                        }
                    }

                }
                else if (current_match.MatchStart < matches[last_valid].MatchEnd)
                {
                    current_match.IsValid = false;
                    if (current_match.Range != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(current_match.Range);
                        current_match.Range = null;
                    }
                }
                else
                {
                    last_valid = match_index;
                }
            }
        }
        
        /// <summary>
        /// Sorts regular matches by SimpleMatchInfo.MatchStart property (ascending).
        /// Doesn't mark conflicting matches invalid and doesn't release COM resources.
        /// </summary>
        /// <param name="matches">List of SimpleMatchInfo objects to sort.</param>
        public static void SortRegexMatches(List<SimpleRangeMatch> matches)
        {
            if (matches == null || matches.Count <= 1)
                return;
            matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
        }
        
        /// <summary>
        /// Sorts and filters regular matches by SimpleRangeMatch.MatchStart
        /// and if overlapping by SimpleRangeMatch.MatchEnd property (ascending).
        /// Marks invalid all conflicting matches.
        /// </summary>
        /// <param name="matches">List of SimpleRangeMatch objects to sort.</param>
        public static void SortAndFilterRegexMatches(List<SimpleRangeMatch> matches)
        {
            if (matches == null)
                return;
            if (matches.Count > 1)
                matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
            if(matches.Count > 0)
            {
                // Unlike the Ex variant this ignores incoming IsValid and re-derives every flag,
                // always keeping the first sorted match.
                var last_valid = 0;
                matches[0].IsValid = true;
                if (matches.Count > 1)
                {
                    for (var c = 1; c < matches.Count; c++)
                    {
                        // Every later match starts invalid and is only re-validated when it wins a
                        // tie or lies clear of the last kept match.
                        matches[c].IsValid = false; // have to invalidate in case of full match
                        if (matches[c].MatchStart == matches[last_valid].MatchStart)
                        {
                            // At equal start the longer match is kept, e.g. 5-12 replaces 5-8; no
                            // COM ranges are released here.
                            if (matches[c].MatchEnd > matches[last_valid].MatchEnd)
                            {
                                matches[last_valid].IsValid = false;
                                matches[c].IsValid = true;
                                last_valid = c;
                            }
                        }
                        else if (matches[c].MatchStart > matches[last_valid].MatchEnd)
                        {
                            matches[c].IsValid = true;
                            last_valid = c;
                        }
                    }
                }
            }
        }
    }
}
