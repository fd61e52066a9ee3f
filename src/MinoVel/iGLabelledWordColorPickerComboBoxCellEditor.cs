/*
 * iGrid cell editor that shows a labelled Word color picker and exchanges
 * WordColorPickerComboBox.SelectedColor objects with the grid. The constructor fixes the mode and
 * label, and font-color mode also turns on custom color selection. When the grid passes null or
 * another type, the Value setter picks a fallback according to the mode and the options the
 * control has enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;
using JaldeNia.UI;

namespace MinoVel
{
	internal class iGLabelledWordColorPickerComboBoxCellEditor : iGCellEditorBase
	{
		public iGLabelledWordColorPickerComboBoxCellEditor(string labelText, ColorSelectorMode mode, string colorNoneCustomText = null)
		{
			// The mode is validated before the label, so an undefined mode throws
			// ArgumentOutOfRangeException even when the label is also invalid.
			if (!Enum.IsDefined(typeof(ColorSelectorMode), mode))
				throw new ArgumentOutOfRangeException(nameof(mode));
			if (string.IsNullOrEmpty(labelText))
				throw new ArgumentNullException(nameof(labelText));

			_comboBox = new LabelledWordColorPickerComboBox()
			{
				Mode = mode,
				Text = labelText
			};

			if (mode == ColorSelectorMode.WordFontColors)
				_comboBox.UseSelectCustomColor = true;

			// A null or empty text leaves the control's own AnyColorCustomText in place.
			if (!string.IsNullOrEmpty(colorNoneCustomText))
				_comboBox.AnyColorCustomText = colorNoneCustomText;
		}

		public override Control EditControl
		{
			get { return _comboBox; }
		}

		public override void SetBounds(System.Drawing.Rectangle textBounds, System.Drawing.Rectangle suggestedBounds)
		{
			_comboBox.Bounds = textBounds;
		}

		public override bool PassValueAsText
		{
			get { return false; }
		}

		public override object Value
		{
			get { return _comboBox.Value; }
			set
			{
				// A value of any other type becomes null here and takes the fallback path below.
				WordColorPickerComboBox.SelectedColor selColor = (value as WordColorPickerComboBox.SelectedColor);

				if (selColor != null)
				{
					_comboBox.Value = selColor;
				}
				else
				{
					if (_comboBox.Mode == ColorSelectorMode.WordHighlightColors)
					{
						// The checks run in order, so when both options are enabled,
						// do-not-highlight wins over any-color; with neither, the fallback is
						// normal yellow, RGB 255,255,0.
						if (_comboBox.UseDoNotHighlight)
							_comboBox.Value = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.DoNotHighlight, Color.Transparent, -1);
						else if (_comboBox.UseHighlightColorAny)
							_comboBox.Value = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AnyColor, Color.Transparent, -1);
						else
							_comboBox.Value = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor, Color.FromArgb(255, 255, 0), -1);
					}
					else if (_comboBox.Mode == ColorSelectorMode.WordFontColors)
					{
						// In font-color mode the fallback is the automatic font color, carried
						// with black as its color.
						_comboBox.Value = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.FromArgb(0, 0, 0), -1);
					}
					else
						_comboBox.Value = null;
				}
			}
		}


		LabelledWordColorPickerComboBox _comboBox = null;
	}
}
