using System;
using System.Collections.Generic;
using System.Linq;

using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// The three bookmark actions (1 find, 2 restore, 3 remove) over the bookmarks whose names carry
    /// the current formatting's prefixes; each sets AffectedCount to the bookmarks it took.
    /// </summary>
    internal partial class HiddenFormattingBookmarkProcessor
    {
        /// <summary>As ProcessDocument, over the bookmarks of the selection.</summary>
        private bool ProcessSelection(int action, Word.Selection selection, Word.Document document)
        {
            if (action < 1 || action > 3)
                throw new ArgumentOutOfRangeException("action");
            if (selection == null)
                throw new ArgumentNullException("selection");
            if (document == null)
                throw new ArgumentNullException("document");

            _affectedCount = 0;
            Word.Bookmarks bookmarks = selection.Bookmarks;
            if (bookmarks == null)
                return false;
            bool showHidden = bookmarks.ShowHidden;
            try
            {
                bookmarks.ShowHidden = true;
                if (IsProgressObjectEnabled())
                {
                    _progressObject.SetCurrentStepTotal(Math.Max(1, bookmarks.Count));
                    _progressObject.SetOptimumStepNotificationSize();
                }

                string prefix1 = GetBookmarkPrefix1();
                string prefix2 = GetBookmarkPrefix2();
                bool result = action == 1 ? FindBookmarks(bookmarks, prefix1, prefix2)
                    : action == 2 ? RestoreFromBookmarks(bookmarks, prefix1, prefix2)
                    : RemoveBookmarks(bookmarks, prefix1, prefix2);
                if (IsCancelled)
                    return false;
                if (IsProgressObjectEnabled())
                    _progressObject.IncrementToEnd();
                return result;
            }
            finally
            {
                bookmarks.ShowHidden = showHidden;
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
            }
        }

        /// <summary>Counts the prefixed bookmarks; with SelectFoundText the first one's text is selected.</summary>
        private bool FindBookmarks(Word.Bookmarks bookmarks, string prefix1, string prefix2)
        {
            var found = GetPrefixedBookmarks(bookmarks, prefix1, prefix2);
            _affectedCount = found.Count;
            if (found.Count > 0 && _selectFoundText)
                found[0].Item1.Range.Select();
            return found.Count > 0;
        }

        /// <summary>Gives each prefixed bookmark's text the formatting its prefix stands for, then deletes the bookmark.</summary>
        private bool RestoreFromBookmarks(Word.Bookmarks bookmarks, string prefix1, string prefix2)
        {
            foreach (var bookmark in GetPrefixedBookmarks(bookmarks, prefix1, prefix2))
            {
                if (IsCancelled)
                    break;
                Word.Range range = bookmark.Item1.Range;
                RestoreHiddenFormattingRange(range, _hiddenTextFormatting, bookmark.Item2);
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                bookmark.Item1.Delete();
                _affectedCount++;
            }
            return _affectedCount > 0;
        }

        private bool RemoveBookmarks(Word.Bookmarks bookmarks, string prefix1, string prefix2)
        {
            foreach (var bookmark in GetPrefixedBookmarks(bookmarks, prefix1, prefix2))
            {
                if (IsCancelled)
                    break;
                bookmark.Item1.Delete();
                _affectedCount++;
            }
            return _affectedCount > 0;
        }

        /// <summary>
        /// The bookmarks of the current formatting with their type (1 or 2), taken out of the
        /// collection first so that deleting them does not disturb the enumeration.
        /// </summary>
        private List<Tuple<Word.Bookmark, int>> GetPrefixedBookmarks(Word.Bookmarks bookmarks, string prefix1, string prefix2)
        {
            var list = new List<Tuple<Word.Bookmark, int>>();
            foreach (Word.Bookmark bookmark in bookmarks.Cast<Word.Bookmark>().ToList())
            {
                if (IsProgressObjectEnabled())
                    _progressObject.Increment();
                int type = GetHiddenFormattingBookmarkType(bookmark.Name, prefix1, prefix2);
                if (type > 0)
                    list.Add(Tuple.Create(bookmark, type));
            }
            return list;
        }
    }
}
