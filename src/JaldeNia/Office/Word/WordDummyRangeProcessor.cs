/*
 * A range processor that does nothing and reports success for every range.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    class WordDummyRangeProcessor : WordRangeProcessorBase
    {
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            return true;
        }
    }
}
