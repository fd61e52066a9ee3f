/*
 * Plain container pairing a list of stats items with three counts of distinct changes.
 */
using System.Collections.Generic;

namespace MinoVel
{
    class WordRevisionAnalysisResults
    {
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        public List<WordRevisionStatsItem> ExtractedStatsItems { get; set; }

        public int DistinctInsertions { get; set; }
        public int DistinctDeletions { get; set; }
        public int DistinctMoves { get; set; }
    }
}
