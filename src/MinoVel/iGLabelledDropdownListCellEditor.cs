/*
 * Generic iGrid cell editor that shows a labelled dropdown. The caller supplies the dropdown's
 * value type and an int-to-string converter for its display text. Value exchanges a plain int with
 * the grid, and the constructor can preselect a default.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;

using TenTec.Windows.iGridLib;
using JaldeNia.Strings;

namespace MinoVel
{
	internal class iGLabelledDropdownListCellEditor : iGCellEditorBase
	{
		public iGLabelledDropdownListCellEditor(Type valueType, Func<int, string> valueToStringConverter, string labelText, int defaultValue = -1)
		{
			if (valueType == null)
				throw new ArgumentNullException(nameof(valueType));
			if (valueToStringConverter == null)
				throw new ArgumentNullException(nameof(valueToStringConverter));
			// An empty label throws ArgumentNullException, the same as null.
			if (string.IsNullOrEmpty(labelText))
				throw new ArgumentNullException(nameof(labelText));

			_editor = new LabelledDropdownList()
			{
				Text = labelText,
				ValueType = valueType,
				ValueToStringConverter = valueToStringConverter
			};

			// -1 marks "no default", so -1 itself cannot be preselected here; every other int is
			// assigned.
			if (defaultValue != -1)
				_editor.Value = defaultValue;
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
				int? i = (value as int?);
				// Null or non-int input selects 0, not the -1 marker the constructor uses.
				_editor.Value = ((i != null) ? (int)i : 0);
			}
		}

		LabelledDropdownList _editor = null;
	}
}
