using System.Drawing;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A label that shows a small image (a warning or help icon) at its left and its text beside
    /// it; with AutoSize the text wraps within MaximumSize.
    /// </summary>
    internal class ImageLabel : Label
    {
        private const int ImageGap = 4;

        private int TextIndent
        {
            // The designer often reserves the image's room with a left padding; the text then
            // starts after whichever is wider.
            get { return Image == null ? Padding.Left : System.Math.Max(Padding.Left, Image.Width + ImageGap); }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int maxWidth = MaximumSize.Width > 0 ? MaximumSize.Width : int.MaxValue;
            Size text = TextRenderer.MeasureText(Text, Font, new Size(maxWidth - TextIndent - Padding.Right, 0),
                TextFormatFlags.WordBreak);
            int height = System.Math.Max(text.Height, Image == null ? 0 : Image.Height);
            return new Size(text.Width + TextIndent + Padding.Right, height + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, 0, (Height - Image.Height) / 2, Image.Width, Image.Height);
            }
            Rectangle textBounds = new Rectangle(TextIndent, Padding.Top, Width - TextIndent - Padding.Right, Height - Padding.Vertical);
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
        }
    }
}
