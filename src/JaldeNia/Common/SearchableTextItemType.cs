/*
 * Whether a search item's text is plain text (0) or a regular expression (1).
 */
namespace JaldeNia.Common
{
    internal enum SearchableTextItemType
    {
        Text = 0,
        RegularExpression = 1
    }
}
