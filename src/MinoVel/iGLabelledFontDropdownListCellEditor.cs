/*
 * iGrid cell editor that shows a labelled font dropdown and exchanges the selected font name, a
 * string, with the grid. The constructor can preselect a font and hand the control a list of fonts
 * to give priority.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGLabelledFontDropdownListCellEditor : iGCellEditorBase
	{
		public iGLabelledFontDropdownListCellEditor(string labelText, List<string> priorityFonts, string defaultFontName = null)
		{
			if (string.IsNullOrEmpty(labelText))
				throw new ArgumentNullException(nameof(labelText));

			_editor = new LabelledFontDropdownList()
			{
				Text = labelText
			};

			// The default name is applied before the priority list is set; a null or empty name
			// leaves the control's selection unchanged.
			if (!string.IsNullOrEmpty(defaultFontName))
				_editor.SelectedFontName = defaultFontName;
			// A null list skips the call, so the control keeps its own list.
			if (priorityFonts != null)
				_editor.SetPriorityFontList(priorityFonts);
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
			get { return _editor.SelectedFontName; }
			// Anything that is not a string, including null, is passed to the control as null.
			set { _editor.SelectedFontName = (value as string); }
		}

		LabelledFontDropdownList _editor = null;
	}
}
