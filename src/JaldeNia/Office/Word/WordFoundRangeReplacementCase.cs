/*
 * How to case replacement text: mixed, all uppercase, or first letter uppercase.
 */
using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    internal enum WordFoundRangeReplacementCase
    {
        Mixed,
        AllUppercase,
        FirstCharUppercase
    }
}
