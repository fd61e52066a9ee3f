using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Counts the ranges a WordDocumentProcessor hands it, leaving them unchanged; used to size
    /// progress before the real pass.
    /// </summary>
    class WordCountingRangeProcessor : WordRangeProcessorBase
    {
        public int Count { get; private set; }

        /// <summary>
        /// Counts the range and accepts it.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            Count++;
            return true;
        }
    }
}
