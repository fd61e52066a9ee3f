/*
 * Hides text in a Word range according to its font color or highlight color, in one of two modes.
 * Process first applies a baseline to the whole range with HideUnhideRange: the range is hidden
 * for HideExceptText, or cleared for HideText when HiddenTextClearingOptions is None. It then runs
 * a format Find over the range and flips each match that lies inside the optional selection,
 * hiding matches under HideText and unhiding them under HideExceptText. Font colors are searched
 * with one Find per color, while highlight colors use one Find for all highlighted text and filter
 * the matches against the color set. Matches are counted in ProcessedCount, progress is reported
 * against character positions, and cancellation makes Process return false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Office;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Applies hidden formatting to text on a range by font or highlight color,
	/// returning true if hidden formatting is set.
    /// </summary>
	internal class HideUnhideColorRangeProcessor : HideUnhideRangeProcessorBase
    {
        /// <summary>
        /// Throws for a null document and records its protection state once.
        /// </summary>
        public HideUnhideColorRangeProcessor(Word.Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
        }

        // Adds color to the color set.
        public void AddColor(int color)
        {
            // The HashSet drops duplicates. Adding HighlightcolorAny (0) at any point makes every
            // highlighted match qualify until ClearColors runs.
            _colors.Add(color);

            _hasAnyHighlightColor = _colors.Contains(HighlightcolorAny);
        }

        // Empties color set.
        public void ClearColors()
        {
            _colors.Clear();
            _hasAnyHighlightColor = false;
        }

        /// <summary>
        /// All four settings must be usable before Process runs; in particular the color set must
        /// not be empty, because the single font color path reads it with First().
        /// </summary>
        public override bool Validate()
        {
            // Colors are required.
            if (_colors == null || _colors.Count == 0)
                return false;

            // Hide/unhide action is required.
            if (_hideUnhideAction != HideUnhideAction.HideExceptText && _hideUnhideAction != HideUnhideAction.HideText)
                return false;

            // Hidden formatting method is required.
            if (_hiddenTextFormatting == HiddenTextFormatting.None)
                return false;

            // Hide by color type (font or highlight) is required.
            if (_hideByColorType == HideByColorType.None)
                return false;

            return true;
        }

        public HideUnhideAction HideUnhideAction
        {
            get { return _hideUnhideAction; }
            set
            {
                if (!Enum.IsDefined(typeof(HideUnhideAction), value))
                    throw new ArgumentOutOfRangeException("value");

                if (value == HideUnhideAction.Undefined)
                    throw new ArgumentOutOfRangeException("value");

                // Only the two hide actions are accepted, so Process never has to handle Unhide.
                if (value == HideUnhideAction.Unhide)
                    throw new NotSupportedException("Unhide operation is not supported by this class.");

                _hideUnhideAction = value;
            }
        }

        public HideByColorType HideByColorType
        {
            get { return _hideByColorType; }
            set
            {
                if (!Enum.IsDefined(typeof(HideByColorType), value))
                    throw new ArgumentOutOfRangeException("value");

                if (value == HideByColorType.None)
                    throw new ArgumentOutOfRangeException("value");

                _hideByColorType = value;
            }
        }

        public HiddenTextClearingOptions HiddenTextClearingOptions
        {
            get { return _hiddenTextClearingOptions; }
            set
            {
                // Any defined value is accepted; Process only tells None apart from the rest, and
                // only for HideText.
                if (!Enum.IsDefined(typeof(HiddenTextClearingOptions), value))
                    throw new ArgumentOutOfRangeException("value");

                _hiddenTextClearingOptions = value;
            }
        }

        /// <summary>
        /// Set to true once Process meets a text frame story, and this class never sets it back, so
        /// it tells whether any range processed so far was a textbox.
        /// </summary>
        public bool AreTextboxesProcessed
        {
            get;
            set;
        }

        public int ProcessedCount
        {
            get { return _processedCount; }
        }

        /// <summary>
        /// Compared with WordConstants.Word2007 to decide whether content controls may be unlocked.
        /// </summary>
        public int WordVersion
        {
            get;
            set;
        }

        public bool UnlockContentControls
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true if at least one match was hidden or unhidden, and false when nothing
        /// matched or cancellation was requested.
        /// </summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (IsProgressObjectEnabled())
            {
                // Progress for this step is measured in character positions from 0 to range.End,
                // matching the IncrementUpTo calls made with match positions during the search.
                _progressObject.SetCurrentStepTotal(range.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            if (range.StoryType == Word.WdStoryType.wdTextFrameStory)
                AreTextboxesProcessed = true;

            WordHelpers.EnableHiddenTextInRange(range);
            if (UnlockContentControls && WordVersion >= WordConstants.Word2007)
                InternalUnlockContentControls(range, selection);

            // Baseline pass over the whole range. HideExceptText hides everything so that color
            // matches can be unhidden afterwards; HideText with clearing option None clears the
            // formatting first; HideText with any other clearing option leaves existing formatting
            // as it is.
            if (_hideUnhideAction != HideUnhideAction.HideText || _hiddenTextClearingOptions == HiddenTextClearingOptions.None)
                HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideExceptText);

			// Stops before searching if cancellation arrived during the baseline pass.
			if (IsCancelled)
				return false;

            bool result = false;

			if (_hideByColorType == HideByColorType.HighlightColor)
			{
				result = HideUnhideByHighlightColor(range, selection);
			}
			else if (_hideByColorType == HideByColorType.FontColor)
			{
				// For each color process the text range.
				if (_colors.Count > 1)
				{
                    // Each color gets its own Duplicate because HideUnhideByFontColor collapses
                    // and moves the range it is given; result becomes true if any color matched.
                    Word.Range color_range = null;

                    try
                    {
                        foreach (int color in _colors)
                        {
                            color_range = range.Duplicate;

                            if (HideUnhideByFontColor(color_range, selection, color))
								result = true;

                            // Released and nulled on each iteration so the finally block only
                            // releases a duplicate left behind by an exception.
                            if (color_range != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(color_range);
                                color_range = null;
                            }

                            // Cancellation is checked between colors; within a color,
                            // HideUnhideByFontColor checks it on each search pass.
                            if (IsCancelled)
                                break;
                        }
                    }
                    finally
                    {
                        if (color_range != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(color_range);
                    }
                }
				else	// Only one color is used, so process directly.
				{
					// With one color, the caller's range is searched directly and ends up moved.
					// First() throws on an empty set, which Validate rules out.
					result = HideUnhideByFontColor(range, selection, _colors.First());
				}
			}

			if (IsCancelled)
				return false;

            // Completes this progress step and advances to the next one.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return result;
        }

        #region Non-public methods

        /// <summary>
        /// Searches the range for text in one font color and passes each match inside the selection
        /// to HideUnhideRange, hiding it under HideText and unhiding it under HideExceptText.
        /// Returns true if any match was changed, and false on cancellation even after changes.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.Office.Interop.Word.Find.Execute(System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object)", Justification="Not used, but must be kept.")]
        private bool HideUnhideByFontColor(Word.Range range, WordDocumentSelection selection, int color)
		{
            Word.Find find = null;
			Word.Font font = null;

			bool checkSelection = (selection != null);
			bool resultValue = false;

            try
            {
				range.Collapse(Word.WdCollapseDirection.wdCollapseStart);

				find = range.Find;
				if (find == null)
					return false;

				find.Text = "";
				find.Forward = true;
				find.Wrap = Word.WdFindWrap.wdFindStop;
				find.Format = true;
				font = find.Font;

				// The int is passed through unchanged as a WdColor value.
				font.Color = (Word.WdColor) color;

				// exitLoop tracks misses: each hit clears it and the first miss sets it, so two
				// misses in a row end the loop.
				bool exitLoop = false;
				bool loopFlag = true;

				while (loopFlag)
				{
					if (IsCancelled)
						return false;

					find.Execute(Replace: Word.WdReplace.wdReplaceNone);

					if (find.Found)
					{
						exitLoop = false;

                        // Progress moves up to the match start, staying within the total set in
                        // Process.
                        if (IsProgressObjectEnabled())
                            _progressObject.IncrementUpTo(range.Start);

						if (!String.IsNullOrEmpty(range.Text))
						{
							bool rangeInSelection;
							bool finishSelectionLoop;

							if (checkSelection)
							{
								bool errorRaised;
								rangeInSelection = selection.InSelectionShrinkable(range,
									out finishSelectionLoop, out errorRaised);
							}
							else
							{
								rangeInSelection = true;
								finishSelectionLoop = true;
							}

							if (rangeInSelection)
							{
								// HideText hides the colored text; HideExceptText unhides it after
								// the baseline pass has hidden everything.
								HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideText);
								resultValue = true;
								_processedCount++;
							}

							// When the selection check clears finishSelectionLoop, the method
							// returns at once with whatever it has changed so far.
							if (!finishSelectionLoop)
								return resultValue;

							// Continues after the match. A Start below the old End means the range
							// did not advance, so the loop stops instead of repeating the same
							// match.
							int startPosition = range.End;

							range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
							if (range.Start < startPosition)
								loopFlag = false;
						}
                        else
                        {
                            // Rare case.
                            if (range.End < range.Start || range.End < 0)
                            {
                                loopFlag = false;
                            }
                            else
                            {
                                // A match with empty text is stepped over if it spans characters;
                                // a zero-length or inverted match ends the search.
                                if (range.Start != range.End)
                                {
                                    int startPosition = range.End;

                                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                                    if (range.Start < startPosition)
                                        loopFlag = false;
                                }
                                else
                                {
                                    loopFlag = false;
                                }
                            }
                        }
					}
					else
					{
						// The first miss retries from one character past the current End while the
						// story is longer than that End; a second miss in a row, or reaching the
						// story end, stops the loop. Example: with StoryLength 120 and End 50, the
						// search restarts at Start 51.
						if (exitLoop)
						{
							loopFlag = false;
						}
						else
						{
							exitLoop = true;

							if (range.StoryLength > range.End)
							{
								range.Start = range.End + 1;
							}
							else
							{
								loopFlag = false;
							}
						}
					}
				}
			}
            finally
            {
				// Releases the Find and Font wrappers on every exit, including the returns inside
				// the loop.
				if (font != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
				}

                if (find != null)
                {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
                }
			}

			return resultValue;
		}

        /// <summary>
        /// Finds all highlighted text with one Find and keeps the matches whose highlight color is
        /// in the set, or every match when HighlightcolorAny was added. A match with mixed
        /// highlight colors is narrowed to its first run of wanted colors before it is changed.
        /// Returns true if any match was changed, and false on cancellation.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.Office.Interop.Word.Find.Execute(System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object)", Justification="Not used, but must be kept.")]
        private bool HideUnhideByHighlightColor(Word.Range range, WordDocumentSelection selection)
        {
            Word.Find find = null;
			Word.Range highlight_range = null;

			bool checkSelection = (selection != null);
			bool resultValue = false;

            try
            {
            	range.Collapse(Word.WdCollapseDirection.wdCollapseStart);

				find = range.Find;
				if (find == null)
					return false;

				find.Text = "";
				find.Forward = true;
				find.Wrap = Word.WdFindWrap.wdFindStop;
				find.Format = true;

				// Matches any highlight regardless of color; the color filtering happens after
				// each hit.
				find.Highlight = -1;	// wdTrue

				bool exitLoop = false;

                // Variable to detect an endless loop.
                Tuple<int, int> currentRangeLimits = null;

				bool loopFlag = true;

				while (loopFlag)
				{
					if (IsCancelled)
						return false;

					find.Execute(Replace: Word.WdReplace.wdReplaceNone);

					if (find.Found)
					{
						exitLoop = false;

                        if (IsProgressObjectEnabled())
                            _progressObject.IncrementUpTo(range.Start);

						if (!String.IsNullOrEmpty(range.Text))
						{
							bool rangeInSelection;
							bool finishSelectionLoop;

							if (checkSelection)
							{
								bool errorRaised;
								rangeInSelection = selection.InSelectionShrinkable(range,
									out finishSelectionLoop, out errorRaised);
							}
							else
							{
								rangeInSelection = true;
								finishSelectionLoop = true;
							}

							if (rangeInSelection)
							{
								// With HighlightcolorAny in the set, the color is not inspected at
								// all.
								if (_hasAnyHighlightColor)
								{
									HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideText);
									resultValue = true;
									_processedCount++;
								}
								else
								{
									// Text must be of same color for whole range.
									int highlightColor = GetRangeHighlightColor(range);

									// A mixed match is scanned one character at a time to find the
									// first contiguous run whose highlight color is in the set.
									if (highlightColor == HighlightcolorMixed)
									{
                                        // considering that to some words requested color is applied.
                                        int leftBorder = -1;
                                        int rightBorder = -1;
                                        bool flagSearch = false;
                                        highlight_range = range.Duplicate;
                                        if (highlight_range != null)
                                        {
                                            int iLeftBorder = highlight_range.Start;
                                            int iRightBorder = highlight_range.End;
                                            if (iLeftBorder < iRightBorder)
                                            {
                                                // Example: a match over 10..15 with character colors
                                                // A,B,B,A,B and set {B}. Characters 11 and 12 give
                                                // leftBorder 11 and rightBorder 13; character 13
                                                // sets flagSearch, so 14 is ignored and only 11..13
                                                // is changed. flagSearch is set only after a run has
                                                // started, so leading unwanted characters are
                                                // skipped.
                                                for (int i = iLeftBorder; i < iRightBorder; i++)
                                                {
                                                    highlight_range.SetRange(i, i + 1);
                                                    // Progress advances per character during the scan.
                                                    if (IsProgressObjectEnabled())
                                                        _progressObject.IncrementUpTo(i);
                                                    if (!flagSearch && _colors.Contains(GetRangeHighlightColor(highlight_range)))
                                                    {
                                                        if (leftBorder == -1) leftBorder = highlight_range.Start;
                                                        rightBorder = highlight_range.End;
                                                    }
                                                    else if(leftBorder != -1)
                                                    {
                                                        flagSearch = true;
                                                    }
                                                }
                                            }
                                            // Narrowing range to the run also makes the next
                                            // search resume from the end of the run rather than
                                            // the end of the whole match. If no character matched,
                                            // the match is left unchanged.
                                            if (leftBorder != -1)
                                            {
										        range.SetRange(leftBorder, rightBorder);
                                                HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideText);
										        resultValue = true;
										        _processedCount++;
										    }
                                            // Released and nulled here so the finally block only
                                            // handles a duplicate left behind by an exception.
                                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlight_range);
                                            highlight_range = null;
										}
									}
									else if (_colors.Contains(highlightColor))
									{
										HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideText);
										resultValue = true;
										_processedCount++;
									}
								}
							}

							if (!finishSelectionLoop)
								return resultValue;

							int startPosition = range.End;

							range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
							if (range.Start < startPosition)
								loopFlag = false;
						}
                        else
                        {
                            // Rare case.
                            if (range.End < range.Start || range.End < 0)
                            {
                                loopFlag = false;
                            }
                            else
                            {
                                if (range.Start != range.End)
                                {
                                    int startPosition = range.End;

                                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                                    if (range.Start < startPosition)
                                        loopFlag = false;
                                }
                                else
                                {
                                    loopFlag = false;
                                }
                            }
                        }
					}
					else
					{
						if (exitLoop)
						{
							loopFlag = false;
						}
						else
						{
							exitLoop = true;

                            // Besides the two-miss rule shared with the font color path, a miss at
                            // the same Start and End as the previous miss stops the loop;
                            // Tuple.Equals compares the two positions by value.
                            var newRangeLimits = new Tuple<int, int>(range.Start, range.End);
                            if (currentRangeLimits != null && currentRangeLimits.Equals(newRangeLimits))
                            {
                                loopFlag = false;
                            }
                            else
                            {
                                currentRangeLimits = newRangeLimits;

							    // Retries from one character past End while the story extends
							    // beyond it.
							    if (range.StoryLength > range.End)
							    {
								    range.Start = range.End + 1;
							    }
							    else
							    {
								    loopFlag = false;
							    }
							}
						}
					}
				}
			}
            finally
            {
				// Releases leftover wrappers on every exit, including the returns inside the loop.
				if (highlight_range != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlight_range);
				}

                if (find != null)
                {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
                }
			}

			return resultValue;
		}

        /// <summary>
        /// Sets (hide true) or clears (hide false) the formatting chosen by HiddenTextFormatting
        /// over the whole range, using Word's -1 for true and 0 for false. For None, nothing is
        /// changed.
        /// </summary>
        private void HideUnhideRange(Word.Range range, bool hide)
        {
            Word.Font font = null;

            try
            {
                font = range.Font;

                if (hide)
                {
                    if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
                    {
                        font.Hidden = -1;
                    }
                    else if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                    {
                        font.DoubleStrikeThrough = -1;
                    }
                    else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
                    {
                        font.Animation = Word.WdAnimation.wdAnimationMarchingRedAnts;
                    }
                }
                else
                {
                    if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
                    {
                        font.Hidden = 0;
                    }
                    else if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                    {
                        font.DoubleStrikeThrough = 0;
                    }
                    else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
                    {
                        font.Animation = Word.WdAnimation.wdAnimationNone;
                    }
                }
            }
            finally
            {
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The default None makes HideText clear the range before it hides the color matches.
        /// </summary>
        private HiddenTextClearingOptions _hiddenTextClearingOptions = HiddenTextClearingOptions.None;

        private HideUnhideAction _hideUnhideAction = HideUnhideAction.HideExceptText;
        private HideByColorType _hideByColorType = HideByColorType.HighlightColor;
        /// <summary>
        /// Colors are stored as ints; font colors are cast to WdColor, and highlight colors are
        /// compared with GetRangeHighlightColor's result.
        /// </summary>
        private HashSet<int> _colors = new HashSet<int>();

        /// <summary>
        /// AddColor and ClearColors keep this flag in step with the set.
        /// </summary>
        private bool _hasAnyHighlightColor = false;

        /// <summary>
        /// Counts every changed match across all Process calls; nothing in this class resets it.
        /// </summary>
        private int _processedCount = 0;
        #endregion

        #region Constants
        
		/// <summary>
		/// Only compared with GetRangeHighlightColor's result, where a match triggers the
		/// per-character scan.
		/// </summary>
		private const int HighlightcolorMixed = 9999999;      // Represent mixed highlight color.
		/// <summary>
		/// Adding this value to the set makes HideUnhideByHighlightColor skip the color check.
		/// </summary>
		private const int HighlightcolorAny = 0;	// Represent any highlight color.

        #endregion
    }
}
