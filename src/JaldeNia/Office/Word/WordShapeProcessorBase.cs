/*
 * Base for Word shape processors: by default Process handles nothing and returns false, Validate
 * always passes, and IsCancelled reports whether the overridable CancellationToken has been
 * signalled.
 */
using Microsoft.Office.Interop.Word;
using System.Threading;

namespace JaldeNia.Office.Word
{
    internal abstract class WordShapeProcessorBase : IWordShapeProcessor
    {
        public virtual bool Process(Shape shape)
        {
            return false;
        }

        public virtual bool Validate()
        {
            return true;
        }

        public bool IsCancelled
        {
            get { return CancellationToken.IsCancellationRequested; }
        }

        public virtual CancellationToken CancellationToken { get; set; }
    }
}
