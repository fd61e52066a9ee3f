/*
 * Represents a slash whose surrounding spacing differs from the configured SymbolizerSlashSpacing,
 * and can check and rewrite that spacing in Word. The constructor receives the whitespace seen on
 * each side, the space counts and whether digits surround the slash. It captures the working range
 * text as the baseline. VerifyMatchRange re-reads each side with GetSpacingBefore and
 * GetSpacingAfter and requires exact equality with the stored strings. Correct splits the context
 * range at the working range and rewrites each side according to the chosen option.
 * GetCorrectionInfo returns the whole context's resulting text, and the configured setting chooses
 * ReplacementPhrase and DefaultModificationOption.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using MinoVel.Properties;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel {
	internal class SymbolizerRuleMatchInsertSpacesAroundSlash : SymbolizerRuleMatchBase {
		// Order of exposure:
		// 1. Rule;
		// 2. Phrase;
		// 3. ReplacementPhrase;
		// 4. Description;
		// 5. SortingRangeOffsets;
		// 6. ModificationSides;
		// 7. ModificationOptions;
		// 8. DefaultModificationOption;
		// 9. Correct(), GetCorrectionInfo(), VerifyMatchRange();

		private int _spaceCountBefore;
		/// <summary>
		/// The two space counts are read only by Certainty.
		/// </summary>
		private int _spaceCountAfter;
		/// <summary>
		/// Compared exactly with the output of GetSpacingBefore and GetSpacingAfter on every
		/// verification. A null output is rejected before the comparison, so a side without a
		/// digit, letter, number or symbol neighbour never verifies.
		/// </summary>
		private string _charsBefore;
		private string _charsAfter;
		private bool _hasDigitsOnBothSides;
		private SymbolizerSlashSpacing _slashSpacingSetting;
		/// <summary>
		/// Filled once in the constructor by SetSortingRangeOffsets and returned unchanged by
		/// SortingRangeOffsets.
		/// </summary>
		private int _startSortingRangeOffset = 0;
		private int _endSortingRangeOffset = 0;

		/// <summary>
		/// Only the context range is checked for null here. The baseline is the working range text,
		/// unlike the bracket and punctuation matches, which capture the context text.
		/// </summary>
		public SymbolizerRuleMatchInsertSpacesAroundSlash(Word.Range workingRange, Word.Range contextRange, SymbolizerSlashSpacing slashSpacingSetting, int spaceCountBefore, int spaceCountAfter, string charsBefore, string charsAfter, bool hasDigitsOnBothSides) : base(workingRange, contextRange) {
			if (contextRange == null) {
				throw new ArgumentNullException("contextRange");
			}

			SetSortingRangeOffsets(_workingRange, _contextRange, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
			_slashSpacingSetting = slashSpacingSetting;
			_spaceCountBefore = spaceCountBefore;
			_spaceCountAfter = spaceCountAfter;
			_charsBefore = charsBefore;
			_charsAfter = charsAfter;
			_hasDigitsOnBothSides = hasDigitsOnBothSides;
			_verificationText = _workingRange.Text;
		}

		public override SymbolizerRuleType Rule {
			get {
				return SymbolizerRuleType.GlobalInsertSpacesAroundSlash;
			}
		}

		public override string Phrase {
			get {
				return "/";
			}
		}

		public override string ReplacementPhrase {
			get {
				// The setting picks the shown replacement: "/" followed by Strings.ZeroWidthSpace,
				// " / ", or a bare "/" for any other setting.
				switch (_slashSpacingSetting) {
					case SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter:
						return "/" + Strings.ZeroWidthSpace;
					case SymbolizerSlashSpacing.SpacesBothSides:
						return " / ";
					default:
						// Do nothing.
						break;
				}

				return "/";
			}
		}

		public override string Description {
			get {
				return MinoVel.Properties.Resources.Symbolizer_Rule_MatchDescription_WrongSpacing_AroundSlash;
			}
		}

		public override RangeOffsets SortingRangeOffsets {
			get {
				return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset);
			}
		}

		public override MatchModificationSide ModificationSide {
			get {
				return MatchModificationSide.None;
			}
		}

		/// <summary>
		/// The values given to QueryOption are the cases Correct handles. Value 1 means plain
		/// spaces on both sides, 2 means Strings.Nbsp on both sides, 4 means no spacing, and 8
		/// means nothing before and Strings.ZeroWidthSpace after.
		/// </summary>
		public override List<SymbolizerRuleMatchModificationOption> ModificationOptions {
			get {
				return new List<SymbolizerRuleMatchModificationOption>() {
					SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged,
					SymbolizerModificationOptionLibrary.Instance.QueryOption(1, SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
					SymbolizerModificationOptionLibrary.Instance.QueryOption(2, SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
					SymbolizerModificationOptionLibrary.Instance.QueryOption(4, SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
					SymbolizerModificationOptionLibrary.Instance.QueryOption(8, SymbolizerRuleType.GlobalInsertSpacesAroundSlash)
				};
			}
		}

		public override SymbolizerRuleMatchModificationOption DefaultModificationOption {
			get {
				// Chooses the option whose Correct result matches the setting. SpacesBothSides
				// maps to 1, NoSpacesZeroWidthSpaceAfter maps to 8, and any other setting falls
				// through to 4, which means no spacing.
				switch (_slashSpacingSetting) {
					case SymbolizerSlashSpacing.SpacesBothSides:
						return SymbolizerModificationOptionLibrary.Instance.QueryOption(1, SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
					case SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter:
						return SymbolizerModificationOptionLibrary.Instance.QueryOption(8, SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
					default:
						// Do nothing.
						break;
				}

				return SymbolizerModificationOptionLibrary.Instance.QueryOption(4, SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
			}
		}

		public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Verification works on the working range, the slash itself, rather than on the
			// context range.
			if (_workingRange != null && app.IsObjectValid[_workingRange]) {
				if (_workingRange.RangeTextEquals(_verificationText)) {
					// Each side must still end in the same whitespace and still reach a digit,
					// letter, number or symbol. A null result, such as when punctuation now
					// borders the spacing, counts as modified.
					string textBefore = GetSpacingBefore(_workingRange);
					if (textBefore == null || textBefore != _charsBefore) {
						return SymbolizerMatchVerificationResult.RangeModified;
					}

					string textAfter = GetSpacingAfter(_workingRange);
					if (textAfter == null || textAfter != _charsAfter) {
						return SymbolizerMatchVerificationResult.RangeModified;
					}

					return SymbolizerMatchVerificationResult.OK;
				} else {
					return SymbolizerMatchVerificationResult.RangeModified;
				}
			} else {
				return SymbolizerMatchVerificationResult.RangeInvalid;
			}
		}

		public override byte Certainty {
			get {
				// For example, "1/2" with digits on both sides and no spaces gives 35. "1 / 2" or
				// "a/b" gives 100.
				if (_hasDigitsOnBothSides && _spaceCountBefore == 0 && _spaceCountAfter == 0) {
					return 35;
				}

				return 100;
			}
		}

		public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Option 0 reports NoChange. Anything other than 1, 2, 4 or 8 fails before any
			// verification.
			int queryValue = options.CorrectionOption;
			if (queryValue == 0) {
				return SymbolizerMatchCorrectionResponse.NoChange;
			} else if (queryValue != 1 && queryValue != 2 && queryValue != 4 && queryValue != 8) {
				return SymbolizerMatchCorrectionResponse.Fail;
			}

			// Since verification happens here, no further checks ultimately need to be conducted on the
			// correction details once this point is reached, other than to know that the target
			// _workingRange hasn't had any field overlaps.
			if (_workingRange == null) {
				return SymbolizerMatchCorrectionResponse.Fail;
			}

			SymbolizerMatchVerificationResult verifyResult = VerifyMatchRange(app);
			if (verifyResult != SymbolizerMatchVerificationResult.OK) {
				if (verifyResult == SymbolizerMatchVerificationResult.RangeInvalid) {
					return SymbolizerMatchCorrectionResponse.RangeInvalid;
				} else {
					return SymbolizerMatchCorrectionResponse.RangeModified;
				}
			} else if (_workingRange.RangeGetInternalFieldInfo() != WordRangeInternalFieldResult.NoInternalFields) {
				return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
			}

			Word.Range highlightRange = null;
			Word.Range rangeBefore = null;
			Word.Range rangeAfter = null;

			try {
				// The highlight covers the whole context range and is applied before any text
				// changes.
				if (options.ApplyHighlights) {
					highlightRange = GetHighlightRange(_contextRange);
					HighlightRange(highlightRange, options);
				}

				// Set the range before.
				rangeBefore = _contextRange.Duplicate;
				rangeBefore.End = _workingRange.Start;

				// Set the range after.
				rangeAfter = _contextRange.Duplicate;
				rangeAfter.Start = _workingRange.End;

				switch (queryValue) {
					case 1:
						// Each side is rewritten only when its text differs from the target, so a
						// side that already complies is left as it is.
						if (rangeBefore.Text != " ") {
							rangeBefore.Text = " ";
						}
						if (rangeAfter.Text != " ") {
							rangeAfter.Text = " ";
						}
						break;
					case 2:
						if (rangeBefore.Text != Strings.Nbsp) {
							rangeBefore.Text = Strings.Nbsp;
						}
						if (rangeAfter.Text != Strings.Nbsp) {
							rangeAfter.Text = Strings.Nbsp;
						}
						break;
					case 4:
						// Option 4 empties both sides. Option 8 below empties only the before side
						// and leaves a single Strings.ZeroWidthSpace after the slash.
						if (!string.IsNullOrEmpty(rangeBefore.Text)) {
							rangeBefore.Text = "";
						}
						if (!string.IsNullOrEmpty(rangeAfter.Text)) {
							rangeAfter.Text = "";
						}
						break;
					case 8:
						if (!string.IsNullOrEmpty(rangeBefore.Text)) {
							rangeBefore.Text = "";
						}
						if (rangeAfter.Text != Strings.ZeroWidthSpace) {
							rangeAfter.Text = Strings.ZeroWidthSpace;
						}
						break;
				}

				// Returns OK for every option that passed the check above. The finally block
				// releases the highlight and both side ranges even if Word throws during a
				// rewrite.
				return SymbolizerMatchCorrectionResponse.OK;
			} finally {
				if (highlightRange != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
				}

				if (rangeBefore != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeBefore);
				}

				if (rangeAfter != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeAfter);
				}
			}
		}

		public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Unknown options return null before the document is read. Verification must then
			// succeed, or the result is null as well.
			if (option != 0 && option != 1 && option != 2 && option != 4 && option != 8) {
				return null;
			}

			SymbolizerMatchVerificationResult verifyResult = VerifyMatchRange(app);
			if (verifyResult != SymbolizerMatchVerificationResult.OK) {
				return null;
			}

			// Each preview covers the whole context range. Option 0 keeps its current text, and
			// the other options give the fixed text Correct would leave around a single "/", for
			// example a Strings.Nbsp on each side of "/" for option 2.
			switch (option) {
				case 0: // Keep unchanged;
					return new RangeCorrectionInfo(_contextRange.Duplicate, _contextRange.Text);
				case 1:
					return new RangeCorrectionInfo(_contextRange.Duplicate, " / ");
				case 2:
					return new RangeCorrectionInfo(_contextRange.Duplicate, Strings.Nbsp + "/" + Strings.Nbsp);
				case 4:
					return new RangeCorrectionInfo(_contextRange.Duplicate, "/");
				case 8:
					return new RangeCorrectionInfo(_contextRange.Duplicate, "/" + Strings.ZeroWidthSpace);
				default:
					return null;
			}
		}

		/// <summary>
		/// Walks left from the start of the range one character at a time, putting each whitespace
		/// or zero-width space in front of the result. The whitespace is returned only if the walk
		/// ends on a digit or a character IsLetterNumberOrSymbol accepts. Otherwise the result is
		/// null. For example, with the range on the slash of "12 / 5", one space is collected, then
		/// "2" stops the walk and " " is returned. In "a,/b" the comma stops it and the result is
		/// null.
		/// </summary>
		private string GetSpacingBefore(Word.Range range) {
			string text = string.Empty;
			int offset = 0;
			bool foundValidContextBefore = false;

			// Let's get a few characters at the start and the end to investigate.
			// Let's take any whitespace in between and check for words, number and letters at the left and the right.
			Word.Range rngMarker = null;

			try{
				int counter = 0;
				rngMarker = range.Duplicate;

				do {
					// Collapse to start.
					rngMarker.Collapse(Word.WdCollapseDirection.wdCollapseStart);
					// Each pass collapses the marker to its start and then extends it one
					// character left, so it always covers only the next character to examine.
					// MoveStart returns -1 when it moves and 0 at the document start, which ends
					// the loop with nothing found.
					offset = rngMarker.MoveStart(Word.WdUnits.wdCharacter, -1);

					// Only continue moving when not reaching the start.
					if (offset < 0) {
						// Let's check the context before.
						string textMarker = rngMarker.Text;
						if (string.IsNullOrEmpty(textMarker)) {
							// Empty, nothing to do.
							break;
						}

						char charMarker = textMarker[textMarker.Length - 1];
						// Control characters below ' ' end the walk without a neighbour, giving
						// null.
						if (charMarker < ' ') {
							// Control character or other special. Time to stop.
							break;
						} else if (charMarker.IsSpace(false) || charMarker == Strings.CharZeroWidthSpace) {
							// Whitespace.
							text = charMarker.ToString() + text;
							// Stopping after the fourth whitespace character leaves
							// foundValidContextBefore false, so a run of more than three spaces
							// yields null.
							counter++;

							// Stop after a few characters.
							if (counter > 3) {
								break;
							}
						} else if (char.IsDigit(charMarker)) {
							// Digit.
							foundValidContextBefore = true;
							break;
						} else if (charMarker.IsLetterNumberOrSymbol()) {
							// symbol.
							foundValidContextBefore = true;
							break;
						} else {
							// Not interested in punctuation.
							break;
						}
					}
				} while (offset < 0);

				if (!foundValidContextBefore) {
					return null;
				}
			} finally {
				if (rngMarker != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rngMarker);
					rngMarker = null;
				}
			}

			return text;
		}

		/// <summary>
		/// Mirror of GetSpacingBefore, walking right from the range end and appending whitespace or
		/// zero-width spaces to the result. It returns them only when the walk stops on a digit,
		/// letter, number or symbol, and returns null after punctuation, a control character, the
		/// document end, or more than three whitespace characters.
		/// </summary>
		private string GetSpacingAfter(Word.Range range) {
			string text = string.Empty;
			int offset = 0;
			bool foundValidContextAfter = false;

			// Let's get a few characters at the start and the end to investigate.
			// Let's take any whitespace in between and check for words, number and letters at the left and the right.
			Word.Range rngMarker = null;

			try {
				int counter = 0;
				rngMarker = range.Duplicate;

				do {
					// Collapse to end.
					rngMarker.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
					// MoveEnd returns 1 while a character remains to the right and 0 at the
					// document end, so a range at the very end yields null.
					offset = rngMarker.MoveEnd(Word.WdUnits.wdCharacter, 1);

					// Only continue moving when not reaching the end.
					if (offset > 0) {
						// Let's check the context after.
						string textMarker = rngMarker.Text;
						if (string.IsNullOrEmpty(textMarker)) {
							// Empty, nothing to do.
							break;
						}

						// The marker covers exactly one character here, because it was collapsed
						// to its end before being extended by one.
						char charMarker = textMarker[0];
						if (charMarker < ' ') {
							// Control character or other special. Time to stop.
							break;
						} else if (charMarker.IsSpace(false) || charMarker == Strings.CharZeroWidthSpace) {
							// Whitespace.
							text = text + charMarker.ToString();
							counter++;

							// Stop after a few characters.
							if (counter > 3) {
								break;
							}
						} else if (char.IsDigit(charMarker)) {
							// Digit.
							foundValidContextAfter = true;
							break;
						} else if (charMarker.IsLetterNumberOrSymbol()) {
							// symbol.
							foundValidContextAfter = true;
							break;
						} else {
							// Not interested in punctuation.
							break;
						}
					}
				} while (offset > 0);

				if (!foundValidContextAfter) {
					return null;
				}
			} finally {
				if (rngMarker != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rngMarker);
					rngMarker = null;
				}
			}

			return text;
		}
	}
}
