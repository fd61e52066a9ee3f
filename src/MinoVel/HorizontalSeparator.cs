using System.Drawing;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// A thin horizontal line between groups of controls; its look comes from BorderStyle
    /// (Fixed3D draws an etched line).
    /// </summary>
    internal class HorizontalSeparator : Label
    {
        public HorizontalSeparator()
        {
            AutoSize = false;
            BorderStyle = BorderStyle.Fixed3D;
            Size = new Size(100, 2);
            TabStop = false;
        }
    }
}
