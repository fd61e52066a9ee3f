/*
 * Shared base for highlight processors that holds an optional MultiStepProgress and tells
 * subclasses, through IsProgressObjectEnabled, whether to report progress.
 */
using System;
using JaldeNia.Progress;
using JaldeNia.Office.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace MinoVel
{
    abstract class HighlightRangeProcessorBase : WordRangeProcessorBase
    {
        protected MultiStepProgress _progressObject = null;

        public MultiStepProgress ProgressObject { get { return _progressObject; } set { _progressObject = value; } }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }
    }
}
