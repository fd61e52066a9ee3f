namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// Kinds of Word Boundary type that can be used to help determine whether we're at the beginning or end of a word.
    /// Also includes None boundary type for cases where boundary isn't found.
    /// </summary>
    internal enum WordBoundary
    {
        /// <summary>
        /// None is zero and marks the case where no boundary was found.
        /// </summary>
        None = 0,
        MainInitial,
        MainFinal,
        MainOther,
        InterwordInitial,
        InterwordFinal,
    };
}
