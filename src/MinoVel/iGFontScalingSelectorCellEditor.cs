/*
 * iGrid cell editor that shows a FontScalingSelector over the cell's text area and exchanges an
 * int with the grid through Value.
 */
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGFontScalingSelectorCellEditor : iGCellEditorBase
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
				int? val = (value as int?);
				// Null, or any value that is not a boxed int, opens the selector at 100; a boxed
				// long or double also falls back this way.
				_editor.Value = ((val != null) ? (int)val : 100);
			}
		}

		FontScalingSelector _editor = new FontScalingSelector();
	}
}
