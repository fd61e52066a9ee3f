/*
 * Builds the rich-text tooltip for a grid cell that holds a variable-formatting paragraph match,
 * wrapping each run of text in numbered bracket tags. GenerateRtf reads the match from the row's
 * first cell, compares every run's format with the first run's to decide which attributes (font
 * name, size, color) are worth printing, then walks the runs and merges consecutive runs with
 * equal formats under one tag. GetPrintableTagIndex numbers each distinct format, so a repeated
 * format reuses its number. GetRunTextForRtf prepares each run's text and can make non-printing
 * characters visible according to the Display switches.
 */
#region ================== NAMESPACES

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia.Globalization;
using JaldeNia.Office;
using JaldeNia.Office.Word;
using JaldeNia.RTF;
using JaldeNia.Strings;
using JaldeNia.UI;
using MinoVel.Properties;

#endregion

namespace MinoVel
{
	class PfcVarParaToolTipManager : TimedGridRtfToolTipManager
	{
	#region ================== CONST

		private const string ELLIPSIS = "…";
		private const string EXPANDED_TAB = "    ";
		private const string NON_EXPANDED_TAB = "\t";
		/// <summary>
		/// Appended after an ellipsis that ends right-to-left text, so that the ellipsis is laid
		/// out with that text.
		/// </summary>
		private const string RTL_MARK = "\u200F";
		private const char ELLIPSIS_CHAR = '…';
		private const char PARABREAK_PREVIEW = '¶';

	#endregion

	#region ================== CONSTRUCTION

		public PfcVarParaToolTipManager(int colIndex, int tooltipInterval)
		{
			// The column index must be zero or more and the interval strictly positive; every
			// Display switch starts switched on.
			if (colIndex < 0) throw new ArgumentOutOfRangeException("colIndex");
			if (tooltipInterval <= 0) throw new ArgumentOutOfRangeException("tooltipInterval");

			TipColumnIndex = colIndex;
			TooltipInterval = tooltipInterval;

			DisplayNonPrintingInOccurrence = true;
			DisplayTabsInOccurrence = true;
			DisplayParagraphBreaksInOccurrence = true;
			DisplayLineBreaksInOccurrence = true;
			DisplayZeroWidthCharsInOccurrence = true;
		}

	#endregion

	#region ================== PROPERTIES

		public bool DisplayNonPrintingInOccurrence { get; set; }

		public bool DisplayTabsInOccurrence { get; set; }

		public bool DisplayParagraphBreaksInOccurrence { get; set; }

		public bool DisplayLineBreaksInOccurrence { get; set; }

		public bool DisplayZeroWidthCharsInOccurrence { get; set; }

	#endregion

	#region ================== METHODS

		public override string GenerateRtf(iGrid grid, iGCell cell, RichTextBox richTextBox)
		{
			if (grid == null) throw new ArgumentNullException("grid");
			if (cell == null) throw new ArgumentNullException("cell");
			if (richTextBox == null) throw new ArgumentNullException("richTextBox");

			// Get the match info.
			PfcMatchRecord passageInfo = cell.Row.Cells[0].AuxValue as PfcMatchRecord;
			// Rows whose first cell carries no PfcMatchRecord, or whose match is not a
			// PfcMatchVarPara, produce null instead of RTF.
			if (passageInfo == null) return null;

			PfcMatchVarPara varPara = passageInfo.Match as PfcMatchVarPara;
			if (varPara == null) return null;

			// Generate the RTF.
			SimpleRtfGenerator generator = new SimpleRtfGenerator();
			
			generator.AddColor(Color.White);
			generator.AddColor(Color.FromArgb(192, 0, 0));
			generator.DefaultForeColor = SystemColors.WindowText;
			generator.FontSize = richTextBox.Font.Size;
			generator.FontName = richTextBox.Font.Name;

			Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings = new Dictionary<PfcMatchVarParaRunFormat,int>();

			// A color that appears both as a theme color and as an RGB color would print the same
			// hex text twice, so these two sets let the loop add "(theme)" or "(standard)" to such
			// colors.
			HashSet<Color> themeColorConflicts = new HashSet<Color>(varPara.Runs
				.Where(r => r.Format.FontColorType == ColorType.Theme)
				.Select(r => r.Format.FontColor));

			HashSet<Color> rgbColorConflicts = new HashSet<Color>(varPara.Runs
				.Where(r => r.Format.FontColorType == ColorType.RGB)
				.Select(r => r.Format.FontColor));

			// This default format is never compared on its own, because hadAnyRuns is false until
			// the first tag opens, so the first run always opens a tag.
			PfcMatchVarParaRunFormat prevRunFormat = new PfcMatchVarParaRunFormat();
			bool hadAnyRuns = false;

			string prevTagSuffix = null;
			PfcVarParaFormattingDiffs formattingDiffs = PfcVarParaFormattingDiffs.None;

			// Collect flags for which bits of formatting are even not the same:
			for (int i = 1; i < varPara.Runs.Count; i++)
			{
				formattingDiffs |= CompareFormats(varPara.Runs[0].Format, varPara.Runs[i].Format);
			}

			foreach (PfcMatchVarParaRun run in varPara.Runs)
			{
				// If the run has the same formatting as the previous one, add its text to the RTF without
				// a tag.
				if (hadAnyRuns && prevRunFormat.Equals(run.Format))
				{
					string runText = GetRunTextForRtf(varPara, run);
					generator.AddRun(runText, false, false, false, 0, 0);
				}

				// Otherwise, add a tag corresponding to this run, and add the text to it as well.
				else
				{
					// Add the closing tag of the preceding run if any.
					if (prevTagSuffix != null) generator.AddRun(prevTagSuffix, true, false, false, 1, 2);

					prevRunFormat = run.Format;
					hadAnyRuns = true;

					// Add the opening tag.
					string printableTagIndex = GetPrintableTagIndex(run, uniqueFormattings);
					string fontName;
					string fontSizeText;
					string fontColorText;

					if ((formattingDiffs & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
					{
						fontName = run.Format.FontName;
					}
					else
					{
						fontName = "";
					}

					if ((formattingDiffs & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
					{
						// When the font name is printed, the size follows it bare after " / ";
						// without a name the size goes through the resource template.
						string tpl = (fontName == string.Empty
							? Resources.PreFlightChecker_Results_VarPara_FontSizeNoFontNameTpl
							: "{0}");

						// Whole sizes print without decimals and others with one decimal, e.g.
						// 12.0 gives "12" and 10.5 gives "10.5".
						if (run.Format.FontSize == (float) (int) run.Format.FontSize)
						{
							fontSizeText = string.Format(tpl, ((int) run.Format.FontSize).ToString());
						}
						else
						{
							fontSizeText = string.Format(tpl, run.Format.FontSize.ToString("F1"));
						}
					}
					else
					{
						fontSizeText = string.Empty;
					}

					if ((formattingDiffs & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
					{
						if (run.Format.FontColorType == ColorType.Automatic)
						{
							fontColorText = "#auto";
						}
						else
						{
							Color fontColor = run.Format.FontColor;

							fontColorText = ColorTranslator.ToHtml(fontColor);
							// ToHtml can return a color name rather than a hex string, so "#" is
							// prefixed to make every color text start with it.
							if (!fontColorText.StartsWith("#"))
							{
								fontColorText = "#" + fontColorText;
							}

							if (themeColorConflicts.Contains(fontColor) && rgbColorConflicts.Contains(fontColor))
							{
								if (run.Format.FontColorType == ColorType.Theme)
								{
									fontColorText += "(theme)";
								}
								else
								{
									fontColorText += "(standard)";
								}
							}
						}
					}
					else
					{
						fontColorText = "";
					}

					// The non-empty parts are joined with " / ", e.g. "Arial / 12 / #C00000".
					string runDetails = fontName;
					if (fontSizeText != string.Empty)
					{
						if (runDetails != string.Empty) runDetails += " / ";
						runDetails += fontSizeText;
					}
					if (fontColorText != string.Empty)
					{
						if (runDetails != string.Empty) runDetails += " / ";
						runDetails += fontColorText;
					}

					string openTagText;
					if (runDetails != string.Empty)
					{
						// An opening tag reads like "[2: Arial / 12>" or just "[2>", and its
						// matching closing tag is "<2]".
						openTagText = "[" + printableTagIndex + ": " + runDetails + ">";
					}
					else
					{
						openTagText = "[" + printableTagIndex + ">";
					}

					generator.AddRun(openTagText, true, false, false, 1, 2);

					// Add the run text.
					string runText = GetRunTextForRtf(varPara, run);
					generator.AddRun(runText, false, false, false, 0, 0);

					// Prepare the closing tag; it is added before the next tag or at the end.
					prevTagSuffix = "<" + printableTagIndex + "]";
				}
			}

			// Add the last closing tag.
			if (prevTagSuffix != null) generator.AddRun(prevTagSuffix, true, false, false, 1, 2);

			return generator.GetRtf();
		}

		public override Point GetTooltipSuggestedDisplayLocation(iGrid grid, iGCell cell)
		{
			// Show the tooltip under the starting top-left corner of the cell.
			Rectangle cellBounds = cell.Bounds;
			// One pixel left of the cell's left edge and on its bottom pixel row, converted from
			// grid to screen coordinates.
			Point p = new Point(cellBounds.X - 1, cellBounds.Bottom - 1);
			p = grid.PointToScreen(p);
			return p;
		}

		public override void ConfigureRichTextBox(RichTextBox richTextBox)
		{
			// URL detection is not wanted in this tooltip.
			if (richTextBox == null) return;
			richTextBox.DetectUrls = false;
		}

		private PfcVarParaFormattingDiffs CompareFormats(PfcMatchVarParaRunFormat format1, PfcMatchVarParaRunFormat format2)
		{
			PfcVarParaFormattingDiffs result = PfcVarParaFormattingDiffs.None;

			// Font names are compared case-insensitively, so "arial" and "Arial" do not count as a
			// difference; a color differs when either its value or its type differs.
			if (format1.FontSize != format2.FontSize)							result |= PfcVarParaFormattingDiffs.Size;
			if (format1.FontColor != format2.FontColor || format1.FontColorType != format2.FontColorType)	result |= PfcVarParaFormattingDiffs.Color;
			if (!string.Equals(format1.FontName, format2.FontName, StringComparison.OrdinalIgnoreCase))	result |= PfcVarParaFormattingDiffs.Name;

			return result;
		}

		/// <summary>
		/// Numbers are 1-based, in order of first appearance, and the format itself is the
		/// dictionary key; formats A, B, A get "1", "2", "1".
		/// </summary>
		private string GetPrintableTagIndex(PfcMatchVarParaRun run, Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings)
		{
			if (run == null) throw new ArgumentNullException("run");
			if (uniqueFormattings == null) throw new ArgumentNullException("uniqueFormattings");

			PfcMatchVarParaRunFormat format = run.Format;
			
			int index;
			if (uniqueFormattings.TryGetValue(format, out index))
			{
				return index.ToString();
			}
			else
			{
				int printableIndex = uniqueFormattings.Count + 1;
				uniqueFormattings.Add(format, printableIndex);
				return printableIndex.ToString();
			}
		}

		private string GetRunTextForRtf(PfcMatchVarPara varParaMatch, PfcMatchVarParaRun run)
		{
			string text = run.Text;
			if (text == null) return string.Empty;

			// An ellipsis that follows RTL text gets an RTL mark appended, so that it is displayed
			// together with the RTL text.
			if (varParaMatch.HasRtlText
				&& text.Length > 1
				&& GlobalizationHelpers.IsRTL(text.Substring(text.Length - 2, 1), true)
				&& text[text.Length - 1] == ELLIPSIS_CHAR)
			{
				text += RTL_MARK;
			}

			if (DisplayNonPrintingInOccurrence)
			{
				// The page-break and column-break replacements below depend only on
				// DisplayNonPrintingInOccurrence, not on the finer switches.
				text = StringHelpers.ConvertNonPrintingSymbols(text, DisplayTabsInOccurrence, DisplayParagraphBreaksInOccurrence, DisplayLineBreaksInOccurrence, DisplayZeroWidthCharsInOccurrence, false);

				// Also show page breaks and column breaks as paragraph marks.
				text = text.Replace('\f', PARABREAK_PREVIEW);
				text = text.Replace('\u000E', PARABREAK_PREVIEW);
			}

			return text;
		}

	#endregion
	}
}
