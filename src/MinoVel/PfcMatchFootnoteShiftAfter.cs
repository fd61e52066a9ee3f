using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Strings;
using JaldeNia.Office.Word;

namespace MinoVel
{
	/// <summary>
	/// Match for a note sequence that sits before punctuation; the fix moves the notes after the
	/// following punctuation.
	/// </summary>
	internal class PfcMatchFootnoteShiftAfter : PfcMatchFootnoteShiftBase
	{
		private PfcDefaultFootnoteShiftAfterAction _defaultAction;

		/// <summary>Constructor</summary>
		/// <remarks><paramref name="noteSequenceRange"/> must be at the beginning, before expanding to the end.</remarks>
		public PfcMatchFootnoteShiftAfter(Word.Range firstNoteRange, Word.Range noteSequenceRange, Word.Range punctuationRange,
			PfcDefaultFootnoteShiftAfterAction defaultAction, int storyIndex, PfcFootnoteShifter footnoteShifter)
		{
			if (firstNoteRange == null)
				throw new ArgumentNullException("firstNoteRange");
			if (noteSequenceRange == null)
				throw new ArgumentNullException("noteSequenceRange");
			if (punctuationRange == null)
				throw new ArgumentNullException("punctuationRange");
			if (footnoteShifter == null)
				throw new ArgumentNullException("footnoteShifter");

			StoryIndex = storyIndex;

			// First note range
			_workingRange = firstNoteRange;

			// Note sequence range
			_contextRange = noteSequenceRange;
			_footnoteShifter = footnoteShifter;
			// The note sequence text is stored with whitespace normalised, so the later
			// verification compares against it rather than against raw range text.
			_verificationText = StringHelpers.NormalizeWhitespace(noteSequenceRange.Text);
			// A null range text is stored as an empty string so the later verification always
			// receives a string.
			_punctuationRangeText = punctuationRange.Text ?? string.Empty;
			_defaultAction = defaultAction;
			// The footnote and endnote counts are filled in here, so this call has to come before
			// the preview text, which reads them.
			SaveFootnoteEndnoteInfo(noteSequenceRange);
			_noteSequencePreviewText = GetFootnoteEndnoteRangePreviewText(noteSequenceRange, _footnoteCount, _endnoteCount);
		}

		/// <summary>Gets the possible modification options for this match type, in the default order</summary>
		/// <returns>The modification options</returns>
		public static List<PfcMatchModificationOption> GetModificationOptions()
		{
			return new List<PfcMatchModificationOption>
			{
				PfcModificationOptionLibrary.Instance.StandardOptionShiftFootnoteAfterFinalPunct,
				PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor,
				PfcModificationOptionLibrary.Instance.StandardOptionIgnore
			};
		}

		/// <summary>The range to use when sorting match ranges by position</summary>
		public override RangeOffsets SortingRangeOffsets { get { return new RangeOffsets(0, 0); } }

		/// <summary>Gets the type of check this match appeared in</summary>
		public override PfcCheckType CheckType { get { return PfcCheckType.FootnoteShiftAfterPunctuation; } }

		/// <summary>Gets a description of this match</summary>
		public override string Description
		{
			get
			{
				string desc;
				// Endnote count zero with footnote count zero or one falls to the single-footnote
				// text.
				if (_endnoteCount == 0)
				{
					if (_footnoteCount > 1)
						desc = Properties.Resources.PreflightChecker_Check_MatchDescription_Footnote_MultiFootnoteBefore;
					else
						desc = Properties.Resources.PreflightChecker_Check_MatchDescription_Footnote_SingleFootnoteBefore;
				}
				else if (_footnoteCount == 0)
				{
					if (_endnoteCount > 1)
						desc = Properties.Resources.PreflightChecker_Check_MatchDescription_Footnote_MultiEndnoteBefore;
					else
						desc = Properties.Resources.PreflightChecker_Check_MatchDescription_Footnote_SingleEndnoteBefore;
				}
				else
					desc = Properties.Resources.PreflightChecker_Check_MatchDescription_Footnote_FootnoteEndnoteBefore;
				return desc;
			}
		}

		public Word.Range PunctuationRange
		{
			get
			{
				// The working range is released in the finally block, so the returned punctuation
				// range must be a separate object and not the working range itself.
				Word.Range workingRange = null;
				try
				{
					workingRange = GetCorrectWorkingRange();
					// The range is expanded to the full note sequence before the following
					// punctuation is looked for, so the search begins after the last note.
					_footnoteShifter.ExpandNoteRange(workingRange);
					return _footnoteShifter.GetFollowingPunctuationRange(workingRange);
				}
				finally
				{
					if (workingRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
				}
			}
		}

		public Word.Range NoteSequenceRange
		{
			get
			{
				// The caller owns and must release the returned range; it is not released here.
				Word.Range workingRange = GetCorrectWorkingRange();
				if (workingRange != null)
					_footnoteShifter.ExpandNoteRange(workingRange);
				return workingRange;
			}
		}

		/// <summary>Gets the modification options applicable or available to this match</summary>
		/// <returns>The modification options</returns>
		public override List<PfcMatchModificationOption> ModificationOptions { get { return GetModificationOptions(); } }

		/// <summary>Gets the match's modification option that should be displayed in the UI</summary>
		public override PfcMatchModificationOption DefaultModificationOption
		{
			get
			{
				switch (_defaultAction)
				{
					case PfcDefaultFootnoteShiftAfterAction.Ignore:
						return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
					case PfcDefaultFootnoteShiftAfterAction.Highlight:
						return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
					case PfcDefaultFootnoteShiftAfterAction.Shift:
						return PfcModificationOptionLibrary.Instance.StandardOptionShiftFootnoteAfterFinalPunct;
					// Unknown default actions fall back to Ignore, so the document is never
					// changed by default.
					default:
						return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
				}
			}
		}

		/// <summary>Checks to see if the range is still valid</summary>
		/// <param name="app">The application object</param>
		/// <returns>The verification result</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="app"/> is null</exception>
		public override PfcMatchVerificationResult VerifyMatchRange(Word.Application app)
		{
			if (app == null)
				throw new ArgumentNullException("app");

			// An invalid COM object means the document text under the match was deleted or
			// replaced, and it is checked before any other range is touched.
			if (_workingRange == null || !app.IsObjectValid[_workingRange])
				return PfcMatchVerificationResult.RangeInvalid;

			Word.Range workingRange = null;
			try
			{
				workingRange = GetCorrectWorkingRange();
				return _footnoteShifter.VerifyNoteBeforePunctuation(workingRange, _punctuationRangeText, _verificationText);
			}
			finally
			{
				if (workingRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
			}
		}

		/// <summary>The certainty that this match is really correct</summary>
		/// <remarks>This is the certainty that this <i>whole check type</i> is correct, not specific to this particular match. A value of 100 represents a 100% certainty, while 0 means the really wrong things are being matched.</remarks>
		public override byte Certainty { get { return 100; } }

		/// <summary>Updates the document as specified by a particular modification option ID</summary>
		/// <param name="app">The application object</param>
		/// <param name="options">The update options</param>
		/// <returns>A response that gives a rough indication of the result of the operation</returns>
		/// <exception cref="ArgumentNullException"><paramref name="app"/> is null</exception>
		public override PfcMatchUpdateResponse Update(Word.Application app, PfcMatchUpdateOptions options)
		{
			if (app == null)
				throw new ArgumentNullException("app");

			// Option 0 leaves the document unchanged and skips verification.
			if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
				return PfcMatchUpdateResponse.NoChange;

			// Do nothing on null working ranges
			if (_workingRange == null)
				return PfcMatchUpdateResponse.Fail;

			// Refuse to correct the range if the range has been modified in any way
			var verificationResult = VerifyMatchRange(app);
			if (verificationResult != PfcMatchVerificationResult.OK)
			{
				if (verificationResult == PfcMatchVerificationResult.RangeInvalid)
					return PfcMatchUpdateResponse.RangeInvalid;
				else
					return PfcMatchUpdateResponse.RangeModified;
			}

			// Option 1054 is the shift option for this match type; the other match type uses 1053.
			if (options.UpdateOption == 1054)
			{
				Word.Range workingRange = null;
				try
				{
					workingRange = GetCorrectWorkingRange();
					// Ranges that overlap a field are skipped instead of moved, so a field is
					// never split.
					if (WordFieldHelpers.RangeGetInternalFieldInfo(workingRange, false) != WordRangeInternalFieldResult.NoInternalFields)
						return PfcMatchUpdateResponse.SkippedFieldOverlap;

					return _footnoteShifter.RepositionNoteAfterFollowingPunctuation(workingRange);
				}
				finally
				{
					if (workingRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
				}
			}
			else if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR)
			{
				// Highlight, if needed
				PfcCheckParamsFootnoteShiftAfter extraOptions = options.ExtraOptions as PfcCheckParamsFootnoteShiftAfter;
				if (extraOptions != null)
				{
					// Highlight only if the color is not wdColorIndex.wdNoHighlight
					Word.WdColorIndex colorIndex = (Word.WdColorIndex)extraOptions.HighlightColor;
					if (colorIndex != Word.WdColorIndex.wdNoHighlight)
					{
						Word.Range workingRange = null;
						try
						{
							workingRange = GetCorrectWorkingRange();
							this.HighlightRange(workingRange, colorIndex);
						}
						finally
						{
							if (workingRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
						}
					}
				}
				// Returns OK even when nothing was highlighted, either because the extra options
				// are of another type or because the colour is wdNoHighlight.
				return PfcMatchUpdateResponse.OK;
			}
			else
				return PfcMatchUpdateResponse.Fail;
		}

		/// <summary>Gets information on updating the range if it's in the given story</summary>
		/// <param name="app">The application object</param>
		/// <param name="option">The modification option being applied</param>
		/// <returns>The update info, or <see langword="null"/> if the update would have no effect</returns>
		/// <exception cref="ArgumentNullException"><paramref name="app"/> is null</exception>
		public override RangeCorrectionInfo GetUpdateInfo(Word.Application app, int option)
		{
			if (app == null)
				throw new ArgumentNullException("app");

			if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK)
				return null;

			if (option == 1054)
			{
				// The caller owns this range, so it is not released here.
				Word.Range workingRange = GetCorrectWorkingRange();
				return new RangeCorrectionInfo(workingRange, workingRange.Text);
			}
			else if (option == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR || option == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
			{
				Word.Range workingRange = GetCorrectWorkingRange();
				return new RangeCorrectionInfo(workingRange, workingRange.Text);
			}
			else
				return null;
		}

		/// <summary>Whether this match's working range can be protected in a highlight, comments, or footnotes protection checker</summary>
		public override bool IsRangeProtectable()
		{
			return false;
		}
	}
}
