// Stands in for the grid control of the library TenTec.Windows.iGridLib, written from the add-in's
// callers: a DataGridView that keeps rows, columns, scrolling, sizing and selection, and draws and
// edits the cells itself from the iGRow/iGCol/iGCell model (text, check boxes, drop-down lists,
// ellipsis and push buttons, group rows with tree buttons, custom drawing, custom cell editors).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PushButtonCells;

namespace TenTec.Windows.iGridLib
{
	/// <summary>
	/// Derives from DataGridView, so every public DataGridView member is reachable on this grid as
	/// well, from Columns and CurrentCell to the base editing and selection settings. The library's
	/// iGrid is a control of its own and not a DataGridView.
	/// </summary>
	public class iGrid : DataGridView
	{
		private const int TreeButtonSize = 9, EllipsisWidth = 18, CheckSize = 13;

		private readonly ToolTip _toolTip = new ToolTip();
		private readonly Timer _toolTipTimer = new Timer { Interval = 500 };
		private string _toolTipText;
		private int _updateCount, _lastClientWidth;
		private bool _rowMode, _staySorted, _drawAsFocused, _settingWidth, _stopping;
		private iGSelectionMode _selectionMode = iGSelectionMode.One;
		private iGRowResizeMode _rowResizeMode = iGRowResizeMode.None;
		private iGCell _editCell;
		private Control _editControl;
		private iGCellEditorBase _editEditor;
		private TextBox _textEditor;
		private ComboBox _listEditor;
		private readonly HashSet<Control> _hookedEditors = new HashSet<Control>();
		internal iGButtonCellManager ButtonCells;

		public iGrid()
		{
			Rows = new iGRowCollection(this);
			Cols = new iGColCollection(this);
			Cells = new iGCellCollection(this);
			Header = new iGHeader(this);
			RowHeader = new iGRowHeader(this);
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			AutoGenerateColumns = false;
			base.ReadOnly = true;
			_toolTipTimer.Tick += (sender, e) =>
			{
				_toolTipTimer.Stop();
				if (string.IsNullOrEmpty(_toolTipText))
					return;
				// Kept on the screen (Mono's ToolTip.Show does not move it): the tip is its text plus a border.
				Point at = MousePosition + new Size(0, 20);
				Size size = TextRenderer.MeasureText(_toolTipText, DefaultFont) + new Size(4, 3);
				Rectangle screen = Screen.FromPoint(at).WorkingArea;
				at = new Point(Math.Max(screen.Left, Math.Min(at.X, screen.Right - size.Width)), at.Y + size.Height > screen.Bottom ? MousePosition.Y - size.Height : at.Y);
				_toolTip.Show(_toolTipText, this, PointToClient(at), 5000);
			};
			EditMode = DataGridViewEditMode.EditProgrammatically;
			RowHeadersVisible = false;
			ShowCellToolTips = false;
			BackgroundColor = SystemColors.Window;
			StandardTab = true;
			DoubleBuffered = true;
			base.MultiSelect = false;
			base.SelectionMode = DataGridViewSelectionMode.CellSelect;
		}

		#region Properties

		public new iGRowCollection Rows { get; }
		internal DataGridViewRowCollection DgvRows => base.Rows;
		public iGColCollection Cols { get; }
		public iGCellCollection Cells { get; }
		public iGHeader Header { get; }
		public iGRowHeader RowHeader { get; }
		public iGColPattern DefaultCol { get; } = new iGColPattern();
		public iGRowPattern DefaultRow { get; } = new iGRowPattern();
		public iGRowPattern DefaultAutoGroupRow { get; } = new iGRowPattern();
		public iGSortObject SortObject { get; } = new iGSortObject();
		public ScrollBar VScrollBar => VerticalScrollBar;
		public int BorderWidth => 1;
		public bool FocusRect { get; set; } = true;
		public bool AutoResizeCols { get; set; }
		public bool ProcessTab { get => !StandardTab; set => StandardTab = !value; }
		public Color SelCellsBackColor { get; set; } = SystemColors.Highlight;
		public Color SelCellsForeColor { get; set; } = SystemColors.HighlightText;
		public Color SelCellsBackColorNoFocus { get; set; } = SystemColors.Control;
		public Color SelCellsForeColorNoFocus { get; set; } = SystemColors.ControlText;

		/// <summary>Whole rows are selected and current rather than single cells.</summary>
		public bool RowMode
		{
			get => _rowMode;
			set { _rowMode = value; base.SelectionMode = value ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
		}

		public new iGSelectionMode SelectionMode
		{
			get => _selectionMode;
			set { _selectionMode = value; base.MultiSelect = value != iGSelectionMode.One; }
		}

		public iGRowResizeMode RowResizeMode
		{
			get => _rowResizeMode;
			set { _rowResizeMode = value; AllowUserToResizeRows = value != iGRowResizeMode.None; }
		}

		/// <summary>While true the rows are sorted again by SortObject after each change made here.</summary>
		public bool StaySorted
		{
			get => _staySorted;
			set { _staySorted = value; if (value) SortNow(); }
		}

		/// <summary>Draws the selection in the focused colours while the grid has no focus.</summary>
		public bool DrawAsFocused
		{
			get => _drawAsFocused;
			set { _drawAsFocused = value; Invalidate(); }
		}

		public iGRow CurRow => CurrentCell == null ? null : Rows[CurrentCell.RowIndex];
		public iGCell CurCell => CurrentCell == null ? null : Rows[CurrentCell.RowIndex].Cells[CurrentCell.ColumnIndex];

		public new iGSelectedRowsCollection SelectedRows => new iGSelectedRowsCollection(RowMode
			? base.SelectedRows.Cast<DataGridViewRow>().Select(r => (iGRow)r.Tag)
			: base.SelectedCells.Cast<DataGridViewCell>().Select(c => Rows[c.RowIndex]).Distinct());

		public new iGSelectedCellsCollection SelectedCells => new iGSelectedCellsCollection(
			base.SelectedCells.Cast<DataGridViewCell>().Select(c => Rows[c.RowIndex].Cells[c.ColumnIndex]));

		#endregion

		#region Events

		public event iGRequestEditEventHandler RequestEdit;
		public event iGBeforeCommitEditEventHandler BeforeCommitEdit;
		public event iGAfterCommitEditEventHandler AfterCommitEdit;
		public event iGBeforeRowStateChangedEventHandler BeforeRowStateChanged;
		public event iGRequestCellToolTipTextEventHandler RequestCellToolTipText;
		public event iGCustomDrawCellEventHandler CustomDrawCellForeground;
		public event iGCustomDrawCellGetHeightEventHandler CustomDrawCellGetHeight;
		public event iGCustomDrawCellGetWidthEventHandler CustomDrawCellGetWidth;

		protected virtual void OnRequestEdit(iGRequestEditEventArgs e) => RequestEdit?.Invoke(this, e);
		private void OnBeforeCommitEdit(iGBeforeCommitEditEventArgs e) => BeforeCommitEdit?.Invoke(this, e);
		protected virtual void OnAfterCommitEdit(iGAfterCommitEditEventArgs e) => AfterCommitEdit?.Invoke(this, e);
		protected virtual void OnBeforeRowStateChanged(iGBeforeRowStateChangedEventArgs e) => BeforeRowStateChanged?.Invoke(this, e);
		protected virtual void OnRequestCellToolTipText(iGRequestCellToolTipTextEventArgs e) => RequestCellToolTipText?.Invoke(this, e);
		private void OnCustomDrawCellForeground(iGCustomDrawCellEventArgs e) => CustomDrawCellForeground?.Invoke(this, e);
		private void OnCustomDrawCellGetHeight(iGCustomDrawCellGetHeightEventArgs e) => CustomDrawCellGetHeight?.Invoke(this, e);
		private void OnCustomDrawCellGetWidth(iGCustomDrawCellGetWidthEventArgs e) => CustomDrawCellGetWidth?.Invoke(this, e);
		/// <summary>
		/// Empty in this stub: a double click reaches only an override, and no event is raised. The
		/// library's grid raises its CellDoubleClick event from here.
		/// </summary>
		protected virtual void OnCellDoubleClick(iGCellDoubleClickEventArgs e) { }
		/// <summary>
		/// Empty in this stub: an ellipsis button click reaches only an override, and no event is
		/// raised. The library's grid raises its CellEllipsisButtonClick event from here.
		/// </summary>
		protected virtual void OnCellEllipsisButtonClick(iGEllipsisButtonClickEventArgs e) { }
		/// <summary>
		/// Empty in this stub, and the event arguments it gets carry no data. The library's grid
		/// raises its ColWidthEndChange event from here.
		/// </summary>
		protected virtual void OnColWidthEndChange(iGColWidthEventArgs e) { }

		#endregion

		#region Methods

		/// <summary>
		/// Only counts nesting in this stub, and painting goes on during an update. Only
		/// InvalidateRow and sorting wait for the last EndUpdate. The library's BeginUpdate holds
		/// back redrawing until the matching EndUpdate.
		/// </summary>
		public void BeginUpdate() => _updateCount++;

		public void EndUpdate()
		{
			if (_updateCount > 0 && --_updateCount == 0)
			{
				if (_staySorted)
					SortNow();
				Invalidate();
			}
		}

		/// <summary>Height of a one-line row: the largest of the grid's and the columns' cell fonts,
		/// plus the default content indent and the border.</summary>
		public int GetPreferredRowHeight(bool useCellFonts, bool useRowTextFont)
		{
			// useRowTextFont is never read in this stub, so a row text cell's font never adds to
			// the height. In the library that argument brings the row text font into the
			// measurement.
			int h = Font.Height;
			var styles = new List<iGCellStyle> { DefaultCol.CellStyle };
			if (useCellFonts)
				styles.AddRange(Cols.Cast<iGCol>().Select(c => c.CellStyle));
			foreach (iGCellStyle s in styles)
				if (s?.Font != null)
					h = Math.Max(h, s.Font.Height);
			iGIndent ind = DefaultCol.CellStyle?._contentIndent ?? iGIndent.Standard;
			return h + ind.Top + ind.Bottom + BorderWidth;
		}

		public void PerformAction(iGActions action)
		{
			List<int> rows = Enumerable.Range(0, DgvRows.Count).Where(i => DgvRows[i].Visible).ToList();
			List<int> cols = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Index).ToList();
			if (rows.Count == 0 || cols.Count == 0)
				return;
			int r = rows.IndexOf(CurrentCell?.RowIndex ?? -1), c = cols.IndexOf(CurrentCell?.ColumnIndex ?? -1);
			switch (action)
			{
				case iGActions.FirstCell: r = 0; c = 0; break;
				case iGActions.DownRowSelectFirstColumn: r = Math.Min(r + 1, rows.Count - 1); c = 0; break;
				case iGActions.UpRowSelectFirstColumn: r = Math.Max(r - 1, 0); c = 0; break;
				case iGActions.NextInRow:
					if (r < 0) { r = 0; c = 0; }
					else if (c + 1 < cols.Count) c++;
					else if (r + 1 < rows.Count) { r++; c = 0; }
					break;
				case iGActions.PrevInRow:
					if (r < 0) { r = 0; c = 0; }
					else if (c > 0) c--;
					else if (r > 0) { r--; c = cols.Count - 1; }
					break;
			}
			StopEditing(true);
			CurrentCell = DgvRows[rows[r]].Cells[cols[Math.Max(c, 0)]];
		}

		#endregion

		#region Styles and cell content

		private static IEnumerable<iGCellStyle> StyleChain(iGCell cell, iGCellStyle last)
		{
			yield return cell.Style;
			yield return cell.Row.CellStyle;
			if (cell.Col != null)
				yield return cell.Col.CellStyle;
			yield return last;
		}

		internal T Pick<T>(iGCell cell, Func<iGCellStyle, T> get, Func<T, bool> isSet, T fallback)
		{
			foreach (iGCellStyle s in StyleChain(cell, DefaultCol.CellStyle))
				if (s != null && isSet(get(s)))
					return get(s);
			return fallback;
		}

		private iGBool PickBool(iGCell c, Func<iGCellStyle, iGBool> get) => Pick(c, get, v => v != iGBool.NotSet, iGBool.NotSet);
		private iGContentAlignment PickAlign(iGCell c, Func<iGCellStyle, iGContentAlignment> get, iGContentAlignment fallback) => Pick(c, get, v => v != iGContentAlignment.NotSet, fallback);
		private iGCellTypeFlags TypeFlags(iGCell c) => Pick(c, s => s._typeFlags, v => v.HasValue, null) ?? iGCellTypeFlags.Default;
		private iGIndent Indent(iGCell c) => Pick(c, s => s._contentIndent, v => v.HasValue, null) ?? iGIndent.Standard;
		private bool IsCheck(iGCell c) => Pick(c, s => s.Type, v => v != iGCellType.NotSet, iGCellType.Text) == iGCellType.Check;
		private bool IsEnabled(iGCell c) => PickBool(c, s => s.Enabled) != iGBool.False;
		private bool IsButton(iGCell c) => ButtonCells != null && c.Col != null && Equals(c.Col.Tag, iGButtonCellManager.ButtonColTag);
		private bool IsCustomDrawn(iGCell c) => ((Pick(c, s => s._customDrawFlags, v => v.HasValue, null) ?? 0) & iGCustomDrawFlags.Foreground) != 0;
		private iGCellEditorBase Editor(iGCell c) => Pick(c, s => s.CustomEditor, v => v != null, null);
		private iGDropDownList DropDown(iGCell c) => Pick(c, s => s.DropDownControl, v => v != null, null);

		/// <summary>The text a cell shows: its drop-down list's text for the value, or the value
		/// formatted with the style's FormatString and FormatProvider.</summary>
		internal string GetText(iGCell cell)
		{
			object v = cell.Value;
			string listText = DropDown(cell)?.GetText(v);
			if (listText != null || v == null)
				return listText ?? "";
			IFormatProvider provider = Pick(cell, s => s.FormatProvider, p => p != null, null);
			string format = Pick(cell, s => s.FormatString, f => f != null, null);
			if (format != null)
				try { return string.Format(provider, format, v); }
				catch (FormatException) { }
			return v is IFormattable f2 ? f2.ToString(null, provider) : v.ToString();
		}

		private static CheckState CheckOf(object v, bool threeState)
		{
			switch (v)
			{
				case null: return CheckState.Unchecked;
				case bool b: return b ? CheckState.Checked : CheckState.Unchecked;
				case CheckState s: return s == CheckState.Indeterminate && !threeState ? CheckState.Checked : s;
				case IConvertible n when !(v is string) && !(v is Enum):
					double d = n.ToDouble(CultureInfo.InvariantCulture);
					return d == 0 ? CheckState.Unchecked : d == 2 && threeState ? CheckState.Indeterminate : CheckState.Checked;
				default: return CheckState.Checked;
			}
		}

		/// <summary>The next value of a check cell: CheckState values cycle (through Indeterminate
		/// in three-state cells), anything else becomes a bool.</summary>
		private static object Toggled(object v, bool threeState)
		{
			if (v is CheckState s)
				return s == CheckState.Unchecked ? CheckState.Checked : s == CheckState.Checked && threeState ? CheckState.Indeterminate : CheckState.Unchecked;
			return CheckOf(v, false) != CheckState.Checked;
		}

		#endregion

		#region Layout helpers

		internal void InvalidateRow(iGRow row)
		{
			if (_updateCount == 0 && row.Index >= 0)
				InvalidateRow(row.Index);
		}

		/// <summary>The row's rectangle over all its columns, in client coordinates, scrolled.</summary>
		internal Rectangle GetRowBounds(iGRow row)
		{
			Rectangle r = row.Index < 0 ? Rectangle.Empty : GetRowDisplayRectangle(row.Index, false);
			int x = (RowHeadersVisible ? RowHeadersWidth : 0) - HorizontalScrollingOffset;
			int w = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Sum(c => c.Width);
			return new Rectangle(x, r.Y, w, r.Height);
		}

		private Rectangle TreeButtonBounds(iGRow row)
		{
			Rectangle r = GetRowBounds(row);
			return new Rectangle(r.X + 4, r.Y + (r.Height - TreeButtonSize) / 2, TreeButtonSize, TreeButtonSize);
		}

		private static Rectangle EllipsisBounds(Rectangle cell) => new Rectangle(cell.Right - EllipsisWidth, cell.Y + 1, EllipsisWidth - 1, cell.Height - 2);

		private static Rectangle Align(Rectangle r, Size size, iGContentAlignment a)
		{
			int col = ((int)a - 1) % 3, line = ((int)a - 1) / 3;
			int x = col == 0 ? r.X : col == 1 ? r.X + (r.Width - size.Width) / 2 : r.Right - size.Width;
			int y = line == 0 ? r.Y : line == 1 ? r.Y + (r.Height - size.Height) / 2 : r.Bottom - size.Height;
			return new Rectangle(new Point(x, y), size);
		}

		private static TextFormatFlags TextFlags(iGContentAlignment a, bool wrap)
		{
			int col = ((int)a - 1) % 3, line = ((int)a - 1) / 3;
			TextFormatFlags f = TextFormatFlags.NoPrefix | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			f |= col == 0 ? TextFormatFlags.Left : col == 1 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
			return f | (line == 0 ? TextFormatFlags.Top : line == 1 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom);
		}

		private Rectangle CheckBounds(iGCell c, Rectangle cellRect) =>
			Align(Indent(c).Deflate(cellRect), new Size(CheckSize, CheckSize), PickAlign(c, s => s.ImageAlign, iGContentAlignment.MiddleCenter));

		internal void SetColWidth(iGCol col, int width)
		{
			_settingWidth = true;
			try { col.Column.Width = Math.Max(width, col.Column.MinimumWidth); }
			finally { _settingWidth = false; }
		}

		/// <summary>The height the row's content needs: one line per cell, or the wrapped text where
		/// the style asks for word wrap, or what custom drawing asks for.</summary>
		internal int GetAutoHeight(iGRow row)
		{
			if (row.Type != iGRowType.Normal)
			{
				iGIndent ind = Indent(row.RowTextCell);
				return row.RowTextCell.EffectiveFont.Height + ind.Top + ind.Bottom + BorderWidth;
			}
			int h = 0;
			foreach (iGCol col in Cols)
			{
				if (!col.Visible)
					continue;
				iGCell cell = row.GetCell(col);
				iGIndent ind = Indent(cell);
				Font font = cell.EffectiveFont;
				int ch;
				if (IsCustomDrawn(cell))
				{
					var e = new iGCustomDrawCellGetHeightEventArgs(row.Index, col.Index, font.Height + ind.Top + ind.Bottom);
					OnCustomDrawCellGetHeight(e);
					ch = e.Height;
				}
				else if (IsCheck(cell))
					ch = CheckSize + ind.Top + ind.Bottom;
				else
				{
					bool wrap = (Pick(cell, s => s._textFormatFlags, v => v.HasValue, null) ?? 0).HasFlag(iGStringFormatFlags.WordWrap);
					int w = col.Width - ind.Left - ind.Right - BorderWidth - (TypeFlags(cell).HasFlag(iGCellTypeFlags.HasEllipsisButton) ? EllipsisWidth : 0);
					Size size = TextRenderer.MeasureText(GetText(cell), font, new Size(wrap ? Math.Max(w, 1) : int.MaxValue, int.MaxValue),
						TextFormatFlags.NoPrefix | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine));
					ch = Math.Max(size.Height, font.Height) + ind.Top + ind.Bottom;
				}
				h = Math.Max(h, ch);
			}
			return (h == 0 ? DefaultRow.Height : h) + BorderWidth;
		}

		#endregion

		#region Painting

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count || e.RowIndex >= DgvRows.Count)
				return;
			if (e.RowIndex < 0)
			{
				PaintHeader(e);
				return;
			}
			iGRow row = Rows[e.RowIndex];
			Graphics g = e.Graphics;
			Rectangle b = e.CellBounds;
			bool focused = ContainsFocus || _drawAsFocused;
			bool selected = row.Type == iGRowType.Normal ? (e.State & DataGridViewElementStates.Selected) != 0 : row.Selected;
			iGCell cell = row.Type == iGRowType.Normal ? row.GetCell(Cols[e.ColumnIndex]) : row.RowTextCell;
			bool enabled = IsEnabled(cell);
			Color back = selected ? (focused ? SelCellsBackColor : SelCellsBackColorNoFocus) : cell.EffectiveBackColor;
			Color fore = !enabled ? SystemColors.GrayText : selected ? (focused ? SelCellsForeColor : SelCellsForeColorNoFocus) : cell.EffectiveForeColor;
			using (var brush = new SolidBrush(back))
				g.FillRectangle(brush, b);
			using (var pen = new Pen(GridColor))
			{
				g.DrawLine(pen, b.Left, b.Bottom - 1, b.Right - 1, b.Bottom - 1);
				if (row.Type == iGRowType.Normal)
					g.DrawLine(pen, b.Right - 1, b.Top, b.Right - 1, b.Bottom - 1);
			}
			var rect = new Rectangle(b.X, b.Y, b.Width - 1, b.Height - 1);
			if (row.Type != iGRowType.Normal)
				PaintGroupRow(g, b, row, fore);
			else if (IsCustomDrawn(cell))
				OnCustomDrawCellForeground(new iGCustomDrawCellEventArgs(e.RowIndex, e.ColumnIndex, g, rect, selected,
					enabled ? iGControlState.Normal : iGControlState.Disabled));
			else
				PaintContent(g, rect, cell, fore, enabled);
			if (FocusRect && !RowMode && focused && row.Type == iGRowType.Normal && CurrentCell != null && CurrentCell.RowIndex == e.RowIndex && CurrentCell.ColumnIndex == e.ColumnIndex)
				ControlPaint.DrawFocusRectangle(g, rect);
			e.Handled = true;
		}

		private void PaintContent(Graphics g, Rectangle rect, iGCell cell, Color fore, bool enabled)
		{
			Rectangle r = Indent(cell).Deflate(rect);
			if (IsButton(cell))
			{
				Rectangle btn = Rectangle.Inflate(rect, -1, -1);
				ControlPaint.DrawButton(g, btn, enabled ? ButtonState.Normal : ButtonState.Inactive);
				TextRenderer.DrawText(g, GetText(cell), Font, btn, enabled ? SystemColors.ControlText : SystemColors.GrayText, TextFlags(iGContentAlignment.MiddleCenter, false));
				return;
			}
			if (IsCheck(cell))
			{
				bool three = TypeFlags(cell).HasFlag(iGCellTypeFlags.ThreeStateCheckBox);
				CheckState state = CheckOf(cell.Value, three);
				ButtonState bs = ButtonState.Flat | (enabled ? 0 : ButtonState.Inactive) | (state != CheckState.Unchecked ? ButtonState.Checked : 0);
				if (state == CheckState.Indeterminate)
					ControlPaint.DrawMixedCheckBox(g, CheckBounds(cell, rect), bs);
				else
					ControlPaint.DrawCheckBox(g, CheckBounds(cell, rect), bs);
				return;
			}
			if (TypeFlags(cell).HasFlag(iGCellTypeFlags.HasEllipsisButton))
			{
				Rectangle btn = EllipsisBounds(rect);
				ControlPaint.DrawButton(g, btn, enabled ? ButtonState.Normal : ButtonState.Inactive);
				TextRenderer.DrawText(g, "...", Font, btn, SystemColors.ControlText, TextFlags(iGContentAlignment.MiddleCenter, false));
				r.Width = Math.Max(0, btn.X - r.X - 1);
			}
			ImageList images = Pick(cell, s => s.ImageList, v => v != null, null);
			if (images != null && cell.ImageIndex >= 0 && cell.ImageIndex < images.Images.Count)
			{
				Rectangle ir = Align(r, images.ImageSize, PickAlign(cell, s => s.ImageAlign, iGContentAlignment.MiddleLeft));
				g.DrawImage(images.Images[cell.ImageIndex], ir);
				r = new Rectangle(ir.Right + 2, r.Y, Math.Max(0, r.Right - ir.Right - 2), r.Height);
			}
			bool wrap = (Pick(cell, s => s._textFormatFlags, v => v.HasValue, null) ?? 0).HasFlag(iGStringFormatFlags.WordWrap);
			TextRenderer.DrawText(g, GetText(cell), cell.EffectiveFont, r, fore, TextFlags(PickAlign(cell, s => s.TextAlign, iGContentAlignment.MiddleLeft), wrap));
		}

		/// <summary>Draws the part of a group row's text (and tree button) that falls in one cell.</summary>
		private void PaintGroupRow(Graphics g, Rectangle cellBounds, iGRow row, Color fore)
		{
			iGCell cell = row.RowTextCell;
			GraphicsState saved = g.Save();
			g.SetClip(cellBounds, CombineMode.Intersect);
			Rectangle r = GetRowBounds(row);
			r = new Rectangle(r.X, cellBounds.Y, r.Width, cellBounds.Height - 1);
			if (row.TreeButton == iGTreeButtonState.Visible)
			{
				Rectangle box = TreeButtonBounds(row);
				box.Y = cellBounds.Y + (cellBounds.Height - TreeButtonSize) / 2;
				g.FillRectangle(SystemBrushes.Window, box);
				g.DrawRectangle(SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
				int mid = box.Y + box.Height / 2, cx = box.X + box.Width / 2;
				g.DrawLine(SystemPens.ControlText, box.X + 2, mid, box.Right - 3, mid);
				if (!row.Expanded)
					g.DrawLine(SystemPens.ControlText, cx, box.Y + 2, cx, box.Bottom - 3);
				r = new Rectangle(box.Right + 4, r.Y, Math.Max(0, r.Right - box.Right - 4), r.Height);
			}
			r = Indent(cell).Deflate(r);
			TextRenderer.DrawText(g, GetText(cell), cell.EffectiveFont, r, fore, TextFlags(PickAlign(cell, s => s.TextAlign, iGContentAlignment.MiddleLeft), false));
			g.Restore(saved);
		}

		private void PaintHeader(DataGridViewCellPaintingEventArgs e)
		{
			e.PaintBackground(e.ClipBounds, false);
			iGCol col = Cols[e.ColumnIndex];
			iGColHdrStyle style = col.ColHdrStyle ?? DefaultCol.ColHdrStyle;
			iGContentAlignment align = style.TextAlign != iGContentAlignment.NotSet ? style.TextAlign : DefaultCol.ColHdrStyle?.TextAlign ?? 0;
			var r = new Rectangle(e.CellBounds.X + 3, e.CellBounds.Y + 1, e.CellBounds.Width - 6, e.CellBounds.Height - 2);
			KeyValuePair<iGCol, iGSortOrder> key = SortObject.Keys.FirstOrDefault(k => k.Key == col);
			if (key.Key != null)
			{
				int x = r.Right - 8, y = r.Y + r.Height / 2;
				Point[] glyph = key.Value == iGSortOrder.Ascending
					? new[] { new Point(x, y + 2), new Point(x + 8, y + 2), new Point(x + 4, y - 2) }
					: new[] { new Point(x, y - 2), new Point(x + 8, y - 2), new Point(x + 4, y + 2) };
				e.Graphics.FillPolygon(SystemBrushes.ControlDark, glyph);
				r.Width -= 12;
			}
			TextRenderer.DrawText(e.Graphics, col.Text, style.Font ?? Font, r, style.ForeColor.IsEmpty ? SystemColors.ControlText : style.ForeColor,
				TextFlags(align == iGContentAlignment.NotSet ? iGContentAlignment.MiddleLeft : align, false));
			e.Handled = true;
		}

		#endregion

		#region Editing

		/// <summary>Starts editing a cell: asks RequestEdit, then toggles a check cell, or shows the
		/// cell's custom editor, drop-down list or a text box over the cell.</summary>
		private bool TryEdit(iGCell cell, string initialText = null)
		{
			StopEditing(true);
			if (cell == null || cell.Col == null || cell.Row.Type != iGRowType.Normal || cell.RowIndex < 0 || !IsEnabled(cell) || IsButton(cell))
				return false;
			bool check = IsCheck(cell);
			iGCellEditorBase editor = Editor(cell);
			if (!check && editor == null && PickBool(cell, s => s.ReadOnly) == iGBool.True)
				return false;
			var request = new iGRequestEditEventArgs(cell.RowIndex, cell.ColIndex);
			OnRequestEdit(request);
			if (!request.DoDefault)
				return false;
			if (check)
			{
				Commit(cell, Toggled(cell.Value, TypeFlags(cell).HasFlag(iGCellTypeFlags.ThreeStateCheckBox)));
				return true;
			}
			Rectangle bounds = GetCellDisplayRectangle(cell.ColIndex, cell.RowIndex, false);
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return false;
			Control control;
			iGDropDownList list = DropDown(cell);
			if (editor != null)
			{
				editor.Value = editor.PassValueAsText ? GetText(cell) : cell.Value;
				control = editor.EditControl;
			}
			else if (list != null)
			{
				_listEditor = _listEditor ?? new ComboBox();
				_listEditor.Items.Clear();
				foreach (iGDropDownListItem item in list.Items)
					_listEditor.Items.Add(item);
				_listEditor.DropDownStyle = TypeFlags(cell).HasFlag(iGCellTypeFlags.AllowEditing) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
				_listEditor.SelectedItem = list.Items.Cast<iGDropDownListItem>().FirstOrDefault(i => Equals(i.Value, cell.Value));
				if (_listEditor.SelectedIndex < 0 && _listEditor.DropDownStyle == ComboBoxStyle.DropDown)
					_listEditor.Text = GetText(cell);
				control = _listEditor;
			}
			else
			{
				_textEditor = _textEditor ?? new TextBox { BorderStyle = BorderStyle.None };
				_textEditor.Text = initialText ?? GetText(cell);
				control = _textEditor;
			}
			control.Font = cell.EffectiveFont;
			if (_hookedEditors.Add(control))
				control.Leave += OnEditorLeave;
			if (control.Parent != this)
				Controls.Add(control);
			_editCell = cell;
			_editEditor = editor;
			_editControl = control;
			if (editor != null)
				editor.SetBounds(Indent(cell).Deflate(bounds), bounds);
			else
				control.Bounds = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
			control.Visible = true;
			control.BringToFront();
			control.Focus();
			if (!control.ContainsFocus)
				control.SelectNextControl(null, true, true, true, false);
			if (control == _textEditor)
				_textEditor.Select(initialText == null ? 0 : _textEditor.TextLength, initialText == null ? _textEditor.TextLength : 0);
			return true;
		}

		private void OnEditorLeave(object sender, EventArgs e)
		{
			if (sender == _editControl && IsHandleCreated)
				BeginInvoke((Action)(() =>
				{
					if (sender == _editControl && !_editControl.ContainsFocus)
						StopEditing(true);
				}));
		}

		/// <summary>Ends editing, taking the editor's value into the cell when <paramref name="commit"/> is set.</summary>
		internal void StopEditing(bool commit)
		{
			if (_editCell == null || _stopping)
				return;
			_stopping = true;
			try
			{
				iGCell cell = _editCell;
				Control control = _editControl;
				object value = commit ? EditorValue(cell) : null;
				_editCell = null;
				_editControl = null;
				_editEditor = null;
				bool hadFocus = control.ContainsFocus;
				control.Visible = false;
				Controls.Remove(control);
				if (hadFocus)
					Focus();
				if (commit && cell.RowIndex >= 0)
					Commit(cell, value);
			}
			finally
			{
				_stopping = false;
			}
		}

		private object EditorValue(iGCell cell)
		{
			if (_editEditor != null)
				return _editEditor.Value;
			if (_editControl == _listEditor)
				return _listEditor.SelectedItem is iGDropDownListItem item ? item.Value
					: _listEditor.DropDownStyle == ComboBoxStyle.DropDown ? _listEditor.Text : cell.Value;
			string text = _textEditor.Text;
			if (cell.Value == null || cell.Value is string)
				return text;
			try { return Convert.ChangeType(text, cell.Value.GetType(), CultureInfo.CurrentCulture); }
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { return text; }
		}

		private void Commit(iGCell cell, object value)
		{
			OnBeforeCommitEdit(new iGBeforeCommitEditEventArgs(cell.RowIndex, cell.ColIndex));
			cell.Value = value;
			OnAfterCommitEdit(new iGAfterCommitEditEventArgs(cell.RowIndex, cell.ColIndex));
			if (_staySorted && _updateCount == 0)
				SortNow();
		}

		#endregion

		#region Sorting

		internal void SortNow()
		{
			if (SortObject.Count == 0 || DgvRows.Count < 2 || _updateCount > 0)
				return;
			StopEditing(true);
			Sort(new RowComparer(this));
		}

		private class RowComparer : IComparer
		{
			private readonly iGrid _grid;
			public RowComparer(iGrid grid) { _grid = grid; }

			public int Compare(object x, object y)
			{
				iGRow a = (iGRow)((DataGridViewRow)x).Tag, b = (iGRow)((DataGridViewRow)y).Tag;
				foreach (KeyValuePair<iGCol, iGSortOrder> key in _grid.SortObject.Keys)
				{
					iGCell ca = a.GetCell(key.Key), cb = b.GetCell(key.Key);
					int result;
					switch (key.Key.SortType)
					{
						case iGSortType.NumericAscending:
							result = ca.Value is IComparable va && cb.Value != null && va.GetType() == cb.Value.GetType()
								? va.CompareTo(cb.Value) : CompareText(_grid.GetText(ca), _grid.GetText(cb), false);
							break;
						default:
							result = CompareText(_grid.GetText(ca), _grid.GetText(cb), key.Key.SortType == iGSortType.StringNumeric);
							break;
					}
					if (result != 0)
						return key.Value == iGSortOrder.Ascending ? result : -result;
				}
				return 0;
			}

			/// <summary>Compares ignoring case; with <paramref name="numeric"/>, runs of digits compare as numbers.</summary>
			private static int CompareText(string a, string b, bool numeric)
			{
				int i = 0, j = 0;
				while (numeric && i < a.Length && j < b.Length)
				{
					if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
					{
						int si = i, sj = j;
						while (i < a.Length && char.IsDigit(a[i])) i++;
						while (j < b.Length && char.IsDigit(b[j])) j++;
						string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
						int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
						if (c != 0) return c;
					}
					else
					{
						int c = string.Compare(a, i, b, j, 1, StringComparison.CurrentCultureIgnoreCase);
						if (c != 0) return c;
						i++; j++;
					}
				}
				return string.Compare(a.Substring(Math.Min(i, a.Length)), b.Substring(Math.Min(j, b.Length)), StringComparison.CurrentCultureIgnoreCase);
			}
		}

		#endregion

		#region DataGridView overrides: mouse, keyboard, sizing

		private void ToggleGroup(iGRow row)
		{
			var e = new iGBeforeRowStateChangedEventArgs(row.Index);
			OnBeforeRowStateChanged(e);
			if (e.DoDefault)
				row.Expanded = !row.Expanded;
		}

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= DgvRows.Count)
				return;
			iGRow row = Rows[e.RowIndex];
			Rectangle cellRect = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			Point p = new Point(cellRect.X + e.X, cellRect.Y + e.Y);
			if (row.Type != iGRowType.Normal)
			{
				if (row.TreeButton == iGTreeButtonState.Visible && p.X < TreeButtonBounds(row).Right + 2)
					ToggleGroup(row);
				return;
			}
			iGCell cell = row.GetCell(Cols[e.ColumnIndex]);
			if (!IsEnabled(cell))
				return;
			if (IsButton(cell))
				ButtonCells.RaiseCellButtonClicked(e.RowIndex, e.ColumnIndex);
			else if (TypeFlags(cell).HasFlag(iGCellTypeFlags.HasEllipsisButton) && EllipsisBounds(cellRect).Contains(p))
				OnCellEllipsisButtonClick(new iGEllipsisButtonClickEventArgs(e.RowIndex, e.ColumnIndex));
			else if (IsCheck(cell) ? Rectangle.Inflate(CheckBounds(cell, cellRect), 3, 3).Contains(p)
				: Editor(cell) != null || PickBool(cell, s => s.SingleClickEdit) == iGBool.True)
				TryEdit(cell);
		}

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			base.OnCellDoubleClick(e);
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= DgvRows.Count)
				return;
			iGRow row = Rows[e.RowIndex];
			if (row.Type != iGRowType.Normal)
			{
				if (row.TreeButton != iGTreeButtonState.Visible || PointToClient(MousePosition).X >= TreeButtonBounds(row).Right + 2)
					ToggleGroup(row);
				return;
			}
			OnCellDoubleClick(new iGCellDoubleClickEventArgs(e.RowIndex, e.ColumnIndex));
			iGCell cell = row.GetCell(Cols[e.ColumnIndex]);
			if (_editCell == null && !IsCheck(cell) && Editor(cell) == null && !TypeFlags(cell).HasFlag(iGCellTypeFlags.HasEllipsisButton))
				TryEdit(cell);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			iGCell cell = CurCell;
			if (_editCell == null && cell != null && cell.Row.Type == iGRowType.Normal && !e.Control && !e.Alt
				&& (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Space && IsCheck(cell)) && TryEdit(cell))
			{
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			iGCell cell = CurCell;
			if (!e.Handled && _editCell == null && !char.IsControl(e.KeyChar) && cell != null && cell.Row.Type == iGRowType.Normal
				&& !IsCheck(cell) && Editor(cell) == null && DropDown(cell) == null && !TypeFlags(cell).HasFlag(iGCellTypeFlags.HasEllipsisButton))
				e.Handled = TryEdit(cell, e.KeyChar.ToString());
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (_editCell != null)
			{
				Keys key = keyData & Keys.KeyCode;
				if (key == Keys.Escape)
				{
					StopEditing(false);
					return true;
				}
				if (key == Keys.Enter && !(_editControl is ComboBox combo && combo.DroppedDown))
				{
					StopEditing(true);
					return true;
				}
				if (key == Keys.Tab)
					StopEditing(true);
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			StopEditing(true);
			base.OnCurrentCellChanged(e);
		}

		/// <summary>Mono's grid moves the current cell to the first one when the form's binding
		/// context is first made (as when a list control is first added to the grid): keep it.</summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			Point current = CurrentCellAddress;
			base.OnBindingContextChanged(e);
			if (DataSource == null && current != CurrentCellAddress && current.Y >= 0 && current.Y < DgvRows.Count && current.X >= 0
				&& current.X < Columns.Count && DgvRows[current.Y].Visible && Columns[current.X].Visible)
				CurrentCell = DgvRows[current.Y].Cells[current.X];
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			StopEditing(true);
			base.OnScroll(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Invalidate();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Invalidate();
		}

		protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
		{
			base.OnCellMouseEnter(e);
			string text = null;
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < DgvRows.Count)
			{
				var args = new iGRequestCellToolTipTextEventArgs(e.RowIndex, e.ColumnIndex);
				OnRequestCellToolTipText(args);
				text = args.Text;
			}
			HideToolTip();
			_toolTipText = text;
			if (!string.IsNullOrEmpty(text))
				_toolTipTimer.Start();
		}

		private void HideToolTip()
		{
			_toolTipTimer.Stop();
			_toolTip.Hide(this);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			HideToolTip();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HideToolTip();
			// A right-click on a selected row keeps the selection for the context menu (Mono's grid selects the clicked cell alone).
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.Cell && Rows[hit.RowIndex].Selected)
				return;
			base.OnMouseDown(e);
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			if (e.Button != MouseButtons.Left || e.ColumnIndex < 0 || Cols[e.ColumnIndex].SortType == iGSortType.None)
				return;
			iGCol col = Cols[e.ColumnIndex];
			bool ascending = SortObject.Count > 0 && SortObject.Keys[0].Key == col && SortObject.Keys[0].Value == iGSortOrder.Ascending;
			SortObject.Clear();
			SortObject.Add(col, ascending ? iGSortOrder.Descending : iGSortOrder.Ascending);
			SortNow();
			Invalidate();
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			StopEditing(true);
			if (!_settingWidth)
				OnColWidthEndChange(new iGColWidthEventArgs());
		}

		protected override void OnColumnDividerDoubleClick(DataGridViewColumnDividerDoubleClickEventArgs e)
		{
			e.Handled = true;
			AutoWidthCol(Cols[e.ColumnIndex]);
		}

		/// <summary>Fits the column to its widest cell text (or custom-drawn width).</summary>
		internal void AutoWidthCol(iGCol col)
		{
			int width = TextRenderer.MeasureText(col.Text, Font).Width + 8;
			foreach (iGRow row in Rows)
			{
				if (!row.Visible || row.Type != iGRowType.Normal)
					continue;
				iGCell cell = row.GetCell(col);
				iGIndent ind = Indent(cell);
				int w = IsCheck(cell) ? CheckSize : TextRenderer.MeasureText(GetText(cell), cell.EffectiveFont).Width;
				if (IsCustomDrawn(cell))
				{
					var args = new iGCustomDrawCellGetWidthEventArgs(row.Index, col.Index, w);
					OnCustomDrawCellGetWidth(args);
					w = args.Width;
				}
				width = Math.Max(width, w + ind.Left + ind.Right + BorderWidth);
			}
			SetColWidth(col, width);
			OnColWidthEndChange(new iGColWidthEventArgs());
		}

		/// <summary>With AutoResizeCols, a change of the client width is shared among the resizable
		/// visible columns in proportion to their widths.</summary>
		protected override void OnClientSizeChanged(EventArgs e)
		{
			base.OnClientSizeChanged(e);
			StopEditing(true);
			int delta = ClientSize.Width - _lastClientWidth;
			if (AutoResizeCols && _lastClientWidth > 0 && delta != 0)
			{
				List<iGCol> cols = Cols.Cast<iGCol>().Where(c => c.Visible && c.AllowSizing).ToList();
				int total = cols.Sum(c => c.Width);
				foreach (iGCol col in cols)
					SetColWidth(col, col.Width + (int)Math.Round((double)delta * col.Width / Math.Max(total, 1)));
			}
			_lastClientWidth = ClientSize.Width;
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) => base.OnDataError(false, e);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_toolTipTimer.Dispose();
				_toolTip.Dispose();
				_textEditor?.Dispose();
				_listEditor?.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
