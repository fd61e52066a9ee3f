/*
 * Checks a Word document through COM interop and keeps the Word version it reads once from the
 * application at construction. For selection shapes, it resolves the document behind a selection's
 * range and picks a story range that is passed to ProcessSelectionShapesInStoryRange. For the main
 * text story that range is the document content. For any other story type it walks the linked
 * ranges of that type until one contains the selection. Each COM object obtained along the way is
 * released in a finally block. WordOpenXML is read by name at run time, and
 * CanUseWordOpenXmlDelegate gates use of the XML delegate on the cached version and the story
 * filter.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace JaldeNia.Office.Word
{
	internal partial class WordDocumentChecker
	{
		private int _wordVersion;

		public WordDocumentStoryTypeFilter StoryFilter { get; set; } = WordDocumentStoryTypeFilter.All;

		public WordDocumentChecker(Microsoft.Office.Interop.Word.Application wordApp)
		{
			if (wordApp == null) throw new ArgumentNullException("wordApp");
			// Cached once here; CanUseWordOpenXmlDelegate later compares it against
			// WordConstants.Word2007.
			_wordVersion = WordHelpers.GetVersion(wordApp);
		}

		public bool IsCancelled
		{
			// A default CancellationToken never reports cancellation, so this stays false until a
			// token is assigned.
			get { return CancellationToken.IsCancellationRequested; }
		}

		public CancellationToken CancellationToken
		{
			get;
			set;
		}

		public Func<string, WordDocumentCheckerXmlCheckingContext, bool> WordOpenXmlProcessor
		{
			get;
			set;
		}

		public IWordRangeProcessor FallbackRangeProcessor
		{
			get;
			set;
		}

		public bool ProcessEmptyStoryRanges
		{
			get;
			set;
		}

		private bool ProcessSelectionShapes(WordDocumentSelection selectionObj)
		{
			// The story type is read before the document is fetched, and it decides which of the
			// two story helpers is used.
			if (selectionObj == null || selectionObj.Range == null) return false;
			var storyType = selectionObj.StoryType;
			Microsoft.Office.Interop.Word.Document wordDoc = null;
			try
			{
				wordDoc = selectionObj.Range.Document;
				if (wordDoc == null) return false;
				if (storyType == WdStoryType.wdMainTextStory)
				{
					return ProcessSelectionShapesInMainStory(selectionObj, wordDoc);
				}
				else
				{
					return ProcessSelectionShapesInOtherStories(selectionObj, storyType, wordDoc);
				}
			}
			finally
			{
				// Released whether the helper returns normally or throws.
				if (wordDoc != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordDoc);
			}
		}

		private bool ProcessSelectionShapesInMainStory(WordDocumentSelection selectionObj, Microsoft.Office.Interop.Word.Document document)
		{
			if (selectionObj == null || selectionObj.Range == null) return false;
			Microsoft.Office.Interop.Word.Range tempRange = null;
			try
			{
				tempRange = document.Content;
				if (tempRange == null) return false;
				return ProcessSelectionShapesInStoryRange(selectionObj, tempRange);
			}
			finally
			{
				if (tempRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
		}

		private bool ProcessSelectionShapesInOtherStories(WordDocumentSelection selectionObj, WdStoryType storyType, Microsoft.Office.Interop.Word.Document document)
		{
			if (selectionObj == null || selectionObj.Range == null) return false;
			Microsoft.Office.Interop.Word.Range tempRange = null;
			try
			{
				// The indexer yields the first range of this story type, and NextStoryRange links
				// further ranges of the same type. Each range that does not contain the selection
				// is released before the loop moves on. If NextStoryRange throws, tempRange still
				// holds the current range, so the finally block releases it.
				tempRange = document.StoryRanges[storyType];
				while (tempRange != null)
				{
					if (selectionObj.Range.InStory(tempRange))
					{
                        // The matching range is passed on and then released by the finally block
                        // after the call returns.
                        return ProcessSelectionShapesInStoryRange(selectionObj, tempRange);
					}

					var nextStoryRange = tempRange.NextStoryRange;
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
					tempRange = null;
					tempRange = nextStoryRange;
				}
				return false;
			}
			catch (COMException)
			{
			}
			finally
			{
				if (tempRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
			// This is reached only after a COMException from the story walk was swallowed, so such
			// a failure reports the same as finding no matching story.
			return false;
		}

		/// <summary>
		/// Returns true only for the six header and footer story types; a null range gives false.
		/// </summary>
		private bool IsHeaderFooterStory(Microsoft.Office.Interop.Word.Range storyRange)
		{
			if (storyRange == null) return false;
			var storyType = storyRange.StoryType;
			switch (storyType)
			{
				case WdStoryType.wdEvenPagesFooterStory:
				case WdStoryType.wdEvenPagesHeaderStory:
				case WdStoryType.wdFirstPageFooterStory:
				case WdStoryType.wdFirstPageHeaderStory:
				case WdStoryType.wdPrimaryFooterStory:
				case WdStoryType.wdPrimaryHeaderStory:
					return true;
				default:
					return false;
			}
		}

		private string GetWordOpenXML(Microsoft.Office.Interop.Word.Range range)
		{
			if (range == null) throw new ArgumentNullException("range");
			// The property is bound by name through reflection. A non-string result becomes an
			// empty string, and only a null result returns null.
			var result = ((object)range).GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, range, null);
			if (result != null) return result as string ?? string.Empty;
			return null;
		}

		private string GetWordOpenXML(Microsoft.Office.Interop.Word.Document document)
		{
			if (document == null) throw new ArgumentNullException("document");
			var result = ((object)document).GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, document, null);
			if (result != null) return result as string ?? string.Empty;
			return null;
		}

		private string GetWordOpenXML(Microsoft.Office.Interop.Word.Selection selection)
		{
			if (selection == null) throw new ArgumentNullException("selection");
			var result = ((object)selection).GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, selection, null);
			if (result != null) return result as string ?? string.Empty;
			return null;
		}

		private bool CanUseWordOpenXmlDelegate()
		{
			// All three conditions must hold: a delegate is set, the version is at least Word
			// 2007, and the filter covers all stories.
			if (WordOpenXmlProcessor == null) return false;
			if (this._wordVersion < WordConstants.Word2007) return false;
			return this.StoryFilter == WordDocumentStoryTypeFilter.All;
		}
	}
}
