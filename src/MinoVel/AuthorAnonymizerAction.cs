namespace MinoVel
{
    /// <summary>
    /// What the author anonymizer does with the authors it finds.
    /// </summary>
    internal enum AuthorAnonymizerAction
    {
        /// <summary>
        /// Replaces the listed authors (or every author when the list is empty) with the new name.
        /// </summary>
        Update = 0,

        /// <summary>
        /// Replaces every author with the new name.
        /// </summary>
        RemoveAll
    }
}
