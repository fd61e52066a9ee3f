using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	/// <summary>
	/// Editor for the paragraph special indent, such as first-line or hanging.
	/// </summary>
	internal class iGParagraphSpecialIndentSelectorCellEditor : iGCellEditorBase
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
				WordParagraphSpecialIndentValue? val = (value as WordParagraphSpecialIndentValue?);
				// A missing or mistyped value means no special indent.
				_editor.Value = ((val != null) ? (WordParagraphSpecialIndentValue)val : WordParagraphSpecialIndentValue.None);
			}
		}


		ParagraphSpecialIndentSelector _editor = new ParagraphSpecialIndentSelector();
	}
}
