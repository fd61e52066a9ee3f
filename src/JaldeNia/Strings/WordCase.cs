namespace JaldeNia.Strings
{
    /// <summary>
    /// Zero means no case, as for an empty string. SentenceCase treats . ! and ? as sentence ends.
    /// </summary>
    internal enum WordCase
    {
        /// <summary>
        /// No case specified (empty string).
        /// </summary>
        None = 0,

        LowerCase = 1,
        UpperCase = 2,

        /// <summary>
        /// First letter capitalized, others lowercase.
        /// </summary>
        ProperCase = 3,

        /// <summary>
        /// Letters not in any definite general case.
        /// </summary>
        MixedCase = 4,

        /// <summary>
        /// Case consistent with the start of a sentence.
        /// First letter capitalized first word, others lowercase.
        /// Sentences ended with one of: . ! ?
        /// </summary>
        SentenceCase = 5,

        /// <summary>
        /// Words capitalized. This is more of a list case - are
        /// certain words capitalized or have caps in them even.
        /// </summary>
        TitleCase = 6
    }
}
