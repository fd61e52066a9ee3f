/*
 * Counts the document's bookmarks that lie in a story range, or in the selection when one is
 * given. Every COM object it takes, each bookmark included, is released in a finally block, and a
 * COMException at any step gives zero.
 */
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
	internal partial class PfcProgressObjectSetupRangeProcessor
	{
		/// <summary>
		/// The document's bookmarks that lie in the story range, or with a selection in the
		/// selection. A document whose bookmarks Word cannot list counts none.
		/// </summary>
		private int GetStoryBookmarkCount(Range storyRange, WordDocumentSelection selection)
		{
			Document document = null;
			Bookmarks bookmarks = null;
			try
			{
				document = storyRange.Document;
				bookmarks = document == null ? null : document.Bookmarks;
				if (bookmarks == null)
				{
					return 0;
				}

				int count = 0;
				foreach (Bookmark bookmark in bookmarks)
				{
					Range bookmarkRange = null;
					try
					{
						bookmarkRange = bookmark.Range;
						bool canContinue;
						// With a selection the story range is not checked at all, and the
						// canContinue value from InSelection is ignored.
						if (bookmarkRange != null && (selection == null
							? bookmarkRange.InRange(storyRange)
							: selection.InSelection(bookmarkRange, out canContinue)))
						{
							count++;
						}
					}
					finally
					{
						if (bookmarkRange != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarkRange);
						}
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmark);
					}
				}
				return count;
			}
			catch (COMException)
			{
				// A failure partway through drops the bookmarks already counted and returns zero,
				// not a partial count.
				return 0;
			}
			finally
			{
				if (bookmarks != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
				}
				if (document != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
				}
			}
		}
	}
}
