using System.Threading;
using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Same contract as the inline shape processor, for floating shapes.
    /// </summary>
    internal interface IWordShapeProcessor
    {
        bool Process(Word.Shape shape);
        bool IsCancelled { get; }
        CancellationToken CancellationToken { get; set; }
        bool Validate();
    }
}
