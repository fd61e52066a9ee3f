/*
 * iGrid cell editor that shows a labelled dropdown with two entries and exchanges a bool with the
 * grid. Inside, the dropdown holds ints typed by the private IntBool enum, where false is 0 and
 * true is -1. The converter turns those ints into English text. Value converts between bool and
 * int in both directions, and the constructor can preselect a default.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;

using TenTec.Windows.iGridLib;
using JaldeNia.UI;

namespace MinoVel
{
	internal class iGLabelledBooleanDropdownListCellEditor : iGCellEditorBase
	{
		public iGLabelledBooleanDropdownListCellEditor(string labelText, bool? defaultValue = null)
		{
			if (string.IsNullOrEmpty(labelText))
				throw new ArgumentNullException(nameof(labelText));

			_editor = new LabelledDropdownList()
			{
				Text = labelText,
				ValueType = typeof(IntBool),

				ValueToStringConverter = (int i) =>
				{
					// Any int other than the two constants is shown as an empty string.
					switch (i)
					{
						case IntFalse:
							return JaldeNia.Strings.StringHelpers.BoolToString_English(false);

						case IntTrue:
							return JaldeNia.Strings.StringHelpers.BoolToString_English(true);

						default:
							return string.Empty;
					}
				}
			};

			// With no default, the dropdown keeps its own initial value.
			if (defaultValue.HasValue)
				_editor.Value = BoolToInt(defaultValue.Value);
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
			get { return IntToBool(_editor.Value); }
			set
			{
				bool? b = (value as bool?);
				// Null, or any value that is not a boxed bool, selects false.
				_editor.Value = ((b != null) ? BoolToInt((bool)b) : BoolToInt(false));
			}
		}

		bool IntToBool(int value)
		{
			// Only -1 reads as true; 0 and any other int, including 1, read as false.
			return ((value == IntTrue) ? true : false);
		}

		int BoolToInt(bool value)
		{
			return ((value == true) ? IntTrue : IntFalse);
		}

		/// <summary>
		/// Gives the dropdown a value type whose members carry the same ints that the converter and
		/// the conversion methods use.
		/// </summary>
		enum IntBool
		{
			False = IntFalse,
			True = IntTrue
		}

		LabelledDropdownList _editor = null;

		const int IntFalse = 0;
		/// <summary>
		/// True is -1, not 1, so a stored 1 would read back as false.
		/// </summary>
		const int IntTrue = -1;
	}
}
