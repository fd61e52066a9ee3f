namespace JaldeNia.Office.Word
{
    /// <summary>
    /// <see cref="IMatchedTextRangeInfo"/> helpers.
    /// </summary>
    internal static class MatchedTextRangeInfoHelpers
    {
        /// <summary>
        /// Orders matches by MatchStart and, at the same start, by MatchEnd (both ascending), so
        /// of two matches starting together the longer one comes last. Null sorts first.
        /// </summary>
        public static int CompareMatches(IMatchedTextRangeInfo x, IMatchedTextRangeInfo y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            int result = x.MatchStart.CompareTo(y.MatchStart);
            return result != 0 ? result : x.MatchEnd.CompareTo(y.MatchEnd);
        }
    }
}
