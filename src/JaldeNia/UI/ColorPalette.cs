/*
 * Which color palette to show: Word2003 (0) or Word2007 (1).
 */
namespace JaldeNia.UI
{
    internal enum ColorPalette
    {
        Word2003 = 0,
        Word2007 = 1
    }
}
