namespace MinoVel
{
    internal enum SearchableTextItemType
    {
        /// <summary>
        /// Matched as literal text.
        /// </summary>
        Text,           // The text to search is a straight string
        RegularExpression   // The text to search is a regex string
    }
}
