/*
 * Kinds of entry in a color selector, from normal color (0) to custom-color prompt (5).
 */
namespace JaldeNia.UI
{
    internal enum ColorSelectorColorType
    {
        NormalColor = 0,
        AnyColor = 1,
        DoNotHighlight = 2,
        SelectionColor = 3,
        AutomaticFontColor = 4,
        SelectCustomColorPrompt = 5
    }
}
