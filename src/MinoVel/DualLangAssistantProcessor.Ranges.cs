using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
	/// <summary>
	/// The processor's work on bookmarks, list numbering and floating shapes.
	/// </summary>
	internal partial class DualLangAssistantProcessor
	{
		/// <summary>
		/// Delete the list paragraph bookmarks (named with the prefix '_TT_DUALLANG_') in <paramref name="document"/>.
		/// </summary>
		private void DeleteListParaBookmarks(Document document)
		{
			foreach (Bookmark bookmark in GetBookmarks(document, name => name.StartsWith(LIST_PARA_BKM_PREFIX)))
			{
				bookmark.Delete();
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmark);
			}
		}

		/// <summary>
		/// Delete the text under the bookmark <paramref name="bookmarkName"/> and then the bookmark itself.
		/// </summary>
		private void DeleteBookmarkedRangeAndBookmark(Document document, string bookmarkName)
		{
			foreach (Bookmark bookmark in GetBookmarks(document, name => name == bookmarkName))
			{
				Range range = null;

				try
				{
					range = bookmark.Range;
					range.Delete();
					bookmark.Delete();
				}
				finally
				{
					if (range != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmark);
				}
			}
		}

		/// <summary>
		/// Give each list paragraph bookmarked by <see cref="CreateListParaBookmarks(Document, Range, JaldeNia.Office.Word.WordRangeBounds, Dictionary{int, string})"/>
		/// the list string that <paramref name="listStrings"/> holds for its index, as plain text.
		/// </summary>
		private void SetManualListNumbering(Dictionary<int, string> listStrings, Document document, Application wordApp)
		{
			List<Bookmark> bookmarks = GetBookmarks(document, name => name.StartsWith(LIST_PARA_BKM_PREFIX));
			bookmarks.Sort((b1, b2) => CompareListParaBookmarks(b1.Name, b2.Name));

			foreach (Bookmark bookmark in bookmarks)
			{
				Range range = null;

				try
				{
					string listString;

					if (listStrings.TryGetValue(GetIndexForListParaBookmarkName(bookmark.Name), out listString))
					{
						range = bookmark.Range;
						SetManualNumber(range, listString);
					}
				}
				finally
				{
					if (range != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmark);
				}
			}
		}

		private List<Bookmark> GetBookmarks(Document document, System.Func<string, bool> nameMatches)
		{
			Bookmarks bookmarks = null;

			try
			{
				bookmarks = document.Bookmarks;
				bookmarks.ShowHidden = true;
				return bookmarks.Cast<Bookmark>().Where(b => nameMatches(b.Name)).ToList();
			}
			finally
			{
				if (bookmarks != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
			}
		}

		/// <summary>
		/// In a row-per-paragraph table the paragraphs keep the formatting of their styles: the indents they had on
		/// the page do not carry over into the cells.
		/// </summary>
		private void AdjustTableRespectParagraphStyles(Table table)
		{
			Range tableRange = null;
			ParagraphFormat format = null;

			try
			{
				tableRange = table.Range;
				format = tableRange.ParagraphFormat;
				format.LeftIndent = 0;
				format.RightIndent = 0;
				format.FirstLineIndent = 0;
			}
			finally
			{
				if (format != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(format);

				if (tableRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
			}
		}

		/// <summary>Hide the text of the shapes anchored in <paramref name="range"/>.</summary>
		private void HideShapesInRange(Range range)
		{
			ForEachShapeText(range, HideRange);
		}

		/// <summary>Highlight the text of the shapes anchored in <paramref name="range"/>.</summary>
		private void HighlightShapesInRange(Range range, WdColorIndex colorIndex)
		{
			ForEachShapeText(range, textRange => HighlightRange(textRange, colorIndex));
		}

		private void ForEachShapeText(Range range, System.Func<Range, bool> action)
		{
			ShapeRange shapes = null;

			try
			{
				shapes = range.ShapeRange;

				if (shapes == null)
					return;

				foreach (Shape shape in shapes)
				{
					TextFrame textFrame = null;
					Range textRange = null;

					try
					{
						textFrame = shape.TextFrame;

						if (textFrame != null && textFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
						{
							textRange = textFrame.TextRange;
							action(textRange);
						}
					}
					finally
					{
						if (textRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);

						if (textFrame != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(textFrame);

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
					}
				}
			}
			finally
			{
				if (shapes != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
			}
		}
	}
}
