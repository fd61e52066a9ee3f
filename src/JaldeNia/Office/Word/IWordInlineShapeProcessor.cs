/*
 * Handles one Word inline shape per Process call, returning bool, with Validate, a settable
 * CancellationToken and an IsCancelled flag.
 */
using System.Threading;

namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    internal interface IWordInlineShapeProcessor
    {
        bool Process(Word.InlineShape inlineShape);
        bool IsCancelled { get; }
        CancellationToken CancellationToken { get; set; }
        bool Validate();
    }
}
