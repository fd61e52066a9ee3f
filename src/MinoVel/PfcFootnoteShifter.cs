/*
 * Finds note reference marks in a Word story and, depending on the direction fixed at
 * construction, locates the punctuation just before or just after each mark so the mark can be
 * moved to the other side of it. Search walks the story with Word's Find and uses ExpandNoteRange
 * to join neighbouring marks that are separated by a comma-like separator into one run. It then
 * asks GetPrecedingPunctuationRange or GetFollowingPunctuationRange for the punctuation span and
 * turns each hit into a match object. The Reposition methods later make the move by copying the
 * punctuation's formatted text to the other side of the run and deleting the original, and the
 * Verify methods recheck the stored texts before that happens. ConfigureFromProfile sets the
 * active flag, the default action and the punctuation sets that all of these share, so it should
 * run before Search.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using JaldeNia;
using System.Text.RegularExpressions;
using System.Text;
using JaldeNia.Strings;
using JaldeNia.Office.Word;

namespace MinoVel
{
	/// <summary>
	/// Analyzer driven through Search rather than the base Process method; one instance handles a
	/// single shift direction.
	/// </summary>
	class PfcFootnoteShifter : PfcStoryRangeAnalyzerBase
	{
		#region Enums, Structs, Classes
		/// <summary>
		/// Outcome of a reposition attempt: Success tells whether punctuation was moved, and
		/// CanContinue tells whether the search range was left at or beyond its previous end.
		/// </summary>
		private struct RepositionOperationResult
		{
			public RepositionOperationResult(bool success, bool canContinue)
			{
				Success = success;
				CanContinue = canContinue;
			}

			public bool CanContinue { get; private set; }
			public bool Success { get; private set; }
		}

		/// <summary>
		/// Outcome of examining one found mark: Match is null when no movable punctuation sits next
		/// to it, and CanContinue is false when the search range could not be moved forward, which
		/// ends the Search loop.
		/// </summary>
		class SearchOperationResult
		{
			public SearchOperationResult(IPfcMatch match, bool canContinue)
			{
				Match = match;
				CanContinue = canContinue;
			}

			public bool CanContinue { get; }
			public IPfcMatch Match { get; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// Characters, besides spaces, that ExpandNoteRange may find between two marks it joins;
		/// they are the same set that _validFootnoteSeparatorRegex accepts.
		/// </summary>
		private const string FootnoteSeparatorList = ",:;-–";
		/// <summary>
		/// Set only by ConfigureFromProfile from this direction's check; it is false after
		/// construction, so Validate fails until a profile is applied.
		/// </summary>
		private bool _checkShiftableNotes;
		private PfcDefaultFootnoteShiftAfterAction _defaultShiftAfterAction;
		private PfcDefaultFootnoteShiftBeforeAction _defaultShiftBeforeAction;

		/// <summary>
		/// Marks matched one character at a time; rebuilt by InitializePunctuationMarks.
		/// </summary>
		private HashSet<string> _singlePunctuationMarks;
		/// <summary>
		/// Marks ('.', '!', '?') that may form runs such as '...' or '?!'; rebuilt by
		/// InitializePunctuationMarks.
		/// </summary>
		private HashSet<string> _multiPunctuationMarks;

		/// <summary>
		/// Quote characters that may sit between a note and its punctuation: at most two in front
		/// of a note, and one or two after punctuation that follows a note.
		/// </summary>
		private HashSet<char> _quotationMarks = new HashSet<char>()
		{
			'«', '»', '“', '”', '‘', '’', '"', '\'', '‚', '„', '‟', '‹', '›'
		};

		/// <summary>
		/// If the character just before a single punctuation mark is one of these, no match is
		/// made, so doubled marks such as ',;' before a note are left alone.
		/// </summary>
		private HashSet<string> _illegalCharsBeforeSinglePunctuationMark = new HashSet<string>(StringComparer.Ordinal)
		{
			";", ":", ",", "…", "!", "?"
		};
		/// <summary>
		/// Checked while walking back over a run of '.', '!' or '?': a ';' or ':' in front of the
		/// run cancels the match.
		/// </summary>
		private HashSet<string> _illegalCharsBeforeMultiPunctuationMark = new HashSet<string>(StringComparer.Ordinal)
		{
			";", ":"
		};
		/// <summary>
		/// Checked on the character right after a single mark that follows a note; any of these
		/// cancels the match.
		/// </summary>
		private HashSet<string> _illegalCharsAfterSinglePunctuationMark = new HashSet<string>(StringComparer.Ordinal)
		{
			";", ":", ",", "…", "!", "?"
		};
		/// <summary>
		/// A ';' or ':' directly after a run of '.', '!' or '?' that follows a note cancels the
		/// match.
		/// </summary>
		private HashSet<string> _illegalCharsAfterMultiPunctuationMark = new HashSet<string>(StringComparer.Ordinal)
		{
			";", ":"
		};

		private HashSet<string> _footnoteSeparators = new HashSet<string>(StringComparer.Ordinal) { ",", ";" };
		/// <summary>
		/// Accepts a span whose non-space content is a run of only '!' and '?' or only dots, e.g.
		/// '?!' or '...', but not '.!'.
		/// </summary>
		private Regex _multiPunctRegex = new Regex(@"^\s*([\!\?]+|\.+)\s*$");
		/// <summary>
		/// Accepts exactly one separator (comma, semicolon, colon, en dash or hyphen) with optional
		/// whitespace around it.
		/// </summary>
		private Regex _validFootnoteSeparatorRegex = new Regex(@"^\s*[,;:\u2013\u002D]\s*$");
		/// <summary>
		/// Digit-to-superscript table used by FootnoteIndexToString.
		/// </summary>
		private readonly Dictionary<char, char> _superscriptMap = new Dictionary<char, char>()
		{
			{ '0', '⁰' }, { '1', '¹' }, { '2', '²' }, { '3', '³' }, { '4', '⁴' },
			{ '5', '⁵' }, { '6', '⁶' }, { '7', '⁷' }, { '8', '⁸' }, { '9', '⁹' }
		};
		#endregion

		#region Constructors
		/// <summary>
		/// Rejects undefined enum values, then loads the default actions and the default mark set;
		/// ConfigureFromProfile may later replace this direction's action and the mark sets.
		/// </summary>
		public PfcFootnoteShifter(PfcFootnoteShiftDirection direction, Application appObject, int appVersion)
			: base(appObject, appVersion)
		{
			if (!Enum.IsDefined(typeof(PfcFootnoteShiftDirection), direction))
			{
				throw new ArgumentOutOfRangeException("direction", "Invalid footnote shift direction specified.");
			}

			ShiftDirection = direction;

			_defaultShiftBeforeAction = PfcHelpers.GetFootnoteShiftBeforeCheckDefaultAction();
			_defaultShiftAfterAction = PfcHelpers.GetFootnoteShiftAfterCheckDefaultAction();

			InitializePunctuationMarks(";:,.!?…");
		}
		#endregion

		#region Properties
		public bool IsActivated { get { return _checkShiftableNotes; } }

		/// <summary>
		/// Succeeds only once ConfigureFromProfile has found this direction's check active.
		/// </summary>
		public override bool Validate()
		{
			return IsActivated;
		}

		public PfcFootnoteShiftDirection ShiftDirection { get; }
		#endregion

		#region Methods

		/// <summary>
		/// Reads only the settings for the direction given at construction; the other direction's
		/// default action keeps its value. When the parameters object is missing or of another
		/// type, the default action and the default mark set ';:,.!?…' are restored. An empty mark
		/// list in the profile also falls back to that set, because InitializePunctuationMarks
		/// throws on empty input.
		/// </summary>
		public override void ConfigureFromProfile(PfcProfile profile)
		{
			if (profile == null)
			{
				throw new ArgumentNullException("profile");
			}

			// Reset first so that the |= below yields exactly this check's IsActive value.
			_checkShiftableNotes = false;

			PfcCheckSettings checkSettings;
			if (ShiftDirection == PfcFootnoteShiftDirection.Before)
			{
				checkSettings = profile.GetCheckSettings(PfcCheckType.FootnoteShiftBeforePunctuation);
				_checkShiftableNotes |= checkSettings.IsActive;
				var shiftBeforeParams = checkSettings.Parameters as PfcCheckParamsFootnoteShiftBefore;
				if (shiftBeforeParams != null)
				{
					_defaultShiftBeforeAction = shiftBeforeParams.DefaultAction;
					var punctuation = shiftBeforeParams.PunctuationMarks;
					if (string.IsNullOrEmpty(punctuation))
					{
						punctuation = ";:,.!?…";
					}
					InitializePunctuationMarks(punctuation);
				}
				else
				{
					_defaultShiftBeforeAction = PfcHelpers.GetFootnoteShiftBeforeCheckDefaultAction();
					InitializePunctuationMarks(";:,.!?…");
				}
			}
			else
			{
				checkSettings = profile.GetCheckSettings(PfcCheckType.FootnoteShiftAfterPunctuation);
				_checkShiftableNotes |= checkSettings.IsActive;
				var shiftAfterParams = checkSettings.Parameters as PfcCheckParamsFootnoteShiftAfter;
				if (shiftAfterParams != null)
				{
					_defaultShiftAfterAction = shiftAfterParams.DefaultAction;
					var punctuation = shiftAfterParams.PunctuationMarks;
					if (string.IsNullOrEmpty(punctuation))
					{
						punctuation = ";:,.!?…";
					}
					InitializePunctuationMarks(punctuation);
				}
				else
				{
					_defaultShiftAfterAction = PfcHelpers.GetFootnoteShiftAfterCheckDefaultAction();
					InitializePunctuationMarks(";:,.!?…");
				}
			}
		}

		/// <summary>
		/// Unsupported here; callers must use Search, which reports matches without changing the
		/// text.
		/// </summary>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			throw new InvalidOperationException("PfcFootnoteShifter should be used by calling Search method.");
		}

		/// <summary>
		/// Scans storyRange from its start and returns one match for each mark run that has movable
		/// punctuation beside it. A null selection means the whole story is scanned; otherwise hits
		/// outside the selection are skipped. The scan stops at the first hit for which the
		/// selection check returns false in its out flag. storyIndex is only passed through to the
		/// matches.
		/// </summary>
		public List<IPfcMatch> Search(Range storyRange, WordDocumentSelection selection, int storyIndex)
		{
			if (storyRange == null)
			{
				throw new ArgumentNullException("storyRange");
			}

			if (storyRange == null)
			{
				throw new ArgumentNullException("storyRange");
			}

			var matches = new List<IPfcMatch>();

			// Progress is counted in character positions: the total is the story end, and each hit
			// advances progress to that hit's end.
			if (IsProgressObjectEnabled())
			{
				 _progressObject.SetCurrentStepTotal(storyRange.End);
				 _progressObject.SetOptimumStepNotificationSize();

			}

			bool getAll = selection == null;

			Range searchRange = null;
			var find = default(Find);
			try
			{
				searchRange = storyRange.Duplicate;
				searchRange.ChangeRangeTextRetrievalOptions(true, false);
				// Collapsing to the start makes the first Execute search forward from the story
				// start; after each hit searchRange holds the found text and is moved past it
				// before the next Execute.
				searchRange.Collapse(WdCollapseDirection.wdCollapseStart);

				find = searchRange.Find;
				find.ClearAllFuzzyOptions();
				find.ClearFormatting();
				// ^2 is Word's Find code for a note reference mark; wdFindStop keeps the search
				// from wrapping back to the story start.
				find.Text = "^2";
				find.Forward = true;
				find.Wrap = WdFindWrap.wdFindStop;

				bool continueOperation = true;
				while (continueOperation)
				{
					if (find.Execute(Replace: WdReplace.wdReplaceNone))
					{
						if (IsProgressObjectEnabled()) _progressObject.IncrementUpTo(searchRange.End);

						if (!string.IsNullOrEmpty(searchRange.Text))
						{
							bool isInSelection = true;
							if (!getAll)
							{
								bool isFullySelectedOrOnlySelectedWhenCollapsed;
								// When isInSelection is false and the out flag is true, this hit
								// is skipped; when the out flag is false, the whole scan ends at
								// once through break.
								isInSelection = selection.InSelection(searchRange, out isFullySelectedOrOnlySelectedWhenCollapsed);
								if (!isFullySelectedOrOnlySelectedWhenCollapsed)
								{
									break;
								}
							}

							if (isInSelection)
							{
								Range footnoteMarkRange = null;
								try
								{
									// A copy of the hit is examined, while the examine method
									// repositions searchRange to set where the next Execute
									// starts.
									footnoteMarkRange = searchRange.Duplicate;
									SearchOperationResult result;

                                    if (ShiftDirection == PfcFootnoteShiftDirection.Before)
									{
                                        result = GetNoteForShiftingBeforePrecedingPunctuation(footnoteMarkRange, searchRange, storyIndex);
                                    }
									else
									{
                                        result = GetNoteForShiftingAfterFollowingPunctuation(footnoteMarkRange, searchRange, storyIndex);
                                    }

									if (result.Match != null)
									{
										matches.Add(result.Match);
									}

									// Stops when the examine method could not move searchRange
									// forward; otherwise Find would return the same mark again.
									if (!result.CanContinue)
									{
										continueOperation = false;
									}
								}
								finally
								{
									if (footnoteMarkRange != null)
									{
										JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnoteMarkRange);
									}
								}
							}
							else
							{
								// Skipped hit: collapse past it, and stop if that did not advance,
								// e.g. a hit from 40 to 41 must leave Start at 41.
								int end = searchRange.End;
								searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								if (searchRange.Start < end)
								{
									continueOperation = false;
								}
							}
						}
						else
						{
							// A hit with no text: stop on an inverted or negative range, collapse
							// past a non-empty span, and stop on a collapsed one.
							if (searchRange.End < searchRange.Start || searchRange.End < 0)
							{
								continueOperation = false;
							}
							else if (searchRange.Start != searchRange.End)
							{
								int end = searchRange.End;
								searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								if (searchRange.Start < end)
								{
									continueOperation = false;
								}
							}
							else
							{
								continueOperation = false;
							}
						}
					}
					else
					{
						continueOperation = false;
					}
				}
			}
			finally
			{
				// Find and searchRange are released in finally so their COM references are dropped
				// even when an exception leaves the loop.
				if (find != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
				if (searchRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}

			if (IsProgressObjectEnabled()) 
			{
				_progressObject.IncrementToEnd();
				_progressObject.NextStep();
			}

			return matches;
		}

		/// <summary>
		/// Moves the punctuation in front of the mark run to just after it and returns OK, or
		/// NoChange when no matching punctuation is found. noteRange itself is expanded to the
		/// whole run. The duplicate only receives the continuation position, which is discarded
		/// here.
		/// </summary>
		public PfcMatchUpdateResponse RepositionNoteBeforePrecedingPunctuation(Range noteRange)
		{
			if (noteRange == null)
			{
				throw new ArgumentNullException("noteRange");
			}
			Range searchRange = null;
			try
			{
				searchRange = noteRange.Duplicate;
				if (RepositionFootnoteMarkBeforePrecedingPunctuation(noteRange, searchRange).Success)
				{
					return PfcMatchUpdateResponse.OK;
				}

				return PfcMatchUpdateResponse.NoChange;
			}
			finally
			{
				if (searchRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}
		}

		/// <summary>
		/// Moves the punctuation after the mark run to just before it and returns OK, or NoChange
		/// when none is found; noteRange is expanded to the whole run.
		/// </summary>
		public PfcMatchUpdateResponse RepositionNoteAfterFollowingPunctuation(Range noteRange)
		{
			if (noteRange == null)
			{
				throw new ArgumentNullException("noteRange");
			}

			Range searchRange = null;
			try
			{
				searchRange = noteRange.Duplicate;
				if (RepositionFootnoteMarkAfterFollowingPunctuation(noteRange, searchRange).Success)
				{
					return PfcMatchUpdateResponse.OK;
				}

				return PfcMatchUpdateResponse.NoChange;
			}
			finally
			{
				if (searchRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}
		}

		/// <summary>
		/// Rechecks a note that stands after its punctuation before the note is moved. The
		/// punctuation found again in front of the note must equal punctuationRangeVerificationText
		/// after whitespace normalization and trimming. The expanded run must equal
		/// noteSequenceVerificationText after normalization, without trimming. RangeInvalid means
		/// the punctuation is gone; RangeModified means either text changed.
		/// </summary>
		public PfcMatchVerificationResult VerifyNoteAfterPunctuation(Range noteRange,
			string punctuationRangeVerificationText,
			string noteSequenceVerificationText)
		{
			Range workingRange = null;
			Range punctuationRange = null;
			try
			{
				// Working on a copy leaves the caller's noteRange unexpanded.
				workingRange = noteRange.Duplicate;
				punctuationRange = GetPrecedingPunctuationRange(workingRange);
				if (punctuationRange == null)
				{
					return PfcMatchVerificationResult.RangeInvalid;
				}
				string currentValue = punctuationRange.Text.NormalizeWhitespace().Trim();
				if (currentValue != punctuationRangeVerificationText.NormalizeWhitespace().Trim())
				{
					return PfcMatchVerificationResult.RangeModified;
				}

				// The punctuation is looked up from the first mark, so the run is expanded only
				// afterwards.
				ExpandNoteRange(workingRange);
				currentValue = workingRange.Text.NormalizeWhitespace();
				if (currentValue != noteSequenceVerificationText)
				{
					return PfcMatchVerificationResult.RangeModified;
				}

				return PfcMatchVerificationResult.OK;
			}
			finally
			{
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
				if (workingRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
			}
		}

		/// <summary>
		/// Counterpart for a note that stands before its punctuation, with the same result values
		/// as VerifyNoteAfterPunctuation.
		/// </summary>
		public PfcMatchVerificationResult VerifyNoteBeforePunctuation(Range noteRange,
			string punctuationRangeVerificationText,
			string noteSequenceVerificationText)
		{
			Range workingRange = null;
			Range punctuationRange = null;
			try
			{
				workingRange = noteRange.Duplicate;
				// Expanded first because the following punctuation must be searched after the
				// whole run: in 'word¹,².' the ',' after the first mark would otherwise be taken
				// as the punctuation.
				ExpandNoteRange(workingRange);
				string currentValue = workingRange.Text.NormalizeWhitespace();
				if (currentValue != noteSequenceVerificationText)
				{
					return PfcMatchVerificationResult.RangeModified;
				}

				punctuationRange = GetFollowingPunctuationRange(workingRange);
				if (punctuationRange == null)
				{
					return PfcMatchVerificationResult.RangeInvalid;
				}

				currentValue = punctuationRange.Text.NormalizeWhitespace().Trim();
				if (currentValue != punctuationRangeVerificationText.NormalizeWhitespace().Trim())
				{
					return PfcMatchVerificationResult.RangeModified;
				}

				return PfcMatchVerificationResult.OK;
			}
			finally
			{
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
				if (workingRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
			}
		}
		#endregion

		#region Support methods

		/// <summary>
		/// Before direction: looks for punctuation in front of the first mark. On a hit, the match
		/// gets a copy of the mark, the expanded run and the punctuation range, and searchRange is
		/// collapsed to the run end so the run's later marks are not reported again. Without
		/// punctuation, searchRange is collapsed past the current hit. CanContinue tells whether
		/// the new Start reached the previous end.
		/// </summary>
		private SearchOperationResult GetNoteForShiftingBeforePrecedingPunctuation(
		   Range footnoteMarkRange, Range searchRange, int storyIndex)
		{
			if (footnoteMarkRange == null)
			{
				throw new ArgumentNullException("footnoteMarkRange");
			}

			if (searchRange == null)
			{
				throw new ArgumentNullException("searchRange");
			}
			
			#region 
			Range punctuationRange = null;
			try
			{
				punctuationRange = GetPrecedingPunctuationRange(footnoteMarkRange);
                if (punctuationRange != null)
                {
                    // The expanded copy and the mark copy are stored in the match and are not
                    // released here.
                    var shiftedNoteRange = footnoteMarkRange.Duplicate;
                    ExpandNoteRange(shiftedNoteRange);
                    var match = new PfcMatchFootnoteShiftBefore(
                                        footnoteMarkRange.Duplicate, 
                                        shiftedNoteRange,
                                        punctuationRange,
                                        _defaultShiftBeforeAction,
                                        storyIndex,
                                        this);

                    int oldSearchRangeEnd = shiftedNoteRange.End;
                    searchRange.SetRange(shiftedNoteRange.End, shiftedNoteRange.End);
                    bool continueOperation = searchRange.Start >= oldSearchRangeEnd;
                    return new SearchOperationResult(match, continueOperation);
                }
                else
                {
                    int oldSearchRangeStart = searchRange.End;
                    searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    bool continueOperation = searchRange.Start >= oldSearchRangeStart;
                    return new SearchOperationResult(null, continueOperation);
                }
			}
			finally
			{
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
			}
			#endregion
		}

		/// <summary>
		/// After direction: the run is expanded first and punctuation is searched after its last
		/// mark; on a hit the next Find starts after the punctuation.
		/// </summary>
		private SearchOperationResult GetNoteForShiftingAfterFollowingPunctuation(
			Range footnoteMarkRange, Range searchRange, int storyIndex)
		{
			if (footnoteMarkRange == null)
			{
				throw new ArgumentNullException("footnoteMarkRange");
			}

			if (searchRange == null)
			{
				throw new ArgumentNullException("searchRange");
			}

			#region 
			Range punctuationRange = null;
			try
			{
				var shiftedNoteRange = footnoteMarkRange.Duplicate;
                ExpandNoteRange(shiftedNoteRange);
				punctuationRange = GetFollowingPunctuationRange(shiftedNoteRange);
				if (punctuationRange != null)
				{
					var match = new PfcMatchFootnoteShiftAfter(
										footnoteMarkRange.Duplicate,
										shiftedNoteRange, 
                                        punctuationRange,
										_defaultShiftAfterAction,
										storyIndex,
										this);

					int oldSearchRangeEnd = punctuationRange.End;
					searchRange.SetRange(punctuationRange.End, punctuationRange.End);
					bool continueOperation = searchRange.Start >= oldSearchRangeEnd;
					return new SearchOperationResult(match, continueOperation);
				}
				else
				{
					int oldSearchRangeStart = searchRange.End;
					searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					bool continueOperation = searchRange.Start >= oldSearchRangeStart;
					return new SearchOperationResult(null, continueOperation);
				}	
			}
			finally
			{
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
			}
			#endregion
		}

		/// <summary>
		/// Makes the Before move in place. Example: for 'end.¹,²' the '.' is copied with its
		/// formatting after the run and then deleted, giving 'end¹,².'. searchRange ends collapsed
		/// after the inserted copy.
		/// </summary>
		private RepositionOperationResult RepositionFootnoteMarkBeforePrecedingPunctuation(
			Range footnoteMarkRange, Range searchRange)
		{
			if (footnoteMarkRange == null)
			{
				throw new ArgumentNullException("footnoteMarkRange");
			}

			if (searchRange == null)
			{
				throw new ArgumentNullException("searchRange");
			}

			Range punctuationRange = null;
			Range searchInsertionRange = null;
			try
			{
				punctuationRange = GetPrecedingPunctuationRange(footnoteMarkRange);
				if (punctuationRange != null)
				{
					ExpandNoteRange(footnoteMarkRange);
					try
					{
						searchInsertionRange = footnoteMarkRange.Duplicate;
						searchInsertionRange.Collapse(WdCollapseDirection.wdCollapseEnd);
						// The copy is taken before Delete because the source text is gone
						// afterwards; FormattedText keeps the punctuation's character formatting.
						searchInsertionRange.FormattedText = punctuationRange.FormattedText;
						punctuationRange.Delete();
						int searchRangeEnd = searchInsertionRange.End;
						searchRange.SetRange(searchInsertionRange.End, searchInsertionRange.End);
						bool continueOperation = searchRange.Start >= searchRangeEnd;
						return new RepositionOperationResult(true, continueOperation);
					}
					finally
					{
						if (searchInsertionRange != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchInsertionRange);
							searchInsertionRange = null;
						}
					}
				}
				else
				{
					// No punctuation: searchRange simply collapses past its current end.
					int searchRangeEnd = searchRange.End;
					searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					bool continueOperation = searchRange.Start >= searchRangeEnd;
					return new RepositionOperationResult(false, continueOperation);
				}
			}
			finally
			{
				if (searchInsertionRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchInsertionRange);
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
			}
		}

		/// <summary>
		/// Makes the After move in place. Example: 'word¹; next' becomes 'word;¹ next'; the copy is
		/// inserted at the start of the expanded run and the original punctuation is deleted.
		/// </summary>
		private RepositionOperationResult RepositionFootnoteMarkAfterFollowingPunctuation(
			Range footnoteMarkRange, Range searchRange)
		{
			if (footnoteMarkRange == null)
			{
				throw new ArgumentNullException("footnoteMarkRange");
			}

			if (searchRange == null)
			{
				throw new ArgumentNullException("searchRange");
			}

			Range punctuationRange = null;
			Range searchInsertionRange = null;
			try
			{
				// Expanded before the lookup so the punctuation after the last mark is found and
				// the copy lands in front of the whole run.
				ExpandNoteRange(footnoteMarkRange);
				punctuationRange = GetFollowingPunctuationRange(footnoteMarkRange);
				if (punctuationRange != null)
				{
					try
					{
						searchInsertionRange = footnoteMarkRange.Duplicate;
						searchInsertionRange.Collapse(WdCollapseDirection.wdCollapseStart);
						searchInsertionRange.FormattedText = punctuationRange.FormattedText;
						punctuationRange.Delete();
						int searchRangeEnd = footnoteMarkRange.End;
						searchRange.SetRange(footnoteMarkRange.End, footnoteMarkRange.End);
						bool continueOperation = searchRange.Start >= searchRangeEnd;
						return new RepositionOperationResult(true, continueOperation);
					}
					finally
					{
						if (searchInsertionRange != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchInsertionRange);
							searchInsertionRange = null;
						}
					}
				}
				else
				{
					int searchRangeEnd = searchRange.End;
					searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					bool continueOperation = searchRange.Start >= searchRangeEnd;
					return new RepositionOperationResult(false, continueOperation);
				}
			}
			finally
			{
				if (searchInsertionRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchInsertionRange);
				if (punctuationRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(punctuationRange);
			}
		}

		/// <summary>
		/// Grows fnMark's end over further marks, each preceded by exactly one separator with
		/// optional spaces, and returns true when it grew. Each pass extends a probe with
		/// MoveEndWhileAlternative over the space set plus FootnoteSeparatorList (limit 5), then
		/// takes one '\x02' mark character. Example: in 'text¹, ²;' the range grows from '¹' to '¹,
		/// ²'; after the ';' no mark follows, so growth stops. Marks that are directly adjacent are
		/// not joined, because the regex needs one separator.
		/// </summary>
		public bool ExpandNoteRange(Range fnMark)
		{
			if (fnMark == null)
			{
				throw new ArgumentNullException("fnMark");
			}

			Range testRange = null;
			try
			{
				testRange = fnMark.Duplicate;
				int moved;
				int iterationStart;
				testRange.Collapse(WdCollapseDirection.wdCollapseEnd);
				int lastEnd = testRange.End;
				
				do
				{
					testRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					iterationStart = testRange.End;
					// The probe text must be a single separator with optional whitespace; anything
					// else, including no text, ends the scan.
					testRange.MoveEndWhileAlternative(StringHelpers.GetSpaceCharacters(false) + FootnoteSeparatorList, 5);

					if (!_validFootnoteSeparatorRegex.IsMatch(testRange.Text ?? string.Empty)) break;
					moved = testRange.MoveEndWhileAlternative("\x02", 1);
					// lastEnd advances only when a mark was taken and no field lies between
					// fnMark's start and that mark.
					if (moved > 0)
					{
						if (RangeHasFields(testRange, fnMark.Start, testRange.End)) break;
						lastEnd = testRange.End;
					}
                    
                } while ((moved > 0) && testRange.End > iterationStart);
				
				// fnMark changes only when at least one further mark was joined; a lone mark keeps
				// its range and yields false.
				if (lastEnd > fnMark.End)
				{
					fnMark.End = lastEnd;
					return true;
				}
			}
			finally
			{
				if (testRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
			}
			return false;
		}

		/// <summary>
		/// Reads the character just before range.Start. Returns false at the story start. Returns
		/// true with empty text, and positions left at range.Start, when Word gives no text for
		/// that character; callers handle that case apart from false.
		/// </summary>
		private bool GetPrecedingCharacter(Range range,
			out string precedingCharText, out int precedingCharStart, out int precedingCharEnd)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			precedingCharStart = range.Start;
			precedingCharEnd = range.Start;
			precedingCharText = string.Empty;

			Range searchRange = null;
			try
			{
				searchRange = range.Duplicate;
				searchRange.Collapse(WdCollapseDirection.wdCollapseStart);
				if (searchRange.MoveStart(WdUnits.wdCharacter, -1) == 0)
				{
					return false;
				}

				string searchText = searchRange.Text;
				if (string.IsNullOrEmpty(searchText))
				{
					return true;
				}

				precedingCharStart = searchRange.Start;
				precedingCharEnd = searchRange.End;
				precedingCharText = searchText;
				return true;
			}
			finally
			{
				if (searchRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}
		}

		/// <summary>
		/// Mirror of GetPrecedingCharacter for the character at range.End; returns false at the
		/// story end.
		/// </summary>
		private bool GetFollowingCharacter(Range range,
			out string followingCharText, out int nextCharStart, out int nextCharEnd)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			nextCharStart = range.End;
			nextCharEnd = range.End;
			followingCharText = string.Empty;

			Range searchRange = null;
			try
			{
				searchRange = range.Duplicate;
				searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
				if (searchRange.MoveEnd(WdUnits.wdCharacter, 1) == 0)
				{
					return false;
				}

				string searchText = searchRange.Text;
				if (string.IsNullOrEmpty(searchText))
				{
					return true;
				}

				nextCharStart = searchRange.Start;
				nextCharEnd = searchRange.End;
				followingCharText = searchText;
				return true;
			}
			finally
			{
				if (searchRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
			}
		}

		/// <summary>
		/// Checks the span start..end, given as absolute story positions, on a duplicate so
		/// baseRange is left untouched.
		/// </summary>
		private bool RangeHasFields(Range baseRange, int start, int end)
		{
			if (baseRange == null)
			{
				throw new ArgumentNullException("baseRange");
			}

			Range r = null;
			try
			{
				r = baseRange.Duplicate;
				r.SetRange(start, end);
				return r.RangeHasFields();
			}
			finally
			{
				if (r != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
			}
		}

		/// <summary>
		/// Moves range.Start back over consecutive space characters and returns minus the count
		/// moved, or 0 when none. Example: for 'word.  ¹' with the range collapsed before the mark,
		/// it returns -2 and Start moves back two places. hasPrecedingText becomes false at the
		/// story start, and precededBySpaceInsideField becomes true when a field lies between the
		/// next space and range.End. In both cases the spaces accepted so far are still absorbed.
		/// </summary>
		private int ExpandRangeByPrecedingSpaces(Range range, out bool hasPrecedingText, out bool precededBySpaceInsideField)
		{
			hasPrecedingText = true;
			precededBySpaceInsideField = false;

			Range tr = null;

			try
			{
				tr = range.Duplicate;
				tr.Collapse(WdCollapseDirection.wdCollapseStart);

				int charEnd = tr.Start;

				while (true)
				{
					if (tr.MoveStart(WdUnits.wdCharacter, -1) == 0)
					{
						hasPrecedingText = false;
						break;
					}

					string text = tr.Text;
					if (string.IsNullOrEmpty(text) || !StringHelpers.IsSpace(text[0], false)) break;
					if (RangeHasFields(tr, tr.Start, range.End))
					{
						precededBySpaceInsideField = true;
						break;
					}
					charEnd = tr.Start;

					tr.Collapse(WdCollapseDirection.wdCollapseStart);
				}

				int spaceLength = charEnd - range.Start;
				if (spaceLength < 0)
				{
					range.Start = charEnd;
				}

				return spaceLength;
			}
			finally
			{
				if (tr != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tr);
			}
		}

		/// <summary>
		/// Same backward walk as ExpandRangeByPrecedingSpaces, but over characters from
		/// _quotationMarks; returns minus the number of quotes absorbed.
		/// </summary>
		private int ExpandRangeByPrecedingQuotes(Range range, out bool hasPrecedingText, out bool precededByQuoteInsideField)
		{
			hasPrecedingText = true;
			precededByQuoteInsideField = false;

			Range tr = null;

			try
			{
				tr = range.Duplicate;
				tr.Collapse(WdCollapseDirection.wdCollapseStart);

				int charEnd = tr.Start;

				while (true)
				{
					if (tr.MoveStart(WdUnits.wdCharacter, -1) == 0)
					{
						hasPrecedingText = false;
						break;
					}

					string text = tr.Text;
					if (string.IsNullOrEmpty(text) || !_quotationMarks.Contains(text[0])) break;
					if (RangeHasFields(tr, tr.Start, range.End))
					{
						precededByQuoteInsideField = true;
						break;
					}
					charEnd = tr.Start;

					tr.Collapse(WdCollapseDirection.wdCollapseStart);
				}

				int spaceLength = charEnd - range.Start;
				if (spaceLength < 0)
				{
					range.Start = charEnd;
				}

				return spaceLength;
			}
			finally
			{
				if (tr != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tr);
			}
		}

		/// <summary>
		/// Moves range.End forward over space characters. The result is measured from range.Start,
		/// so it equals the space count only when the range arrives collapsed, as it does from both
		/// callers. hasFollowingText becomes false at the story end; the field flag is set when a
		/// field lies between range.Start and the space just read.
		/// </summary>
		private int ExpandRangeByFollowingSpaces(Range range, out bool hasFollowingText, out bool followedBySpaceInsideField)
		{
			hasFollowingText = true;
			followedBySpaceInsideField = false;

			Range tr = null;

			try
			{
				tr = range.Duplicate;
				tr.Collapse(WdCollapseDirection.wdCollapseEnd);

				int charEnd = tr.End;

				while (true)
				{
					if (tr.MoveEnd(WdUnits.wdCharacter, 1) == 0)
					{
						hasFollowingText = false;
						break;
					}

					string text = tr.Text;
					if (string.IsNullOrEmpty(text) || !StringHelpers.IsSpace(text[0], false)) break;
					if (RangeHasFields(tr, range.Start, tr.End))
					{
						followedBySpaceInsideField = true;
						break;
					}
					charEnd = tr.End;

					tr.Collapse(WdCollapseDirection.wdCollapseEnd);
				}

				int spaceLength = charEnd - range.Start;
				if (spaceLength > 0)
				{
					range.End = charEnd;
				}

				return spaceLength;
			}
			finally
			{
				if (tr != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tr);
			}
		}

		/// <summary>
		/// Tries to extend range over spaces followed by one or two quotes, as in '. ”'. The scan
		/// runs on a copy and is applied only when quotes were found, so bare spaces are never
		/// absorbed. Returns the quote count, or 0 when there were no quotes, more than two, the
		/// story ended or a field was hit.
		/// </summary>
		private int ExpandRangeByFollowingSpaceAndQuotes(Range range, out bool hasFollowingText, out bool followedByQuoteOrSpaceInsideField)
		{
			hasFollowingText = true;
			followedByQuoteOrSpaceInsideField = false;

			Range testRange = null;
			try
			{
				testRange = range.Duplicate;
				ExpandRangeByFollowingSpaces(testRange, out hasFollowingText, out followedByQuoteOrSpaceInsideField);
				if (!hasFollowingText || followedByQuoteOrSpaceInsideField) return 0;
				int lenQuote = ExpandRangeByFollowingQuotes(testRange, out hasFollowingText, out followedByQuoteOrSpaceInsideField);
				if (!hasFollowingText || followedByQuoteOrSpaceInsideField || lenQuote > 2) return 0;
				if (lenQuote > 0)
				{
					range.End = testRange.End;
					return lenQuote;
				}
			}
			finally
			{
				if (testRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
			}
			return 0;
		}

		/// <summary>
		/// Moves range.End forward over characters from _quotationMarks and returns how many it
		/// passed, counted from range.End.
		/// </summary>
		private int ExpandRangeByFollowingQuotes(Range range, out bool hasFollowingText, out bool followedByQuoteInsideField)
		{
			hasFollowingText = true;
			followedByQuoteInsideField = false;

			Range tr = null;

			try
			{
				tr = range.Duplicate;
				tr.Collapse(WdCollapseDirection.wdCollapseEnd);

				int charEnd = tr.End;

				while (true)
				{
					if (tr.MoveEnd(WdUnits.wdCharacter, 1) == 0)
					{
						hasFollowingText = false;
						break;
					}

					string text = tr.Text;
					if (string.IsNullOrEmpty(text) || !_quotationMarks.Contains(text[0])) break;
					if (RangeHasFields(tr, range.Start, tr.End))
					{
						followedByQuoteInsideField = true;
						break;
					}
					charEnd = tr.End;

					tr.Collapse(WdCollapseDirection.wdCollapseEnd);
				}

				int quoteLength = charEnd - range.End;
				if (quoteLength > 0)
				{
					range.End = charEnd;
				}

				return quoteLength;
			}
			finally
			{
				if (tr != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tr);
			}
		}

		/// <summary>
		/// Finds the punctuation span in front of a note for the Before direction, or returns null.
		/// Going backwards from the mark it may pass spaces, up to two quotes and more spaces, and
		/// then needs a punctuation mark. A single mark is taken alone; a '.', '!' or '?' is
		/// extended back over a run of the same kind. Spaces in front of the punctuation are
		/// included, and the span ends at the mark start. Example: for 'Really?!” ¹' the result is
		/// '?!” '.
		/// </summary>
		public Range GetPrecedingPunctuationRange(Range footnoteMarkRange)
		{
			Range testRange = null;
			try
			{
				testRange = footnoteMarkRange.Duplicate;
				testRange.Collapse(WdCollapseDirection.wdCollapseStart);
				bool hasPrecedingText, precededBySpaceInsideField, precededByQuoteInsideField;

				ExpandRangeByPrecedingSpaces(testRange, out hasPrecedingText, out precededBySpaceInsideField);
				// No text before the note, or a field among the spaces, leaves nothing to move.
				if (!hasPrecedingText || precededBySpaceInsideField) return null;
				int quoteLen = ExpandRangeByPrecedingQuotes(testRange, out hasPrecedingText, out precededByQuoteInsideField);
				// quoteLen is zero or negative: three or more quotes cancel the match, and after
				// one or two quotes more spaces may come before them.
				if (!hasPrecedingText || precededByQuoteInsideField || quoteLen < -2) return null;
				if (quoteLen < 0)
				{
					ExpandRangeByPrecedingSpaces(testRange, out hasPrecedingText, out precededBySpaceInsideField);
					if (!hasPrecedingText || precededBySpaceInsideField) return null;
				}

				string precedingCharText;
				int precedingCharStart, precedingCharEnd;
				if (!GetPrecedingCharacter(testRange, out precedingCharText, out precedingCharStart, out precedingCharEnd)
					|| precedingCharText == string.Empty)
				{
					return null;
				}

				// Fields between the punctuation and the end of the note cancel the match.
				if (RangeHasFields(testRange, precedingCharStart, footnoteMarkRange.End))
				{
					return null;
				}

				// Single mark: the character before it decides. At the story start the result is
				// null; for empty text or an ordinary character the span starts at the mark; for a
				// space the span widens over the spaces; for an illegal character the result is
				// null.
				if (_singlePunctuationMarks.Contains(precedingCharText))
				{
					testRange.SetRange(precedingCharStart, precedingCharStart);
					int precedingCharStart2, precedingCharEnd2;
					string precedingCharText2;
					if (!GetPrecedingCharacter(testRange, out precedingCharText2, out precedingCharStart2, out precedingCharEnd2))
					{
						return null;
					}

					if (precedingCharText2 == string.Empty)
					{
						return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
							testRange.Start, footnoteMarkRange.Start);
					}

					// Spaces before the mark move with it, so 'word ;¹' becomes 'word¹ ;' once
					// repositioned.
					if (StringHelpers.IsSpace(precedingCharText2[0], false))
					{
						ExpandRangeByPrecedingSpaces(testRange, out hasPrecedingText, out precededBySpaceInsideField);
						if (!hasPrecedingText) return null;
						return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
							testRange.Start, footnoteMarkRange.Start);
					}

					if (_illegalCharsBeforeSinglePunctuationMark.Contains(precedingCharText2))
					{
						return null;
					}

					return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
						testRange.Start, footnoteMarkRange.Start);
				}

				else if (_multiPunctuationMarks.Contains(precedingCharText))
				{
					// isDot keeps runs uniform: a '!' or '?' run stops at a dot, and a dot run
					// reaching back to '!' or '?' fails _multiPunctRegex.
					bool isDot = precedingCharText == ".";

					testRange.SetRange(precedingCharStart, precedingCharStart);
					// Each pass looks one character further back; the run start moves only while
					// the widened text still matches _multiPunctRegex, so '...' grows one dot at a
					// time.
					while (true)
					{
						int precedingCharStart2, precedingCharEnd2;
						string precedingCharText2;
						if (!GetPrecedingCharacter(testRange, out precedingCharText2, out precedingCharStart2, out precedingCharEnd2))
						{
							return null;
						}

						if (precedingCharText2 == string.Empty)
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								testRange.Start, footnoteMarkRange.Start);
						}

						// A field ahead of the run ends it and keeps the part found so far.
						if (RangeHasFields(testRange, precedingCharStart2, footnoteMarkRange.End))
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								testRange.Start, footnoteMarkRange.Start);
						}

						if (StringHelpers.IsSpace(precedingCharText2[0], false))
						{
							ExpandRangeByPrecedingSpaces(testRange, out hasPrecedingText, out precededBySpaceInsideField);
							if (!hasPrecedingText) return null;
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								testRange.Start, footnoteMarkRange.Start);
						}

						if (_illegalCharsBeforeMultiPunctuationMark.Contains(precedingCharText2))
						{
							return null;
						}
						
						// Any other character ends the run; the span covers the run up to the mark
						// start.
						if (!_multiPunctuationMarks.Contains(precedingCharText2))
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								testRange.Start, footnoteMarkRange.Start);
						}

						// 'Wait.!¹' takes only the '!' here.
						if (!isDot && precedingCharText2 == ".")
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								testRange.Start, footnoteMarkRange.Start);
						}

						testRange.SetRange(precedingCharStart2, precedingCharEnd);
						// Checks the text from the new character through the last punctuation
						// mark; a '?' before a dot, as in '?.¹', fails here and gives null.
						if (!_multiPunctRegex.IsMatch(testRange.Text ?? string.Empty)) return null;
						testRange.SetRange(precedingCharStart2, precedingCharStart2);
					}
				}
			}
			finally
			{
				if (testRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
			}
			return null;
		}

		/// <summary>
		/// Finds the punctuation span after a note run for the After direction, or returns null. It
		/// may skip spaces after the run, then takes a single mark alone or a run of '!' and '?' or
		/// of dots, then one or two closing quotes with any spaces before them. The span starts at
		/// the run end, so spaces between the note and the punctuation belong to it. Example: for
		/// 'said¹.” Then' the result is '.”'.
		/// </summary>
		public Range GetFollowingPunctuationRange(Range footnoteMarkRange)
		{
			Range testRange = null;
			try
			{
				testRange = footnoteMarkRange.Duplicate;
				testRange.Collapse(WdCollapseDirection.wdCollapseEnd);

				bool hasFollowingText, followedBySpaceInsideField, followedByQuoteOrSpaceInsideField;
				ExpandRangeByFollowingSpaces(testRange, out hasFollowingText, out followedBySpaceInsideField);
				// Text must follow, and no field may lie among the spaces.
				if (!hasFollowingText || followedBySpaceInsideField) return null;

				string followingCharText;
				int followingCharStart, followingCharEnd;
				if (!GetFollowingCharacter(testRange, out followingCharText, out followingCharStart, out followingCharEnd)
					|| followingCharText == string.Empty)
				{
					return null;
				}

				// Fields between the note start and the punctuation cancel the match.
				if (RangeHasFields(testRange, footnoteMarkRange.Start, followingCharEnd))
				{
					return null;
				}

				if (_singlePunctuationMarks.Contains(followingCharText))
				{
					testRange.SetRange(followingCharEnd, followingCharEnd);
					int followingCharStart2, followingCharEnd2;
					string followingCharText2;
					// Punctuation at the story end, or followed by a character without text, is
					// returned as it is.
					if (!GetFollowingCharacter(testRange, out followingCharText2, out followingCharStart2, out followingCharEnd2)
						|| followingCharText2 == string.Empty)
					{
						return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
							footnoteMarkRange.End, testRange.End);
					}

					if (_illegalCharsAfterSinglePunctuationMark.Contains(followingCharText2))
					{
						return null;
					}

					// Quotes are absorbed only in the form spaces-then-quotes, e.g. '; ”'; without
					// quotes testRange still ends at the mark, so trailing spaces stay where they
					// are.
					int lenQuote = ExpandRangeByFollowingSpaceAndQuotes(testRange, out hasFollowingText, out followedByQuoteOrSpaceInsideField);
					if (!hasFollowingText || followedByQuoteOrSpaceInsideField || lenQuote > 2) return null;

					return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
						footnoteMarkRange.End, testRange.End);
				}

				else if (_multiPunctuationMarks.Contains(followingCharText))
				{
					bool isDot = followingCharText == ".";

					testRange.SetRange(followingCharEnd, followingCharEnd);
					int precedingCharStart2, precedingCharEnd2;
					string precedingCharText2;
					int index = 0;
					while (true)
					{
						index++;
						if (!GetFollowingCharacter(testRange, out precedingCharText2, out precedingCharStart2, out precedingCharEnd2)
						|| precedingCharText2 == string.Empty)
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								footnoteMarkRange.End, testRange.End);
						}

						// A field after the run ends it and keeps the part found so far.
						if (RangeHasFields(testRange, footnoteMarkRange.End, precedingCharEnd2))
						{
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								footnoteMarkRange.End, testRange.End);
						}

						if (_illegalCharsAfterMultiPunctuationMark.Contains(precedingCharText2))
						{
							return null;
						}
						
						// The run has ended; trailing quotes are handled as for a single mark.
						if (!_multiPunctuationMarks.Contains(precedingCharText2))
						{
							int lenQuote = ExpandRangeByFollowingSpaceAndQuotes(testRange, out hasFollowingText, out followedByQuoteOrSpaceInsideField);
							if (!hasFollowingText || followedByQuoteOrSpaceInsideField || lenQuote > 2) return null;
							return ConstructReturnRangeOrNull(testRange, footnoteMarkRange,
								footnoteMarkRange.End, testRange.End);
						}

						// The text from the first punctuation mark through the new character must
						// stay a pure '!'/'?' run or a pure dot run; '.!' fails and gives null.
						testRange.SetRange(followingCharStart, precedingCharEnd2);
						if (!_multiPunctRegex.IsMatch(testRange.Text ?? string.Empty)) return null;
						testRange.SetRange(precedingCharEnd2, precedingCharEnd2);
					}
				}
			}
			finally
			{
				if (testRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
			}

			return null;
		}

		/// <summary>
		/// Returns a new range start..end, or null when fields lie anywhere from start to the end
		/// of footnoteRange, which covers the note itself too. The temporary range used for the
		/// check is released here; the returned range belongs to the caller, which must release it.
		/// </summary>
		private Range ConstructReturnRangeOrNull(Range baseRange, Range footnoteRange, int start, int end)
		{
			Range r = null;
			try
			{
				r = baseRange.Duplicate;
				r.SetRange(start, footnoteRange.End);
				if (r.RangeHasFields()) return null;
			}
			finally
			{
				if (r != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
			}

			r = baseRange.Duplicate;
			r.SetRange(start, end);
			return r;
		}

		/// <summary>
		/// Converts a number to superscript digits by mapping each decimal digit, e.g. 12 gives
		/// '¹²'. A negative input takes the first branch with a character outside the map, so the
		/// dictionary lookup throws KeyNotFoundException.
		/// </summary>
		private string FootnoteIndexToString(int number)
		{
			if (number <= 9)
			{
				return _superscriptMap[(char)('0' + number)].ToString();
			}

			char[] numberChars = number.ToString().ToCharArray();
			StringBuilder packedString = new StringBuilder(numberChars.Length);
			foreach (char character in numberChars)
			{
				packedString.Append(_superscriptMap[character]);
			}

			return packedString.ToString();
		}

		/// <summary>
		/// Rebuilds both mark sets from the characters of punctuationMarks. ',', ':', ';' and '…'
		/// are single marks, and '.', '!' and '?' may form runs. Characters that
		/// StringHelpers.IsSpace reports as spaces are dropped, and any other character becomes a
		/// single mark. Repeated characters add nothing, because sets are used. Null or empty input
		/// throws.
		/// </summary>
		private void InitializePunctuationMarks(string punctuationMarks)
		{
			if (string.IsNullOrEmpty(punctuationMarks))
			{
				throw new InvalidOperationException("Punctuation marks cannot be null or empty.");
			}

			_singlePunctuationMarks = new HashSet<string>(StringComparer.Ordinal);
			_multiPunctuationMarks = new HashSet<string>(StringComparer.Ordinal);

			foreach (char character in punctuationMarks)
			{
				switch (character)
				{
					case ',':
					case ':':
					case ';':
					case '…':
						_singlePunctuationMarks.Add(character.ToString());
						break;

					case '.':
					case '!':
					case '?':
						_multiPunctuationMarks.Add(character.ToString());
						break;

					default:
						if (!StringHelpers.IsSpace(character, true))
						{
							_singlePunctuationMarks.Add(character.ToString());
						}
						break;
				}
			}
		}
		#endregion
	}
}
