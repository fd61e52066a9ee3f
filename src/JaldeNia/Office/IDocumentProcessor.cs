using System.Threading;
using JaldeNia.Common;
using JaldeNia.Progress;

namespace JaldeNia.Office
{
    /// <summary>
    /// Configuration is checked through IsValidConfiguration before Process is called.
    /// </summary>
    internal interface IDocumentProcessor
    {
        /// <summary>
        /// Processes an Office document.
        /// </summary>
        IDocumentProcessingResult Process(object document, ISimpleProgress overallProgressObject);

        /// <summary>
        /// Performs a general validation of the processor's configuration before any processing begins.
        /// Should be called before Process().
        /// </summary>
        bool IsValidConfiguration { get; }

        /// <summary>
        ///  Set to true if the entire processing task is cancelled.
        /// </summary>
        bool IsCancelled { get; }

        /// <summary>
        ///  Cancellation token object - used to cancel processing, if set to an active state.
        /// </summary>
        CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Additional scope parameter that can be used to redefine the scope of
        /// the operation at runtime (when many scope parameters can be passed at runtime for Process()
        /// and the need for this is minimal).
        /// </summary>
        object ProcessingScope { get; set; }
    }
}
