using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.Math;
using JaldeNia.RTF;
using JaldeNia.Strings;
using JaldeNia.UI;
using MinoVel;

namespace JaldeNia.Office.Word
{
	/// <summary>
	/// WordFindReplaceFontFormattingRunsToRtfConvertor converts a list of
	/// WordFindReplaceFontFormattingRun to simple RTF.
	/// </summary>
	internal class WordFindReplaceFontFormattingRunsToRtfConvertor
	{
		#region Private Fields

		private SimpleRtfGenerator _generator;
		private float _fontSizeMultiplier = 1.0f;

		private Dictionary<Color, int> _rtfColorIndexes;
		private float _mostCommonFontSize;
		private bool _hasHiddenRuns;
		private bool _hasDoubleStrikethroughRuns;
		private bool _hasNonStandardUnderlineRuns;

		#endregion

		#region Private constructor

		private WordFindReplaceFontFormattingRunsToRtfConvertor() {}

		#endregion

		public WordFindReplaceFontFormattingRunsToRtfConvertor(RichTextBox richTextBox)
		{
			if (richTextBox == null) {
				throw new ArgumentNullException("richTextBox");
			}
			CreateGenerator(richTextBox);
		}

		#region Public Properties

		/// <summary>
		/// The FontSizeMultiplier is used when generating RTF output and affects the
		/// font size of the output - to be used as way of shrinking the text rendered
		/// from the generated RTF to fit into a constrained space perhaps (or to
		/// enlarge the text if needed).
		/// </summary>
		/// <value>The font size multiplier.</value>
		public float FontSizeMultiplier {
			get {
				return _fontSizeMultiplier;
			}
			set {
				// The multiplier is limited to 0.3 to 5 inclusive; values outside throw and leave
				// the previous value in place.
				if (value < 0.3f || value > 5.0f) {
					throw new ArgumentOutOfRangeException(
						"Font size multiplier must be between 0.3 and 5.");
				}
				_fontSizeMultiplier = value;
			}
		}

		public bool HasHiddenRuns {
			get { return _hasHiddenRuns; }
		}

		public bool HasDoubleStrikethroughRuns {
			get { return _hasDoubleStrikethroughRuns; }
		}

		public bool HasNonStandardUnderlineRuns {
			get { return _hasNonStandardUnderlineRuns; }
		}

		#endregion

		#region Public Generic Formatting Methods

		/// <summary>
		/// AddFormattingRuns takes a collection (never NULL) of
		/// WordFindReplaceFontFormattingRun and a text (never NULL but may be empty)
		/// and creates formatted runs of text corresponding to each formatting run
		/// using text from the string.
		/// </summary>
		/// <param name="runs">List of formatting runs.</param>
		/// <param name="text">Text.</param>
		public void AddFormattingRuns(List<WordFindReplaceFontFormattingRun> runs,
			string text, Document document, bool processSpecialSequences = false)
		{
			if (runs == null) {
				throw new ArgumentNullException("runs");
			}
			if (document == null) {
				throw new ArgumentNullException("document");
			}

			ThrowIfGeneratorIsNull();

			if (runs.Count == 0 || String.IsNullOrEmpty(text)) {
				return;
			}

			// Only a vertical tab becomes a line break; carriage return, form feed and the other
			// listed code all become paragraph breaks.
			char[] lineBreaks = { '\r', '\x0B', '\x0C', '\x0E' };

			// The same four characters as the array above; BreakIntoChunks is expected to return
			// each one as its own single-character chunk so the check below can match it.
			Regex lineBreakRegEx = new Regex(@"[\x0D\x0B\x0C\x0E]",
				RegexOptions.Compiled);

			// Calculate the most common font size - this will be used to scale the
			// RTF output fonts as we cannot know if we have been passed the entire
			// range of formatted find and replace results or if we only have part
			// of the range - therefore we cannot use the initial font size of the
			// RTF generator as a basis for scaling font.

			_mostCommonFontSize = GetMostCommonFontSize(runs);

			foreach (WordFindReplaceFontFormattingRun run in runs) {
				// Runs starting beyond the text are skipped, and a run overhanging the end is
				// clipped, e.g. Start 8, Length 5 on a 10-character text gives runLength 2.
				if (run.Start >= text.Length) {
					continue;
				}

				int runLength = (run.Start + run.Length) > text.Length ?
					(text.Length - run.Start) : run.Length;

				foreach (string chunk in
					text.Substring(run.Start, runLength).BreakIntoChunks(lineBreakRegEx))
				{
					// A break character is emitted as a break and never as text, so it takes none
					// of the run's formatting.
					if (chunk.Length == 1 && Array.IndexOf(lineBreaks, chunk[0]) >= 0) {
						if (chunk[0] == '\x0B') {
							_generator.AddLineBreak();
						} else {
							_generator.AddParaBreak();
						}

					} else if (processSpecialSequences) {
						AddFormattingRunsFromTextWithSpecialSequences(run, chunk, document);

					} else {
						AddFormattingRun(run, chunk, document);
					}
				}
			}
		}

		/// <summary>
		/// AddColor adds a new RGB colour to the collection of colours if it cannot be
		/// found in the collection and returns the index of the colour in the colour
		/// collection (counted after the default colour, so starting at 2).
		/// </summary>
		/// <returns>The index of the colour in the RTF.</returns>
		/// <param name="red">Red.</param>
		/// <param name="green">Green.</param>
		/// <param name="blue">Blue.</param>
		public int AddColor(int red, int green, int blue)
		{
			return AddColor(Color.FromArgb(red, green, blue));
		}

		/// <summary>
		/// AddColor adds a new RGB colour to the collection of colours if it cannot
		/// be found in the collection and returns the index of the colour in the
		/// colour collection (counted after the default colour, so starting at 2).
		/// </summary>
		/// <returns>The index of the colour in the RTF.</returns>
		/// <param name="color">Color.</param>
		public int AddColor(Color color)
		{
			ThrowIfGeneratorIsNull();
			return GetInternalColorIndex(color) + 1;
		}

		/// <summary>
		/// AddRun adds a new run.
		/// </summary>
		/// <param name="run">Run.</param>
		public void AddRun(SimpleRtfGenerator.SimpleRichTextRun run)
		{
			if (run == null) {
				throw new ArgumentNullException("run");
			}

			ThrowIfGeneratorIsNull();
			_generator.AddRun(run);
		}

		/// <summary>
		/// AddRun will add a run to the generator object and return the generated
		/// run in case the caller wants to modify it afterwards.
		/// </summary>
		/// <returns>The generated run.</returns>
		/// <param name="text">Text.</param>
		/// <param name="bold">If set to <c>true</c> bold.</param>
		/// <param name="italic">If set to <c>true</c> italic.</param>
		/// <param name="underlined">If set to <c>true</c> underlined.</param>
		/// <param name="fontColorIndex">Font color index.</param>
		/// <param name="highlightColorIndex">Highlight color index.</param>
		public SimpleRtfGenerator.TextRun AddRun(string text, bool bold,
			bool italic, bool underlined, int fontColorIndex = 0,
			int highlightColorIndex = 0)
		{
			ThrowIfGeneratorIsNull();
			return _generator.AddRun(text, bold, italic, underlined,
				fontColorIndex, highlightColorIndex);
		}

		public void AddLineBreak()
		{
			ThrowIfGeneratorIsNull();
			_generator.AddLineBreak();
		}

		public void AddParaBreak()
		{
			ThrowIfGeneratorIsNull();
			_generator.AddParaBreak();
		}

		public void AddFreeformRtf(string rtf)
		{
			ThrowIfGeneratorIsNull();
			_generator.AddFreeformRtf(rtf);
		}

		public string GetRtf()
		{
			ThrowIfGeneratorIsNull();
			return _generator.GetRtf();
		}

		#endregion

		#region Private Helper Methods

		/// <summary>
		/// Get the most common font size measurements in a list of find and replace
		/// font formatting runs (the most common - if multiple are almost as common,
		/// the actual one returned is not guaranteed to be either of them - sorry).
		/// </summary>
		/// <returns>The most common font size.</returns>
		/// <param name="runs">Runs.</param>
		private float GetMostCommonFontSize(List<WordFindReplaceFontFormattingRun> runs)
		{
			if (runs == null || runs.Count == 0) {
				return 0;
			}

			// Only measure font sizes rounded to 0.1 of a point in size
			Dictionary<float, int> formatLengths = new Dictionary<float, int>();

			foreach (WordFindReplaceFontFormattingRun run in runs) {
				if (!run.Formatting.Size.HasValue) {
					continue;
				}

				// Sizes are keyed to one decimal place, so 10.96 and 11.04 both count towards
				// 11.0.
				float key = (float)System.Math.Round((float)run.Formatting.Size.Value, 1);
				int val;

				if (formatLengths.TryGetValue(key, out val)) {
					// Sizes are weighted by run length, not by run count, so one long run can
					// outweigh many short ones.
					formatLengths[key] = val + run.Length;
				} else {
					formatLengths.Add(key, run.Length);
				}
			}

			// Stays 0 when no run has a size, which AddFormattingRun treats as "do not scale".
			float mostCommonFontSize = 0;
			int largestLength = -1;

			foreach (KeyValuePair<float, int> p in formatLengths) {
				// A strict comparison keeps the first size reached on a tie, and dictionary order
				// is not defined, so which tied size wins is not fixed.
				if (largestLength < p.Value) {
					largestLength = p.Value;
					mostCommonFontSize = p.Key;
				}
			}

			return mostCommonFontSize;
		}

		/// <summary>
		/// Adds the formatting runs from text which may include special sequences
		/// representing hidden characters, which should be converted into regular
		/// text unless they'd mess up the formatting (in which case we then use
		/// an icon for them - to differentiate from the use case where they must
		/// be single characters representing special content, like a line break
		/// which expands to multiple characters in Word when it is replaced with
		/// either a hidden control character or a plain text character).
		/// </summary>
		/// <param name="run">Run.</param>
		/// <param name="runText">Run text.</param>
		/// <param name="document">Document.</param>
		private void AddFormattingRunsFromTextWithSpecialSequences(
			WordFindReplaceFontFormattingRun run, string runText,
			Document document)
		{
			// An empty chunk yields no runs and leaves the generator untouched.
			if (runText == String.Empty) {
				return;
			}

			List<NeedleInfo> specialSequences =
				AppFindReplaceHelpers.FindSpecialCodes(runText);

			if (specialSequences.Count == 0) {
				AddFormattingRun(run, runText, document);
				return;
			}

			int startOfText = 0;

			// Assumes the matches come in ascending, non-overlapping order; startOfText only moves
			// forward.
			foreach (NeedleInfo findSpecialCodeMatch in specialSequences) {
				string replacement = null;
				string replacementIcon = null;
				bool addLineBreakToGenerator = false;

				switch (runText.Substring(findSpecialCodeMatch.Start,
					findSpecialCodeMatch.Length))
				{
				case "^p":
				case "{para}":
				case "^13":
				case "^0013":
					// Paragraph codes are shown as a pilcrow followed by a line break instead of a
					// real paragraph break, so the preview keeps a single paragraph format.
					replacement = "\x00B6";
					addLineBreakToGenerator = true;
					break;
				case "^l":
				case "{br}":
					replacementIcon = MinoVel.Properties.Resources.LinebreakIconRtf;
					addLineBreakToGenerator = true;
					break;
				case "^t":
				case "{tab}":
					replacementIcon = MinoVel.Properties.Resources.TabIconRtf;
					break;
				case "^n":
					replacementIcon = MinoVel.Properties.Resources.ColBreakRtf;
					break;
				case "^m":
					replacementIcon = MinoVel.Properties.Resources.PageBreakRtf;
					addLineBreakToGenerator = true;
					break;
				case "^b":
					replacementIcon = MinoVel.Properties.Resources.SectionBreakRtf;
					addLineBreakToGenerator = true;
					break;
				case "^^":
					replacement = "^";
					break;
				case "^%":
					replacement = "\x00A7";
					break;
				case "^v":
					replacement = "\x00B6";
					break;
				case "^+":
					replacement = "\x2014";
					break;
				case "^=":
					replacement = "\x2013";
					break;
				case "^~":
				case "{nbhyphen}":
					replacement = "\x2012";
					break;
				case "^s":
					replacement = "\x00b0";
					break;
				case "^-":
				case "{opthyphen}":
					replacement = "\x00ac";
					break;
				case "^i":
				case "^j":
					replacement = "\x2026";
					break;
				case "^q":
					replacement = "\x2005"; /* IDEAL! in a monsopace font - should be slightly noticeable every four spaces but when we don't know the font, it may end up being the same as a normal space, oh well */
					break;
				case "^r":
					replacement = "\x200f";
					break;
				case "^h":
					replacement = "\x200e";
					break;
				case "^x":
				case "^o":
					// uses stacking style of non-joiner invisible character:
					replacementIcon = MinoVel.Properties.Resources.ZwNonJoinerRtf;
					break;
				case "^z":
				case "^y":
					// uses separate style of joiner invisible character:
					replacementIcon = MinoVel.Properties.Resources.ZwJoinerRtf;
					break;
				// An unlisted code is kept as its literal text, but it still splits the run, so
				// the text before it is emitted first.
				default:
					replacement = runText.Substring(findSpecialCodeMatch.Start,
						findSpecialCodeMatch.Length);
					break;
				}

				if (replacement != null || replacementIcon != null) {
					if (startOfText < findSpecialCodeMatch.Start) {
						// Add a further formatting run with all text up until
						// the match:
						AddFormattingRun(run,
							runText.Substring(startOfText,
							findSpecialCodeMatch.Start - startOfText), document);
					}

					if (replacement != null) {
						AddFormattingRun(run, replacement, document);

					} else if (replacementIcon != null) {
						// Icons are raw RTF fragments added straight to the generator, so they
						// take none of the run's font, colour or size.
						_generator.AddFreeformRtf(replacementIcon);
					}

					// Forces the symbol onto its own line; this changes only the preview layout,
					// not the text.
					if (addLineBreakToGenerator) {
						// We add a line break as well to force the icon to be in its
						// own paragraph so it looks nice.
						_generator.AddLineBreak();
					}

					startOfText = findSpecialCodeMatch.Start + findSpecialCodeMatch.Length;
				}
			}

			if (startOfText < runText.Length) {
				// Add the final run with all remaining text:
				AddFormattingRun(run, runText.Substring(startOfText), document);
			}
		}

		/// <summary>
		/// AddFormattingRun adds a formatting run to the generator.
		/// </summary>
		/// <param name="run">Run.</param>
		/// <param name="runText">Run text.</param>
		private void AddFormattingRun(WordFindReplaceFontFormattingRun run,
			string runText, Document document)
		{
			if (String.IsNullOrEmpty(runText)) {
				return;
			}

			int fontColorIndex = 0;

			// Hidden text is shown in gray and not in its own colour, and the flag lets the caller
			// point out that hidden runs are present.
			if (run.Formatting.Hidden == MixedBoolean.True) {
				fontColorIndex = GetInternalColorIndex(Color.Gray);
				_hasHiddenRuns = true;

			} else if (run.Formatting.Color.HasValue) {
				fontColorIndex = GetRtfFontColor(run.Formatting.Color.Value, document);
			}

			int highlightColorIndex = 0;

			if (run.HighlightColor != WdColorIndex.wdNoHighlight) {
				highlightColorIndex = GetRtfHighlightColor(run.HighlightColor);
			}

			float size;

			if (!run.Formatting.Size.HasValue) {
				// This will be multiplied by the font size multiplier later on, too
				size = _generator.FontSize;

			} else if (_mostCommonFontSize.FloatEqual(0.0f)) {
				size = _generator.FontSize;

			} else {
				// Sizes are relative to the most common size, e.g. a 12pt base box with a 14pt
				// run, where 10pt is most common, renders at 12 * 14 / 10 = 16.8pt.
				size = (float)(_generator.FontSize *
					((float)run.Formatting.Size.Value / _mostCommonFontSize));
			}

			WordFindReplaceFontFormatting format = run.Formatting;

			SimpleRtfGenerator.TextRun simpleRun =
				new SimpleRtfGenerator.TextRun() {
					Text = runText
				};

			if (format.Bold == MixedBoolean.True) {
				simpleRun.Bold = true;
			}
			if (format.Italic == MixedBoolean.True) {
				simpleRun.Italic = true;
			}
			if (format.UnderlineStyle != null) {
				if (format.UnderlineStyle.Value != WdUnderline.wdUnderlineNone) {
					simpleRun.Underlined = true;

					if (format.UnderlineStyle.Value != WdUnderline.wdUnderlineSingle) {
						_hasNonStandardUnderlineRuns = true;
					}
				}
			}
			// Single strikethrough takes precedence; double strikethrough is drawn as single and
			// only recorded in the flag.
			if (format.StrikeThrough == MixedBoolean.True) {
				simpleRun.Strikethrough = true;
			} else if (format.DoubleStrikeThrough == MixedBoolean.True) {
				simpleRun.Strikethrough = true;
				_hasDoubleStrikethroughRuns = true;
			}
			if (format.Subscript == MixedBoolean.True) {
				simpleRun.Subscript = true;
			} else if (format.Superscript == MixedBoolean.True) {
				simpleRun.Superscript = true;
			}
			if (format.AllCaps == MixedBoolean.True) {
				simpleRun.AllCaps = true;
			} else if (format.SmallCaps == MixedBoolean.True) {
				simpleRun.SmallCaps = true;
			}

			// Local indexes are shifted by one, since the generator's table is assumed to hold the
			// default colour added in CreateGenerator before them; 0 or a missing colour maps to
			// 1, that default.
			simpleRun.FontColorIndex = fontColorIndex <= 0 ? 1 : fontColorIndex + 1;
			simpleRun.HighlightColorIndex =
				highlightColorIndex <= 0 ? 0 : highlightColorIndex + 1;

			// Multipliers within 0.05 of 1 are ignored, so near-neutral settings do not change
			// sizes.
			if (System.Math.Abs(_fontSizeMultiplier - 1.0f) > 0.05f) {
				size *= _fontSizeMultiplier;
			}

			simpleRun.Size = size;

			_generator.AddRun(simpleRun);
		}

		private int GetRtfFontColor(int vbaFontColor, Document document)
		{
			ColorType type = WordColorTranslator.GetColorType((WdColor)vbaFontColor);

			Color fontColor;

			if (type == ColorType.RGB) {
				fontColor =
					JaldeNia.UI.ColorSelector.VbaColorValueToColor(vbaFontColor);

			} else if (type == ColorType.Theme) {
				fontColor = WordColorTranslator.GetRgbColor((WdColor)vbaFontColor,
					document);

			} else {
				// Colours that are neither normal nor theme colours, such as automatic, return 0
				// and fall back to the default text colour.
				return 0;
			}

			return GetInternalColorIndex(fontColor);
		}

		private int GetRtfHighlightColor(WdColorIndex highlightColor)
		{
			Color highlightColorValue = JaldeNia.UI.ColorSelector.
				WordColorIndexToColor((int)highlightColor);

			// Word highlight indexes with no RGB equivalent are left unhighlighted.
			if (highlightColorValue == Color.Empty) {
				return 0;
			}

			return GetInternalColorIndex(highlightColorValue);
		}

		private int GetInternalColorIndex(Color color)
		{
			int colorIndex;

			if ((_rtfColorIndexes != null) &&
				_rtfColorIndexes.TryGetValue(color, out colorIndex))
			{
				return colorIndex;
			}

			if (_rtfColorIndexes == null) {
				_rtfColorIndexes = new Dictionary<Color, int>();
			}

			// Indexes start at 1 and follow insertion order; they must stay in step with the
			// generator's colour list, so both are added together and colours are never removed.
			colorIndex = _rtfColorIndexes.Count + 1;
			_generator.AddColor(color);
			_rtfColorIndexes.Add(color, colorIndex);

			return colorIndex;
		}

		#endregion

		#region Private Construction/Validation Methods

		private void CreateGenerator(RichTextBox richTextBox)
		{
			if (richTextBox == null) {
				throw new InvalidOperationException("Richtextbox is NULL");
			}

			_generator = new SimpleRtfGenerator() {
				DefaultForeColor = richTextBox.ForeColor,
				FontName = richTextBox.Font.Name,
				FontSize = richTextBox.Font.Size,
			};

			// The default colour has to be in the table first, before any AddColor call, or every
			// shifted colour index would be off by one.
			_generator.AddDefaultColor();
		}

		private void ThrowIfGeneratorIsNull()
		{
			if (_generator == null) {
				throw new InvalidOperationException(
					"Generator is not initialized.");
			}
		}

		#endregion
	}
}
