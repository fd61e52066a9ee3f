/*
 * Subclasses supply the RTF, the tip column and the delay, while this base class handles the
 * mouse, the timer and the window. Attach hooks one grid's MouseMove and MouseLeave and first
 * detaches any earlier grid. Moving onto a new row of the tip column hides any open tip and
 * restarts a one-shot timer, and its tick calls ShowTip. The tip window and its RichTextBox are
 * built on the first show and then reused, only hidden between tips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace JaldeNia.UI
{
    /// <summary>
    /// Shows a rich text tooltip for the cells of one grid column: once the mouse has rested on
    /// such a cell for TooltipInterval milliseconds, the RTF from GenerateRtf appears in a small
    /// borderless window at GetTooltipSuggestedDisplayLocation (kept on the screen), until the
    /// mouse moves to another cell or leaves the grid.
    /// </summary>
    internal abstract class TimedGridRtfToolTipManager : IGridRtfToolTipManager
    {
        /// <summary>
        /// Used as a one-shot delay: the Tick handler stops the timer before it shows the tip.
        /// </summary>
        private readonly Timer _timer = new Timer();
        private iGrid _grid;
        /// <summary>
        /// The cell under the mouse in the tip column, or null; ShowTip shows the tip for this
        /// cell.
        /// </summary>
        private iGCell _hoveredCell;
        private Form _tipWindow;
        private RichTextBox _tipBox;

        protected TimedGridRtfToolTipManager()
        {
            // Default delay in milliseconds; subclasses may set another.
            TooltipInterval = 500;
            _timer.Tick += (sender, e) => { _timer.Stop(); ShowTip(); };
        }

        /// <summary>
        /// Only cells in this column get tips; it defaults to 0, the first column.
        /// </summary>
        public int TipColumnIndex { get; protected set; }

        public int TooltipInterval { get; protected set; }

        public virtual bool IsTooltipPermitted
        {
            get { return true; }
        }

        public abstract string GenerateRtf(iGrid grid, iGCell cell, RichTextBox richTextBox);

        public virtual Point GetTooltipSuggestedDisplayLocation(iGrid grid, iGCell cell)
        {
            Point cursor = Cursor.Position;
            // By default the tip appears below and to the right of the cursor, 12 pixels across
            // and 16 down.
            return new Point(cursor.X + 12, cursor.Y + 16);
        }

        /// <summary>
        /// Called only once, when the tip's RichTextBox is first created, so settings made here
        /// hold for every later tip.
        /// </summary>
        public virtual void ConfigureRichTextBox(RichTextBox richTextBox)
        {
        }

        /// <summary>
        /// Starts showing tooltips for a grid's cells.
        /// </summary>
        public void Attach(iGrid grid)
        {
            // Unhooks any earlier grid first, so one manager never listens to two grids.
            Detach();
            _grid = grid;
            _grid.MouseMove += OnGridMouseMove;
            _grid.MouseLeave += OnGridMouseLeave;
        }

        public void Detach()
        {
            HideTip();
            if (_grid == null) return;

            _grid.MouseMove -= OnGridMouseMove;
            _grid.MouseLeave -= OnGridMouseLeave;
            _grid = null;
        }

        private void OnGridMouseMove(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = _grid.HitTest(e.X, e.Y);
            iGCell cell = hit.RowIndex >= 0 && hit.ColumnIndex == TipColumnIndex ? _grid.Rows[hit.RowIndex].Cells[hit.ColumnIndex] : null;
            // Within the tip column, the same row means the same cell, so the open tip and the
            // running timer are left alone.
            if (cell != null && _hoveredCell != null && cell.RowIndex == _hoveredCell.RowIndex) return;

            HideTip();
            _hoveredCell = cell;
            _timer.Stop();
            if (cell != null && IsTooltipPermitted)
            {
                // Zero or a negative delay becomes 1 millisecond, because a Forms timer needs a
                // positive interval.
                _timer.Interval = System.Math.Max(1, TooltipInterval);
                _timer.Start();
            }
        }

        private void OnGridMouseLeave(object sender, EventArgs e)
        {
            _timer.Stop();
            HideTip();
            _hoveredCell = null;
        }

        private void ShowTip()
        {
            // During the delay the manager may have been detached, the mouse may have left, or
            // tips may no longer be permitted.
            if (_grid == null || _hoveredCell == null || !IsTooltipPermitted) return;

            if (_tipWindow == null)
            {
                _tipWindow = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true };
                _tipBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Info, ScrollBars = RichTextBoxScrollBars.None };
                _tipWindow.Controls.Add(_tipBox);
                ConfigureRichTextBox(_tipBox);
            }
            string rtf = GenerateRtf(_grid, _hoveredCell, _tipBox);
            // An empty RTF shows no tip at all.
            if (string.IsNullOrEmpty(rtf)) return;

            _tipBox.Rtf = rtf;
            // The plain text is measured wrapped at 500 pixels, then padding is added and the size
            // capped at 520 by 400: a 300 by 40 measure gives a 324 by 56 window.
            Size size = TextRenderer.MeasureText(_tipBox.Text, _tipBox.Font, new Size(500, 0), TextFormatFlags.WordBreak);
            _tipWindow.Size = new Size(System.Math.Min(520, size.Width + 24), System.Math.Min(400, size.Height + 16));
            // The suggested place is moved left or up as far as the tooltip would leave its screen.
            Point location = GetTooltipSuggestedDisplayLocation(_grid, _hoveredCell);
            Rectangle screen = Screen.FromPoint(location).WorkingArea;
            // Example: a 324-wide tip at X 1800, on a working area that ends at 1920, moves to X
            // 1596.
            location.X = System.Math.Max(screen.Left, System.Math.Min(location.X, screen.Right - _tipWindow.Width));
            location.Y = System.Math.Max(screen.Top, System.Math.Min(location.Y, screen.Bottom - _tipWindow.Height));
            _tipWindow.Location = location;
            _tipWindow.Show();
        }

        private void HideTip()
        {
            if (_tipWindow != null && _tipWindow.Visible) _tipWindow.Hide();
        }
    }
}
