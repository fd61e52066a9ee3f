/*
 * Searches a Word range for the first text carrying the configured hidden formatting, optionally
 * limited to a selection, and reports whether it found any. Process sets up a format-only Find
 * that looks for double strikethrough, or single strikethrough when
 * FindAlternativeHiddenFormatting is set, or marching red ants, or otherwise hidden font. It then
 * executes the Find repeatedly from the start of the range, stepping over lone paragraph or
 * line-break marks and over matches outside the selection. When SelectFoundText is on and
 * ApplicationObject has been set, the match is scrolled to and selected. The constructor only
 * records whether the document is protected.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Office;
using JaldeNia.Office.Word;

namespace MinoVel
{
	/// <summary>
	/// Finds hidden formatting.
	/// </summary>
	internal class HiddenFormattingFinder : HideUnhideRangeProcessorBase
	{
		/// <summary>
		/// Throws for a null document; the protection state is read once here, not on each Process
		/// call.
		/// </summary>
		public HiddenFormattingFinder(Word.Document document)
		{
            if (document == null)
                throw new ArgumentNullException("document");

			IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
		}

		public override bool Validate()
		{
			return _app != null && _hiddenTextFormatting != HiddenTextFormatting.None;
		}

		public bool FindAlternativeHiddenFormatting
		{
			get { return _findAlternativeHiddenFormatting; }
			set { _findAlternativeHiddenFormatting = value; }
		}

		public Word.Application ApplicationObject
		{
			set { _app = value; }
		}

		public bool SelectFoundText
		{
			get { return _selectFoundText; }
			set { _selectFoundText = value; }
		}

		/// <summary>
		/// Returns true at the first match the selection accepts, leaving the range argument moved
		/// onto that match. Returns false on cancellation, even after a match.
		/// </summary>
		public override bool Process(Word.Range range, WordDocumentSelection selection)
		{
			bool checkSelection = (selection != null);

			WordHelpers.EnableHiddenTextInRange(range);

            bool hiddenTextFound = false;
			Word.Find find = null;
			Word.Font font = null;

            try
            {
				// Collapsing to the start makes the search run forward from the range start, and
				// wdFindStop keeps it from wrapping back to the top.
				range.Collapse(Word.WdCollapseDirection.wdCollapseStart);

				find = range.Find;
				if (find == null)
					return false;

				// An empty Text with Format true matches on font formatting alone.
				find.Text = "";
				find.Forward = true;
				find.Wrap = Word.WdFindWrap.wdFindStop;
				find.Format = true;
				font = find.Font;

				if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
				{
					if (_findAlternativeHiddenFormatting)
						font.StrikeThrough = -1;
					else
						font.DoubleStrikeThrough = -1;
				}
				else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
				{
					font.Animation = Word.WdAnimation.wdAnimationMarchingRedAnts;
				}
				else
				{
					font.Hidden = -1;
				}

				bool exitLoop = false;

				do
				{
					if (IsCancelled)
						break;

					// On success Word moves range onto the match, so range.Text and the positions
					// below describe the found text.
					find.Execute(Replace: Word.WdReplace.wdReplaceNone);

					if (find.Found)
					{
                        string rangeText = range.Text;

                        if (!String.IsNullOrEmpty(rangeText))
						{
                            // Skip over found CR/LF chars.
                            if (rangeText.Length == 1 && (rangeText[0] == '\r' || rangeText[0] == (char) 11))
                            {
								// A match that is only a paragraph mark or char 11 (Word's manual
								// line break) is stepped over. If collapsing reaches the old end,
								// the search continues from there; otherwise it stops. In a
								// do-while, continue jumps to the condition, so setting exitLoop
								// first ends the loop.
								int endPosition = range.End;

								range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                                if (range.Start >= endPosition)
                                    continue;

								exitLoop = true;
								continue;
							}

							bool rangeInSelection;
							bool finishSelectionLoop;

							// Without a selection every match counts and the loop ends at it; with
							// one, InSelectionShrinkable sets both flags.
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
								if (_selectFoundText && _app != null)
									WordHelpers.ScrollToRangeAndSelect(_app, range, true);

								hiddenTextFound = true;
							}
							else
							{
                                // Collapsing to the end normally leaves Start equal to the old
                                // End. A smaller Start means the range did not move forward, so
                                // the search stops instead of finding the same text again.
                                int startPosition = range.End;

                                range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                                if (range.Start < startPosition)
									exitLoop = true;
							}

							// A false finishSelectionLoop ends the search at once, whatever has
							// been found.
							if (!finishSelectionLoop)
								break;
						}
                        else
                        {
                            // Rare case.
                            if (range.End < range.Start || range.End < 0)
                            {
                                exitLoop = true;
                            }
                            else
                            {
                                // A match with empty text is stepped over if it spans characters;
                                // a zero-length match ends the search, as an inverted or negative
                                // position does above.
                                if (range.Start != range.End)
                                {
                                    int startPosition = range.End;

                                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                                    if (range.Start >= startPosition)
                                        continue;

                                    exitLoop = true;
                                }
                                else
                                {
                                    exitLoop = true;
                                }
                            }
                        }
					}
					else
					{
                        // No further match in the range ends the search with nothing found.
                        exitLoop = true;
					}
				} while (!hiddenTextFound && !exitLoop);
            }
            finally
            {
                // The Find and Font COM wrappers are released on every exit path, including the
                // early return when Find is null.
                if (font != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }

                if (find != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
                }
            }

			if (IsCancelled)
				return false;

            // Progress advances by one per Process call, whether or not text was found.
            if (IsProgressObjectEnabled())
                _progressObject.Increment();

            return hiddenTextFound;
		}

		#region Fields

		/// <summary>
		/// When true in double strikethrough mode, Process searches for single instead of double
		/// strikethrough; other formattings ignore it.
		/// </summary>
		private bool _findAlternativeHiddenFormatting = false;
        private bool _selectFoundText;
        private Word.Application _app;

		#endregion
	}
}
