/*
 * How a Word color is specified: RGB, automatic, system, theme or undefined.
 */
using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    internal enum ColorType {
        RGB,
        Automatic,
        System,
        Theme,
        Undefined
    };
}
