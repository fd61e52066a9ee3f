/*
 * Search box input mode: plain text (0) or regular expression (1).
 */
namespace JaldeNia.UI
{
    internal enum SearchExpressionTextBoxMode
    {
        Text = 0,
        Regex = 1
    }
}
