/*
 * Runs one of three actions over the bookmarks that mark hidden-formatted text in a Word document:
 * find (1), restore (2) or remove all (3). The public Find, Restore and Remove methods only pass
 * that action code to ProcessSelection or ProcessDocument. ProcessDocument validates the code,
 * exposes hidden bookmarks, sizes the progress step, and routes to FindBookmarks,
 * RestoreFromBookmarks or RemoveBookmarks with the name prefixes chosen by the current
 * HiddenTextFormatting. Bookmark names are classified by prefix into type 1 or type 2, and
 * RestoreHiddenFormattingRange turns a type back into font formatting. ApplicationObject must be
 * set for Validate to pass, while CancellationToken and ProgressObject are optional.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using IWin32Window = System.Windows.Forms.IWin32Window;

using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using TenTec.Windows.iGridLib;

using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using System.Threading;

namespace MinoVel
{
    /// <summary>
    /// Finds, restores and removes bookmarks used for hidden formatting.
    /// </summary>
    internal partial class HiddenFormattingBookmarkProcessor
    {
        /// <summary>
        /// Optional progress reporter; when it is null, every progress call is skipped through
        /// IsProgressObjectEnabled.
        /// </summary>
        protected MultiStepProgress _progressObject;

        /// <summary>
        /// Passes once an application object has been assigned; the formatting check fails only if
        /// the field held None, which the property setter refuses.
        /// </summary>
        public bool Validate()
        {
            return _app != null && _hiddenTextFormatting != HiddenTextFormatting.None;
        }

        public Word.Application ApplicationObject
        {
            set { _app = value; }
        }

        public bool SelectFoundText
        {
            get { return _selectFoundText; }
            set { _selectFoundText = value; }
        }

        /// <summary>
        /// Reset to 0 at the start of each ProcessDocument run, so it reflects only the latest
        /// call.
        /// </summary>
        public int AffectedCount
        {
            get { return _affectedCount; }
        }

        public HiddenTextFormatting HiddenTextFormatting
        {
            get { return _hiddenTextFormatting; }
            set
            {
                // Rejects numeric values outside the enum as well as None, so through this setter
                // the field only holds one of the real formatting kinds.
                if (!Enum.IsDefined(typeof(HiddenTextFormatting), value))
                    throw new ArgumentOutOfRangeException("value");

                if (value == HiddenTextFormatting.None)
                    throw new ArgumentOutOfRangeException("value");

                _hiddenTextFormatting = value;
            }
        }

        /// <summary>
        /// Action codes are shared by the selection and document entry points: 1 finds, 2 restores,
        /// 3 removes bookmarks.
        /// </summary>
        public bool FindInSelection(Word.Selection selection, Word.Document document)
        {
            return ProcessSelection(1, selection, document);
        }

        public bool RestoreInSelection(Word.Selection selection, Word.Document document)
        {
            return ProcessSelection(2, selection, document);
        }

        public bool RemoveAllBookmarksInSelection(Word.Selection selection, Word.Document document)
        {
            return ProcessSelection(3, selection, document);
        }

        public bool FindInDocument(Word.Document document)
        {
            return ProcessDocument(1, document);
        }

        public bool RestoreInDocument(Word.Document document)
        {
            return ProcessDocument(2, document);
        }

        public bool RemoveAllBookmarksInDocument(Word.Document document)
        {
            return ProcessDocument(3, document);
        }

        public bool IsCancelled
        {
            // A default CancellationToken is never cancelled, so leaving the property unset means
            // processing runs to completion.
            get { return CancellationToken.IsCancellationRequested; }
        }

        public CancellationToken CancellationToken { get; set; }

        public MultiStepProgress ProgressObject
        {
            get { return _progressObject; }
            set { _progressObject = value; }
        }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        #region Non-public methods

        /// <summary>
        /// Returns the chosen action's result, or false if the document has no Bookmarks collection
        /// or cancellation was requested; throws for an action outside 1..3 or a null document.
        /// </summary>
        private bool ProcessDocument(int action, Word.Document document)
        {
            if (action < 1 || action > 3)
                throw new ArgumentOutOfRangeException("action");

            if (document == null)
                throw new ArgumentNullException("document");

            _affectedCount = 0;
            bool result = false;
            Word.Bookmarks bookmarks = null;
            bool bShowHiddenText = false;

            try
            {
                bookmarks = document.Bookmarks;
                if (bookmarks == null)
                    return false;

                // Bookmark names starting with an underscore, like every prefix here, are hidden
                // in Word and left out of the collection unless ShowHidden is true; the caller's
                // setting is saved here and put back in the finally block.
                bShowHiddenText = bookmarks.ShowHidden;
                bookmarks.ShowHidden = false;
                bookmarks.ShowHidden = true;

                if (IsProgressObjectEnabled())
                {
                    // An empty collection still gets a step total of 1 rather than 0.
                    if (bookmarks.Count == 0)
                        _progressObject.SetCurrentStepTotal(1);
                    else
                        _progressObject.SetCurrentStepTotal(bookmarks.Count);

                    _progressObject.SetOptimumStepNotificationSize();
                }

                // prefix2 is null except in double strikethrough mode, so the callees get a second
                // prefix only there.
                string bookmarkPrefix1 = GetBookmarkPrefix1();
                string bookmarkPrefix2 = GetBookmarkPrefix2();

                if (action == 1)
                    result = FindBookmarks(bookmarks, bookmarkPrefix1, bookmarkPrefix2);
                else if (action == 2)
                    result = RestoreFromBookmarks(bookmarks, bookmarkPrefix1, bookmarkPrefix2);
                else
                    result = RemoveBookmarks(bookmarks, bookmarkPrefix1, bookmarkPrefix2);

                // A cancelled run reports false even if the action itself succeeded, and it skips
                // completing the progress step.
                if (IsCancelled)
                    return false;

                if (IsProgressObjectEnabled())
                    _progressObject.IncrementToEnd();
            }
            finally
            {
                // Runs on success, early return and exception alike, restoring the caller's
                // ShowHidden value before releasing the COM wrapper.
                if (bookmarks != null)
                {
                    bookmarks.ShowHidden = bShowHiddenText;
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
                }
            }

            return result;
        }

        // Checks current prefix and type of the bookmark name (for the first prefix is type 1, 
        // for the second - type 2).
        private int GetHiddenFormattingBookmarkType(string bookmarkName, string prefix1, string prefix2)
        {
            // The name must be strictly longer than the prefix and start with it in an ordinal,
            // case-sensitive match. Example in HiddenFormatting mode: "_TT_HIDE_HIDDEN_7" gives 1,
            // and the bare "_TT_HIDE_HIDDEN_" gives 0. Neither the name nor prefix1 may be null.
            if (bookmarkName.Length > prefix1.Length && String.Equals(bookmarkName.Substring(0, prefix1.Length), prefix1, StringComparison.Ordinal))
                return 1;

            // Checked only when a second prefix exists, so outside double strikethrough mode no
            // name can be type 2.
            if (!String.IsNullOrEmpty(prefix2) && bookmarkName.Length > prefix2.Length && String.Equals(bookmarkName.Substring(0, prefix2.Length), prefix2, StringComparison.Ordinal))
                return 2;

            return 0;
        }

        // Return prefix for hidden formatting kind which is set currently.
        private string GetBookmarkPrefix1()
        {
            // HiddenFormatting and any other value fall through to HiddenPrefix.
            if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                return DoubleStrikethroughPrefix;
            else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
                return MarchingRedAntsPrefix;
            else
                return HiddenPrefix;
        }

        // Return secondary prefix (used with double strikethrough). Not used with other hidden formattings (returns null).
        private string GetBookmarkPrefix2()
        {
            if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                return SingleStrikethroughPrefix;
            else
                return null;
        }

        /// <summary>
        /// Sets specified hidden formatting on a range.
        /// </summary>
        private void RestoreHiddenFormattingRange(Word.Range range, HiddenTextFormatting formatting, int type)
        {
            Word.Font font = null;

            try
            {
                font = range.Font;

                // -1 is Word's true value for these font properties. In double strikethrough mode,
                // type picks double (1) or single (2) strikethrough, and any other type leaves the
                // font unchanged; the other formattings ignore type.
                if (formatting == HiddenTextFormatting.HiddenFormatting)
                {
                    font.Hidden = -1;
                }
                else if (formatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                {
                    if (type == 1)
                        font.DoubleStrikeThrough = -1;
                    else if (type == 2)
                        font.StrikeThrough = -1;
                }
                else if (formatting == HiddenTextFormatting.MarchingRedAntsFormatting)
                {
                    font.Animation = Word.WdAnimation.wdAnimationMarchingRedAnts;
                }
            }
            finally
            {
                // Releases the Font COM object obtained from range.Font even when setting a
                // property throws.
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
        }

        #endregion

        #region Fields

        private bool _selectFoundText;
        private Word.Application _app;
        private int _affectedCount;
        /// <summary>
        /// Defaults to plain hidden text until the property is set.
        /// </summary>
        private HiddenTextFormatting _hiddenTextFormatting = HiddenTextFormatting.HiddenFormatting;

        #endregion

        #region Constants

        /// <summary>
        /// Matched at the start of bookmark names by GetHiddenFormattingBookmarkType; in double
        /// strikethrough mode the double and single prefixes are used together as type 1 and type
        /// 2.
        /// </summary>
        private const string DoubleStrikethroughPrefix = "_TT_HIDE_DOUBLESTRIKETHRU_";
        private const string SingleStrikethroughPrefix = "_TT_HIDE_SINGLESTRIKETHRU_";
        private const string MarchingRedAntsPrefix = "_TT_HIDE_MARCHINGREDANTS_";
        private const string HiddenPrefix = "_TT_HIDE_HIDDEN_";
        #endregion
    }
}
