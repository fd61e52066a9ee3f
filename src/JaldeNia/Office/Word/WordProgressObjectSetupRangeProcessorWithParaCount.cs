using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Progress;


namespace JaldeNia.Office.Word
{
    // work out the progress steps from paragraph count
    internal class WordProgressObjectSetupRangeProcessorWithParaCount
        : WordRangeProcessorBase
    {
        // we don't need the full range copy processing version
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            // One entry per processed range, in walk order, so step main_i matches the i-th range.
            int nParaCount = WordHelpers.GetParagraphCount(range);

            // add a main step for the number of paragraphs
            _stepCounts.Add(nParaCount);

            return true;
        }

        // configure the progress object, passed in 
        public void ConfigureProgressObject(MultiStepProgress progressObject)
        {
            if (progressObject == null)
            {
                throw new ArgumentNullException("progressObject");
            }
            if (_stepCounts.Count == 0)
            {
                // no work to be done
                return;
            }
            // Summed as a double so each share below is fractional: counts 1 and 2 give 33.3 and
            // 66.7 percent, not truncated 33 and 66 that total 99.
            double nTotalStepCounts = _stepCounts.Sum();

            // If every range has no paragraphs the total is 0, and dividing by it would give NaN
            // percentages, so no steps are added.
            if (nTotalStepCounts > 0)
            {
                for (int i=0; i<_stepCounts.Count; i++)
                {
                    progressObject.AddStep(new ProgressStep() {Key = "main_"+i,
                            PercentOfTotal = (_stepCounts[i]*100)/nTotalStepCounts});

                }
            }
        }

        private List<int>    _stepCounts = new List<int>();
    }
}
