using System;
using System.Windows.Forms;
using System.Drawing;
using JaldeNia.Office.Word;
using MinoVel.Properties;

namespace JaldeNia.UI
{
	/// <summary>
	/// Helper methods for the ColorSelector class.
	/// </summary>
	internal static class ColorSelectorHelpers
	{
		#region --- Interface ---

		/// <summary>
		/// Gets the selected highlight color.
		/// </summary>
		/// <param name="colorSelector">The ColorSelector instance.</param>
		/// <returns>The selected highlight color.</returns>
		/// <remarks>The ColorSelector instance must be in the Word highlight colors mode.</remarks>
		public static Microsoft.Office.Interop.Word.WdColorIndex GetSelectedHighlightColor(ColorSelector colorSelector)
		{
			if (colorSelector == null)
			{ throw new ArgumentNullException("colorSelector"); }

			// The mode is checked before any colour is read.
			if (colorSelector.Mode != ColorSelectorMode.WordHighlightColors)
			{ throw new InvalidOperationException(); }

			System.Collections.Generic.List<ColorSelector.SelectedColor> selectedColors = colorSelector.SelectedColors;

			// An empty selection reads as no highlight.
			if (selectedColors.Count == 0)
			{ return Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight; }

			// Only the first selected colour is returned.
			return (Microsoft.Office.Interop.Word.WdColorIndex)(selectedColors[0].GetVbaColorValue(true));
		}

		/// <summary>
		/// Selects a specified highlight color.
		/// </summary>
		/// <param name="colorSelector">The ColorSelector instance.</param>
		/// <param name="color">The highlight color to select.</param>
		/// <remarks>The ColorSelector instance must be in the Word highlight colors mode.</remarks>
		public static void SelectHighlightColor(ColorSelector colorSelector, Microsoft.Office.Interop.Word.WdColorIndex color)
		{
			if (colorSelector == null)
			{ throw new ArgumentNullException("colorSelector"); }

			// Undefined values are rejected before the selector is changed.
			if (!Enum.IsDefined(typeof(Microsoft.Office.Interop.Word.WdColorIndex),
				color))
			{
				throw new ArgumentOutOfRangeException("color");
			}

			// This is switched off before the mode check, so a selector in the wrong mode still
			// loses multiple selection before the exception.
			if (colorSelector.MultipleColors)
			{ colorSelector.MultipleColors = false; }

			if (colorSelector.Mode != ColorSelectorMode.WordHighlightColors)
			{ throw new NotImplementedException("SelectHighlightColor method is only implemented for Word highlight colors."); }

			System.Collections.Generic.List<ColorSelector.SelectedColor> selectedColors
				= new System.Collections.Generic.List<ColorSelector.SelectedColor>();

			// No highlight maps to the DoNotHighlight entry if it is enabled, otherwise to
			// AnyColor. If neither is enabled, the list stays empty and the current selection is
			// left unchanged.
			if (color == Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
			{
				if (colorSelector.UseDoNotHighlight)
				{
					selectedColors.Add(new ColorSelector.SelectedColor(ColorSelectorColorType.DoNotHighlight,
						Color.Transparent, -1));
				}
				else if (colorSelector.UseHighlightColorAny)
				{
					selectedColors.Add(new ColorSelector.SelectedColor(ColorSelectorColorType.AnyColor,
						Color.Transparent, -1));
				}
			}
			else
			{
				selectedColors.Add(new ColorSelector.SelectedColor(ColorSelectorColorType.NormalColor,
						ColorSelector.WordColorIndexToColor((int)color), -1));
			}

			if (selectedColors.Count > 0)
			{ colorSelector.SelectedColors = selectedColors; }
		}

		/// <summary>
		/// Handles the ColorSelector's RequestSelectionColor event.
		/// </summary>
		/// <param name="wordApp">The program's Word application instance.</param>
		/// <param name="colorSelectorMode">The mode of the color selector.</param>
		/// <param name="expectedColorType">The type of color that can be selected,</param>
		/// <param name="e">Arguments for the RequestSelectionColor event.</param>
		public static void HandleRequestSelectionColor(Microsoft.Office.Interop.Word.Application wordApp,
			ColorSelectorMode colorSelectorMode,
			MinoVel.HideByColorType expectedColorType, RequestSelectionColorEventArgs e)
		{
			if (wordApp == null)
			{ return; }

			// Each COM object is kept in a local so the finally block can release it, even on an
			// early return.
			Microsoft.Office.Interop.Word.Selection selection = null;
			Microsoft.Office.Interop.Word.Range range = null;
			Microsoft.Office.Interop.Word.Font font = null;

			try
			{
				selection = wordApp.Selection;
				if (selection == null)
				{ return; }

				range = selection.Range;
				if (range == null)
				{ return; }

				if (expectedColorType == MinoVel.HideByColorType.HighlightColor)
				{
					Microsoft.Office.Interop.Word.WdColorIndex highlightColor = range.HighlightColorIndex;

					// wdUndefined means the range holds more than one highlight, so the user is
					// told and no colour is selected.
					if (highlightColor == Microsoft.Office.Interop.Word.WdColorIndex.wdUndefined)
					{
						MessageBox.Show(Resources._Std_Message_DifferentTextColors,
							Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

						e.IsColorSelected = false;
					}
					else if (highlightColor == Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
					{
						e.IsColorSelected = true;
						e.NoHighlightColorSelected = true;
					}
					else
					{
						e.IsColorSelected = true;
						e.SelectedColor = ColorSelector.WordColorIndexToColor((int)highlightColor);
					}
				}
				else if (expectedColorType == MinoVel.HideByColorType.FontColor)
				{
					font = range.Font;
					// Returning here leaves the event arguments untouched.
					if (font == null)
					{ return; }

					Microsoft.Office.Interop.Word.WdColor fontColor = font.Color;

					ColorType colorType = WordColorTranslator.GetColorType(fontColor);

					if (colorType == ColorType.Undefined)
					{
						MessageBox.Show(Resources._Std_Message_DifferentTextColors,
							Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

						e.IsColorSelected = false;
					}
					else if (colorType == ColorType.Automatic)
					{
						// SelectedColor is black in both branches; only custom mode also records
						// an explicit value and clears the automatic flag.
						if (colorSelectorMode == ColorSelectorMode.CustomColors)
						{
							// In custom color mode the automatic toggle is not being used.
							// For custom colors, the automatic font color is black.
							e.NonStandardColorValue = -16777216; // Black COLORREF value.
                            e.AutomaticFontColorSelected = false;
						}
						else
						{
							// Not in custom color mode, so the automatic font color toggle is in play.
							e.AutomaticFontColorSelected = true;
						}

						e.IsColorSelected = true;
						e.SelectedColor = Color.Black;
					}
					else if (colorType == ColorType.RGB)
					{
						e.IsColorSelected = true;
						e.SelectedColor = ColorSelector.VbaColorValueToColor((int)fontColor);
					}
					else if (colorType == ColorType.Theme)
					{
						// A theme colour needs the active document to resolve to RGB; with no
						// document, nothing is selected.
						Microsoft.Office.Interop.Word.Document activeDoc = null;
						try
						{
							try
							{ activeDoc = wordApp.ActiveDocument; }
							catch (System.Runtime.InteropServices.COMException) { }

							if (activeDoc != null)
							{
								Color rgbColor = WordColorTranslator.GetRgbColor(fontColor, activeDoc);

								e.IsColorSelected = true;
								e.SelectedColor = rgbColor;
								// The raw WdColor value is kept so the theme reference is not lost
								// with the RGB conversion.
								e.NonStandardColorValue = (int)fontColor;
							}
							else
							{ e.IsColorSelected = false; }
						}
						catch (Exception)
						{ e.IsColorSelected = false; }
						finally
						{
							if (activeDoc != null)
							{
								// Released here because the outer finally block does not track
								// this object.
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeDoc);
								activeDoc = null;
							}
						}
					}
				}
			}
			finally
			{
				// Released in reverse order of acquisition.
				if (font != null)
				{ JaldeNia.Office.OfficeHelpers.ReleaseComObject(font); }

				if (range != null)
				{ JaldeNia.Office.OfficeHelpers.ReleaseComObject(range); }

				if (selection != null)
				{ JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection); }
			}
		}

		#endregion --- Interface ---
	}
}
