using System;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace JaldeNia.UI
{
    /// <summary>
    /// Hosts a result grid (Grid) whose font follows the control's font: when it changes, the
    /// grid takes it and its rows are sized again for it.
    /// </summary>
    internal class VariableFontGrid : UserControl
    {
        public VariableFontGrid()
        {
            Grid = new iGrid { Dock = DockStyle.Fill };
            Controls.Add(Grid);
        }

        public iGrid Grid { get; private set; }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Grid.Font = Font;
            Grid.DefaultRow.Height = Grid.GetPreferredRowHeight(true, true);
            Grid.Invalidate();
        }
    }
}
