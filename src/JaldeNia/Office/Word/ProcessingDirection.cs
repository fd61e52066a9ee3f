/*
 * Processing direction: Forward (0) or Backward (1).
 */
using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    internal enum ProcessingDirection
    {
        Forward,
        Backward
    }
}
