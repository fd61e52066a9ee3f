/*
 * iGrid cell editor that shows a FontSpacingSelector over the cell's text area and exchanges a
 * WordFontSpacingValue with the grid through Value.
 */
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGFontSpacingSelectorCellEditor : iGCellEditorBase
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
				WordFontSpacingValue? val = (value as WordFontSpacingValue?);
				// Null, or any value that is not a boxed WordFontSpacingValue, falls back to
				// WordFontSpacingValue.Normal, so the selector always receives a value.
				_editor.Value = ((val != null) ? (WordFontSpacingValue)val : WordFontSpacingValue.Normal);
			}
		}


		FontSpacingSelector _editor = new FontSpacingSelector();
	}
}
