using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    /// <summary>
    /// Contains functions for manipulation of the MS Word's Undo stack.
    /// </summary>
    class WordUndo : IDisposable
    {
        bool _enabled;
        bool _disposed;
        bool _started;
        object _undoRecord;

        public WordUndo(Word.Application app)
        {
            // Custom undo records are used only on version 14 or later. Below that, every method
            // returns at once and no arguments are checked.
            _enabled = WordHelpers.GetVersion(app) >= WordConstants.Word2010;
        }

        /// <summary>
        /// Allows us to create a custom undo record (and continue the previous record if present).
        /// Needs to be called before any custom Edit.Undo command.
        /// </summary>
        /// <param name="app">Instance of the Word application.</param>
        /// <param name="commandDescription">Name of the undo record or the last custom Undo command that is being performed.</param>
        public WordUndo(Word.Application app, string commandDescription)
            : this(app)
        {
            StartRecording(app, commandDescription);
        }

        /// <summary>
        /// Allows us to create a custom undo record (and continue the previous record if present).
        /// Needs to be called before any custom Edit.Undo command.
        /// </summary>
        /// <param name="app">Instance of the Word application.</param>
        /// <param name="commandDescription">Name of the undo record or the last custom Undo command that is being performed.</param>
        public void StartRecording(Word.Application app, string commandDescription)
        {
            if (!_enabled)
                return;

            if (app == null)
                throw new ArgumentNullException("app");
            if (String.IsNullOrEmpty(commandDescription))
                throw new ArgumentNullException("commandDescription");

            // A new start closes the open record first, so this object never nests records and
            // each description gets its own entry.
            if (_started)
            {
                EndRecording();
            }

            // Read late-bound by name, so UndoRecord is resolved only at run time.
            _undoRecord = app.GetType().InvokeMember("UndoRecord", BindingFlags.GetProperty, null, app, null);
            // If no record object comes back, _started stays false and EndRecording does nothing.
            if (_undoRecord != null)
            {
                _undoRecord.GetType().InvokeMember("StartCustomRecord", BindingFlags.InvokeMethod, null, _undoRecord, new object[] { commandDescription });
                _started = true;
            }
        }

        /// <summary>
        /// Creates a single undo record starting with the first action since
        /// the StartCustomRecord method was called. If there are previous undo records,
        /// the custom record will be added to the previous record. 
        /// Needs to be called after all custom Edit.Undo command are perfomed.
        /// </summary>
        public void EndRecording()
        {
            if (!_enabled)
                return;

            if (_undoRecord != null && _started)
            {
                _undoRecord.GetType().InvokeMember("EndCustomRecord", BindingFlags.InvokeMethod, null, _undoRecord, null);
                // Released after each end, so the next start fetches a fresh record object.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(_undoRecord);
                _undoRecord = null;
                _started = false;
            }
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

            if (disposing)
            {
                // Closes a still-open record so later edits are not folded into it.
                EndRecording();
            }

            _disposed = true;
        }
    }
}
