/*
 * Color set a selector shows; None is 0 and the default.
 */
namespace JaldeNia.UI
{
    internal enum ColorSelectorMode
    {
        None = 0,
        WordHighlightColors = 1,
        WordFontColors = 2,
        CustomColors = 3
    }
}
