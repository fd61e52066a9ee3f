namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// The boundaries on either side of one character of a processed text.
    /// </summary>
    internal struct CharacterWordBoundaries
    {
        public CharacterWordBoundaries(WordBoundary before, WordBoundary after)
        {
            WordBoundaryBefore = before;
            WordBoundaryAfter = after;
        }

        public WordBoundary WordBoundaryBefore { get; }

        public WordBoundary WordBoundaryAfter { get; }
    }
}
