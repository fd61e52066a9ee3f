/*
 * Two ways to present results: sorted normally or grouped by type.
 */
namespace JaldeNia.Common
{
    internal enum ResultAppearanceMode
    {
        SortNormal,
        GroupByType
    }
}
