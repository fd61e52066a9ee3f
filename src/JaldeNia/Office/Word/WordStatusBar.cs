/*
 * Shows Word's status bar for the lifetime of the object and writes text to it. On Dispose, the
 * bar is blanked and hidden again only if it was hidden before.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    class WordStatusBar : IDisposable
    {
        private Microsoft.Office.Interop.Word.Application _wordApp;
        private bool? _oldStatusBarVisibility;
        private bool _disposed = false;

        public WordStatusBar(Microsoft.Office.Interop.Word.Application wordApp)
        {
            if (wordApp == null)
                throw new ArgumentNullException("wordApp");

            _wordApp = wordApp;
            _oldStatusBarVisibility = WordHelpers.ChangeStatusBarVisibility(wordApp, true);
        }

        public String Text
        {
            set
            {
                // A null result from ChangeStatusBarVisibility, or a disposed object, turns writes
                // into no-ops.
                if (_oldStatusBarVisibility == null || _disposed)
                    return;

                _wordApp.StatusBar = value;
            }
        }


        ~WordStatusBar()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Restores only a saved false value; a bar that was already visible, or a null result,
            // is left alone.
            if (_oldStatusBarVisibility == false)
            {
                _wordApp.StatusBar = " ";
                WordHelpers.ChangeStatusBarVisibility(_wordApp, false);
            }

            _disposed = true;
        }
    }
}
