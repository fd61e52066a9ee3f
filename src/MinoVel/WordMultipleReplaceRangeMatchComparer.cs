using System;
using System.Collections.Generic;
using JaldeNia.Office.Word;

namespace MinoVel {

    /// <summary>
    ///   Represents a class that can compare <see cref="WordMultipleReplaceRangeMatch"/> instances.
    /// </summary>
    internal class WordMultipleReplaceRangeMatchComparer : IComparer<WordMultipleReplaceRangeMatch> {

        /// <summary>
        ///   Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of <paramref name="x" /> and <paramref name="y" />, as shown in the following table.
        /// Value | Meaning
        /// <paramref name="x"/> is less than <paramref name="y" /> | - 1
        /// <paramref name="x" /> equals <paramref name="y" /> | 0
        /// <paramref name="x" /> is greater than <paramref name="y" /> | 1
        /// </returns>
        public int Compare(WordMultipleReplaceRangeMatch x, WordMultipleReplaceRangeMatch y) {
            // Reference equality first, so identical entries and two nulls compare as equal.
            if (x == y) {
                return 0;
            }
            // Null sorts before any match.
            if (x == null) {
                return -1;
            }
            if (y == null) {
                return 1;
            }

            // Ordering follows the range bounds, which gives the document order that the adjacency
            // check in the processor relies on.
            return x.RangeBounds.CompareTo(y.RangeBounds);
        }
    }
}
