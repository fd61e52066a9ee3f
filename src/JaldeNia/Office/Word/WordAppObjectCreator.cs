using System;
using Microsoft.Office.Interop.Word;
using MinoVel;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Supplies the Word application that the batch tool and the author anonymizer fall back to
    /// when a document cannot be opened in the Word they run in. Word here is the stand-in the
    /// add-in is loaded into, which cannot be started a second time, so the application handed
    /// back is the running one (AppHelpers.WordApp) or the one given to the constructor; it is
    /// never started or quit here.
    /// </summary>
    internal class WordAppObjectCreator
    {
        private readonly Application _application;

        public WordAppObjectCreator()
        {
        }

        public WordAppObjectCreator(Application application)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            _application = application;
        }

        /// <summary>
        /// The application from the last Create; null before it and after Release.
        /// </summary>
        public Application WordApplication { get; private set; }

        /// <summary>
        /// Makes WordApplication available; calling it again keeps the same application.
        /// </summary>
        public void Create()
        {
            if (WordApplication != null)
                return;
            WordApplication = _application ?? AppHelpers.WordApp;
            if (WordApplication == null)
                throw new InvalidOperationException("No Word application is running.");
        }

        /// <summary>
        /// Drops the reference; the application itself keeps running for the add-in.
        /// </summary>
        public void Release()
        {
            WordApplication = null;
        }
    }
}
