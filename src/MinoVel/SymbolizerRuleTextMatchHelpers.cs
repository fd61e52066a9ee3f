/*
 * Sorts rule text matches in place by their start position. Among matches with the same start, the
 * one that ends later comes first, and null entries sort to the front.
 */
using System.Collections.Generic;

namespace MinoVel
{
    internal class SymbolizerRuleTextMatchHelpers
    {
        public static void SortMatches(List<SymbolizerRuleTextMatch> matches)
        {
            // A null list or a list of one item is returned unchanged.
            if (matches == null || matches.Count <= 1)
            {
                return;
            }

            matches.Sort(CompareMatchesByMatchPosition);
        }

        private static int CompareMatchesByMatchPosition(SymbolizerRuleTextMatch x, SymbolizerRuleTextMatch y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            var startComp = x.MatchStart.CompareTo(y.MatchStart);
            // For example, matches 5–9 and 5–12 sort as 5–12 then 5–9, because y.MatchEnd is
            // compared against x.MatchEnd. List.Sort is not stable, so matches with equal start
            // and end have no guaranteed order.
            if (startComp == 0)
            {
                // Starts are equal
                //   the match that ends later comes earlier in the sort
                return y.MatchEnd.CompareTo(x.MatchEnd);
            }
            return startComp;
        }
    }
}
