/*
 * Applies hiding formatting to a Word range, driven by a list of text items. With HideExceptText
 * the whole range is hidden first and then the matches of the items are unhidden. With HideText
 * the matches are hidden; if the clearing options are zero, the whole range is unhidden first.
 * Items are split into plain-text items, searched with Word's Find, and regex items, matched in
 * .NET against each paragraph's text. Both lists are deduplicated, and the regexes are compiled
 * once in RecreateUniqueItemList. Process sets the order of steps, ProcessMatchedRanges merges the
 * two kinds of match, and each COM object taken along the way is released in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;

namespace MinoVel
{
	internal class HideUnhideTextItemRangeProcessor : HideUnhideRangeProcessorBase
	{
		/// <summary>
		/// Only tested against zero in Process: with HideText and a zero value, the whole range is
		/// unhidden before the matches are hidden.
		/// </summary>
		private HiddenTextClearingOptions _hiddenTextClearingOptions;

		/// <summary>
		/// Raw items as added, including disabled items and duplicates; only RecreateUniqueItemList
		/// turns them into the working lists.
		/// </summary>
		private List<SimpleFormattableTextItem> _textItems = new List<SimpleFormattableTextItem>();

		/// <summary>
		/// Plain-text items after deduplication; removed duplicates stay as null slots, so every
		/// reader of this list skips nulls.
		/// </summary>
		private List<FindItem> _uniqueTextItems;

		/// <summary>
		/// Regex items after deduplication, with the same null slots; entries with a failed or
		/// blank pattern have no CompiledRegex and are never matched.
		/// </summary>
		private List<FindItem> _uniqueRegexItems;

		private HideUnhideAction _hideUnhideAction = HideUnhideAction.HideExceptText;

		/// <summary>
		/// Marks the unique lists as stale. RecreateUniqueItemList rebuilds them only while this is
		/// set or while a list is null.
		/// </summary>
		private bool _recreateTextItemList;

		/// <summary>
		/// Set when a regex fails to compile or Word's Find rejects a pattern; each such item keeps
		/// its error in FindItem.Error.
		/// </summary>
		private bool _hasFailedItems;

		/// <summary>
		/// True once at least one regex has compiled; it gates the per-paragraph regex pass and the
		/// paragraph count in the progress total.
		/// </summary>
		private bool _hasValidRegex;

		private int _wordVersion;

		private bool _highlightFoundText;

		private int _foundTextHighlightColor;

		/// <summary>
		/// Effective highlight, derived from the two highlight properties; zero means matches are
		/// not highlighted. For example, HighlightFoundText true with color 7 gives 7, while color
		/// 0 or HighlightFoundText false gives 0.
		/// </summary>
		private int _actualTextHighlightColor;

		private int _processedCount;

		/// <summary>
		/// The progress total is split into a preparation share, one unit per unique text item, one
		/// unit per paragraph for regexes, and a postprocessing share. For example, 20 items and 80
		/// paragraphs give 100 units, 5 preparation units, 25 postprocessing units and a total of
		/// 130.
		/// </summary>
		private int _preparationStepProgressValue;

		private int _postprocessingStepProgressValue;

		private int _regexProcessingStepParaCount;

		public bool HasFailedItems
		{
			get { return _hasFailedItems; }
		}

		/// <summary>
		/// Lazily yields item/error pairs, plain-text items first and then regex items. It yields
		/// nothing while the lists are stale, because their errors belong to the previous build.
		/// </summary>
		public IEnumerable<Tuple<SimpleFormattableTextItem, SearchItemError>> FailedItemsInfo
		{
			get
			{
				if (HasFailedItems)
				{
					if (_recreateTextItemList)
					{
						yield break;
					}
					if (_uniqueTextItems != null)
					{
						foreach (FindItem findItem in _uniqueTextItems)
						{
							if (findItem != null && findItem.Error != null)
							{
								yield return new Tuple<SimpleFormattableTextItem, SearchItemError>(findItem.TextItem, findItem.Error);
							}
						}
					}
					if (_uniqueRegexItems != null)
					{
						foreach (FindItem findItem in _uniqueRegexItems)
						{
							if (findItem != null && findItem.Error != null)
							{
								yield return new Tuple<SimpleFormattableTextItem, SearchItemError>(findItem.TextItem, findItem.Error);
							}
						}
					}
				}
			}
		}

		public int WordVersion
		{
			get { return _wordVersion; }
			set { _wordVersion = value; }
		}

		public Application AppObject { get; set; }

		public HiddenTextClearingOptions HiddenTextClearingOptions
		{
			get { return _hiddenTextClearingOptions; }
			set
			{
				if (!Enum.IsDefined(typeof (HiddenTextClearingOptions), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}
				_hiddenTextClearingOptions = value;
			}
		}

		public HideUnhideAction HideUnhideAction
		{
			get { return _hideUnhideAction; }
			// Rejects undefined values, zero and Unhide, so only the two hide actions that
			// Validate accepts can be stored.
			set
			{
				if (!Enum.IsDefined(typeof (HideUnhideAction), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if (value == HideUnhideAction.Unhide)
				{
					throw new NotSupportedException("Unhide operation is not supported by this class.");
				}
				_hideUnhideAction = value;
			}
		}

		/// <summary>
		/// The document is only checked for null and used to record whether it is protected; it is
		/// not stored.
		/// </summary>
		public HideUnhideTextItemRangeProcessor(Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
		}

		/// <summary>
		/// Only marks the lists stale; the rebuild waits for Process or Test. A null item is
		/// ignored without touching the flags.
		/// </summary>
		public void AddTextItem(SimpleFormattableTextItem item)
		{
			if (item == null)
			{
				return;
			}
			_recreateTextItemList = true;
			_hasFailedItems = false;
			_hasValidRegex = false;
			_textItems.Add(item);
		}

		/// <summary>
		/// Unlike AddTextItem, this rebuilds the unique lists at once, which also recompiles every
		/// regex.
		/// </summary>
		public void AddTextItems(IEnumerable<SimpleFormattableTextItem> collection)
		{
			if (collection == null)
			{
				return;
			}
			_recreateTextItemList = true;
			_hasFailedItems = false;
			_hasValidRegex = false;
			_textItems.AddRange(collection);
			RecreateUniqueItemList();
		}

		/// <summary>
		/// Leaves empty, non-stale lists, so the next RecreateUniqueItemList returns at once and
		/// nothing is searched.
		/// </summary>
		public void ClearTextItems()
		{
			_textItems = new List<SimpleFormattableTextItem>();
			_uniqueTextItems = new List<FindItem>();
			_uniqueRegexItems = new List<FindItem>();
			_hasFailedItems = false;
			_hasValidRegex = false;
			_recreateTextItemList = false;
		}

		public bool HasValidRegex
		{
			get { return _hasValidRegex; }
		}

		public int ProcessedCount
		{
			get { return _processedCount; }
		}

		public int UniqueTextItemCount
		{
			get
			{
				if (_uniqueTextItems != null)
				{
					return _uniqueTextItems.Count;
				}
				return 0;
			}
		}

		public bool AreTextboxesProcessed { get; set; }

		public bool HighlightFoundText
		{
			get { return _highlightFoundText; }
			set
			{
				_highlightFoundText = value;
				// Both highlight setters recompute the effective color, so the order in which they
				// are set does not matter.
				_actualTextHighlightColor = ((_highlightFoundText && _foundTextHighlightColor > 0)
					                             ? _foundTextHighlightColor
					                             : 0);
			}
		}

		public int FoundTextHighlightColor
		{
			get { return _foundTextHighlightColor; }
			set
			{
				_foundTextHighlightColor = value;
				_actualTextHighlightColor = ((_highlightFoundText && _foundTextHighlightColor > 0)
					                             ? _foundTextHighlightColor
					                             : 0);
			}
		}

		public bool UnlockContentControls { get; set; }

		/// <summary>
		/// Requires an item list, one of the two hide actions, a non-zero formatting choice and at
		/// least Word 2000.
		/// </summary>
		public override bool Validate()
		{
			if (_textItems == null)
			{
				return false;
			}
			if (_hideUnhideAction != HideUnhideAction.HideExceptText && _hideUnhideAction != HideUnhideAction.HideText)
			{
				return false;
			}
			if (_hiddenTextFormatting == 0)
			{
				return false;
			}
			return _wordVersion >= WordConstants.Word2000;
		}

		/// <summary>
		/// Builds the lists if they are stale, so HasValidRegex, HasFailedItems and FailedItemsInfo
		/// can be read before Process runs.
		/// </summary>
		public void Test()
		{
			RecreateUniqueItemList();
		}

		public override bool Process(Range range, WordDocumentSelection selection)
		{
			// Records that a text frame story was passed in, for callers that read
			// AreTextboxesProcessed.
			if (range.StoryType == WdStoryType.wdTextFrameStory)
			{
				AreTextboxesProcessed = true;
			}
			// Must come before the progress sizing, which counts the unique lists and reads
			// HasValidRegex.
			RecreateUniqueItemList();
			_preparationStepProgressValue = 0;
			_postprocessingStepProgressValue = 0;
			_regexProcessingStepParaCount = 0;
			if (IsProgressObjectEnabled())
			{
				// The count includes null slots left by deduplication; IncrementUpTo later moves
				// progress to fixed marks, so skipped items do not throw off the total.
				int progressUnitCount = _uniqueTextItems.Count;
				if (_hasValidRegex)
				{
					_regexProcessingStepParaCount = WordHelpers.GetParagraphCount(range);
					progressUnitCount += _regexProcessingStepParaCount;
				}
				if (progressUnitCount > 0)
				{
					// Convert.ToInt32 rounds half to even, so 10 units give a postprocessing share
					// of 2, not 3.
					_preparationStepProgressValue = Convert.ToInt32(progressUnitCount*0.05);
					_postprocessingStepProgressValue = Convert.ToInt32(progressUnitCount*0.25);
				}
				_progressObject.SetCurrentStepTotal(progressUnitCount + _preparationStepProgressValue + _postprocessingStepProgressValue);
				_progressObject.SetOptimumStepNotificationSize();
			}
			// Content controls are unlocked only from Word 2007 on.
			if (UnlockContentControls && WordVersion >= WordConstants.Word2007)
			{
				InternalUnlockContentControls(range, selection);
			}
			// The whole-range step must run before matches are formatted, so the match formatting
			// overrides it: the range is hidden for HideExceptText, or unhidden for HideText when
			// the clearing options are zero.
			if (_hideUnhideAction != HideUnhideAction.HideText || HiddenTextClearingOptions == 0)
			{
				HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideExceptText);
			}
			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementUpTo(_preparationStepProgressValue);
			}
			if (IsCancelled)
			{
				return false;
			}
			// Returns true when any plain-text item matched or any regex match was formatted.
			bool result = ProcessMatchedRanges(range, selection);
			if (IsCancelled)
			{
				return false;
			}
			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementToEnd();
				_progressObject.NextStep();
			}
			return result;
		}

		/// <summary>
		/// Collects plain-text matches over the whole range into a list and a range tree, runs the
		/// regex pass per paragraph against that tree, then sorts, filters and formats the
		/// plain-text matches. Matches are shared objects, so validity changes made during the
		/// regex merge are seen here.
		/// </summary>
		private bool ProcessMatchedRanges(Range range, WordDocumentSelection selection)
		{
			// The stored int is cast straight to Word's color index; zero falls back to no
			// highlight.
			WdColorIndex highlightColor = (_actualTextHighlightColor > 0)
				                              ? ((WdColorIndex) _actualTextHighlightColor)
				                              : WdColorIndex.wdNoHighlight;
			List<SimpleRangeMatch> list = new List<SimpleRangeMatch>();
			bool result = false;
			bool regexRangesChanged = false;
			RangeTree<int, WordField> fieldFirstRangeFieldMap = null;
			try
			{
				fieldFirstRangeFieldMap = GetCurrentStoryFields(range, selection);
				RangeTree<int, SimpleRangeMatch> rangeTree = null;
				if (_uniqueTextItems.Count > 0)
				{
					result = FindTextMatches(list, range, selection);
					if (list.Count > 0)
					{
						// Every match is marked valid before the tree is built, so the regex merge
						// starts from a clean state.
						foreach (SimpleRangeMatch match in list)
						{
							match.IsValid = true;
						}
						rangeTree = SimpleRangeMatchHelpers.GetMatchesRangeTree(list);
					}
					if (IsProgressObjectEnabled())
					{
						// Moves progress to the mark after the text-item units, however many
						// increments FindTextMatches actually made.
						_progressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count);
					}
				}
				if (IsCancelled)
				{
					return false;
				}
				if (_hasValidRegex)
				{
					// Regex matches are formatted inside this call, so only their count comes back
					// to be added to ProcessedCount.
					int regexMatchCount = ProcessRegexMatches(range, selection, highlightColor, fieldFirstRangeFieldMap, rangeTree);
					if (regexMatchCount > 0)
					{
						regexRangesChanged = true;
						_processedCount += regexMatchCount;
					}
					if (IsProgressObjectEnabled())
					{
						_progressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count +
						                              _regexProcessingStepParaCount);
					}
				}
				if (IsCancelled)
				{
					return false;
				}
				// Runs after the regex pass, because that pass can change the validity of
				// plain-text matches through the shared tree.
				SimpleRangeMatchHelpers.SortAndFilterAllMatchesEx(list);
				try
				{
					double progressPerMatch = 0.0;
					if (list.Count > 0)
					{
						// For example, a 25-unit share over 50 matches gives 0.5 per match; after
						// 3 matches, Convert.ToInt32(1.5) adds 2.
						progressPerMatch = _postprocessingStepProgressValue/(double) list.Count;
					}
					int progressBeforeMatches = _preparationStepProgressValue + _uniqueTextItems.Count + _regexProcessingStepParaCount;
					int visitedMatchCount = 0;
					// No paragraph range is passed, because these matches come from the whole
					// range rather than from one paragraph.
					CorrectFullFieldRanges(list, fieldFirstRangeFieldMap, null);
					foreach (SimpleRangeMatch match in list)
					{
						// Matches left invalid by the filtering, or without a range, are skipped
						// but still count toward progress.
						if (match.IsValid && match.Range != null)
						{
							if (IsCancelled)
							{
								return false;
							}
							if (_actualTextHighlightColor > 0)
							{
								match.Range.HighlightColorIndex = highlightColor;
							}
							HideUnhideRange(match.Range, _hideUnhideAction == HideUnhideAction.HideText);
							_processedCount++;
						}
						if (IsProgressObjectEnabled())
						{
							visitedMatchCount++;
							_progressObject.IncrementUpTo(progressBeforeMatches + Convert.ToInt32(visitedMatchCount*progressPerMatch));
						}
					}
					return result || regexRangesChanged;
				}
				catch (COMException)
				{
					return result || regexRangesChanged;
				}
			}
			finally
			{
				// Releases the duplicate ranges made for plain-text matches; regex match ranges
				// are released earlier, in ProcessRegexMatches.
				foreach (SimpleRangeMatch match in list)
				{
					try
					{
						if (match.Range != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
						}
					}
					catch (COMException)
					{
					}
				}
				if (fieldFirstRangeFieldMap != null)
				{
					ReleaseFieldsInStoryFieldsTree(fieldFirstRangeFieldMap);
				}
			}
		}

		/// <summary>
		/// Walks the paragraphs of the range, checks each against the selection, finds and formats
		/// its regex matches, and returns how many matches were formatted. The selection check runs
		/// before the search for a plain selection, and after the search for a table selection.
		/// </summary>
		private int ProcessRegexMatches(Range range, WordDocumentSelection selection, WdColorIndex highlightColor,
		                                RangeTree<int, WordField> storyFields,
		                                RangeTree<int, SimpleRangeMatch> textItemMatchRangeTree)
		{
			int processedCount = 0;
			// The story range's text is set to include hidden text, because the whole-range step
			// may already have hidden it.
			WordHelpers.ChangeRangeTextRetrievalOptions(range, true, null);
			Paragraphs paragraphs = null;
			Paragraph paragraph = null;
			Range paraRange = null;
			bool hasSelection = selection != null;
			bool inTableSelection = hasSelection && selection.IsTableSelection;
			try
			{
				paragraphs = range.Paragraphs;
				IEnumerator enumerator = paragraphs.GetEnumerator();
				if (enumerator != null)
				{
					while (enumerator.MoveNext())
					{
						if (IsCancelled)
						{
							break;
						}
						paragraph = (enumerator.Current as Paragraph);
						// An enumerated item that is not a Paragraph ends the walk instead of
						// being skipped.
						if (paragraph == null)
						{
							break;
						}
						paraRange = paragraph.Range;
						if (paraRange != null)
						{
							// A paragraph's range has its own retrieval mode: its text takes in the
							// hidden text as the story range's does.
							WordHelpers.ChangeRangeTextRetrievalOptions(paraRange, true, null);
							bool rangeInSelection;
							bool canContinue;
							bool canContinueAfterSearch = true;
							bool isShrunk;
							// With a table selection, each paragraph is searched first and its
							// position in the selection is checked afterwards, through canContinueAfterSearch.
							if (!inTableSelection && hasSelection)
							{
								rangeInSelection = selection.InSelectionShrinkable(paraRange, out canContinue, out isShrunk);
							}
							else
							{
								rangeInSelection = true;
								canContinue = true;
							}
							if (rangeInSelection)
							{
								List<SimpleRangeMatch> list = FindRegexMatchesParagraph(paraRange);
								if (list != null)
								{
									if (inTableSelection)
									{
										rangeInSelection = selection.InSelectionShrinkable(paraRange, out canContinueAfterSearch, out isShrunk);
									}
									if (rangeInSelection)
									{
										// Plain-text matches inside this paragraph are merged with
										// the regex matches, so the filtering can weigh both kinds
										// together.
										if (textItemMatchRangeTree != null)
										{
											List<SimpleRangeMatch> collection =
												textItemMatchRangeTree.QueryExclusive(
													new RangeBounds<int>(paraRange.Start, paraRange.End));
											List<SimpleRangeMatch> mergedMatches = new List<SimpleRangeMatch>(collection.Count + list.Count);
											mergedMatches.AddRange(from m in collection
											               where m.IsValid
											               select m);
											mergedMatches.AddRange(list);
											SimpleRangeMatchHelpers.SortAndFilterAllMatchesEx(mergedMatches);
										}
										else
										{
											// Without plain-text matches, the regex matches are
											// filtered only among themselves.
											SimpleRangeMatchHelpers.SortAndFilterAllMatchesEx(list);
										}
										CorrectFullFieldRanges(list, storyFields, paraRange);
										foreach (SimpleRangeMatch match in list)
										{
											if (match.IsValid && match.Range != null)
											{
												if (_actualTextHighlightColor > 0)
												{
													match.Range.HighlightColorIndex = highlightColor;
												}
												HideUnhideRange(match.Range, _hideUnhideAction == HideUnhideAction.HideText);
												processedCount++;
												// Each regex range is released as soon as it is
												// formatted, so only one paragraph's ranges are held
												// at a time.
												if (match.Range != null)
												{
													JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
													match.Range = null;
												}
											}
										}
									}
								}
							}
							// An early break leaves paraRange and paragraph set, and the finally
							// block releases them.
							if (!canContinue)
							{
								break;
							}
							if (!canContinueAfterSearch)
							{
								break;
							}
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
							paraRange = null;
						}
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
						paragraph = null;
						// One unit per enumerated paragraph, whether it was searched or not, which
						// matches the paragraph count in the progress total.
						if (IsProgressObjectEnabled())
						{
							_progressObject.Increment();
						}
					}
				}
				return processedCount;
			}
			finally
			{
				if (paraRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
				}
				if (paragraph != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
				}
				if (paragraphs != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
				}
			}
		}

		/// <summary>
		/// Returns null for blank text, for no matches or on cancel. MatchStart and MatchEnd are
		/// inclusive offsets into the trimmed paragraph text: a match at index 4 with length 3
		/// gives 4 and 6.
		/// </summary>
		private List<SimpleRangeMatch> FindRegexMatchesParagraph(Range paraRange)
		{
			List<SimpleRangeMatch> list = null;
			string text = paraRange.Text;
			// Final paragraph characters are trimmed first, so a pattern cannot match them.
			WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref text);
			if (string.IsNullOrWhiteSpace(text))
			{
				return null;
			}
			foreach (FindItem findItem in from si in _uniqueRegexItems
			                              where si != null && si.Error == null && si.CompiledRegex != null
			                              select si)
			{
				if (IsCancelled)
				{
					break;
				}
				Match match = findItem.CompiledRegex.Match(text);
				while (match.Success)
				{
					SimpleRangeMatch simpleRangeMatch = null;
					// A positive group index uses only that group, and only when it matched
					// non-empty text. When the match has too few groups, the whole match is used
					// instead.
					if (findItem.TextItem.RegexCapturingGroupIndex > 0)
					{
						if (match.Groups.Count > findItem.TextItem.RegexCapturingGroupIndex)
						{
							Group group = match.Groups[findItem.TextItem.RegexCapturingGroupIndex];
							if (group.Success && !string.IsNullOrEmpty(group.Value))
							{
								simpleRangeMatch = new SimpleRangeMatch
								                   	{
								                   		MatchStart = group.Index,
								                   		MatchEnd = group.Index + group.Length - 1,
								                   		MatchText = group.Value,
								                   		SearchItem = findItem.TextItem,
								                   		IsValid = true
								                   	};
							}
						}
						else
						{
							simpleRangeMatch = new SimpleRangeMatch
							                   	{
							                   		MatchStart = match.Index,
							                   		MatchEnd = match.Index + match.Length - 1,
							                   		MatchText = match.Value,
							                   		SearchItem = findItem.TextItem,
							                   		IsValid = true
							                   	};
						}
					}
					else
					{
						simpleRangeMatch = new SimpleRangeMatch
						                   	{
						                   		MatchStart = match.Index,
						                   		MatchEnd = match.Index + match.Length - 1,
						                   		MatchText = match.Value,
						                   		SearchItem = findItem.TextItem,
						                   		IsValid = true
						                   	};
					}
					if (simpleRangeMatch != null)
					{
						if (list == null)
						{
							list = new List<SimpleRangeMatch>();
						}
						list.Add(simpleRangeMatch);
					}
					match = match.NextMatch();
				}
			}
			if (IsCancelled)
			{
				return null;
			}
			if (list != null && list.Count > 0)
			{
				// The list is sorted and revalidated before being passed with the paragraph range
				// for translation into document ranges. Only matches that then carry a Range are
				// formatted.
				SimpleRangeMatchHelpers.SortRegexMatches(list);
				foreach (SimpleRangeMatch match in list)
				{
					match.IsValid = true;
				}
				List<IMatchedTextRangeInfo> matchInfos = (from r in list
				                                     select (IMatchedTextRangeInfo) r).ToList();
				ParagraphTextMatchToRangeTranslator.SetMatchRanges(paraRange, AppObject, _wordVersion, matchInfos, false, false, -1,
				                                                   -1);
			}
			return list;
		}

		/// <summary>
		/// Each non-null, error-free item is searched on a fresh duplicate of the range, because
		/// the search moves its range. Returns true if any item had at least one match inside the
		/// selection.
		/// </summary>
		private bool FindTextMatches(List<SimpleRangeMatch> matches, Range range, WordDocumentSelection selection)
		{
			// Hidden text is enabled so that Find can see text the whole-range step has just
			// hidden.
			WordHelpers.EnableHiddenTextInRange(range);
			int matchedItemCount = 0;
			Range searchRange = null;
			try
			{
				foreach (FindItem findItem in from si in _uniqueTextItems
				                              where si != null && si.Error == null
				                              select si)
				{
					if (IsCancelled)
					{
						break;
					}
					searchRange = range.Duplicate;
					try
					{
						if (FindTextMatchesForTextItem(findItem.TextItem, matches, searchRange, selection))
						{
							matchedItemCount++;
						}
					}
					catch (Exception ex)
					{
						// Known pattern errors are recorded on the item and the loop goes on; any
						// other exception is rethrown after the finally block releases the range.
						if (!HandleFindError(ex, findItem))
						{
							throw;
						}
					}
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
					searchRange = null;
					if (IsProgressObjectEnabled())
					{
						_progressObject.Increment();
					}
				}
				return matchedItemCount > 0;
			}
			finally
			{
				if (searchRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
				}
			}
		}

		/// <summary>
		/// Collapses the range to its start and runs Find repeatedly. After each hit, the range
		/// holds the found text, a duplicate of it is stored, and the range is collapsed to its
		/// end. The loop stops on no hit, on cancel, or when collapsing does not move the start to
		/// the old end.
		/// </summary>
		private bool FindTextMatchesForTextItem(SimpleFormattableTextItem item, List<SimpleRangeMatch> matches,
		                                        Range range, WordDocumentSelection selection)
		{
			Find find = null;
			bool result = false;
			bool hasSelection = selection != null;
			try
			{
				object wdCollapseStartArg = WdCollapseDirection.wdCollapseStart;
				range.Collapse(ref wdCollapseStartArg);
				find = range.Find;
				if (find == null)
				{
					return false;
				}
				find.ClearAllFuzzyOptions();
				find.ClearFormatting();
				find.Forward = true;
				find.Wrap = WdFindWrap.wdFindStop;
				// Wildcard search turns off whole-word and case matching; otherwise both come from
				// the item.
				if (item.UseWordWildcardsSearchEnabled)
				{
					find.MatchWildcards = true;
					find.MatchWholeWord = false;
					find.MatchCase = false;
				}
				else
				{
					find.MatchWildcards = false;
					find.MatchWholeWord = item.FindWholeWordsSearchEnabled;
					find.MatchCase = item.CaseSensitiveSearchEnabled;
				}
				find.Text = item.FindText;
				bool keepSearching = true;
				while (keepSearching)
				{
					if (IsCancelled)
					{
						break;
					}
					object missing = Type.Missing;
					object replace = WdReplace.wdReplaceNone;
					find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
					             ref missing, ref missing, ref missing, ref missing, ref replace, ref missing,
					             ref missing, ref missing, ref missing);
					if (find.Found)
					{
						if (!string.IsNullOrEmpty(range.Text))
						{
							bool inSelection = true;
							if (hasSelection)
							{
								bool canContinue;
								inSelection = selection.InSelection(range, out canContinue);
								// canContinue false means the match lies beyond the selection,
								// so no later match of this item can be inside it either.
								if (!canContinue)
								{
									break;
								}
							}
							if (inSelection)
							{
								// Unlike regex matches, MatchStart and MatchEnd here are document
								// positions taken from the range.
								matches.Add(new SimpleRangeMatch
								            	{
								            		Range = range.Duplicate,
								            		MatchStart = range.Start,
								            		MatchEnd = range.End,
								            		SearchItem = item,
								            		IsValid = true
								            	});
								result = true;
							}
							int end = range.End;
							object wdCollapseEndArg = WdCollapseDirection.wdCollapseEnd;
							range.Collapse(ref wdCollapseEndArg);
							// For example, a hit spanning 10 to 15 collapses to start 15, so the
							// search goes on; a start below the old end would mean no progress and
							// stops the loop.
							if (range.Start < end)
							{
								keepSearching = false;
							}
						}
						else if (range.End < range.Start || range.End < 0)
						{
							keepSearching = false;
						}
						else if (range.Start != range.End)
						{
							int end = range.End;
							object wdCollapseEndArg = WdCollapseDirection.wdCollapseEnd;
							range.Collapse(ref wdCollapseEndArg);
							if (range.Start < end)
							{
								keepSearching = false;
							}
						}
						else
						{
							keepSearching = false;
						}
					}
					else
					{
						keepSearching = false;
					}
				}
				return result;
			}
			finally
			{
				if (find != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
				}
			}
		}

		/// <summary>
		/// Skips disabled items, splits the rest by type, sorts each list, and replaces every item
		/// that equals the first item of its run with null. It then compiles each regex. Errors
		/// from the previous build are dropped along with the old FindItem objects.
		/// </summary>
		private void RecreateUniqueItemList()
		{
			if (_uniqueTextItems != null && _uniqueRegexItems != null && !_recreateTextItemList)
			{
				return;
			}
			_hasFailedItems = false;
			_hasValidRegex = false;
			_uniqueTextItems = new List<FindItem>(_textItems.Count);
			_uniqueRegexItems = new List<FindItem>(_textItems.Count);
			foreach (SimpleFormattableTextItem textItem in _textItems)
			{
				if (textItem.Disabled)
				{
					continue;
				}
				if (textItem.Type == SearchableTextItemType.RegularExpression)
				{
					_uniqueRegexItems.Add(new FindItem
					                      	{
					                      		TextItem = textItem
					                      	});
				}
				else
				{
					_uniqueTextItems.Add(new FindItem
					                     	{
					                     		TextItem = textItem
					                     	});
				}
			}
			if (_uniqueTextItems.Count > 1)
			{
				_uniqueTextItems.Sort((FindItem item1, FindItem item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
				// For example, sorted [a, a, b] becomes [a, null, b]: i goes from 0 to 2, and the
				// loop ends because nothing follows the last entry.
				int i = 0;
				do
				{
					FindItem findItem = _uniqueTextItems[i];
					int lastEqualIndex = i;
					for (int j = i + 1; j < _uniqueTextItems.Count; j++)
					{
						if (!findItem.TextItem.SearchSortIsEqualTo(_uniqueTextItems[j].TextItem))
						{
							break;
						}
						_uniqueTextItems[j] = null;
						lastEqualIndex = j;
					}
					i = lastEqualIndex + 1;
				} while (i < _uniqueTextItems.Count - 1);
			}
			if (_uniqueRegexItems.Count > 1)
			{
				_uniqueRegexItems.Sort((FindItem item1, FindItem item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
				int i = 0;
				do
				{
					FindItem findItem = _uniqueRegexItems[i];
					int lastEqualIndex = i;
					for (int k = i + 1; k < _uniqueRegexItems.Count; k++)
					{
						if (!findItem.TextItem.SearchSortIsEqualTo(_uniqueRegexItems[k].TextItem))
						{
							break;
						}
						_uniqueRegexItems[k] = null;
						lastEqualIndex = k;
					}
					i = lastEqualIndex + 1;
				} while (i < _uniqueRegexItems.Count - 1);
			}
			foreach (FindItem findItem in _uniqueRegexItems)
			{
				if (findItem != null && !string.IsNullOrWhiteSpace(findItem.TextItem.FindText))
				{
					try
					{
						// Patterns are compiled once, ignoring case unless the item asks for
						// case-sensitive search.
						Regex regex = new Regex(findItem.TextItem.FindText,
						                        findItem.TextItem.CaseSensitiveSearchEnabled
							                        ? RegexOptions.Compiled
							                        : (RegexOptions.Compiled | RegexOptions.IgnoreCase));
						findItem.CompiledRegex = regex;
						_hasValidRegex = true;
						// A group number the pattern lacks is reset to 0 on the item itself, so
						// the whole match is used from then on.
						if (findItem.TextItem.RegexCapturingGroupIndex > 0 &&
						    !regex.GetGroupNumbers().Any((int groupIndex) => groupIndex == findItem.TextItem.RegexCapturingGroupIndex))
						{
							findItem.TextItem.RegexCapturingGroupIndex = 0;
						}
					}
					catch (ArgumentException)
					{
						_hasFailedItems = true;
						findItem.Error = new SearchItemError(SearchItemErrorType.RegexInvalid);
					}
				}
			}
			_recreateTextItemList = false;
		}

		/// <summary>
		/// Maps the formatting choice to one Font property. Word's COM API treats -1 as true and 0
		/// as false, and any other formatting value leaves the font unchanged.
		/// </summary>
		private void HideUnhideRange(Range range, bool hide)
		{
			Font font = null;
			try
			{
				font = range.Font;
				if (hide)
				{
					if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
					{
						font.Hidden = -1;
						return;
					}
					if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
					{
						font.DoubleStrikeThrough = -1;
						return;
					}
					if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
					{
						font.Animation = WdAnimation.wdAnimationMarchingRedAnts;
						return;
					}
				}
				else
				{
					if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
					{
						font.Hidden = 0;
						return;
					}
					if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
					{
						font.DoubleStrikeThrough = 0;
						return;
					}
					if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
					{
						font.Animation = WdAnimation.wdAnimationNone;
					}
				}
				return;
			}
			finally
			{
				if (font != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
				}
			}
		}

		/// <summary>
		/// Returns true when the COM error code is a recognized Find pattern error and has been
		/// recorded on the item; false tells the caller to rethrow.
		/// </summary>
		private bool HandleFindError(Exception ex, FindItem findItem)
		{
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}
			if (findItem == null)
			{
				throw new ArgumentNullException("findItem");
			}
			COMException comException = ex as COMException;
			if (comException != null)
			{
				int errorCode = comException.ErrorCode;
				if (errorCode == WordConstants.ErrorCodeFindWhatPatternMatchExpressionInvalid || errorCode == WordConstants.ErrorCodeFindWhatRangeInvalid)
				{
					findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatInvalidSyntax);
					_hasFailedItems = true;
					return true;
				}
				if (errorCode == WordConstants.ErrorCodeFindWhatTooLong)
				{
					findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatTooLong);
					_hasFailedItems = true;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Pairs a text item with its compiled regex and any error; an item with an error is
		/// excluded from both searches.
		/// </summary>
		private class FindItem
		{
			public SimpleFormattableTextItem TextItem { get; set; }

			public Regex CompiledRegex { get; set; }

			public SearchItemError Error { get; set; }
		}
	}
}
