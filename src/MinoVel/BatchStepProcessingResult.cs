/*
 * Pairs one batch step's key and display title with the result it produced.
 */
using JaldeNia.Common;

namespace MinoVel
    {
    internal class BatchStepProcessingResult
        {
        public string StepKey { get; set; }
        public string StepTitle { get; set; }
        public IDocumentProcessingResult Result { get; set; }
        }
    } // namespace MinoVel
