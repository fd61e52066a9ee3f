/*
 * Processor for a Word range within a WordDocumentSelection, with the same Process, Validate and
 * cancellation members as the shape processors, plus a settable IsProtectedDocument flag.
 */
using System;
using System.Threading;

namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    internal interface IWordRangeProcessor
    {
        bool Process(Word.Range range, WordDocumentSelection selection);
        bool IsCancelled { get; }
        CancellationToken CancellationToken { get; set; }
        bool Validate();

        bool IsProtectedDocument { get; set; }
    }
}
