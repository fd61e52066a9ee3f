/*
 * Turns text marked with single or double underline or strikethrough in a Word range into tracked
 * insertions and deletions carrying normal formatting. Process compiles the user settings and
 * collects FoundRange objects in one of two ways. It walks character-formatting runs when
 * WordHelpers reports support for that, and otherwise runs one Find search per compiled setting
 * and sorts the combined results. The list then passes, in order, through RemoveOverlaps,
 * MergeRanges and AssignOriginalFontColor, and ConvertToTrackedChanges replays each surviving
 * range with revision tracking switched on. Settings must be added before Process, and adding or
 * clearing them discards the compiled cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using JaldeNia.Strings;
 
namespace MinoVel 
{
	internal partial class WordRevisionFromFormattingConverter : WordRangeProcessorBase
	{
		/// <summary>
		/// Passed as the unit to Range.Move in FindFormattingUsingRangeEnumerationInternal, so that
		/// each move advances the enumeration range by one formatting run.
		/// </summary>
		private const int wdCharacterFormatting = 13;
		/// <summary>
		/// Share of the overall progress given to the final conversion step; the search steps share
		/// the remaining 40 percent.
		/// </summary>
		private const double PercentForConversionStep = 60d;

		private enum UnderlineType
		{
			None = 0,
			Single,
			Double
		}
		
		private enum StrikethroughType
		{
			None = 0,
			Single,
			Double
		}
		
		/// <summary>
		/// One stretch of found text: a COM Range, the formatting it was found with, the revision
		/// it becomes, an Ignored flag set by overlap removal or merging, and the color written
		/// back before conversion.
		/// </summary>
		private class FoundRange
		{
			/// <summary>
			/// Sentinel value. In a setting it means "any font color"; in OriginalFontColor it
			/// means "not yet known".
			/// </summary>
			public const int AutomaticFontColorCode = 9999999;
			
			public Range Range { get; }
			public WordRevisionFormattingType FormattingType { get; }
			public WordRevisionFromFormattingConvertionType RevisionType { get; }
			public bool Ignored { get; set; }
			/// <summary>
			/// Stays at the sentinel until AssignOriginalFontColor replaces it for every range that
			/// is not ignored.
			/// </summary>
			public int OriginalFontColor { get; set; } = AutomaticFontColorCode;
			
			public FoundRange(Range range, WordRevisionFormattingType formattingType, WordRevisionFromFormattingConvertionType revisionType)
			{
				Range = range;
				FormattingType = formattingType;
				RevisionType = revisionType;
			}
			
			/// <summary>
			/// Extends this range only when the new one starts exactly at its end. For example,
			/// 10–15 followed by 15–20 becomes 10–20 and returns true, while 10–15 followed by
			/// 16–20 returns false and leaves both unchanged. The argument's COM object is not
			/// kept.
			/// </summary>
			public bool MergeIfAdjacent(Range range)
			{
				if (Range.End == range.Start)
				{
					Range.End = range.End;
					return true;
				}
				return false;
			}
			
			public void UpdateEnd(int end)
			{
				Range.End = end;
			}
			
			public void ReleaseComObject()
			{
				if (Range != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(Range);
				}
			}
		}
		
		/// <summary>
		/// Orders ranges that are not ignored before ignored ones, and within each group by start
		/// position. RemoveOverlaps and ConvertToTrackedChanges rely on this order.
		/// </summary>
		private class FoundRangeComparer : IComparer<FoundRange>
		{
			public int Compare(FoundRange r1, FoundRange r2)
			{
				if (r1 == null)
					throw new ArgumentNullException("r1");
				if (r2 == null)
					throw new ArgumentNullException("r2");

				// An ignored range always sorts after one that is not ignored, whatever their
				// positions.
				if (r1.Ignored && !r2.Ignored)
					return 1;
				if (!r1.Ignored && r2.Ignored)
					return -1;

				return r1.Range.Start.CompareTo(r2.Range.Start);
			}
		}
		
		// properties and flags

		private WdColor[] _fontColors;
		/// <summary>
		/// Cycled through with a modulo by DebugPaintRunsInDifferentColors.
		/// </summary>
		private WdColorIndex[] _highlightColors;
		
		protected MultiStepProgress _progressObject;
		
		private List<WordRevisionFromFormattingConversionSetting> _userConversionSettings;
		/// <summary>
		/// Cache flag for CompileConversionSettings; InvalidateCompiledSettings resets it together
		/// with the compiled lists.
		/// </summary>
		private bool _formattingSettingsCompiled;
		private List<WordRevisionFromFormattingConversionSetting> _compiledConversionSettingsInsertions;
		private List<WordRevisionFromFormattingConversionSetting> _compiledConversionSettingsDeletions;
		private int _compiledConversionSettingCount;
		/// <summary>
		/// Bitwise OR of every formatting type that is actually searched for;
		/// IsRegisteredFormatting tests against it.
		/// </summary>
		private WordRevisionFormattingType _searchedFormatting;
		/// <summary>
		/// Incremented by both search paths and by RemoveOverlaps. It is reset only in
		/// InvalidateCompiledSettings, so it accumulates over several Process calls while the
		/// settings are unchanged.
		/// </summary>
		private int _overlapCount;
		/// <summary>
		/// Set of restore colors written by AssignOriginalFontColor.
		/// </summary>
		private HashSet<int> _originalColorsAssigned;
		private Document _document;

		/// <summary>
		/// Wall-clock time of the last Process call, from settings compilation to release of the
		/// COM ranges.
		/// </summary>
		public long ElapsedMilliseconds { get; set; }

		public int OverlapCount
		{
			get { return _overlapCount; }
		}

		public List<int> OriginalColorsAssigned
		{
			// Returns a new list, so callers cannot alter the internal set.
			get { return new List<int>(_originalColorsAssigned); }
		}

		public Application AppObject { get; }
	
		public int AppVersion { get; }

		public MultiStepProgress ProgressObject
		{
			get { return _progressObject; }
			set { _progressObject = value; }
		}

		// public methods

		public void AddFormattingSettings(WordRevisionFormattingType formattingType, WordRevisionFromFormattingConvertionType revisionType, int fontColor = FoundRange.AutomaticFontColorCode)
		{
			// Both enum checks run before anything changes, so an invalid argument leaves the
			// settings and the compiled cache untouched.
			if (!Enum.IsDefined(typeof(WordRevisionFormattingType), formattingType))
				throw new ArgumentOutOfRangeException("formattingType");
			if (!Enum.IsDefined(typeof(WordRevisionFromFormattingConvertionType), revisionType))
				throw new ArgumentOutOfRangeException("revisionType");

			// Dropping the cache makes the next Process recompile, so the new setting is taken
			// into account.
			InvalidateCompiledSettings();
			_userConversionSettings.Add(new WordRevisionFromFormattingConversionSetting(formattingType, revisionType, fontColor));
		}
		
		public void ClearFormattingSettings()
		{
			_userConversionSettings.Clear();
			InvalidateCompiledSettings();
		}
		
		/// <summary>
		/// Same check as Validate, but also hands the failure text to the caller; the text is empty
		/// on success.
		/// </summary>
		public bool IsValidConfiguration(out string message)
		{
			return IsConfigurationValid(out message);
		}

		public override bool Validate()
		{
			string message;
			return IsConfigurationValid(out message);
		}
		
		/// <summary>
		/// Returns true when at least one formatted range was found, even if overlap removal or
		/// merging later marked all of them as ignored.
		/// </summary>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			// Throws InvalidOperationException when the configuration is invalid, so nothing below
			// runs with an empty or conflicting setting list.
			CompileConversionSettings();

			Stopwatch stopwatch = Stopwatch.StartNew();
			List<FoundRange> foundRanges;
			MultiStepProgress progress = null;

			// Run enumeration yields ranges already in document order with merged formatting. The
			// Find path yields one list per setting, and those lists have to be combined and
			// sorted.
			if (WordHelpers.CheckFormattingRunSupport(AppObject, range))
			{
				if (IsProgressObjectEnabled())
				{
					// The outer progress object counts to 100. A private MultiStepProgress maps
					// each step's own progress into that total through the handler below.
					_progressObject.SetCurrentStepTotal(100);
					_progressObject.SetOptimumStepNotificationSize();
					progress = new MultiStepProgress();
					progress.AddStep("step1", 40d);
					progress.AddStep("step2", PercentForConversionStep);
					// Converts the current step's value into an overall percentage and moves the
					// outer progress forward to it.
					progress.ProgressChanged += (sender, e) =>
					{
						if (_progressObject != null)
						{
							MultiStepProgress stepProgress = sender as MultiStepProgress;
							if (stepProgress == null)
								return;

							int totalPercent = stepProgress.GetTotalPercentInt(e.Value);
							_progressObject.IncrementUpTo(totalPercent);
						}
					};
				}

				if (progress != null)
					progress.FirstStep();

				foundRanges = FindFormattingUsingRangeEnumerationInternal(range, selection, progress);

				// Moves to the conversion step before ConvertToTrackedChanges, which reuses the
				// same progress object.
				if (progress != null)
					progress.NextStep();
			}
			else
			{
				foundRanges = new List<FoundRange>();

				if (IsProgressObjectEnabled())
				{
					_progressObject.SetCurrentStepTotal(100);
					_progressObject.SetOptimumStepNotificationSize();
					progress = new MultiStepProgress();
					// The 40 percent search share is split evenly across the settings; four
					// settings give 10 percent each. The count is never zero here, because
					// compilation throws in that case.
					double stepPercent = 40d / _compiledConversionSettingCount;
					for (int i = 0; i < _compiledConversionSettingCount; i++)
					{
						progress.AddStep(string.Format("step{0}", i + 1), stepPercent);
					}
					progress.AddStep(string.Format("step{0}", _compiledConversionSettingCount + 1), PercentForConversionStep);
					progress.ProgressChanged += (sender, e) =>
					{
						if (_progressObject != null)
						{
							MultiStepProgress stepProgress = sender as MultiStepProgress;
							if (stepProgress == null)
								return;

							int totalPercent = stepProgress.GetTotalPercentInt(e.Value);
							_progressObject.IncrementUpTo(totalPercent);
						}
					};
				}

				if (progress != null)
					progress.FirstStep();

				// Deletion settings are searched before insertion settings. Each search is in
				// document order only within its own results.
				foreach (WordRevisionFromFormattingConversionSetting setting in _compiledConversionSettingsDeletions)
				{
					List<FoundRange> found = SearchWithFindObject(range, selection, setting, progress);
					if (found.Count > 0)
						foundRanges.AddRange(found);
					if (progress != null)
						progress.NextStep();
				}

				foreach (WordRevisionFromFormattingConversionSetting setting in _compiledConversionSettingsInsertions)
				{
					List<FoundRange> found = SearchWithFindObject(range, selection, setting, progress);
					if (found.Count > 0)
						foundRanges.AddRange(found);
					if (progress != null)
						progress.NextStep();
				}

				// RemoveOverlaps expects the list sorted by start, with ignored ranges last.
				SortFoundRanges(foundRanges);
			}

			// Overlaps must be resolved before merging, because merging skips ignored ranges and
			// relies on the bounds that RemoveOverlaps trimmed.
			RemoveOverlaps(foundRanges);
			MergeRanges(foundRanges);
			// Colors are read from neighbouring text while the document is still unmodified,
			// before any cut, paste or delete.
			AssignOriginalFontColor(foundRanges);
			ConvertToTrackedChanges(foundRanges, progress);

			// Every FoundRange owns its COM Range, including gap ranges added by RemoveOverlaps,
			// so all of them are released here.
			foundRanges.ForEach(r => r.ReleaseComObject());

			stopwatch.Stop();
			ElapsedMilliseconds = stopwatch.ElapsedMilliseconds;

			return foundRanges.Count > 0;
		}
		
		// protected methods

		protected bool IsProgressObjectEnabled()
		{
			return _progressObject != null;
		}
		
		// private methods

		private void SortFoundRanges(List<FoundRange> ranges)
		{
			ranges.Sort(new FoundRangeComparer());
		}
	
		/// <summary>
		/// Also clears the overlap counter, so OverlapCount restarts after any change to the
		/// settings.
		/// </summary>
		private void InvalidateCompiledSettings()
		{
			_formattingSettingsCompiled = false;
			_compiledConversionSettingsInsertions = null;
			_compiledConversionSettingsDeletions = null;
			_compiledConversionSettingCount = 0;
			_searchedFormatting = WordRevisionFormattingType.None;
			_overlapCount = 0;
		}

		/// <summary>
		/// Builds the deduplicated insertion and deletion lists once and reuses them until the
		/// settings change. It throws if the configuration is invalid or if neither list receives a
		/// setting.
		/// </summary>
		private void CompileConversionSettings()
		{
			if (_formattingSettingsCompiled)
				return;

			ThrowIfInvalidConfiguration();

			_compiledConversionSettingsInsertions = new List<WordRevisionFromFormattingConversionSetting>();
			_compiledConversionSettingsDeletions = new List<WordRevisionFromFormattingConversionSetting>();
			_searchedFormatting = WordRevisionFormattingType.None;

			HashSet<Tuple<WordRevisionFormattingType, int, WordRevisionFromFormattingConvertionType>> uniqueSettings = new HashSet<Tuple<WordRevisionFormattingType, int, WordRevisionFromFormattingConvertionType>>();
			// Collects, for each formatting type, every color requested for it, so that a setting
			// limited to one color can be dropped when the same formatting is also requested for
			// any color.
			Dictionary<WordRevisionFormattingType, HashSet<int>> colorsByFormatting = new Dictionary<WordRevisionFormattingType, HashSet<int>>();

			foreach (WordRevisionFromFormattingConversionSetting setting in _userConversionSettings)
			{
				HashSet<int> colors;
				if (!colorsByFormatting.TryGetValue(setting.FormattingType, out colors))
				{
					colors = new HashSet<int>() { setting.FontColor };
					colorsByFormatting[setting.FormattingType] = colors;
				}
				else
				{
					colors.Add(setting.FontColor);
				}
			}

			// Identical (formatting, color, revision) triples are skipped. For example, with
			// UnderlineSingle in red and UnderlineSingle in any color, both for insertion, the
			// color set is {red, sentinel}, so the red setting is dropped and only the any-color
			// one is searched.
			foreach (WordRevisionFromFormattingConversionSetting setting in _userConversionSettings)
			{
				Tuple<WordRevisionFormattingType, int, WordRevisionFromFormattingConvertionType> key = Tuple.Create(setting.FormattingType, setting.FontColor, setting.RevisionType);
				if (!uniqueSettings.Add(key))
					continue;

				// a setting with specific color is covered by a setting of the same formatting with any color
				HashSet<int> colors;
				if (setting.FontColor == FoundRange.AutomaticFontColorCode
					|| !colorsByFormatting.TryGetValue(setting.FormattingType, out colors)
					|| !colors.Contains(FoundRange.AutomaticFontColorCode))
				{
					_searchedFormatting |= setting.FormattingType;
					if (setting.RevisionType == WordRevisionFromFormattingConvertionType.Insertion)
						_compiledConversionSettingsInsertions.Add(setting);
					else if (setting.RevisionType == WordRevisionFromFormattingConvertionType.Deletion)
						_compiledConversionSettingsDeletions.Add(setting);
				}
			}

			_compiledConversionSettingCount = _compiledConversionSettingsInsertions.Count + _compiledConversionSettingsDeletions.Count;
			// Reached when no setting landed in either list, that is, when none had revision type
			// Insertion or Deletion.
			if (_compiledConversionSettingCount == 0)
				throw new InvalidOperationException("No formatting settings were added. Please add at least one formatting setting.");

			_formattingSettingsCompiled = true;
		}

		private void ThrowIfInvalidConfiguration()
		{
			string message;
			if (!IsConfigurationValid(out message))
				throw new InvalidOperationException(message);
		}

		/// <summary>
		/// Fails when the list is empty or when one formatting type is mapped to more than one
		/// revision type. For example, UnderlineSingle as Insertion together with UnderlineSingle
		/// as Deletion fails. Colors are grouped but not checked.
		/// </summary>
		private bool IsConfigurationValid(out string message)
		{
			if (_userConversionSettings.Count == 0)
			{
				message = "At least one type of formatting must be specified for conversion.";
				return false;
			}

			Dictionary<WordRevisionFormattingType, Tuple<HashSet<int>, HashSet<WordRevisionFromFormattingConvertionType>>> settingsByFormatting = new Dictionary<WordRevisionFormattingType, Tuple<HashSet<int>, HashSet<WordRevisionFromFormattingConvertionType>>>();
			foreach (WordRevisionFromFormattingConversionSetting setting in _userConversionSettings)
			{
				Tuple<HashSet<int>, HashSet<WordRevisionFromFormattingConvertionType>> entry;
				if (!settingsByFormatting.TryGetValue(setting.FormattingType, out entry))
				{
					entry = new Tuple<HashSet<int>, HashSet<WordRevisionFromFormattingConvertionType>>(
						new HashSet<int>() { setting.FontColor },
						new HashSet<WordRevisionFromFormattingConvertionType>() { setting.RevisionType });
					settingsByFormatting[setting.FormattingType] = entry;
				}
				else
				{
					entry.Item1.Add(setting.FontColor);
					entry.Item2.Add(setting.RevisionType);
				}
			}

			foreach (KeyValuePair<WordRevisionFormattingType, Tuple<HashSet<int>, HashSet<WordRevisionFromFormattingConvertionType>>> pair in settingsByFormatting)
			{
				// Only the set of revision types per formatting is checked; several colors with
				// one revision type are allowed.
				if (pair.Value.Item2.Count > 1)
				{
					message = string.Format("Multiple revision types are specified for formatting {0}.", pair.Key);
					return false;
				}
			}

			message = string.Empty;
			return true;
		}

		/// <summary>
		/// True when every bit of formatting is among the searched types; for None the result is
		/// true.
		/// </summary>
		private bool IsRegisteredFormatting(WordRevisionFormattingType formatting)
		{
			return (_searchedFormatting & formatting) == formatting;
		}

		/// <summary>
		/// Repeats a formatting-only Find from the start of the story range. After each match the
		/// found range is collapsed to its end and the search runs again. Touching matches are
		/// joined into one FoundRange, and underline matches that also carry a registered
		/// strikethrough are skipped.
		/// </summary>
		private List<FoundRange> SearchWithFindObject(Range storyRange, WordDocumentSelection selection, WordRevisionFromFormattingConversionSetting searchSettings, MultiStepProgress progressObject)
		{
			if (storyRange == null)
				throw new ArgumentNullException("storyRange");

			// Progress is measured in character positions, up to the end of the story range.
			if (progressObject != null)
			{
				progressObject.SetCurrentStepTotal(storyRange.End);
				progressObject.SetOptimumStepNotificationSize();
			}

			bool hasSelection = selection != null;
			List<FoundRange> foundRanges = new List<FoundRange>();
			Range searchRange = null;
			Find findObject = null;
			try
			{
				// Works on a duplicate, so the caller's range is not moved by Execute or Collapse.
				searchRange = storyRange.Duplicate;
				WordHelpers.EnableHiddenTextInRange(searchRange);
				// Collapsed to the start so that the first Execute searches forward from the
				// beginning of the story range.
				searchRange.Collapse(WdCollapseDirection.wdCollapseStart);

				findObject = searchRange.Find;
				if (findObject == null)
					return foundRanges;

				// Each Prepare method clears any earlier criteria before setting the underline or
				// strikethrough and the optional color.
				switch (searchSettings.FormattingType)
				{
					case WordRevisionFormattingType.UnderlineSingle:
						PrepareFindObjectSingleUnderline(findObject, searchSettings.FontColor);
						break;
					case WordRevisionFormattingType.UnderlineDouble:
						PrepareFindObjectDoubleUnderline(findObject, searchSettings.FontColor);
						break;
					case WordRevisionFormattingType.CrossedOutSingle:
						PrepareFindObjectSingleStrikethrough(findObject, searchSettings.FontColor);
						break;
					case WordRevisionFormattingType.CrossedOutDouble:
						PrepareFindObjectDoubleStrikethrough(findObject, searchSettings.FontColor);
						break;
					case WordRevisionFormattingType.None:
						return foundRanges;
				}

				// End of the last stored match; -1 means nothing stored yet, which no match start
				// can equal.
				int lastFoundEnd = -1;
				// Stops on cancellation, when there is no further match, when the selection says
				// nothing later can be inside it, or when the position fails to advance.
				while (!IsCancelled)
				{
					// A successful Execute redefines searchRange as the matched text.
					findObject.Execute(Replace: WdReplace.wdReplaceNone);
					if (!findObject.Found)
						break;

					if (progressObject != null)
						progressObject.IncrementUpTo(searchRange.End);

					// Inverted or negative positions end the search instead of feeding bad bounds
					// into later steps.
					if (searchRange.End < searchRange.Start)
						break;
					if (searchRange.End < 0)
						break;

					// Only underline searches check for strikethrough on the same text;
					// strikethrough searches keep every match.
					if (searchSettings.FormattingType == WordRevisionFormattingType.UnderlineSingle
						|| searchSettings.FormattingType == WordRevisionFormattingType.UnderlineDouble)
					{
						Font font = null;
						try
						{
							font = searchRange.Font;
							WordRevisionFormattingType combined = GetCombinedFormattingTypesFromFont(font);

							// check overlapped formatting: crossed out text wins over underline
							if (((combined & WordRevisionFormattingType.CrossedOutSingle) == WordRevisionFormattingType.CrossedOutSingle && IsRegisteredFormatting(WordRevisionFormattingType.CrossedOutSingle))
								|| ((combined & WordRevisionFormattingType.CrossedOutDouble) == WordRevisionFormattingType.CrossedOutDouble && IsRegisteredFormatting(WordRevisionFormattingType.CrossedOutDouble)))
							{
								// The match is counted as an overlap and stepped over without
								// being stored. The strikethrough search then picks up the same
								// text as a deletion.
								_overlapCount++;
								int overlapEnd = searchRange.End;
								searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								// If collapsing did not move past the match, the next Execute
								// could return the same text again, so the loop ends.
								if (searchRange.Start < overlapEnd)
									break;
								continue;
							}
						}
						finally
						{
							if (font != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
						}
					}

					// Matches with empty text skip selection handling and fall through to the
					// advancement checks at the bottom of the loop.
					if (!string.IsNullOrEmpty(searchRange.Text))
					{
						bool inSelection;
						bool continueSearch;
						bool shrunk;
						if (hasSelection)
						{
							// The selection decides whether this match counts and whether later
							// matches can still lie inside the selection; the shrunk flag is not
							// used.
							inSelection = selection.InSelectionShrinkable(searchRange, out continueSearch, out shrunk);
						}
						else
						{
							inSelection = true;
							continueSearch = true;
						}

						if (inSelection)
						{
							Range foundRange = null;
							try
							{
								foundRange = searchRange.Duplicate;
								// Drops a trailing end-of-cell mark, so the stored range does not
								// reach across the cell boundary.
								RemoveFinalCellEnd(foundRange);
								// For example, a stored range 10–20 followed by a match 20–25
								// becomes 10–25 instead of adding a new entry.
								if (lastFoundEnd == foundRange.Start)
								{
									// found range continues the previous one
									lastFoundEnd = foundRange.End;
									foundRanges[foundRanges.Count - 1].Range.End = lastFoundEnd;
								}
								else
								{
									lastFoundEnd = foundRange.End;
									// A further duplicate is stored, because foundRange itself is
									// released in the finally block.
									foundRanges.Add(new FoundRange(foundRange.Duplicate, searchSettings.FormattingType, searchSettings.RevisionType));
								}
							}
							finally
							{
								if (foundRange != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(foundRange);
							}
						}

						int foundEnd = searchRange.End;
						searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
						if (searchRange.Start < foundEnd)
							break;

						if (continueSearch)
							continue;
						break;
					}

					// An empty range that cannot move forward ends the search.
					if (searchRange.Start == searchRange.End)
						break;

					int emptyEnd = searchRange.End;
					searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					if (searchRange.Start < emptyEnd)
						break;
				}
			}
			finally
			{
				if (findObject != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(findObject);
				if (searchRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}

			return foundRanges;
		}
	
		/// <summary>
		/// Makes the Find match single-underlined text, in the given color or in any color when the
		/// sentinel is passed.
		/// </summary>
		private void PrepareFindObjectSingleUnderline(Find oFind, int iColor = FoundRange.AutomaticFontColorCode)
		{
			PrepareFindObjectStandard(oFind);
			Font font = null;
			try
			{
				font = oFind.Font;
				font.Underline = WdUnderline.wdUnderlineSingle;
				if (iColor != FoundRange.AutomaticFontColorCode)
					font.Color = (WdColor)iColor;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}
	
		private void PrepareFindObjectDoubleUnderline(Find oFind, int iColor = FoundRange.AutomaticFontColorCode)
		{
			PrepareFindObjectStandard(oFind);
			Font font = null;
			try
			{
				font = oFind.Font;
				font.Underline = WdUnderline.wdUnderlineDouble;
				if (iColor != FoundRange.AutomaticFontColorCode)
					font.Color = (WdColor)iColor;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}
	
		private void PrepareFindObjectSingleStrikethrough(Find oFind, int iColor = FoundRange.AutomaticFontColorCode)
		{
			PrepareFindObjectStandard(oFind);
			Font font = null;
			try
			{
				font = oFind.Font;
				// -1 is the COM boolean true that Word uses for font flags; 0 means false.
				font.StrikeThrough = -1;
				if (iColor != FoundRange.AutomaticFontColorCode)
					font.Color = (WdColor)iColor;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}
	
		private void PrepareFindObjectDoubleStrikethrough(Find oFind, int iColor = FoundRange.AutomaticFontColorCode)
		{
			PrepareFindObjectStandard(oFind);
			Font font = null;
			try
			{
				font = oFind.Font;
				font.DoubleStrikeThrough = -1;
				if (iColor != FoundRange.AutomaticFontColorCode)
					font.Color = (WdColor)iColor;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}
	
		/// <summary>
		/// Clears the fuzzy and formatting criteria left from earlier searches. An empty search
		/// text with Format set makes the Find match on formatting alone, moving forward and
		/// stopping at the end instead of wrapping.
		/// </summary>
		private void PrepareFindObjectStandard(Find oFind)
		{
			oFind.ClearAllFuzzyOptions();
			oFind.ClearFormatting();

			oFind.Text = "";
			oFind.Forward = true;
			oFind.Wrap = WdFindWrap.wdFindStop;
			oFind.Format = true;
		}
	
		/// <summary>
		/// Highlights each range that is not ignored with the next color from _highlightColors,
		/// wrapping around with a modulo.
		/// </summary>
		private void DebugPaintRunsInDifferentColors(List<FoundRange> runs)
		{
			int colorIndex = 0;
			foreach (FoundRange run in runs)
			{
				if (!run.Ignored)
				{
					run.Range.HighlightColorIndex = _highlightColors[colorIndex % _highlightColors.Length];
					colorIndex++;
				}
			}
		}

		// conversion: on overlapping underline and strike out, strike out and double strike out always win.
		private WordRevisionFormattingType TranslateCombinedFormattingTypesToSingleType(WordRevisionFormattingType combinedFormatting, out bool hasOverlaps)
		{
			hasOverlaps = false;
			if (combinedFormatting == WordRevisionFormattingType.None)
				return WordRevisionFormattingType.None;

			// For example, UnderlineSingle|CrossedOutSingle becomes CrossedOutSingle with
			// hasOverlaps set. Single strikethrough is tested before double, and values without an
			// underline bit are returned unchanged.
			if ((combinedFormatting & WordRevisionFormattingType.UnderlineSingle) == WordRevisionFormattingType.UnderlineSingle
				|| (combinedFormatting & WordRevisionFormattingType.UnderlineDouble) == WordRevisionFormattingType.UnderlineDouble)
			{
				if ((combinedFormatting & WordRevisionFormattingType.CrossedOutSingle) == WordRevisionFormattingType.CrossedOutSingle)
				{
					hasOverlaps = true;
					return WordRevisionFormattingType.CrossedOutSingle;
				}
				if ((combinedFormatting & WordRevisionFormattingType.CrossedOutDouble) == WordRevisionFormattingType.CrossedOutDouble)
				{
					hasOverlaps = true;
					return WordRevisionFormattingType.CrossedOutDouble;
				}
			}

			return combinedFormatting;
		}

		/// <summary>
		/// Builds a bit set from the compiled settings that this font satisfies. It includes at
		/// most one strikethrough bit and at most one underline bit, each from the first matching
		/// setting. A setting with a specific color matches only when font.Color equals it exactly.
		/// </summary>
		private WordRevisionFormattingType GetCombinedFormattingTypesFromFont(Font font)
		{
			if (font == null)
				throw new ArgumentNullException("font");

			WordRevisionFormattingType result = WordRevisionFormattingType.None;

			// Only deletion settings can add strikethrough bits, and only insertion settings can
			// add underline bits.
			foreach (WordRevisionFromFormattingConversionSetting setting in _compiledConversionSettingsDeletions)
			{
				if (setting.FormattingType == WordRevisionFormattingType.CrossedOutSingle && font.StrikeThrough == -1)
				{
					if (setting.FontColor != FoundRange.AutomaticFontColorCode && setting.FontColor != (int)font.Color)
						continue;

					result |= WordRevisionFormattingType.CrossedOutSingle;
					break;
				}
				if (setting.FormattingType == WordRevisionFormattingType.CrossedOutDouble && font.DoubleStrikeThrough == -1)
				{
					if (setting.FontColor == FoundRange.AutomaticFontColorCode || setting.FontColor == (int)font.Color)
					{
						result |= WordRevisionFormattingType.CrossedOutDouble;
						break;
					}
				}
			}

			// Underline is read once, outside the loop, to avoid a COM property call for every
			// setting.
			if (_compiledConversionSettingsInsertions.Count > 0)
			{
				WdUnderline underline = font.Underline;
				foreach (WordRevisionFromFormattingConversionSetting setting in _compiledConversionSettingsInsertions)
				{
					if (setting.FormattingType == WordRevisionFormattingType.UnderlineSingle && underline == WdUnderline.wdUnderlineSingle)
					{
						if (setting.FontColor != FoundRange.AutomaticFontColorCode && setting.FontColor != (int)font.Color)
							continue;

						result |= WordRevisionFormattingType.UnderlineSingle;
						break;
					}
					if (setting.FormattingType == WordRevisionFormattingType.UnderlineDouble && underline == WdUnderline.wdUnderlineDouble)
					{
						if (setting.FontColor == FoundRange.AutomaticFontColorCode || setting.FontColor == (int)font.Color)
						{
							result |= WordRevisionFormattingType.UnderlineDouble;
							break;
						}
					}
				}
			}

			return result;
		}
	
		/// <summary>
		/// Walks the story range run by run. Each run is classified with
		/// GetCombinedFormattingTypesFromFont and TranslateCombinedFormattingTypesToSingleType, and
		/// a run is appended to the previous FoundRange when it has the same formatting and starts
		/// where that range ends.
		/// </summary>
		private List<FoundRange> FindFormattingUsingRangeEnumerationInternal(Range storyRange, WordDocumentSelection selection, MultiStepProgress progressObj)
		{
			if (storyRange == null)
				throw new ArgumentNullException("storyRange");

			if (progressObj != null)
			{
				progressObj.SetCurrentStepTotal(storyRange.End);
				progressObj.SetOptimumStepNotificationSize();
			}

			bool hasSelection = selection != null;
			List<FoundRange> foundRanges = new List<FoundRange>();
			Range enumRange = null;
			Range runRange = null;
			Font font = null;
			bool releaseRunRange = true;
			try
			{
				// runStart marks the start of the current run; storyEnd caps the last one.
				int runStart = storyRange.Start;
				int storyEnd = storyRange.End;
				enumRange = storyRange.Duplicate;
				bool lastRun;
				do
				{
					releaseRunRange = true;
					enumRange.Collapse(WdCollapseDirection.wdCollapseStart);
					// This run is the last one when Move cannot move, when it lands past the end
					// of the story, or when it does not advance beyond the run start; each of
					// these conditions keeps the loop from running forever.
					lastRun = enumRange.Move(wdCharacterFormatting) == 0
						|| enumRange.Start > storyEnd
						|| !(enumRange.Start > runStart);

					runRange = enumRange.Duplicate;
					// The last run is stretched to the end of the story, so trailing text after
					// the final boundary is still examined.
					runRange.SetRange(runStart, lastRun ? storyEnd : enumRange.Start);

					if (runRange.Start < runRange.End)
					{
						if (progressObj != null)
							progressObj.IncrementUpTo(runRange.End);

						// Shrinking happens before the text is read, so the selection test and the
						// end-of-cell test see the adjusted range.
						WordHelpers.ShrinkCharacterRange(runRange);
						string text = runRange.Text;
						if (!string.IsNullOrEmpty(text))
						{
							bool inSelection;
							bool continueSearch;
							if (hasSelection)
							{
								bool shrunk;
								inSelection = selection.InSelectionShrinkable(runRange, out continueSearch, out shrunk);
							}
							else
							{
								inSelection = true;
								continueSearch = true;
							}

							// end of table cell alone is never converted
							if (inSelection && text == "\r\u0007")
								inSelection = false;

							if (inSelection)
							{
								RemoveFinalCellEnd(runRange);
								font = runRange.Font;
								WordRevisionFormattingType combined = GetCombinedFormattingTypesFromFont(font);
								bool hasOverlaps;
								WordRevisionFormattingType formatting = TranslateCombinedFormattingTypesToSingleType(combined, out hasOverlaps);
								if (formatting != WordRevisionFormattingType.None)
								{
									// Starts a new FoundRange when the list is empty, when the
									// formatting differs from the last entry, or when the run does
									// not touch the last entry.
									if (foundRanges.Count == 0
										|| foundRanges[foundRanges.Count - 1].FormattingType != formatting
										|| !foundRanges[foundRanges.Count - 1].MergeIfAdjacent(runRange))
									{
										foundRanges.Add(new FoundRange(runRange, formatting, GetRevisionTypeFromFormattingType(formatting)));
										// The FoundRange now owns runRange, so it must not be
										// released at the end of this iteration.
										releaseRunRange = false;
										if (hasOverlaps)
											_overlapCount++;
									}
								}
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
								font = null;
							}

							// The selection reported that no later run can be inside it, so the
							// walk ends early.
							if (!continueSearch)
								break;
						}
					}

					// The next run begins where the enumeration range stopped.
					runStart = enumRange.Start;
					if (releaseRunRange)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(runRange);
						runRange = null;
					}
				} while (!lastRun);
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
				// A runRange handed to a FoundRange is skipped here, because that FoundRange
				// releases it later.
				if (releaseRunRange && runRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(runRange);
				if (enumRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(enumRange);
			}

			return foundRanges;
		}
	
		// when text ends with '\r\u0007' that indicates end of table cell,
		// range end is moved before it
		private void RemoveFinalCellEnd(Range range)
		{
			// Empty or inverted ranges are left as they are.
			if (range.End <= range.Start)
				return;

			Range lastChar = null;
			try
			{
				lastChar = range.Duplicate;
				lastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
				// The move must cover exactly one character; at the start of the story nothing is
				// changed.
				if (lastChar.MoveStart(WdUnits.wdCharacter, -1) != -1)
					return;

				// The one-character range is compared with the two-character end-of-cell text; on
				// a match the range end is moved back to its start.
				if (lastChar.Text == "\r\u0007")
					range.End = lastChar.Start;
			}
			finally
			{
				if (lastChar != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastChar);
			}
		}
	
		/// <summary>
		/// Joins runs of ranges that are not ignored and have the same revision type, when the text
		/// between neighbours is whitespace within one paragraph and sits in the same table cell or
		/// outside tables. The first range absorbs the rest, which are marked ignored. For example,
		/// deletions 10–15 and 16–20 with a space at 15 become 10–20. Formatting types are not
		/// compared.
		/// </summary>
		private void MergeRanges(List<FoundRange> ranges)
		{
			if (ranges.Count <= 1)
				return;

			int index = 0;
			while (index < ranges.Count - 1)
			{
				if (ranges[index].Ignored)
				{
					index++;
					continue;
				}

				WordRevisionFromFormattingConvertionType revisionType = ranges[index].RevisionType;
				int next = index + 1;
				int target = index;
				do
				{
					// Each gap is measured between consecutive list entries. The previous entry
					// may already be absorbed, but it still holds its own bounds.
					if (ranges[next].Ignored
						|| ranges[next].RevisionType != revisionType
						|| !RangesSeparatedBySpaces(ranges[next - 1], ranges[next])
						|| !RangesCanBeMerged(ranges[next - 1], ranges[next]))
						break;

					ranges[target].UpdateEnd(ranges[next].Range.End);
					ranges[next].Ignored = true;
					next++;
				} while (next <= ranges.Count - 1);

				// Continues after the last absorbed range, or at the range that stopped the chain.
				index = next;
			}
		}
	
		/// <summary>
		/// Assumes sorting by start. An earlier deletion wins over anything it overlaps. An earlier
		/// insertion loses to a deletion, and its remaining pieces are added as new ranges. An
		/// earlier insertion marks a later overlapping insertion as ignored. Each overlapping pair
		/// counts once in OverlapCount.
		/// </summary>
		private void RemoveOverlaps(List<FoundRange> ranges)
		{
			int lastIndex = ranges.Count - 1;
			// With a single range there is nothing to compare; an empty list gives lastIndex -1,
			// so the loop does not run.
			if (lastIndex == 0)
				return;

			for (int current = 0; current < lastIndex; current++)
			{
				if (ranges[current].Ignored)
					continue;

				int currentStart = ranges[current].Range.Start;
				int currentEnd = ranges[current].Range.End;
				int next = current + 1;
				while (next <= lastIndex)
				{
					// A range ending at or before the current start cannot overlap it.
					if (ranges[next].Range.End <= currentStart)
					{
						next++;
						continue;
					}
					// Because the list is sorted by start, the first range starting at or after
					// the current end also ends the scan.
					if (ranges[next].Range.Start >= currentEnd)
						break;
					if (ranges[next].Ignored)
					{
						next++;
						continue;
					}

					_overlapCount++;
					// A later range that lies entirely inside the deletion is dropped; otherwise
					// it is clipped to start at the deletion's end.
					if (ranges[current].RevisionType == WordRevisionFromFormattingConvertionType.Deletion)
					{
						if (ranges[next].Range.End <= currentEnd)
							ranges[next].Ignored = true;
						else
							ranges[next].Range.Start = currentEnd;
					}
					else if (ranges[current].RevisionType == WordRevisionFromFormattingConvertionType.Insertion
						&& ranges[next].RevisionType == WordRevisionFromFormattingConvertionType.Deletion)
					{
						// case: inserted-deleted, remove overlapping insertion
						if (ranges[next].Range.Start > currentStart)
							ranges[current].Range.End = ranges[next].Range.Start;
						else
							ranges[current].Ignored = true;

						// insertion parts between the deletions are added as new ranges
						int gapStart = ranges[next].Range.End;
						// For example, an insertion 0–20 with deletions 5–8 and 12–15 becomes 0–5,
						// and 8–12 and 15–20 are added. currentEnd still holds 20, because it was
						// read before the trimming.
						int following = next + 1;
						while (following <= lastIndex
							&& ranges[following].RevisionType == WordRevisionFromFormattingConvertionType.Deletion
							&& ranges[following].Range.Start < currentEnd
							&& ranges[following].Range.End > currentStart
							&& ranges[following].Range.Start >= gapStart)
						{
							if (ranges[following].Ignored)
							{
								following++;
								continue;
							}

							if (gapStart < ranges[following].Range.Start)
							{
								// The gap is created by duplicating the insertion's range, so it
								// shares that story, and it gets its own FoundRange, which
								// releases it later.
								Range gap = ranges[current].Range.Duplicate;
								gap.SetRange(gapStart, ranges[following].Range.Start);
								ranges.Add(new FoundRange(gap, ranges[current].FormattingType, ranges[current].RevisionType));
							}
							gapStart = ranges[following].Range.End;
							following++;
						}

						if (gapStart < currentEnd)
						{
							Range rest = ranges[current].Range.Duplicate;
							rest.SetRange(gapStart, currentEnd);
							ranges.Add(new FoundRange(rest, ranges[current].FormattingType, ranges[current].RevisionType));
						}
						// The rest of this insertion has been handled by the gap loop, so the scan
						// for this range stops.
						break;
					}
					else
					{
						// Two overlapping insertions: the later one is dropped.
						ranges[next].Ignored = true;
					}
					next++;
				}
			}

			// Ranges appended beyond the original lastIndex are not revisited in this pass; they
			// are only sorted into place.
			if (ranges.Count > lastIndex + 1)
				SortFoundRanges(ranges);
		}
		
		/// <summary>
		/// Removes only the formatting this range was found with and writes OriginalFontColor, so
		/// the converted text loses its marking color.
		/// </summary>
		private void RestoreNormalRangeFormatting(FoundRange range)
		{
			Font font = null;
			try
			{
				font = range.Range.Font;
				if (range.FormattingType == WordRevisionFormattingType.UnderlineSingle
					|| range.FormattingType == WordRevisionFormattingType.UnderlineDouble)
				{
					font.Underline = WdUnderline.wdUnderlineNone;
				}
				else if (range.FormattingType == WordRevisionFormattingType.CrossedOutSingle)
				{
					font.StrikeThrough = 0;
				}
				else if (range.FormattingType == WordRevisionFormattingType.CrossedOutDouble)
				{
					font.DoubleStrikeThrough = 0;
				}
				// By the time this runs, AssignOriginalFontColor has replaced the sentinel for
				// every range that is not ignored.
				font.Color = (WdColor)range.OriginalFontColor;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}
		
		/// <summary>
		/// Picks the plain color for the text before a range. A previous range that touches it, or
		/// that contains the preceding character, supplies its own stored color, because that
		/// character is itself marked. Otherwise the preceding character's font color is used. At
		/// the very start the sentinel is returned.
		/// </summary>
		private int GetRangeOriginalColorFromPrecedingCharacter(List<FoundRange> ranges, int currentRangeIndex, int previousRangeIndex)
		{
			if (previousRangeIndex != -1 && ranges[previousRangeIndex].Range.End == ranges[currentRangeIndex].Range.Start)
				return ranges[previousRangeIndex].OriginalFontColor;

			Range precedingChar = null;
			try
			{
				precedingChar = GetPrecedingCharacterRange(ranges[currentRangeIndex]);
				if (precedingChar == null)
					return FoundRange.AutomaticFontColorCode;

				// The preceding character lies inside the previous range, so its color is a
				// marking color.
				if (previousRangeIndex != -1 && ranges[previousRangeIndex].Range.End > precedingChar.Start)
					return ranges[previousRangeIndex].OriginalFontColor;

				return GetRangeColor(precedingChar);
			}
			finally
			{
				if (precedingChar != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(precedingChar);
			}
		}
		
		private int GetRangeColor(Range range)
		{
			Font font = null;
			try
			{
				font = range.Font;
				if (font != null)
					return (int)font.Color;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
			return FoundRange.AutomaticFontColorCode;
		}
		
		/// <summary>
		/// The caller owns the returned one-character range. Null means the range starts at the
		/// beginning, and in that case the duplicate is released here.
		/// </summary>
		private Range GetPrecedingCharacterRange(FoundRange range)
		{
			Range precedingChar = null;
			bool release = false;
			try
			{
				precedingChar = range.Range.Duplicate;
				precedingChar.Collapse(WdCollapseDirection.wdCollapseStart);
				if (precedingChar.MoveStart(WdUnits.wdCharacter, -1) == 0)
				{
					release = true;
					return null;
				}
				return precedingChar;
			}
			finally
			{
				if (release)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(precedingChar);
			}
		}
		
		private Range GetFollowingCharacterRange(FoundRange range)
		{
			Range followingChar = null;
			bool release = false;
			try
			{
				followingChar = range.Range.Duplicate;
				followingChar.Collapse(WdCollapseDirection.wdCollapseEnd);
				if (followingChar.MoveEnd(WdUnits.wdCharacter, 1) == 0)
				{
					release = true;
					return null;
				}
				return followingChar;
			}
			finally
			{
				if (release)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(followingChar);
			}
		}
		
		/// <summary>
		/// The first range that is not ignored takes the color before it, or failing that the
		/// character after it, unless that character runs into the next range. Each later range
		/// takes its color from the character before it. Any that remain unknown get a fallback,
		/// and every final color is recorded in _originalColorsAssigned.
		/// </summary>
		private void AssignOriginalFontColor(List<FoundRange> ranges)
		{
			if (ranges.Count == 0)
				return;

			// Skips ranges already ignored; if every range is ignored, nothing is assigned.
			int first = 0;
			while (first < ranges.Count && ranges[first].Ignored)
				first++;
			if (first >= ranges.Count)
				return;

			bool hasUnknownColors = false;
			int color = GetRangeOriginalColorFromPrecedingCharacter(ranges, first, -1);
			if (color == FoundRange.AutomaticFontColorCode)
			{
				// nothing precedes the first range - try the following character
				int nextValid = first + 1;
				while (nextValid < ranges.Count && ranges[nextValid].Ignored)
					nextValid++;

				Range followingChar = null;
				try
				{
					followingChar = GetFollowingCharacterRange(ranges[first]);
					if (followingChar != null)
					{
						// The following character is used only if it ends at or before the start
						// of the next valid range, so it is not itself marked text.
						if (nextValid >= ranges.Count || followingChar.End <= ranges[nextValid].Range.Start)
							color = GetRangeColor(followingChar);
					}
				}
				finally
				{
					if (followingChar != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(followingChar);
				}
			}

			ranges[first].OriginalFontColor = color;
			if (color == FoundRange.AutomaticFontColorCode)
				hasUnknownColors = true;

			int previous = first;
			for (int i = first + 1; i < ranges.Count; i++)
			{
				FoundRange range = ranges[i];
				if (range.Ignored)
					continue;

				range.OriginalFontColor = GetRangeOriginalColorFromPrecedingCharacter(ranges, i, previous);
				if (range.OriginalFontColor == FoundRange.AutomaticFontColorCode)
					hasUnknownColors = true;
				previous = i;
			}

			if (hasUnknownColors)
			{
				// unknown colors get the most frequent known color, or automatic color
				Dictionary<int, int> colorCounts = new Dictionary<int, int>();
				foreach (FoundRange range in ranges)
				{
					if (!range.Ignored && range.OriginalFontColor != FoundRange.AutomaticFontColorCode)
					{
						int count;
						if (colorCounts.TryGetValue(range.OriginalFontColor, out count))
							colorCounts[range.OriginalFontColor] = count + 1;
						else
							colorCounts[range.OriginalFontColor] = 1;
					}
				}

				int fallbackColor = (int)WdColor.wdColorAutomatic;
				int maxCount = 0;
				// For example, known colors red, red and blue give red to every unknown range.
				// With no known colors, wdColorAutomatic is used. On a tie, the color enumerated
				// first keeps the lead.
				foreach (KeyValuePair<int, int> pair in colorCounts)
				{
					if (pair.Value > maxCount)
					{
						maxCount = pair.Value;
						fallbackColor = pair.Key;
					}
				}

				foreach (FoundRange range in ranges)
				{
					if (!range.Ignored && range.OriginalFontColor == FoundRange.AutomaticFontColorCode)
						range.OriginalFontColor = fallbackColor;
				}
			}

			foreach (FoundRange range in ranges)
			{
				if (!range.Ignored)
					_originalColorsAssigned.Add(range.OriginalFontColor);
			}
		}
		
		/// <summary>
		/// Insertions are replayed first, then deletions, each in list order. Formatting is
		/// restored with tracking off, so the reset is not recorded. Tracking is then switched on
		/// for the paste or delete that creates the revision. The finally block restores the
		/// options and the document's original TrackRevisions value.
		/// </summary>
		private void ConvertToTrackedChanges(List<FoundRange> ranges, MultiStepProgress progress)
		{
			// Saved so that the caller's tracking state is put back whatever happens below.
			bool trackRevisions = _document.TrackRevisions;

			if (progress != null)
			{
				// One progress unit per range that will be converted.
				progress.SetCurrentStepTotal(ranges.Count(r => !r.Ignored));
				progress.SetOptimumStepNotificationSize();
			}

			bool restoreSmartCutPaste = false;
			bool restorePasteAdjustWordSpacing = false;
			// These Word options adjust spacing around cut, pasted or deleted text. They are
			// switched off only when deletions are pending, and switched back on only if they were
			// on.
			if (ranges.Any(r => !r.Ignored && r.RevisionType == WordRevisionFromFormattingConvertionType.Deletion))
			{
				Options options = null;
				try
				{
					options = AppObject.Options;
					if (options != null)
					{
						if (options.SmartCutPaste)
						{
							restoreSmartCutPaste = true;
							options.SmartCutPaste = false;
						}
						if (options.PasteAdjustWordSpacing)
						{
							restorePasteAdjustWordSpacing = true;
							options.PasteAdjustWordSpacing = false;
						}
					}
				}
				finally
				{
					if (options != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
				}
			}

			try
			{
				for (int i = 0; i < ranges.Count; i++)
				{
					FoundRange range = ranges[i];
					if (range.RevisionType != WordRevisionFromFormattingConvertionType.Insertion || range.Ignored)
						continue;

					// The untracked part of an insertion covers the trimming, the formatting reset
					// and the Cut.
					_document.TrackRevisions = false;
					RemoveRangeFinalParaBreakIfBeforeTable(range.Range);

					// protect following adjacent range
					WordRangeProtector protector = null;
					// A range that starts exactly at this one's end is wrapped in a
					// WordRangeProtector until the cut and paste are done.
					if (i < ranges.Count - 1 && ranges[i + 1].Range.Start == range.Range.End)
						protector = new WordRangeProtector(ranges[i + 1].Range);

					// The formatting is reset before Cut, so the pasted text carries normal
					// formatting.
					RestoreNormalRangeFormatting(range);
					range.Range.Cut();
					_document.TrackRevisions = true;
					// Pasting the cut text back with tracking on records it as a tracked insertion
					// at the same place.
					range.Range.Paste();

					if (protector != null)
						protector.Unprotect();

					if (progress != null)
						progress.Increment();
				}

				for (int i = 0; i < ranges.Count; i++)
				{
					FoundRange range = ranges[i];
					if (range.RevisionType != WordRevisionFromFormattingConvertionType.Deletion || range.Ignored)
						continue;

					_document.TrackRevisions = false;

					WordRangeProtector protector = null;
					if (i < ranges.Count - 1 && ranges[i + 1].Range.Start == range.Range.End)
						protector = new WordRangeProtector(ranges[i + 1].Range);

					// The formatting is reset untracked, so only the deletion itself becomes a
					// revision.
					RestoreNormalRangeFormatting(range);
					_document.TrackRevisions = true;
					range.Range.Delete();

					if (protector != null)
						protector.Unprotect();

					if (progress != null)
						progress.Increment();
				}
			}
			finally
			{
				// restore value of Smart Cut and Paste
				if (restoreSmartCutPaste || restorePasteAdjustWordSpacing)
				{
					Options options = null;
					try
					{
						options = AppObject.Options;
						if (options != null)
						{
							if (restoreSmartCutPaste)
								options.SmartCutPaste = true;
							if (restorePasteAdjustWordSpacing)
								options.PasteAdjustWordSpacing = true;
						}
					}
					finally
					{
						if (options != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
					}
				}

				// Runs after both the options block and any exception, so the document's tracking
				// state is never left forced on.
				_document.TrackRevisions = trackRevisions;
			}
		}
		
		private void RemoveRangeFinalParaBreakIfBeforeTable(Range range)
		{
			if (range.Start == range.End)
				return;

			Range lastChar = null;
			try
			{
				lastChar = range.Duplicate;
				lastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
				lastChar.Start = lastChar.End - 1;

				string text = lastChar.Text;
				if (string.IsNullOrEmpty(text))
					return;

				char ch = text[0];
				// Any other final character leaves the range unchanged.
				if (ch != '\r' && ch != '\f' && ch != '\u000e')
					return;

				bool hasTables = WordHelpers.RangeHasTables(lastChar);
				// Inside a table, the end is trimmed only when the next character belongs to a
				// table with a different start, that is, a different table.
				if ((bool)lastChar.get_Information(WdInformation.wdWithInTable) && hasTables)
				{
					Tables tables = null;
					Tables nextTables = null;
					Table table = null;
					Range tableRange = null;
					Table nextTable = null;
					Range nextTableRange = null;
					try
					{
						tables = lastChar.Tables;
						if (tables.Count > 0)
						{
							table = tables[1];
							lastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
							if (lastChar.MoveEnd(WdUnits.wdCharacter, 1) == 0)
								return;

							nextTables = lastChar.Tables;
							if (nextTables.Count > 0)
							{
								nextTable = nextTables[1];
								nextTableRange = nextTable.Range;
								tableRange = table.Range;
								if (nextTableRange.Start != tableRange.Start)
									range.End = range.End - 1;
							}
						}
						return;
					}
					finally
					{
						if (nextTableRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(nextTableRange);
						if (tableRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
						if (nextTable != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(nextTable);
						if (table != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(table);
						if (nextTables != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(nextTables);
						if (tables != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
					}
				}

				// The character's range contains a table but is not inside one.
				if (hasTables)
				{
					range.End = range.End - 1;
					return;
				}

				// lastChar is not collapsed here, so this covers the last character plus the next
				// one. For example, a range 0–10 ending in \r, with a table starting at 10,
				// becomes 0–9.
				if (lastChar.MoveEnd(WdUnits.wdCharacter, 1) == 0)
					return;

				if (WordHelpers.RangeHasTables(lastChar))
					range.End = range.End - 1;
			}
			finally
			{
				if (lastChar != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastChar);
			}
		}

		/// <summary>
		/// Compares the last character of the first range with the first character of the second.
		/// Both must be outside tables, or both must be in the same table (compared by start
		/// position), column and row. If either character cannot be formed, the result is false.
		/// </summary>
		private bool RangesCanBeMerged(FoundRange range1, FoundRange range2)
		{
			Range lastChar = null;
			Range firstChar = null;
			try
			{
				lastChar = range1.Range.Duplicate;
				firstChar = range2.Range.Duplicate;

				lastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
				if (lastChar.MoveStart(WdUnits.wdCharacter, -1) == 0)
					return false;

				firstChar.Collapse(WdCollapseDirection.wdCollapseStart);
				if (firstChar.MoveEnd(WdUnits.wdCharacter, 1) == 0)
					return false;

				// A character counts as in a table only if Word reports it inside one and the
				// helper also finds a table in its range.
				bool firstInTable = (bool)lastChar.get_Information(WdInformation.wdWithInTable) && WordHelpers.RangeHasTables(lastChar);
				bool secondInTable = (bool)firstChar.get_Information(WdInformation.wdWithInTable) && WordHelpers.RangeHasTables(firstChar);
				if (firstInTable != secondInTable)
					return false;

				if (firstInTable)
				{
					Tables firstTables = null;
					Tables secondTables = null;
					Table firstTable = null;
					Table secondTable = null;
					Range firstTableRange = null;
					Range secondTableRange = null;
					try
					{
						firstTables = lastChar.Tables;
						secondTables = firstChar.Tables;
						firstTable = firstTables[1];
						secondTable = secondTables[1];
						firstTableRange = firstTable.Range;
						secondTableRange = secondTable.Range;
						// Different table starts mean different tables.
						if (firstTableRange.Start != secondTableRange.Start)
							return false;
					}
					finally
					{
						if (firstTableRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstTableRange);
						if (secondTableRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(secondTableRange);
						if (firstTable != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstTable);
						if (secondTable != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(secondTable);
						if (firstTables != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstTables);
						if (secondTables != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(secondTables);
					}

					int firstColumn = (int)lastChar.get_Information(WdInformation.wdEndOfRangeColumnNumber);
					int secondColumn = (int)firstChar.get_Information(WdInformation.wdEndOfRangeColumnNumber);
					if (firstColumn != secondColumn)
						return false;

					int firstRow = (int)lastChar.get_Information(WdInformation.wdEndOfRangeRowNumber);
					int secondRow = (int)firstChar.get_Information(WdInformation.wdEndOfRangeRowNumber);
					if (firstRow != secondRow)
						return false;
				}
			}
			finally
			{
				if (lastChar != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastChar);
				if (firstChar != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstChar);
			}

			return true;
		}

		/// <summary>
		/// True when the text between the two ranges lies in a single paragraph and is empty or
		/// made only of characters accepted by IsMergeableWhitespaceChar.
		/// </summary>
		private bool RangesSeparatedBySpaces(FoundRange range1, FoundRange range2)
		{
			Range between = null;
			try
			{
				between = range1.Range.Duplicate;
				between.SetRange(range1.Range.End, range2.Range.Start);

				Paragraphs paragraphs = null;
				try
				{
					paragraphs = between.Paragraphs;
					// Text spanning more than one paragraph is not bridged.
					if (paragraphs.Count > 1)
						return false;
				}
				finally
				{
					if (paragraphs != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
				}

				string text = between.Text;
				if (string.IsNullOrEmpty(text))
					return true;

				if (text.IndexOf('\u0007') >= 0)
					return false;

				return IsAllMergeableWhitespace(text);
			}
			finally
			{
				if (between != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(between);
			}
		}

		/// <summary>
		/// Empty text gives false; RangesSeparatedBySpaces handles the empty gap before calling
		/// this.
		/// </summary>
		private bool IsAllMergeableWhitespace(string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;

			if (text.Length == 1)
				return IsMergeableWhitespaceChar(text[0]);

			foreach (char c in text)
			{
				if (!IsMergeableWhitespaceChar(c))
					return false;
			}
			return true;
		}

		private bool IsMergeableWhitespaceChar(char c)
		{
			return StringHelpers.IsSpace(c, true);
		}

		/// <summary>
		/// Strikethrough maps to Deletion and underline to Insertion. None, or any combination of
		/// bits, throws ArgumentOutOfRangeException.
		/// </summary>
		private WordRevisionFromFormattingConvertionType GetRevisionTypeFromFormattingType(WordRevisionFormattingType formattingType)
		{
			switch (formattingType)
			{
				case WordRevisionFormattingType.CrossedOutSingle:
				case WordRevisionFormattingType.CrossedOutDouble:
					return WordRevisionFromFormattingConvertionType.Deletion;
				case WordRevisionFormattingType.UnderlineSingle:
				case WordRevisionFormattingType.UnderlineDouble:
					return WordRevisionFromFormattingConvertionType.Insertion;
				default:
					throw new ArgumentOutOfRangeException("formattingType", string.Format("Unsupported formatting type: {0}.", formattingType));
			}
		}
	}
}
