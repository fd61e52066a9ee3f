/*
 * Splits a Word range's text into runs of uniform font formatting and highlight. CreateFromRange
 * reads the whole range's Font once. Each property Word reports as defined goes into a shared core
 * formatting, and each one reported as wdUndefined raises a flag in a mixed-formatting mask. With
 * no flags the whole text is one run. Otherwise the range is walked either by Word's
 * character-formatting unit or character by character, and each piece gets a clone of the core
 * formatting with only its flagged properties re-read from that piece's font. Run Start and Length
 * are offsets into the text counted from zero, not document positions, and the COM objects fetched
 * on the way are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using JaldeNia.Common;


namespace JaldeNia.Office.Word
{
	using Word = Microsoft.Office.Interop.Word;

	/// <summary>
	/// This is used when we're dealing with (considering) the current range's formatting as a whole.
	/// </summary>
	internal static class WordFindReplaceFontFormattingRunCreator
	{
		/// <summary>
		/// Unit passed to Range.Move in ReadRunsFromCharacterRuns; a Move by this unit that returns
		/// 0 is taken as the end of the walk.
		/// </summary>
		private const int wdCharacterFormatting = 13;


		/// <summary>
		/// Returns the formatting runs of range's text. compactRanges only matters on the
		/// formatting-run path, where it merges neighbouring runs with matching formatting and
		/// highlight; the per-character path always merges. app is used only to ask WordHelpers
		/// whether formatting runs can be read.
		/// </summary>
		public static List<WordFindReplaceFontFormattingRun> CreateFromRange(Word.Range range, Word.Application app,
			bool compactRanges = false)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			if (app == null)
			{
				throw new ArgumentNullException("app");
			}

			// range.Text is read again below for the single-run length, so a collapsed range or
			// empty text has to stop here.
			if (range.Start == range.End || string.IsNullOrEmpty(range.Text))
			{
				// just so that this returns an empty list instead of null
				return new List<WordFindReplaceFontFormattingRun>();
			}

			// Stays None only if every property below read as defined; each wdUndefined result ORs
			// in a flag, and some pairs share one flag (Strikethrough, Position, Caps).
			var mixedFormatting = WordFindReplaceFontFormattingEnum.None;
			// Holds the values common to the whole range; each run later starts from a clone of
			// it, so properties whose flag is clear need no further reads per run.
			var coreFormatting = new WordFindReplaceFontFormatting();
			// Stays null only when the highlight is mixed, and then the Highlight flag is set, so
			// the single-run path that casts it always finds a value.
			Word.WdColorIndex? highlightColor = null;
			Word.Font rangeFont = null;
			int intTemp;
			try
			{
				// this should have a correct value, even if the range's text is formatted with
				// mixed fonts and sizes...
				rangeFont = range.Font;

				// An empty or null Name is how a range using several fonts shows up here, so it is
				// flagged as mixed rather than stored.
				if (!string.IsNullOrEmpty(rangeFont.Name))
				{
					coreFormatting.Name = rangeFont.Name;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Name;
				}

				// Any value other than wdUndefined and wdTrue is stored as False.
				intTemp = rangeFont.Italic;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Italic = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Italic;
				}

				intTemp = rangeFont.Bold;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Bold = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Bold;
				}

				var sizeTemp = rangeFont.Size;
				// Size is a float and is truncated only for this compare; a defined 10.5 compares
				// as 10, never matches wdUndefined, and is stored as 10.5.
				if ((int)sizeTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Size = sizeTemp;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Size;
				}

				// Color is cast to int for the same wdUndefined test and is stored as that int.
				intTemp = (int)rangeFont.Color;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Color = intTemp;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Color;
				}

				intTemp = (int)rangeFont.UnderlineColor;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.UnderlineColor = intTemp;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.UnderlineColor;
				}

				// Underline is read into intTemp for the wdUndefined test, then read again and
				// cast to WdUnderline for storage.
				intTemp = (int)rangeFont.Underline;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.UnderlineStyle = (Word.WdUnderline)rangeFont.Underline;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.UnderlineStyle;
				}

				intTemp = rangeFont.StrikeThrough;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.StrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Strikethrough;
				}

				intTemp = rangeFont.DoubleStrikeThrough;
				// A mixed double strikethrough raises the Strikethrough flag it shares with
				// StrikeThrough, so both are read per run.
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.DoubleStrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Strikethrough;
				}

				// Subscript shares the Position flag with Superscript; if either is mixed,
				// FillMixedFormatting re-reads both for every run, replacing even a defined value
				// stored here.
				intTemp = rangeFont.Subscript;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Subscript = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Position;
				}

				intTemp = rangeFont.Superscript;
				// Superscript shares the Position flag with Subscript. A mixed superscript raises
				// it as well.
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Superscript = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Position;
				}

				// SmallCaps shares the Caps flag with AllCaps, so a mixed AllCaps also causes
				// SmallCaps to be re-read for every run.
				intTemp = rangeFont.SmallCaps;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.SmallCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Caps;
				}

				intTemp = rangeFont.AllCaps;
				// AllCaps shares the Caps flag with SmallCaps; either one raises
				// it.
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.AllCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Caps;
				}

				intTemp = rangeFont.Hidden;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					coreFormatting.Hidden = intTemp == (int)Word.WdTrueFalse.wdTrue
						? MixedBoolean.True
						: MixedBoolean.False;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Hidden;
				}

				// Highlight is a property of the range rather than its Font, so it is kept outside
				// coreFormatting and carried in each run's own HighlightColor field.
				intTemp = (int)range.HighlightColorIndex;
				if (intTemp != (int)Word.WdConstants.wdUndefined)
				{
					highlightColor = range.HighlightColorIndex;
				}
				else
				{
					mixedFormatting |= WordFindReplaceFontFormattingEnum.Highlight;
				}
			}
			finally
			{
				// Released in finally so the Font is freed even if one of the reads above throws.
				if (rangeFont != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeFont);
				}
			}

			// No flags means the range is uniform, so one run covers all of its text.
			if (mixedFormatting == WordFindReplaceFontFormattingEnum.None)
			{
				return new List<WordFindReplaceFontFormattingRun>()
				{
					new WordFindReplaceFontFormattingRun()
					{
						// Start is a text offset, so a single run always begins at 0 whatever
						// range.Start is.
						Start = 0,
						Length = range.Text.Length,
						Formatting = coreFormatting,
						HighlightColor = (Word.WdColorIndex)highlightColor
					}
				};
			}
			else
			{
				// we have *something* that requires per-character checking
				// use character formatting runs where supported, otherwise enumerate characters
				if (WordHelpers.CheckFormattingRunSupport(app, range))
				{
					return ReadRunsFromCharacterRuns(range, compactRanges, coreFormatting, mixedFormatting);
				}

				// Fallback that reads a Font for each character with text instead of for each
				// formatting run.
				return ReadRunsByCharacterEnumeration(range, coreFormatting, mixedFormatting);
			}
		}


		/// <summary>
		/// Walks range by Word's character-formatting unit. startRange marks the document position
		/// where the current piece begins, cloned is moved ahead to where it ends, and clonedChar
		/// spans the two; each piece with text becomes a run or, with compactRanges, may extend the
		/// previous one.
		/// </summary>
		private static List<WordFindReplaceFontFormattingRun> ReadRunsFromCharacterRuns(Word.Range range,
			bool compactRanges, WordFindReplaceFontFormatting coreFormatting, WordFindReplaceFontFormattingEnum mixedFormatting)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			if (coreFormatting == null)
			{
				throw new ArgumentNullException("coreFormatting");
			}

			var retval = new List<WordFindReplaceFontFormattingRun>();
			Word.Range cloned = null;
			Word.Range clonedChar = null;
			Word.Font clonedCharFont = null;
			try
			{
				int startRange;
				int endRange;
				int charLen;
				WordFindReplaceFontFormattingRun lastRun = null;
				WordFindReplaceFontFormatting tempFormatting;

				// Grows by each piece's text length, so pieces with no text leave it unchanged and
				// run offsets count characters of the pieces' text, not document positions.
				int start = 0;
				startRange = range.Start;
				endRange = range.End;
				// A duplicate is moved instead of range, so the caller's range keeps its bounds.
				cloned = range.Duplicate;
				bool lastRunReached;
				// The loop runs at least once, so even when the first Move fails the whole range
				// is read as one piece.
				do
				{
					// collapse the range to its start
					cloned.Collapse(Word.WdCollapseDirection.wdCollapseStart);
					// move the collapsed range to the beginning of the next character formatting run; stop if it
					// didn't move, spilled over past the end of the selection or didn't get past the current start
					lastRunReached = 0 == cloned.Move(wdCharacterFormatting) ||
						cloned.Start > endRange ||
						cloned.Start <= startRange;

					// When lastRunReached, the piece runs to endRange, so a Move that stalled or
					// overshot still yields the remaining text once.
					clonedChar = cloned.Duplicate;
					if (lastRunReached)
					{
						// take whatever is left up to the end of the selection
						clonedChar.SetRange(startRange, endRange);
					}
					else
					{
						// clip the range to the character formatting run we've just moved over
						clonedChar.SetRange(startRange, cloned.Start);
					}

					// After a piece ending exactly at endRange, the next pass starts at endRange
					// and its final piece is empty, so this test skips it.
					if (clonedChar.Start < clonedChar.End)
					{
						// Length is taken after ShrinkCharacterRange, and a piece whose text is
						// then empty adds no run.
						WordHelpers.ShrinkCharacterRange(clonedChar);
						charLen = string.IsNullOrEmpty(clonedChar.Text) ? 0 : clonedChar.Text.Length;
						if (charLen > 0)
						{
							clonedCharFont = clonedChar.Font;

							// if we're simplifying the ranges, then only re-create the formatting object if it's
							// different to the previous one
							if (compactRanges)
							{
								// The first piece with text always opens a run.
								if (lastRun == null)
								{
									lastRun = new WordFindReplaceFontFormattingRun(start, charLen)
									{
										Formatting = coreFormatting.Clone(),
										HighlightColor = clonedChar.HighlightColorIndex
									};
									retval.Add(lastRun);
									// Filled after Add; lastRun.Formatting is the object now in
									// the list, so the listed run gets the per-piece values.
									FillMixedFormatting(clonedCharFont, lastRun.Formatting, mixedFormatting);
									start += charLen;
								}
								else
								{
									// the formatting, including highlighting of the two aren't the same
									tempFormatting = coreFormatting.Clone();
									// A new run starts when any flagged property or the highlight
									// differs from the last run. Example with Bold mixed: pieces
									// "ab" bold, "cd" bold, "e" not bold give runs (0,4) and
									// (4,1); without compactRanges they give (0,2), (2,2) and
									// (4,1).
									if (FillMixedFormattingCheckDifference(clonedCharFont, tempFormatting, mixedFormatting,
										lastRun.Formatting) ||
										clonedChar.HighlightColorIndex != lastRun.HighlightColor)
									{
										lastRun = new WordFindReplaceFontFormattingRun(start, charLen)
										{
											Formatting = tempFormatting,
											HighlightColor = clonedChar.HighlightColorIndex
										};
										retval.Add(lastRun);
									}
									else
									{
										// the current run and the previous one have the same formatting
										lastRun.Length += charLen;
									}

									// Advanced whether the piece merged or opened a run, so the
									// next run's Start is the text length read so far.
									start += charLen;
								}
							}
							else
							{
								// Without compaction each piece with text becomes its own run,
								// even when it matches its neighbour.
								lastRun = new WordFindReplaceFontFormattingRun(start, charLen)
								{
									Formatting = coreFormatting.Clone(),
									HighlightColor = clonedChar.HighlightColorIndex
								};
								retval.Add(lastRun);
								FillMixedFormatting(clonedCharFont, lastRun.Formatting, mixedFormatting);
								start += charLen;
							}

							// too many RCWs
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(clonedCharFont);
							// Nulled after release so the finally block doesn't release the same
							// object again.
							clonedCharFont = null;
						}
					}

					// The next piece starts where this one ended; on the last pass the loop ends
					// and this value goes unused.
					startRange = cloned.Start;
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(clonedChar);
					clonedChar = null;
				} while (!lastRunReached);
			}
			finally
			{
				// After a normal exit the loop has already released and nulled the per-piece
				// objects, so only cloned is left to free; after an exception, whatever was still
				// held is freed here.
				if (clonedCharFont != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(clonedCharFont);
				}
				if (clonedChar != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(clonedChar);
				}
				if (cloned != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cloned);
				}
			}

			return retval;
		}


		/// <summary>
		/// Visits each character of range and always merges neighbours whose flagged properties and
		/// highlight match.
		/// </summary>
		private static List<WordFindReplaceFontFormattingRun> ReadRunsByCharacterEnumeration(Word.Range range,
			WordFindReplaceFontFormatting coreFormatting, WordFindReplaceFontFormattingEnum mixedFormatting)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}

			if (coreFormatting == null)
			{
				throw new ArgumentNullException("coreFormatting");
			}

			var retval = new List<WordFindReplaceFontFormattingRun>();
			// Guards the method on its own; CreateFromRange already returns early for a collapsed
			// range.
			if (range.Start == range.End)
			{
				return retval;
			}

			Word.Characters characters = null;
			Word.Range charRange = null;
			Word.Font charRangeFont = null;

			WordFindReplaceFontFormattingRun lastRun = null;

			WordFindReplaceFontFormatting tempFormatting;

			int charLen;
			int start = 0;

			try
			{
				characters = range.Characters;
				// Example with only Bold mixed: for "aaB" where just "B" is bold, the runs are
				// (0,2) not bold and (2,1) bold.
				foreach (object chr in characters)
				{
					charRange = chr as Word.Range;
					// possible if we're passed an invalid range
					if (charRange == null)
					{
						// break ends the walk, so characters after an item that isn't a Range go
						// into no run.
						break;
					}

					// range can contain no text, if the underlying contents of the range are a set of multiple inline
					// shapes, lists, etc
					WordHelpers.ShrinkCharacterRange(charRange);
					charLen = (string.IsNullOrEmpty(charRange.Text) ? 0 : charRange.Text.Length);
					// A character with no text is released and skipped without advancing start or
					// replacing lastRun, so text on both sides of it can still merge into one run.
					if (charLen <= 0)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
						charRange = null;
						continue;
					}

					// Font is fetched only after the empty check, so skipped characters cost no
					// Font read.
					charRangeFont = charRange.Font;

					if (lastRun == null)
					{
						lastRun = new WordFindReplaceFontFormattingRun(start, charLen)
						{
							Formatting = coreFormatting.Clone(),
							HighlightColor = charRange.HighlightColorIndex
						};
						retval.Add(lastRun);
						FillMixedFormatting(charRangeFont, lastRun.Formatting, mixedFormatting);
						start += charLen;
					}
					else
					{
						// the formatting of the two isn't the same
						tempFormatting = coreFormatting.Clone();
						// When nothing differs, tempFormatting is dropped and the existing run
						// keeps its formatting and grows.
						if (FillMixedFormattingCheckDifference(charRangeFont, tempFormatting, mixedFormatting, 
							lastRun.Formatting) ||
							charRange.HighlightColorIndex != lastRun.HighlightColor)
						{
							lastRun = new WordFindReplaceFontFormattingRun(start, charLen)
							{
								Formatting = tempFormatting,
								HighlightColor = charRange.HighlightColorIndex
							};
							retval.Add(lastRun);
						}
						else
						{
							// the current and previous runs are the same
							lastRun.Length += charLen;
						}

						// Advanced on both branches, so the next run's Start equals the text
						// length already visited.
						start += charLen;
					}

					// too many RCWs
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRangeFont);
					// Both are nulled after release so the finally block doesn't release them a
					// second time.
					charRangeFont = null;

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
					charRange = null;
				}
			}
			finally
			{
				// Only objects still held when an exception left the loop are non-null here, plus
				// the Characters collection.
				if (charRangeFont != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRangeFont);
				}
				if (charRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
				}
				if (characters != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(characters);
				}
			}

			return retval;
		}


		/// <summary>
		/// Overwrites in targetFormatting only the properties whose flag is set, reading them from
		/// font; the rest keep the values cloned from coreFormatting. A shared flag reads both of
		/// its properties, so Position sets Subscript and Superscript. Any value other than wdTrue,
		/// wdUndefined included, is stored as False.
		/// </summary>
		private static void FillMixedFormatting(Word.Font font, WordFindReplaceFontFormatting targetFormatting,
			WordFindReplaceFontFormattingEnum mixedFormatting)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			if (targetFormatting == null)
			{
				throw new ArgumentNullException("targetFormatting");
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Name) ==
				WordFindReplaceFontFormattingEnum.Name)
			{
				targetFormatting.Name = font.Name;
			}

			int intTemp;
			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Italic) ==
				WordFindReplaceFontFormattingEnum.Italic)
			{
				intTemp = font.Italic;
				targetFormatting.Italic = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Bold) ==
				WordFindReplaceFontFormattingEnum.Bold)
			{
				intTemp = font.Bold;
				targetFormatting.Bold = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Size) ==
				WordFindReplaceFontFormattingEnum.Size)
			{
				// Size is copied as the float Word returns, fractions included.
				targetFormatting.Size = font.Size;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Color) ==
				WordFindReplaceFontFormattingEnum.Color)
			{
				targetFormatting.Color = (int)font.Color;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.UnderlineColor) ==
				WordFindReplaceFontFormattingEnum.UnderlineColor)
			{
				targetFormatting.UnderlineColor = (int)font.UnderlineColor;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.UnderlineStyle) ==
				WordFindReplaceFontFormattingEnum.UnderlineStyle)
			{
				targetFormatting.UnderlineStyle = (Word.WdUnderline)font.Underline;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Strikethrough) ==
				WordFindReplaceFontFormattingEnum.Strikethrough)
			{
				intTemp = font.StrikeThrough;
				targetFormatting.StrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.DoubleStrikeThrough;
				targetFormatting.DoubleStrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Position) ==
				WordFindReplaceFontFormattingEnum.Position)
			{
				intTemp = font.Subscript;
				targetFormatting.Subscript = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.Superscript;
				targetFormatting.Superscript = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Caps) ==
				WordFindReplaceFontFormattingEnum.Caps)
			{
				intTemp = font.SmallCaps;
				targetFormatting.SmallCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.AllCaps;
				targetFormatting.AllCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Hidden) ==
				WordFindReplaceFontFormattingEnum.Hidden)
			{
				intTemp = font.Hidden;
				targetFormatting.Hidden = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;
			}
		}


		/// <summary>
		/// Does the same reads as FillMixedFormatting and returns true if any flagged property
		/// differs from previousFormatting. Properties whose flag is clear aren't compared; in both
		/// callers targetFormatting and previousFormatting started as clones of the same
		/// coreFormatting.
		/// </summary>
		private static bool FillMixedFormattingCheckDifference(Word.Font font, WordFindReplaceFontFormatting targetFormatting,
			WordFindReplaceFontFormattingEnum mixedFormatting, WordFindReplaceFontFormatting previousFormatting)
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			if (targetFormatting == null)
			{
				throw new ArgumentNullException("targetFormatting");
			}

			if (previousFormatting == null)
			{
				throw new ArgumentNullException("previousFormatting");
			}

			// all mixed properties are always read out of font, even once a difference has been found
			var differenceDetected = false;

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Name) ==
				WordFindReplaceFontFormattingEnum.Name)
			{
				targetFormatting.Name = font.Name;
				// Names are compared ordinal ignoring case, so "Arial" and "ARIAL" count as equal
				// and keep one run.
				if (!string.Equals(targetFormatting.Name, previousFormatting.Name, StringComparison.OrdinalIgnoreCase))
				{
					differenceDetected = true;
				}
			}

			int intTemp;
			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Italic) ==
				WordFindReplaceFontFormattingEnum.Italic)
			{
				intTemp = font.Italic;
				targetFormatting.Italic = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				if (!differenceDetected && targetFormatting.Italic != previousFormatting.Italic)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Bold) ==
				WordFindReplaceFontFormattingEnum.Bold)
			{
				intTemp = font.Bold;
				targetFormatting.Bold = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				if (!differenceDetected && targetFormatting.Bold != previousFormatting.Bold)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Size) ==
				WordFindReplaceFontFormattingEnum.Size)
			{
				targetFormatting.Size = font.Size;
				// Sizes are compared as exact floats, so 10 and 10.5 differ and split the run.
				if (!differenceDetected && targetFormatting.Size != previousFormatting.Size)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Color) ==
				WordFindReplaceFontFormattingEnum.Color)
			{
				targetFormatting.Color = (int)font.Color;
				if (!differenceDetected && targetFormatting.Color != previousFormatting.Color)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.UnderlineColor) ==
				WordFindReplaceFontFormattingEnum.UnderlineColor)
			{
				targetFormatting.UnderlineColor = (int)font.UnderlineColor;
				if (!differenceDetected && targetFormatting.UnderlineColor != previousFormatting.UnderlineColor)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.UnderlineStyle) ==
				WordFindReplaceFontFormattingEnum.UnderlineStyle)
			{
				targetFormatting.UnderlineStyle = (Word.WdUnderline)font.Underline;
				if (!differenceDetected && targetFormatting.UnderlineStyle != previousFormatting.UnderlineStyle)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Strikethrough) ==
				WordFindReplaceFontFormattingEnum.Strikethrough)
			{
				intTemp = font.StrikeThrough;
				targetFormatting.StrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.DoubleStrikeThrough;
				targetFormatting.DoubleStrikeThrough = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				// Either strike toggle differing is enough, since both share one flag.
				if (!differenceDetected && targetFormatting.StrikeThrough != previousFormatting.StrikeThrough)
				{
					differenceDetected = true;
				}
				if (!differenceDetected && targetFormatting.DoubleStrikeThrough != previousFormatting.DoubleStrikeThrough)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Position) ==
				WordFindReplaceFontFormattingEnum.Position)
			{
				intTemp = font.Subscript;
				targetFormatting.Subscript = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.Superscript;
				targetFormatting.Superscript = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				// Subscript and Superscript are compared separately; a change in either starts a
				// new run.
				if (!differenceDetected && targetFormatting.Subscript != previousFormatting.Subscript)
				{
					differenceDetected = true;
				}
				if (!differenceDetected && targetFormatting.Superscript != previousFormatting.Superscript)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Caps) ==
				WordFindReplaceFontFormattingEnum.Caps)
			{
				intTemp = font.SmallCaps;
				targetFormatting.SmallCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				intTemp = font.AllCaps;
				targetFormatting.AllCaps = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				// SmallCaps and AllCaps are compared the same way, each on its own.
				if (!differenceDetected && targetFormatting.SmallCaps != previousFormatting.SmallCaps)
				{
					differenceDetected = true;
				}
				if (!differenceDetected && targetFormatting.AllCaps != previousFormatting.AllCaps)
				{
					differenceDetected = true;
				}
			}

			if ((mixedFormatting & WordFindReplaceFontFormattingEnum.Hidden) ==
				WordFindReplaceFontFormattingEnum.Hidden)
			{
				intTemp = font.Hidden;
				targetFormatting.Hidden = intTemp == (int)Word.WdTrueFalse.wdTrue
					? MixedBoolean.True
					: MixedBoolean.False;

				if (!differenceDetected && targetFormatting.Hidden != previousFormatting.Hidden)
				{
					differenceDetected = true;
				}
			}

			// A true result makes the caller store targetFormatting as the new run's Formatting,
			// which needs every flagged property filled.
			return differenceDetected;
		}
	}
}
