using System;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MinoVel
{
	/// <summary>
	/// Paragraph line spacing editor exchanging a WordParagraphLineSpacingValue.
	/// </summary>
	internal class iGParagraphLineSpacingSelectorCellEditor : iGCellEditorBase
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
				WordParagraphLineSpacingValue? val = (value as WordParagraphLineSpacingValue?);
				// A missing or mistyped value defaults to single spacing.
				_editor.Value = ((val != null) ? (WordParagraphLineSpacingValue)val : WordParagraphLineSpacingValue.Single);
			}
		}


		ParagraphLineSpacingSelector _editor = new ParagraphLineSpacingSelector();
	}
}
