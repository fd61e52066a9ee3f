/*
 * Two iGrid cell editors that edit a cell through a number-with-unit control and exchange
 * WordMeasurementValue objects, not text, with the grid. SetBounds places the control over the
 * cell's text area. The grid passes the cell value in through Value's setter and takes the result
 * from the getter. The first editor rebuilds its value by parsing the control's text, while the
 * labelled one reads its control's Value directly. Both replace null or a value of another type
 * with a zero measurement.
 */
using System;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGNumericUpDownWithUnitCellEditor : iGCellEditorBase
	{
		public iGNumericUpDownWithUnitCellEditor(decimal minValue, decimal maxValue, string units, string unitReplacementTable)
		{
			// The bounds are passed straight to the control and are not checked against each other
			// here; the unit is shown after the number.
			_editor = new NumericUpDownWithUnit()
			{
				Minimum = minValue,
				Maximum = maxValue,
				UnitBeforeNumber = false
			};

			// A null unit or null table leaves the control's own setting in place.
			if (units != null)
				_editor.Units = units;
			if (unitReplacementTable != null)
				_editor.UnitReplacementTable = unitReplacementTable;
		}

		public override Control EditControl
		{
			get { return _editor; }
		}

		/// <summary>
		/// Only textBounds is used, so the control covers the cell's text area and suggestedBounds
		/// is ignored.
		/// </summary>
		public override void SetBounds(System.Drawing.Rectangle textBounds, System.Drawing.Rectangle suggestedBounds)
		{
			_editor.Bounds = textBounds;
		}

		public override bool PassValueAsText
		{
			get { return false; }
		}

		public override object Value
		{
			// Reads the value back from the displayed text, so what the user typed must be
			// parseable; null is passed as the second argument.
			get { return WordMeasurementValue.Parse(_editor.Text, null); }
			set
			{
				// A null or non-WordMeasurementValue input shows 0 centimeters instead.
				WordMeasurementValue? val = (value as WordMeasurementValue?);
				_editor.Text = ((val != null) ? ((WordMeasurementValue)val).ToString() : new WordMeasurementValue(0.0f, WordMeasurementUnit.Centimeters).ToString());
			}
		}


		NumericUpDownWithUnit _editor = null;
	}

	internal class iGLabelledNumericUpDownWithUnitCellEditor : iGCellEditorBase
	{
		public iGLabelledNumericUpDownWithUnitCellEditor(string labelText, string units = null, string unitReplacementTable = null)
		{
			// An empty label throws ArgumentNullException, the same as null.
			if (string.IsNullOrEmpty(labelText))
				throw new ArgumentNullException(nameof(labelText));

			_editor = new LabelledNumericUpDownWithUnit()
			{
				Text = labelText
			};

			if (units != null)
				_editor.Units = units;
			if (unitReplacementTable != null)
				_editor.UnitReplacementTable = unitReplacementTable;
		}

		public override Control EditControl
		{
			get { return _editor; }
		}

		public override void SetBounds(System.Drawing.Rectangle textBounds, System.Drawing.Rectangle suggestedBounds)
		{
			_editor.Bounds = textBounds;
		}

		public override bool PassValueAsText
		{
			get { return false; }
		}

		public override object Value
		{
			get { return _editor.Value; }
			set
			{
				WordMeasurementValue? val = (value as WordMeasurementValue?);
				// A null or other-typed input becomes WordMeasurementValue.Zero.
				_editor.Value = ((val != null) ? (WordMeasurementValue)val : WordMeasurementValue.Zero);
			}
		}


		LabelledNumericUpDownWithUnit _editor = null;
	}
}
