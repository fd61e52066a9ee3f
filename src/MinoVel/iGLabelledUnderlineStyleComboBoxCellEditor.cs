/*
 * iGrid cell editor that shows a labelled underline-style combo box over the cell's text area and
 * exchanges a Word WdUnderline value with the grid through Value.
 */
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal class iGLabelledUnderlineStyleComboBoxCellEditor : iGCellEditorBase
	{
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
				WdUnderline? val = (value as WdUnderline?);
				// Only a boxed WdUnderline matches; null, or a plain boxed int, falls back to
				// wdUnderlineNone.
				_comboBox.Value = ((val != null) ? (WdUnderline)val : WdUnderline.wdUnderlineNone);
			}
		}


		LabelledUnderlineStyleComboBox _comboBox = new LabelledUnderlineStyleComboBox();
	}
}
