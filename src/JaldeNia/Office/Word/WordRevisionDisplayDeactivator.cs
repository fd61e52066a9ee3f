/*
 * Makes a Word document window show tracked changes as final text with markup in balloons while
 * processing runs, then puts the old display back. HideRevisions returns without change when
 * tracking is off and there are no revisions, when Word reports revisions unavailable, or when the
 * window is already tracked. Otherwise it saves the window's original revision settings and
 * changes them. Only windows that actually changed are kept in a list, and each entry owns its
 * Window COM reference. RestoreRevisions restores one window and removes its entry, while Dispose
 * or the finalizer restores every tracked window that Word still reports valid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using MinoVel;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Temporary hides revisions while processing document.
    /// </summary>
    /// <remarks>
    /// Revisions display is changed in HideRevisions() and restored in RestoreRevisions() or Dispose().
    /// </remarks>
    internal class WordRevisionDisplayDeactivator : IDisposable
    {
        /// <summary>
        /// Created on the first window whose settings change; each entry keeps its Window reference
        /// until that window is restored.
        /// </summary>
        private List<TrackedWindow> _trackedWindows;
        /// <summary>
        /// Overwritten by every HideRevisions call, so restoring uses the version seen by the most
        /// recent call for all windows.
        /// </summary>
        private int _wordVersion;
        private Microsoft.Office.Interop.Word.Application _wordApp;
        private const WdRevisionsView wdRevisionsViewFinal = WdRevisionsView.wdRevisionsViewFinal;
        private const WdRevisionsView wdRevisionsViewOriginal = WdRevisionsView.wdRevisionsViewOriginal;
        private const WdRevisionsMode wdBalloonRevisions = WdRevisionsMode.wdBalloonRevisions;
        private const WdRevisionsMode wdInLineRevisions = WdRevisionsMode.wdInLineRevisions;
        private const WdRevisionsMode wdMixedRevisions = WdRevisionsMode.wdMixedRevisions;
        /// <summary>
        /// A COMException with this ErrorCode makes HideRevisions return quietly; any other COM
        /// error is rethrown.
        /// </summary>
        private const int ErrorCodeTrackRevisionsUnavailable = -2146823683; /*0x800A11FD*/
        private bool _disposed = false;

        /// <summary>
        /// When true, no warning box appears before the Original view is switched to Final.
        /// </summary>
        public bool SilentMode { get; set; }

        public void HideRevisions(Document document, Microsoft.Office.Interop.Word.Application wordApp)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (wordApp == null)
                throw new ArgumentNullException("wordApp");

            _wordApp = wordApp;

            try
            {
                // Revisions are counted only when tracking is off, so a document with tracking on
                // is processed even with zero revisions.
                if (document.TrackRevisions != true)
                {
                    Revisions revisions = null;
                    try
                    {
                        revisions = document.Revisions;
                        if (revisions.Count == 0)
                            return;
                    }
                    finally
                    {
                        // Released on the early return and on exceptions alike.
                        if (revisions != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisions);
                    }
                }
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode == ErrorCodeTrackRevisionsUnavailable)
                    return;
                throw;
            }

            Window docWindow = null;
            View view = null;
            // Set to true when the finally block must release docWindow; it is false only while
            // the window may still be handed to a TrackedWindow.
            bool releaseWindow = true;

            try
            {
                try
                {
                    docWindow = document.ActiveWindow;
                }
                catch (COMException)
                {
                    // A document whose active window cannot be read is left unchanged.
                    return;
                }

                // A window that is already tracked keeps the originals saved the first time; this
                // second reference is released in the finally block.
                if (FindWindow(docWindow) != null)
                    return;

                releaseWindow = false;

                bool settingsChanged = false;
                WdRevisionsView? originalView = null;
                WdRevisionsMode? originalMode = null;
                bool? origShowRevisionsAndComments = null;
                bool? origShowInsertionsAndDeletions = null;

                // Stored in a field because RestoreOldViewSettings branches on it later.
                _wordVersion = WordHelpers.GetVersion(wordApp);

                if (_wordVersion == WordConstants.Word2000)
                {
                    // Word 2000 only has the document-level ShowRevisions flag, so its state is
                    // saved in originalMode: balloon means it was on, inline means it was off.
                    originalMode = document.ShowRevisions ? WdRevisionsMode.wdBalloonRevisions : WdRevisionsMode.wdInLineRevisions;
                    if (document.ShowRevisions == true)
                    {
                        document.ShowRevisions = false;
                        settingsChanged = true;
                    }
                }
                else
                {
                    view = docWindow.View;

                    // All four originals are read before any change, so restoring sees the user's
                    // values and not intermediate ones.
                    originalView = view.RevisionsView;
                    originalMode = view.RevisionsMode;
                    origShowRevisionsAndComments = view.ShowRevisionsAndComments;
                    origShowInsertionsAndDeletions = view.ShowInsertionsAndDeletions;

                    // Example: a window in Original view is switched to Final, and the warning
                    // appears unless SilentMode is set.
                    if (originalView == WdRevisionsView.wdRevisionsViewOriginal)
                    {
                        if (SilentMode == false)
                            System.Windows.Forms.MessageBox.Show(MinoVel.Properties.Resources._Std_Message_SwitchingFromOriginalToFinalRevMode,
                                MinoVel.Properties.Resources.AppTitle,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Warning);

                        view.RevisionsView = WdRevisionsView.wdRevisionsViewFinal;
                        settingsChanged = true;
                    }

                    if (origShowInsertionsAndDeletions == false)
                    {
                        view.ShowInsertionsAndDeletions = true;
                        settingsChanged = true;
                    }

                    if (origShowRevisionsAndComments == false)
                    {
                        view.ShowRevisionsAndComments = true;
                        settingsChanged = true;
                    }

                    // Inline or mixed mode is switched to balloons, and the saved mode is written
                    // back on restore.
                    if (originalMode != WdRevisionsMode.wdBalloonRevisions)
                    {
                        view.RevisionsMode = WdRevisionsMode.wdBalloonRevisions;
                        settingsChanged = true;
                    }
                }

                // Only a changed window is tracked; an unchanged one reaches releaseWindow = true
                // below and is released.
                if (settingsChanged)
                {
                    if (_trackedWindows == null)
                        _trackedWindows = new List<TrackedWindow>();

                    TrackedWindow win = new TrackedWindow();
                    win.DocumentWindow = docWindow;
                    win.OriginalRevisionMode = originalMode;
                    win.OriginalRevisionView = originalView;
                    win.OriginalShowRevisionsAndComments = origShowRevisionsAndComments;
                    win.OriginalShowInsertionsAndDeletions = origShowInsertionsAndDeletions;

                    _trackedWindows.Add(win);
                    // Returning while releaseWindow is still false keeps the window alive, because
                    // it is now owned by the TrackedWindow entry.
                    return;
                }

                releaseWindow = true;
            }
            finally
            {
                if (releaseWindow && docWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(docWindow);
                // The View is always released here, because only the Window is stored.
                if (view != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
            }
        }



        /// <summary>
        /// Restores a window previously tracked by HideRevisions, drops its COM reference and
        /// removes the entry. A window that is not tracked is ignored.
        /// </summary>
        public void RestoreRevisions(Window window)
        {
            if (window == null)
                throw new ArgumentNullException("window");

            TrackedWindow trWindow = FindWindow(window);

            if (trWindow == null)
                return;

            RestoreOldViewSettings(trWindow);

            if (trWindow.DocumentWindow != null)
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(trWindow.DocumentWindow);
                trWindow.DocumentWindow = null;
            }

            _trackedWindows.Remove(trWindow);
        }

        /// <summary>
        /// Matches entries by reference equality on the Window object and returns the first match,
        /// or null when nothing is tracked.
        /// </summary>
        private TrackedWindow FindWindow(Window window)
        {
            if (_trackedWindows == null || _trackedWindows.Count == 0)
                return null;

            return _trackedWindows.Find(delegate(TrackedWindow win) { return win.DocumentWindow == window; });
        }

        /// <summary>
        /// A null Original value means it was never captured; the Word 2000 path saves only
        /// OriginalRevisionMode, and restoring skips the null values.
        /// </summary>
        private class TrackedWindow
        {
            private Window _documentWindow;

            public Window DocumentWindow
            {
                get { return _documentWindow; }
                // Replacing the window releases the previously stored COM reference first.
                set
                {
                    if (_documentWindow != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(_documentWindow);
                        _documentWindow = null;
                    }
                    _documentWindow = value;
                }
            }
            public WdRevisionsMode? OriginalRevisionMode { get; set; }
            public WdRevisionsView? OriginalRevisionView { get; set; }
            public bool? OriginalShowRevisionsAndComments { get; set; }
            public bool? OriginalShowInsertionsAndDeletions { get; set; }
        }

        /// <summary>
        /// Writes each saved value back only where it differs from the current one. On Word 2000 it
        /// only turns ShowRevisions back on, when the saved mode says it was on.
        /// </summary>
        private void RestoreOldViewSettings(TrackedWindow window)
        {
            if (window == null || window.DocumentWindow == null)
                return;

            Document doc = null;
            View view = null;

            try
            {
                // Branches on the version from the last HideRevisions call, not on the version of
                // this window.
                if (_wordVersion == WordConstants.Word2000)
                {
                    if (window.OriginalRevisionMode == WdRevisionsMode.wdBalloonRevisions)
                    {
                        doc = window.DocumentWindow.Document;
                        doc.ShowRevisions = true;
                    }
                }
                else
                {
                    view = window.DocumentWindow.View;

                    if (window.OriginalRevisionView != null)
                        if (view.RevisionsView != window.OriginalRevisionView.Value)
                            view.RevisionsView = window.OriginalRevisionView.Value;//revisions view: original, final
                    if (window.OriginalShowRevisionsAndComments != null)
                        if (view.ShowRevisionsAndComments != window.OriginalShowRevisionsAndComments.Value)
                            view.ShowRevisionsAndComments = window.OriginalShowRevisionsAndComments.Value;//ShowRevisionsAndComments
                    if (window.OriginalShowInsertionsAndDeletions != null)
                        if (view.ShowInsertionsAndDeletions != window.OriginalShowInsertionsAndDeletions.Value)
                            view.ShowInsertionsAndDeletions = window.OriginalShowInsertionsAndDeletions.Value;//ShowInsertionsAndDeletions

                    if (window.OriginalRevisionMode != null)
                        if (view.RevisionsMode != window.OriginalRevisionMode.Value)
                            view.RevisionsMode = window.OriginalRevisionMode.Value;//revisions mode: inline, baloon, mixed
                }
            }
            finally
            {
                // Document and View objects fetched here are released; the Window remains with the
                // tracked entry.
                if (doc != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                if (view != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
            }
        }

        /// <summary>
        /// Restores settings only in windows that Word still reports valid through IsObjectValid.
        /// Every stored window reference is then released, whether or not it was valid. Entries
        /// stay in the list with a null window.
        /// </summary>
        private void RestoreOldViewSettingsInAllTrackedWindows()
        {
            if (_trackedWindows == null || _trackedWindows.Count == 0)
                return;

            if (_wordApp == null)
                return;

            for (int i = _trackedWindows.Count - 1; i >= 0; i--)
            {
                TrackedWindow window = _trackedWindows[i];
                if (window.DocumentWindow != null)
                {
                    // A window that has been closed is skipped for restoring, but its reference is
                    // still released below.
                    if (_wordApp.get_IsObjectValid(window.DocumentWindow))
                        RestoreOldViewSettings(window);

                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(window.DocumentWindow);
                    window.DocumentWindow = null;
                }
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Restoring runs from both Dispose and the finalizer. The flag is set afterwards, so a
        /// restore that throws leaves the object not yet disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            RestoreOldViewSettingsInAllTrackedWindows();
            _disposed = true;
        }

        ~WordRevisionDisplayDeactivator()
        {
            Dispose(false);
        }
    }


}
