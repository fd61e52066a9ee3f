using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace JaldeNia.Office.Word
{
	internal partial class WordDocumentChecker
	{
		/// <summary>
		/// True when the document holds what the check looks for. The Open XML callback answers
		/// from the document's flat XML when it may be used (see CanUseWordOpenXmlDelegate) and the
		/// XML can be read; otherwise the fallback range processor is handed the story ranges that
		/// pass the filter, and the first range it accepts ends the walk. Without a fallback
		/// processor that walk finds nothing; a cancelled check gives false.
		/// </summary>
		public bool ProcessDocument(Microsoft.Office.Interop.Word.Document document)
		{
			if (document == null) throw new ArgumentNullException("document");
			if (IsCancelled) return false;
			if (CanUseWordOpenXmlDelegate())
			{
				string xml = null;
				try
				{
					xml = GetWordOpenXML(document);
				}
				catch (COMException)
				{
					// Word refused the XML; the range walk decides.
				}
				catch (TargetInvocationException)
				{
					// The same refusal, reported through late binding.
				}
				if (!string.IsNullOrEmpty(xml))
					return WordOpenXmlProcessor(xml, WordDocumentCheckerXmlCheckingContext.Document);
			}
			if (FallbackRangeProcessor == null) return false;
			return CreateFallbackWalker().ProcessDocument(document);
		}

		private bool ProcessSelectionShapesInStoryRange(WordDocumentSelection selectionObj, Microsoft.Office.Interop.Word.Range storyRange)
		{
			if (FallbackRangeProcessor == null) return false;
			return CreateFallbackWalker().ProcessSelectionShapesInStoryRange(selectionObj, storyRange);
		}

		/// <summary>
		/// The fallback walk is a document processor that stops at the first accepted range.
		/// </summary>
		private WordDocumentProcessor CreateFallbackWalker()
		{
			return new WordDocumentProcessor
			{
				RangeProcessor = FallbackRangeProcessor,
				ExitOnSuccess = true,
				ProcessEmptyRanges = ProcessEmptyStoryRanges,
				StoryFilter = StoryFilter,
				CancellationToken = CancellationToken
			};
		}
	}
}
