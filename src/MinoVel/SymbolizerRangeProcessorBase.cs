/*
 * Abstract base for Word range processors that are set up from a symbolizer profile, optionally
 * narrowed by a list of language strings. It holds the Word application object and an optional
 * multi-step progress reporter, and a null reporter means progress is off.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    internal abstract class SymbolizerRangeProcessorBase : JaldeNia.Office.Word.WordRangeProcessorBase
    {
        public abstract void ConfigureFromProfile(SymbolizerProfile profile,
            List<string> langFilter = null);

        public virtual Application AppObject { get; set; }

        public virtual MultiStepProgress ProgressObject
        {
            get
            {
                return _progressObject;
            }
            set
            {
                _progressObject = value;
            }
        }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        protected MultiStepProgress _progressObject;
    }
}
