/*
 * Counterpart of the inline-shape processor for Word.Shape objects, with the same Process,
 * Validate and cancellation members.
 */
using System.Threading;

namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    internal interface IWordShapeProcessor
    {
        bool Process(Word.Shape shape);
        bool IsCancelled { get; }
        CancellationToken CancellationToken { get; set; }
        bool Validate();
    }
}
