/*
 * iGrid cell editor that shows a FontSizeSelector over the cell's text area and exchanges a float
 * with the grid through Value.
 */
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGFontSizeSelectorCellEditor : iGCellEditorBase
	{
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
				float? val = (value as float?);
				// Only a boxed float matches; null, or a boxed double or int such as 12, falls
				// back to 8.
				_editor.Value = ((val != null) ? (float)val : 8);
			}
		}


		FontSizeSelector _editor = new FontSizeSelector();
	}
}
