/*
 * Represents one spot where a space should follow a bracket sign, and can check and apply that fix
 * in a Word document. The constructor stores the sign and captures the context range text as a
 * baseline. VerifyMatchRange compares the context range with that baseline and looks at the
 * character after it. Correct and GetCorrectionInfo both verify first, so a document edited since
 * detection gives a RangeModified or RangeInvalid outcome instead of an edit. Correct appends a
 * plain space or Strings.Nbsp to a copy of the working range, while GetCorrectionInfo only
 * describes that result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using MinoVel.Properties;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel {
	internal class SymbolizerRuleMatchInsertSpacesAfterBracket : SymbolizerRuleMatchBase {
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
		
		private string _bracketSign;

		/// <summary>
		/// The sign and the context range are both required. The sign becomes Phrase, and the
		/// context text captured here is the baseline that every later VerifyMatchRange call checks
		/// against.
		/// </summary>
		public SymbolizerRuleMatchInsertSpacesAfterBracket(Word.Range workingRange, Word.Range contextRange, string bracketSign) : base(workingRange, contextRange) {
			if (string.IsNullOrEmpty(bracketSign)) {
				throw new ArgumentNullException("bracketSign");
			} else if (contextRange == null) {
				throw new ArgumentNullException("contextRange");
			}

			_bracketSign = bracketSign;
			_verificationText = _contextRange.Text;
		}

		public override MatchModificationSide ModificationSide {
			get {
				return MatchModificationSide.InsertAfter;
			}
		}

		public override SymbolizerRuleType Rule {
			get {
				return SymbolizerRuleType.GlobalInsertSpacesAfterBracket;
			}
		}

		public override string Phrase {
			get {
				return _bracketSign;
			}
		}

		/// <summary>
		/// Shows the sign followed by a plain space, which is what Correct writes for option 4112.
		/// </summary>
		public override string ReplacementPhrase {
			get {
				return _bracketSign + " ";
			}
		}

		public override string Description {
			get {
				return string.Format(MinoVel.Properties.Resources.Symbolizer_Rule_MatchDescription_InsertSpacesAfter, _bracketSign);
			}
		}

		/// <summary>
		/// A new list is built on every read, but its option objects come from the shared library
		/// instance.
		/// </summary>
		public override List<SymbolizerRuleMatchModificationOption> ModificationOptions {
			get {
				return new List<SymbolizerRuleMatchModificationOption>() { 
					SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged,
					SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertSpace,
					SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertNbsp
				};
			}
		}

		public override SymbolizerRuleMatchModificationOption DefaultModificationOption {
			get {
				return SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertSpace;
			}
		}

		public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Word is asked whether the range object is still valid before its text is read. A
			// null or invalid context range reports RangeInvalid.
			if (_contextRange != null && app.IsObjectValid[_contextRange]) {
				if (_contextRange.RangeTextEquals(_verificationText)) {
					string followingChars = _contextRange.GetNextCharacterText();
					// The context text still matches, so the next character decides. If nothing
					// follows, or the next character is a control character below ' ', or
					// IsSpace(false) accepts it, the spot no longer needs a space and the result
					// is RangeModified. For example, a following "x" gives OK and a following " "
					// gives RangeModified.
					if (string.IsNullOrEmpty(followingChars) || followingChars[0] < ' ' || followingChars[0].IsSpace(false)) {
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
				return 100;
			}
		}

		public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Only 0, 4112 and 8224 are handled. A value of 0 reports NoChange, and any other
			// value fails before the document is touched.
			int queryValue = options.CorrectionOption;
			if (queryValue == 0) {
				return SymbolizerMatchCorrectionResponse.NoChange;
			} else if (queryValue != 4112 && queryValue != 8224) {
				return SymbolizerMatchCorrectionResponse.Fail;
			}

			// Since verification happens here, no further checks ultimately need to be conducted on the
			// correction details once this point is reached, other than to know that the target
			// _workingRange hasn't had any field overlaps.
			if (_workingRange == null) {
				return SymbolizerMatchCorrectionResponse.Fail;
			}

			// RangeInvalid stays RangeInvalid, and any other non-OK result becomes RangeModified.
			// A working range that overlaps fields is skipped even when verification passes.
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

			Word.Range rangeWorking = null;
			Word.Range highlightRange = null;

			try {
				// The insert goes through a duplicate, because Word's InsertAfter extends the
				// range it is called on and the stored _workingRange must keep its original
				// extent. The finally block releases the duplicate and any highlight range on
				// every path.
				rangeWorking = _workingRange.Duplicate;
				if (rangeWorking != null) {
					if (options.ApplyHighlights) {
						// The highlight is computed from the duplicate before the insert.
						highlightRange = GetHighlightRange(rangeWorking);
						HighlightRange(highlightRange, options);
					}

					// Option 4112 appends a plain space and option 8224 appends Strings.Nbsp. The
					// option check above ensures no other value gets this far.
					rangeWorking.InsertAfter((queryValue == 4112 ? " " : Strings.Nbsp));
					return SymbolizerMatchCorrectionResponse.OK;
				}
			} finally {
				if (highlightRange != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
				}

				if (rangeWorking != null) {
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeWorking);
				}
			}

			// Reached only when Duplicate returned null.
			return SymbolizerMatchCorrectionResponse.Fail;
		}

		public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option) {
			if (app == null) {
				throw new ArgumentNullException("app");
			}

			// Builds a preview without editing the document. Option 0 pairs a duplicate of the
			// working range with its current text. The two insert options pair it with that text
			// plus the character Correct would append. Unknown options and failed verification
			// both return null.
			switch (option) {
				case 0:
				case 4112:
				case 8224:
					SymbolizerMatchVerificationResult verifyResult = VerifyMatchRange(app);
					if (verifyResult != SymbolizerMatchVerificationResult.OK) {
						return null;
					}

					if (option == 0) {
						return new RangeCorrectionInfo(_workingRange.Duplicate, _workingRange.Text);
					} else {
						return new RangeCorrectionInfo(_workingRange.Duplicate, _workingRange.Text + (option == 4112 ? " " : Strings.Nbsp));
					}
				default:
					return null;
			}
		}
	}
}
