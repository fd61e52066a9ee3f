/*
 * Finds every place in a Word range that matches a list of search items, and keeps the matches as
 * Word ranges that are ready for replacement. Plain items are searched one at a time with Word's
 * own Find object. Regular-expression items are run with .NET Regex over the text of each
 * paragraph, and the character offsets are then turned back into document ranges. Items are first
 * split into the two kinds, sorted and deduplicated, and the regexes are compiled and checked.
 * Process joins both result sets, sorts and filters them, adjusts them for fields and appends the
 * valid ones to the stored match list. The caller releases the COM ranges in that list through
 * ClearMatches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using Range = Microsoft.Office.Interop.Word.Range;

namespace MinoVel
{
	internal class WordMultipleReplaceTextItemFinder : WordRangeProcessorBase
	{
		#region Private Fields
		
		/// <summary>
		/// Raw items in the order they were added, duplicates included; the two unique lists below
		/// are built from it.
		/// </summary>
		private List<WordMultipleReplaceTextItem> _textItems = new List<WordMultipleReplaceTextItem>();
		/// <summary>
		/// Plain items after sorting and deduplication; duplicate slots are set to null rather than
		/// removed, so every reader skips nulls.
		/// </summary>
		private List<FindItem> _uniqueTextItems;
		private List<FindItem> _uniqueRegexItems;
		
		/// <summary>
		/// Set when items are added so that the next RecreateUniqueItemList or Process rebuilds the
		/// unique lists.
		/// </summary>
		private bool _recreateTextItemList;
		private bool _hasFailedItems;
		/// <summary>
		/// True once at least one regex item compiled; Process uses it to decide whether paragraphs
		/// are counted and scanned.
		/// </summary>
		private bool _hasValidRegex;
		
		private int _wordVersion;
		
		private int _foundCount;
		
		private List<WordMultipleReplaceRangeMatch> _matches;
		
		/// <summary>
		/// Progress units for the preparation and post-processing phases, worked out in Process as
		/// 5% and 10% of the work count.
		/// </summary>
		private int _preparationStepProgressValue;
		private int _postprocessingStepProgressValue;
		/// <summary>
		/// Paragraph count of the processed range, counted toward progress only when a valid regex
		/// exists.
		/// </summary>
		private int _regexProcessingStepParaCount;
		
		protected MultiStepProgress _progressObject;
		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Gets or sets the ProgressObject property value.
		/// </summary>
		public MultiStepProgress ProgressObject
		{
			get { return _progressObject; }
			set { _progressObject = value; }
		}
		
		/// <summary>
		/// Gets a value indicating whether ProgressObject is enabled.
		/// </summary>
		protected bool IsProgressObjectEnabled()
		{
			return (_progressObject != null);
		}
		
		public bool HasFailedItems { get { return _hasFailedItems; } }

		/// <summary>
		/// Yields each unique item that holds an error; it yields nothing while a rebuild is still
		/// pending, because the errors belong to the old lists.
		/// </summary>
		public IEnumerable<Tuple<WordMultipleReplaceTextItem, SearchItemError> > FailedItemsInfo
		{
			get
			{
				if (_hasFailedItems)
				{
					if (_recreateTextItemList)
						yield break;
					
					if (_uniqueTextItems != null)
					{
						foreach (var item in _uniqueTextItems)
						{
							if (item == null || item.Error == null)
								continue;
							
							yield return Tuple.Create(item.TextItem, item.Error);
						}
					}
					
					if (_uniqueRegexItems != null)
					{
						foreach (var item in _uniqueRegexItems)
						{
							if (item == null || item.Error == null)
								continue;
							
							yield return Tuple.Create(item.TextItem, item.Error);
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

		public Microsoft.Office.Interop.Word.Application AppObject
		{
			get;
			set;
		}
		#endregion
		
		#region Public Methods
		
		
		/// <summary>
		/// Only flags the lists for rebuilding; unlike AddTextItems it leaves the rebuild to the
		/// next Process call.
		/// </summary>
		public void AddTextItem(WordMultipleReplaceTextItem item)
		{
			if (item == null)
				return;
			
			_recreateTextItemList = true;
			_hasFailedItems = false;
			_hasValidRegex = false;
			
			_textItems.Add(item);
		}
		
		/// <summary>
		/// Rebuilds the unique lists right away, so regex errors and HasValidRegex can be read
		/// before Process runs.
		/// </summary>
		public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> collection)
		{
			if (collection == null)
				return;
			
			_recreateTextItemList = true;
			_hasFailedItems = false;
			_hasValidRegex = false;
			
			_textItems.AddRange(collection);
			RecreateUniqueItemList();
		}
		
		public void ClearTextItems()
		{
			_textItems = new List<WordMultipleReplaceTextItem>();
			_uniqueTextItems = new List<FindItem>();
			_uniqueRegexItems = new List<FindItem>();
			_hasFailedItems = false;
			_hasValidRegex = false;
			_recreateTextItemList = false;
		}

		public bool HasValidRegex { get { return _hasValidRegex; } }

		public int FoundCount
		{
			get { return _foundCount; }
		}
		
		
		/// <summary>
		/// The count includes slots nulled by deduplication, so it is the number of plain items
		/// before duplicates are dropped.
		/// </summary>
		public int UniqueTextItemCount
		{
			get
			{
				if (_uniqueTextItems != null)
				{
					return (_uniqueTextItems.Count);
				}
				else
					return 0;
			}
		}
		
		/// <summary>
		/// Matches found after calling Process
		/// </summary>
		public List<WordMultipleReplaceRangeMatch> Matches
		{
			// When no matches exist yet, a new empty list is returned each time, so adding to it
			// has no lasting effect.
			get
			{
				return (_matches != null ? _matches : new List<WordMultipleReplaceRangeMatch>());
			}
		}
		
		/// <summary>
		/// Each match holds a COM Range; it is released here before the list is emptied. FoundCount
		/// is not reset.
		/// </summary>
		public void ClearMatches()
		{
			if (_matches == null)
				return;
			
			foreach (var match in _matches)
			{
				if (match.Range != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
					match.Range = null;
				}
			}
			
			_matches.Clear();
		}
		
		#region Implementing Processor
		
		public override bool Validate()
		{
			if (_textItems == null)
				return false;
			
			// Needs Word 2000 or later.
			if (_wordVersion < WordConstants.Word2000)
				return false;
			
			return true;
		}
		
		/// <summary>
		/// Expected order: add items and set WordVersion and AppObject, then call Validate, then
		/// Process, then read Matches. Matches from this call are appended to earlier ones.
		/// </summary>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			RecreateUniqueItemList();
			
			_preparationStepProgressValue = 0;
			_postprocessingStepProgressValue = 0;
			_regexProcessingStepParaCount = 0;
			
			bool result;
			
			if (IsProgressObjectEnabled())
			{
				// Progress total is the plain item count plus, when regexes are active, the
				// paragraph count. For example, 20 items and 80 paragraphs give 100, plus 5 for
				// preparation and 10 for post-processing, for a step total of 115.
				int totalCountForProgressStep = _uniqueTextItems.Count;
				
				if (_hasValidRegex)
				{
					_regexProcessingStepParaCount = WordHelpers.GetParagraphCount(range);
					totalCountForProgressStep += _regexProcessingStepParaCount;
				}
				
				if (totalCountForProgressStep > 0)
				{
					_preparationStepProgressValue = Convert.ToInt32(totalCountForProgressStep * 0.05);
					_postprocessingStepProgressValue = Convert.ToInt32(totalCountForProgressStep * 0.1);
				}
				
				ProgressObject.SetCurrentStepTotal(totalCountForProgressStep + _preparationStepProgressValue + _postprocessingStepProgressValue);
				ProgressObject.SetOptimumStepNotificationSize();
			}
			
			//Performing preparation step...
			
			if (IsProgressObjectEnabled())
				ProgressObject.IncrementUpTo(_preparationStepProgressValue);
			
			if (IsCancelled)
				return false;
			
			// This call advances progress through the text and regex phases; the rest is filled by
			// IncrementToEnd below.
			result = ProcessMatchedRanges(range, selection);
			
			if (IsCancelled)
				return false;
			
			//Performing post-processing step...
			
			if (IsProgressObjectEnabled())
			{
				// Fills any progress left over, for example paragraphs skipped when a regex scan
				// stops early, before moving to the next step.
				ProgressObject.IncrementToEnd();
				ProgressObject.NextStep();
			}
			
			return result;
		}
		
		#endregion
		
		#endregion
		
		#region Private Methods
		
		private void CreateMatchesListIfNull()
		{
			if (_matches == null)
				_matches = new List<WordMultipleReplaceRangeMatch>();
		}
		
		/// <summary>
		/// Collects candidates into a local list, so a cancelled run leaves the stored matches
		/// untouched.
		/// </summary>
		private bool ProcessMatchedRanges(Range range, WordDocumentSelection selection)
		{
			var matches = new List<WordMultipleReplaceRangeMatch>();
			bool result = false;
			bool textResult = false;
			bool regexResult = false;
			
			// Field tree of the current story, used to widen or correct matches that touch fields;
			// it is released at the end of this method.
			RangeTree<int, WordField> currentStoryFields = GetCurrentStoryFields(range, selection);
			
			
			//===3===
			//TextItems
			if (_uniqueTextItems.Count > 0)
			{
				textResult = FindTextMatches(matches, range, selection);
				
				//Progress
				if (IsProgressObjectEnabled())
				{
					// IncrementUpTo sets an absolute position, so progress is correct even if the
					// text loop stopped early or skipped failed items.
					ProgressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count);
				}
			}
			
			if (IsCancelled)
				return false;
			
			//===/3===
			
			//===4===
			//RegEx
			if (_hasValidRegex)
			{
				regexResult = FindRegexMatches(matches, range, selection);
				
				//Progress
				if (IsProgressObjectEnabled())
				{
					ProgressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count + _regexProcessingStepParaCount);
				}
			}
			
			if (IsCancelled)
				return false;
			//===/4===
			
			//===5===
			WordMultipleReplaceRangeMatchHelpers.SortAndFilterAllMatchesEx(matches);
			
			CorrectFullFieldRanges(matches, currentStoryFields, null);
			
			CreateMatchesListIfNull();
			
			//Post-processing
			foreach (var match in matches)
			{
				// Only valid matches that still hold a Range are kept; FoundCount counts only
				// these.
				if (IsValidRangeMatch(match))
				{
					_matches.Add(match);
					++_foundCount;
				}
			}
			
			if (currentStoryFields != null)
				ReleaseFieldsInStoryFieldsTree(currentStoryFields);
			
			//Progress
			if (IsProgressObjectEnabled())
			{
				ProgressObject.IncrementToEnd();
			}
			
			
			// True if either search recorded at least one match. The number of matches kept after
			// filtering does not affect it.
			result = textResult || regexResult;
			
			return result;
		}

		private bool FindRegexMatches(List<WordMultipleReplaceRangeMatch> matches, Range range, WordDocumentSelection selection)
		{
			// Changes how range text is retrieved before paragraph text is read, so regex offsets
			// line up with the range translation.
			WordHelpers.ChangeRangeTextRetrievalOptions(range, true, null);
			
			Paragraphs paragraphs = null;
			Paragraph para = null;
			Range paraRange = null;
			
			bool hasSelection = (selection != null);
			bool isTableSelection = (hasSelection && selection.IsTableSelection);
			
			bool result = false;
			
			try
			{
				paragraphs = range.Paragraphs;
				
				// Paragraphs are read in document order, so once a paragraph lies outside the
				// selection, no later paragraph can qualify and the loop can stop.
				foreach (Paragraph p in paragraphs)
				{
					if (IsCancelled)
					{
						result = false;
						break;
					}
					
					para = p;
					if (para == null)
						break;
					
					paraRange = para.Range;
					if (paraRange != null)
					{
						bool inSelPartOrWhole = true;
						bool inSelPartOrWholeStartFirst;
						
						//Evaluate if should continue processing this para
						bool inSelEvaluatorMethodResult = true;
						bool intersectingResourcesFound;
								
						// For a normal selection, paragraphs are screened before the regex runs.
						// For a table selection they are checked only after matches are found,
						// below.
						if (!isTableSelection && hasSelection)
							inSelPartOrWhole = selection.InSelectionShrinkable(paraRange, out inSelPartOrWholeStartFirst, out intersectingResourcesFound);
						else
							inSelPartOrWhole = inSelPartOrWholeStartFirst = true;
						
						//===6===
						if (inSelPartOrWhole)
						{
							//In selection
							var paraMatches = FindRegexMatchesParagraph(paraRange);
							
							if (paraMatches != null)
							{
								if (isTableSelection)
								{
									inSelPartOrWhole = selection.InSelectionShrinkable(paraRange, out inSelEvaluatorMethodResult, out intersectingResourcesFound);
								}
								
								if (inSelPartOrWhole)
								{
									matches.AddRange(paraMatches.Where(m => m.IsValid));
									result = true;
								}
							}
						}
						
						//===/6===
						
						
						if (!inSelPartOrWholeStartFirst)
						{
							//We dont need to continue
							break;
						}
						else if (!inSelEvaluatorMethodResult)
						{
							break;
						}
						else
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
							paraRange = null;
						}
					}
					
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
					para = null;
					
					
					//Progress
					if (IsProgressObjectEnabled())
					{
						// One progress unit per fully processed paragraph; paragraphs skipped by
						// an early break are made up later by IncrementUpTo.
						ProgressObject.Increment();
					}
				}//foreach
			}
			finally
			{
				if (paraRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
				
				if (para != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
				
				if (paragraphs != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
			}
			
			return result;
		}

		private bool IsValidRangeMatch(WordMultipleReplaceRangeMatch match)
		{
			if (match == null)
				return false;
			
			if ((!match.IsValid) || (match.Range == null))
				return false;
			
			return true;
		}

		/// <summary>
		/// Returns null for empty text, on cancellation, or when no item matched. Otherwise it
		/// returns matches that are sorted and already mapped to Word ranges.
		/// </summary>
		private List<WordMultipleReplaceRangeMatch> FindRegexMatchesParagraph(Range paraRange)
		{
			List<WordMultipleReplaceRangeMatch> matches = null;
			
			var paraText = paraRange.Text;
			
			// Trailing paragraph marks and similar characters are removed so that patterns
			// anchored with $ under Multiline match the visible end of the text.
			WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref paraText);
			
			if (string.IsNullOrEmpty(paraText))
				return null;

			bool findFormattingEnabled = false;
			
			// Only items that compiled without error are used; an item with empty FindText has no
			// CompiledRegex and is skipped.
			foreach (var item in _uniqueRegexItems.Where(si => (si != null && si.Error == null && si.CompiledRegex != null)))
			{
				if (IsCancelled)
					break;
				
				var regexMatch = item.CompiledRegex.Match(paraText);

				while (regexMatch.Success)
				{
					WordMultipleReplaceRangeMatch match = null;
					
					// A positive group index makes the match cover only that group; an empty or
					// unmatched group yields no match for this regex hit.
					if (item.TextItem.RegexCapturingGroupIndex > 0)
					{
						if (regexMatch.Groups.Count > item.TextItem.RegexCapturingGroupIndex)
						{
							var group = regexMatch.Groups[item.TextItem.RegexCapturingGroupIndex];
							
							if (group.Success && !string.IsNullOrEmpty(group.Value))
							{
								match = new WordMultipleReplaceRangeMatch
								{
									IsValid = true,
									MatchStart = group.Index,
									MatchEnd = group.Index + group.Length - 1,
									MatchText = group.Value,
									SearchItem = item.TextItem,
									RegexReplacement = regexMatch.Result(item.TextItem.ReplacementText)
								};
								
								if (item.TextItem.HasFindFormatting)
									findFormattingEnabled = true;
							}
						}
						else
						{
							match = new WordMultipleReplaceRangeMatch
							{
								IsValid = true,
								MatchStart = regexMatch.Index,
								MatchEnd = regexMatch.Index + regexMatch.Length - 1,
								MatchText = regexMatch.Value,
								SearchItem = item.TextItem,
								RegexReplacement = regexMatch.Result(item.TextItem.ReplacementText)
							};
							
							if (item.TextItem.HasFindFormatting)
								findFormattingEnabled = true;
						}
					}
					else
					{
						match = new WordMultipleReplaceRangeMatch
						{
							IsValid = true,
							MatchStart = regexMatch.Index,
							MatchEnd = regexMatch.Index + regexMatch.Length - 1,							
							MatchText = regexMatch.Value,
							SearchItem = item.TextItem,
							RegexReplacement = regexMatch.Result(item.TextItem.ReplacementText)
						};
						
						if (item.TextItem.HasFindFormatting)
							findFormattingEnabled = true;
					}
					
					if (match != null)
					{
						if (matches == null)
							matches = new List<WordMultipleReplaceRangeMatch>();
					
						matches.Add(match);
					}
					
					
					//Try to find next match
					regexMatch = regexMatch.NextMatch();
				}
			}
			
			if (IsCancelled)
				return null;

			if (matches != null && matches.Count > 0)
			{
				WordMultipleReplaceRangeMatchHelpers.SortRegexMatches(matches);

				List<IMatchedTextRangeInfo> matchRanges = matches.Cast<IMatchedTextRangeInfo>().ToList();
				// Turns the paragraph-relative offsets of each match into Word ranges inside
				// paraRange, filling each match's Range.
				ParagraphTextMatchToRangeTranslator.SetMatchRanges(paraRange, AppObject, _wordVersion, matchRanges, false, false, -1, -1);

				// Font filtering runs only if some matched item has find formatting; otherwise the
				// list is returned as it is and the caller filters by IsValid.
				if (findFormattingEnabled)
				{
					Font font = null;
					
					try
					{
						var filteredMatches = new List<WordMultipleReplaceRangeMatch>(matches.Count);
						
						for (int c = 0; c < matches.Count; c++)
						{
							var match = matches[c];
							if (match.IsValid)
							{
								var item = match.SearchItem as WordMultipleReplaceTextItem;
								if (item != null && match.Range != null)
								{
									if (item.HasFindFormatting)
									{
										font = match.Range.Font;
										
										// A match whose font differs from the item's find
										// formatting is dropped and its Range released at once, so
										// no COM reference is left behind.
										if (item.FindFormatting.EqualsFontFormatting(font))
										{
											filteredMatches.Add(match);
										}
										else
										{
											JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
											match.Range = null;
										}
										
										JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
										font = null;
									}
									else
									{
										filteredMatches.Add(match);
									}
								}
							}
						}

						// In this path, matches that are invalid or have no Range are also left
						// out.
						return filteredMatches;
					}
					finally
					{
						// Releases the font only if an exception was thrown between getting it and
						// releasing it in the loop.
						if (font != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
					}
					
				}
			}
			
			return matches;
		}

		private bool FindTextMatches(List<WordMultipleReplaceRangeMatch> matches, Range range, WordDocumentSelection selection)
		{
			// Hidden text is included so that Word Find can see the same text as the regex scan.
			WordHelpers.EnableHiddenTextInRange(range);
			
			int successfullyProcessedCount = 0;
			Range tempRange = null;
			
			try
			{
				foreach (var item in _uniqueTextItems.Where(si => (si != null && si.Error == null)))
				{
					if (IsCancelled)
						break;
					
					// Each item searches its own copy of the full range, because Find moves the
					// range it runs on.
					tempRange = range.Duplicate;

					try
					{
						if (FindTextMatchesForTextItem(item.TextItem, matches, tempRange, selection))
						{
							++successfullyProcessedCount;
						}
					}
					catch (Exception ex)
					{
						// Find errors that mark the item as failed are recorded and the loop moves
						// on; any other exception propagates, and the finally block releases
						// tempRange.
						if (!HandleFindError(ex, item))
							throw;
					}
					
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
					tempRange = null;
					
					//Progress
					if (IsProgressObjectEnabled())
					{
						ProgressObject.Increment();
					}
				}
			}
			finally
			{
				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
			
			// True if at least one item recorded a match.
			return successfullyProcessedCount > 0;
		}
		
		private bool FindTextMatchesForTextItem(WordMultipleReplaceTextItem item, List<WordMultipleReplaceRangeMatch> matches, Range range, WordDocumentSelection selection)
		{
			Find find = null;
			bool result = false;
			bool hasSelection = (selection != null);
			
			try
			{
				// The range is collapsed to its start so that the first Execute searches from the
				// beginning of the processed range.
				object collapseStart = WdCollapseDirection.wdCollapseStart;
				range.Collapse(ref collapseStart);
				find = range.Find;
				
				if (find == null)
					return false;
				
				// Copies the item's search text and options onto the Find object; Execute below
				// passes Missing so that these settings apply.
				WordMultipleReplaceTextItemHelpers.SetFindObject(item, find);
				
				var find_cycle_condition = true;
				
				while (find_cycle_condition)
				{
					if (IsCancelled)
						return result;
					
					{
						object missing = Type.Missing;
						object replace = WdReplace.wdReplaceNone;
				
						find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref replace, ref missing, ref missing, ref missing, ref missing);
					}

					// After a successful Execute, range covers the found text.
					if (find.Found)
					{
						if (!string.IsNullOrEmpty(range.Text))
						{
							bool inSel = true;
							if (hasSelection)
							{
								bool firstObjInSel;
								inSel = selection.InSelection(range, out firstObjInSel);
								
								// The first found object lies outside the selection, so this
								// item's search ends.
								if (!firstObjInSel)
									break;
							}
							
							
							if (inSel)
							{
								var match = new WordMultipleReplaceRangeMatch();
								
								// The match keeps its own duplicate, because range is collapsed
								// and reused for the next search. MatchEnd here is Word's End
								// position.
								match.Range = range.Duplicate;


								match.MatchStart = range.Start;
								match.MatchEnd = range.End;
								match.MatchText = range.Text;
								
								match.SearchItem = item;
								match.IsValid = true;
								
								matches.Add(match);
								result = true;
							}
							
							
							int tempStart = range.End;
							object collapseEnd = WdCollapseDirection.wdCollapseEnd;
							range.Collapse(ref collapseEnd);
							
							// If collapsing moved the start backwards, the search would loop, so
							// it stops.
							if (range.Start < tempStart)
							{
								find_cycle_condition = false;
							}
						}
						else if (range.End < range.Start || range.End < 0)
						{
							find_cycle_condition = false;
						}
						else if (range.Start != range.End)
						{
							int tempStart = range.End;
							object collapseEnd = WdCollapseDirection.wdCollapseEnd;
							range.Collapse(ref collapseEnd);
							
							if (range.Start < tempStart)
							{
								find_cycle_condition = false;
							}
						}
						else
						{
							// A zero-length hit at one position would be found again forever, so
							// the search stops.
							find_cycle_condition = false;
						}
					}
					else
					{
						find_cycle_condition = false;
					}
				}
			}
			finally
			{
				if (find != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
			}
			
			return result;
		}
		
		#region TextItems unique list processing
		
		/// <summary>
		/// Does nothing while both unique lists exist and no items were added since the last build.
		/// </summary>
		private void RecreateUniqueItemList()
		{
			if ((_uniqueTextItems != null) && (_uniqueRegexItems != null) && (!_recreateTextItemList))
				return;
			
			_hasFailedItems = false;
			_hasValidRegex = false;
			
			//Recreate list of valid text items
			_uniqueTextItems = new List<FindItem>(_textItems.Count);
			_uniqueRegexItems = new List<FindItem>(_textItems.Count);
			
			foreach (var    textItem in _textItems)
			{
				//Separate text from regex items
				if (textItem.Type == SearchableTextItemType.RegularExpression)
				{
					_uniqueRegexItems.Add(new FindItem { TextItem = textItem });
				}
				else
				{
					_uniqueTextItems.Add(new FindItem { TextItem = textItem });
				}
			}
			
			
			//Remove duplicate items
			if (_uniqueTextItems.Count > 1)
			{
				// Sorting puts equal items next to each other, so one forward pass can null out
				// every repeat of the first item in each run.
				_uniqueTextItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
				
				var iterator = 0;
				
				do
				{
					var main_item = _uniqueTextItems[iterator];
					
					var last_successful_it = iterator;
					
					for (int it_inner = iterator + 1; it_inner < _uniqueTextItems.Count; it_inner++)
					{
						if (!main_item.TextItem.SearchSortIsEqualTo(_uniqueTextItems[it_inner].TextItem))
							break;
							
						_uniqueTextItems[it_inner] = null;
						last_successful_it = it_inner;
					}
					
					// Jumps past the run just handled. For A, A, B: slot 1 is nulled, then
					// iteration resumes at 2 and the loop ends, because the last item cannot have
					// a later duplicate.
					iterator = last_successful_it + 1;
				} while (iterator < _uniqueTextItems.Count - 1);
			}
			
			//Remove duplicate items
			if (_uniqueRegexItems.Count > 1)
			{
				_uniqueRegexItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
				
				var iterator = 0;
				
				do
				{
					var main_item = _uniqueRegexItems[iterator];
					
					var last_successful_it = iterator;
					
					for (int it_inner = iterator + 1; it_inner < _uniqueRegexItems.Count; it_inner++)
					{
						if (!main_item.TextItem.SearchSortIsEqualTo(_uniqueRegexItems[it_inner].TextItem))
							break;
						
						_uniqueRegexItems[it_inner] = null;
						last_successful_it = it_inner;
					}
					
					iterator = last_successful_it + 1;
				} while (iterator < _uniqueRegexItems.Count - 1);
			}
			
			//Validate regex
			
			foreach (var item in _uniqueRegexItems)
			{
				if ((item == null) || (string.IsNullOrEmpty(item.TextItem.FindText)))
					continue;
				
				try
				{
					// Multiline lets ^ and $ work per line within a paragraph's text; case is
					// ignored unless the item asks for case-sensitive search.
					var options = RegexOptions.Multiline;
					
					if (!item.TextItem.CaseSensitiveSearchEnabled)
						options = options | RegexOptions.IgnoreCase;
					
					var regex_obj = new Regex(item.TextItem.FindText, options);
					
					item.CompiledRegex = regex_obj;
					
					_hasValidRegex = true;
					
					if (item.TextItem.RegexCapturingGroupIndex > 0)
					{
						// A capturing group index that this pattern does not define is reset to 0
						// on the caller's item, so the whole match is used.
						if (!regex_obj.GetGroupNumbers().Any(groupIndex => groupIndex == item.TextItem.RegexCapturingGroupIndex))
						{
							item.TextItem.RegexCapturingGroupIndex = 0;
						}
					}
				}
				catch (ArgumentException)
				{
					_hasFailedItems = true;
					item.Error = new SearchItemError(SearchItemErrorType.RegexInvalid);
				}
			}
			
			_recreateTextItemList = false;
		}

		/// <summary>
		/// Returns true only for COM errors that mean the search text is invalid or too long; the
		/// item is then marked failed and skipped. Any other error returns false so that the caller
		/// rethrows it.
		/// </summary>
		private bool HandleFindError(Exception ex, FindItem findItem)
		{
			if (ex == null)
				throw new ArgumentNullException("ex");
				
			if (findItem == null)
				throw new ArgumentNullException("findItem");

			{
				var comEx = ex as System.Runtime.InteropServices.COMException;
				
				if (comEx != null)
				{
					int hr = comEx.ErrorCode;
					
					if (hr == WordConstants.ErrorCodeFindWhatPatternMatchExpressionInvalid || hr == WordConstants.ErrorCodeFindWhatRangeInvalid)
					{
						findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatInvalidSyntax);
						_hasFailedItems = true;
						return true;
					}
					else if (hr == WordConstants.ErrorCodeFindWhatTooLong)
					{
						findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatTooLong);
						_hasFailedItems = true;
						return true;
					}
				}
			}
			
			return false;
		}
		
		#endregion
		
		/// <summary>
		/// Pairs a caller's text item with its compiled regex and any search error; errors are
		/// stored here rather than on the shared item.
		/// </summary>
		private class FindItem
		{
			public WordMultipleReplaceTextItem TextItem { get; set; }
			public Regex CompiledRegex { get; set; }
			public SearchItemError Error { get; set; }
		}

		#endregion
	}
}
