/*
 * Applies an override font format to a list of find-and-replace formatting runs, writing each
 * property into every run's Formatting only when the override actually specifies it. A highlight
 * colour, if given, is then set on every run in a second pass. The two passes do not depend on
 * each other, so a highlight can be applied even with no usable override format.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.Math;
using JaldeNia.RTF;
using MinoVel;
using JaldeNia.Strings;
using JaldeNia.UI;

namespace JaldeNia.Office.Word
{
	internal static class WordFindReplaceFontFormattingRunTransformer
	{
		/// <summary>
		/// Modifies the overriding formatting of the specified list of font
		/// formatting runs.
		/// </summary>
		/// <param name="runs">Runs.</param>
		/// <param name="overridingFormat">Overriding format.</param>
		/// <param name="highlightColor">Highlight color.</param>
		public static void ModifyFormatting(List<WordFindReplaceFontFormattingRun> runs,
			WordFindReplaceFontFormatting overridingFormat,
			WdColorIndex? highlightColor)
		{
			// A null or empty list returns at once, so neither the format nor the highlight is
			// applied.
			if (runs == null || runs.Count == 0) {
				return;
			}

			// A null or IsNull override skips only the property copy; the highlight pass below
			// still runs.
			if (overridingFormat != null && !overridingFormat.IsNull) {
				foreach (var run in runs) {
					WordFindReplaceFontFormatting f = run.Formatting;

					// Each property is copied only when it is set on the override: a mixed name,
					// MixedBoolean.Null or a null value leaves the run's own value. For example,
					// an override with Bold True and Italic Null makes every run bold and keeps
					// each run's italic as it was.
					if (!overridingFormat.NameIsMixed()) {
						f.Name = overridingFormat.Name;
					}
					if (overridingFormat.Bold != MixedBoolean.Null) {
						f.Bold = overridingFormat.Bold;
					}
					if (overridingFormat.Italic != MixedBoolean.Null) {
						f.Italic = overridingFormat.Italic;
					}
					if (overridingFormat.UnderlineStyle != null) {
						f.UnderlineStyle = overridingFormat.UnderlineStyle;
					}
					if (overridingFormat.UnderlineColor != null) {
						f.UnderlineColor = overridingFormat.UnderlineColor;
					}
					if (overridingFormat.Color != null) {
						f.Color = overridingFormat.Color;
					}
					if (overridingFormat.Size.HasValue) {
						f.Size = overridingFormat.Size;
					}
					if (overridingFormat.StrikeThrough != MixedBoolean.Null) {
						f.StrikeThrough = overridingFormat.StrikeThrough;
					}
					if (overridingFormat.DoubleStrikeThrough != MixedBoolean.Null) {
						f.DoubleStrikeThrough = overridingFormat.DoubleStrikeThrough;
					}
					if (overridingFormat.Subscript != MixedBoolean.Null) {
						f.Subscript = overridingFormat.Subscript;
					}
					if (overridingFormat.Superscript != MixedBoolean.Null) {
						f.Superscript = overridingFormat.Superscript;
					}
					if (overridingFormat.AllCaps != MixedBoolean.Null) {
						f.AllCaps = overridingFormat.AllCaps;
					}
					if (overridingFormat.SmallCaps != MixedBoolean.Null) {
						f.SmallCaps = overridingFormat.SmallCaps;
					}
					if (overridingFormat.Hidden != MixedBoolean.Null) {
						f.Hidden = overridingFormat.Hidden;
					}
				}
			}

			// The highlight is applied separately from the override format; a null highlight
			// leaves each run's HighlightColor unchanged.
			if (highlightColor != null) {
				foreach (var run in runs) {
					run.HighlightColor = highlightColor.Value;
				}
			}
		}
	}
}
