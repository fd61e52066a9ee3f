// Stands in for the grid control library TenTec.Windows.iGridLib: columns, rows, cells and their
// collections, written from the add-in's callers. Each iGCol and iGRow keeps the DataGridView
// column or row that shows it (order, width, height, visibility and selection live there); the
// values, styles and tags of the cells live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TenTec.Windows.iGridLib
{
	/// <summary>The grid's pattern for new columns: its styles are the last in every style chain.</summary>
	public class iGColPattern
	{
		public iGCellStyle CellStyle { get; set; } = new iGCellStyle(true);
		public iGColHdrStyle ColHdrStyle { get; set; } = new iGColHdrStyle(true);
	}

	/// <summary>The grid's pattern for new rows.</summary>
	public class iGRowPattern
	{
		public int Height { get; set; } = 18;
		public int NormalCellHeight { get; set; } = 18;
	}

	public class iGHeader
	{
		private readonly iGrid _grid;
		internal iGHeader(iGrid grid) { _grid = grid; }
		public bool Visible { get => _grid.ColumnHeadersVisible; set => _grid.ColumnHeadersVisible = value; }
		public int Height { get => _grid.ColumnHeadersHeight; set => _grid.ColumnHeadersHeight = value; }
	}

	public class iGRowHeader
	{
		private readonly iGrid _grid;
		internal iGRowHeader(iGrid grid) { _grid = grid; }
		public bool Visible { get => _grid.RowHeadersVisible; set => _grid.RowHeadersVisible = value; }
		/// <summary>
		/// Stored only: the row header is drawn by DataGridView whatever this holds, while iGrid
		/// draws it in the chosen appearance.
		/// </summary>
		public iGControlPaintAppearance Appearance { get; set; }
	}

	public class iGCol
	{
		internal readonly iGrid Grid;
		internal readonly DataGridViewColumn Column;

		internal iGCol(iGrid grid, string key, string text)
		{
			Grid = grid;
			Column = new DataGridViewTextBoxColumn { Name = key ?? "", HeaderText = text ?? "", SortMode = DataGridViewColumnSortMode.NotSortable, MinimumWidth = 2, Tag = this };
		}

		public int Index => Column.Index;
		public string Text { get => Column.HeaderText; set => Column.HeaderText = value; }
		public object Tag { get; set; }
		public object DefaultCellValue { get; set; }
		public iGCellStyle CellStyle { get; set; } = new iGCellStyle(true);
		public iGColHdrStyle ColHdrStyle { get; set; } = new iGColHdrStyle(true);
		public iGSortType SortType { get; set; } = iGSortType.ByText;
		/// <summary>
		/// Stored only: no column can be dragged to a new place here, while iGrid lets the user
		/// move a column that allows it.
		/// </summary>
		public bool AllowMoving { get; set; }
		/// <summary>
		/// Stored only: there is no group box here, so no column can be grouped by dragging it,
		/// unlike iGrid.
		/// </summary>
		public bool AllowGrouping { get; set; }
		public bool AllowSizing { get => Column.Resizable != DataGridViewTriState.False; set => Column.Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False; }
		public bool Visible { get => Column.Visible; set => Column.Visible = value; }
		public int MinWidth
		{
			get => Column.MinimumWidth;
			set { Column.MinimumWidth = Math.Max(2, value); if (Width < Column.MinimumWidth) Width = Column.MinimumWidth; }
		}
		public int Width { get => Column.Width; set => Grid.SetColWidth(this, value); }
		public void AutoWidth() => Grid.AutoWidthCol(this);
	}

	public class iGColCollection : IEnumerable
	{
		private readonly iGrid _grid;
		internal iGColCollection(iGrid grid) { _grid = grid; }

		public int Count => _grid.Columns.Count;
		public iGCol this[int index] => (iGCol)_grid.Columns[index].Tag;

		public iGCol Add() => Add(null, null);

		public iGCol Add(string key, string text)
		{
			var col = new iGCol(_grid, key, text);
			_grid.Columns.Add(col.Column);
			return col;
		}

		public void Clear()
		{
			_grid.StopEditing(false);
			_grid.Columns.Clear();
		}

		public IEnumerator GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
	}

	public class iGCell
	{
		internal iGCell(iGRow row, iGCol col) { Row = row; Col = col; Value = col?.DefaultCellValue; }

		public iGRow Row { get; }
		/// <summary>The column; null for a row's RowTextCell.</summary>
		public iGCol Col { get; }
		public int RowIndex => Row.Index;
		public int ColIndex => Col == null ? -1 : Col.Index;
		public object Value { get => _value; set { _value = value; Row.Grid.InvalidateRow(Row); } }
		private object _value;
		public object AuxValue { get; set; }
		public iGCellStyle Style { get => _style; set { _style = value; Row.Grid.InvalidateRow(Row); } }
		private iGCellStyle _style;
		public Font Font { get => _font; set { _font = value; Row.Grid.InvalidateRow(Row); } }
		private Font _font;
		public int ImageIndex { get; set; } = -1;

		/// <summary>The cell's rectangle in the grid's client area (the whole row for a RowTextCell).</summary>
		public Rectangle Bounds => Col == null ? Row.Grid.GetRowBounds(Row) : Row.Grid.GetCellDisplayRectangle(ColIndex, RowIndex, false);

		public Font EffectiveFont => Font ?? Row.Grid.Pick(this, s => s.Font, f => f != null, null) ?? Row.Grid.Font;
		public Color EffectiveBackColor => Row.Grid.Pick(this, s => s.BackColor, c => !c.IsEmpty, SystemColors.Window);
		public Color EffectiveForeColor => Row.Grid.Pick(this, s => s.ForeColor, c => !c.IsEmpty, Row.Grid.ForeColor);
	}

	public class iGRow
	{
		internal readonly iGrid Grid;
		internal readonly DataGridViewRow R;
		private readonly Dictionary<iGCol, iGCell> _cells = new Dictionary<iGCol, iGCell>();
		private iGCell _rowTextCell;
		private iGRowType _type;
		private bool _expanded = true;

		internal iGRow(iGrid grid)
		{
			Grid = grid;
			R = new DataGridViewRow { Tag = this };
			R.CreateCells(grid);
			Cells = new iGRowCellCollection(this);
		}

		internal iGCell GetCell(iGCol col)
		{
			if (!_cells.TryGetValue(col, out iGCell cell))
				_cells[col] = cell = new iGCell(this, col);
			return cell;
		}

		public iGRowCellCollection Cells { get; }
		public iGCell RowTextCell => _rowTextCell ?? (_rowTextCell = new iGCell(this, null));
		public iGRowType Type { get => _type; set { _type = value; Grid.InvalidateRow(this); } }
		public iGCellStyle CellStyle { get; set; }
		public iGTreeButtonState TreeButton { get; set; }
		public int Index => R.Index;
		public bool Visible { get => R.Visible; set => R.Visible = value; }
		public int Height { get => R.Height; set => R.Height = Math.Max(value, R.MinimumHeight); }

		/// <summary>Top of the row in the scrolled content of the grid, the column header included.</summary>
		public int Y => (Grid.ColumnHeadersVisible ? Grid.ColumnHeadersHeight : 0)
			+ Grid.Rows.Cast<iGRow>().TakeWhile(r => r != this).Where(r => r.Visible).Sum(r => r.Height);

		/// <summary>Setting it on a group row shows or hides the normal rows that follow it.</summary>
		public bool Expanded
		{
			get => _expanded;
			set
			{
				_expanded = value;
				if (_type == iGRowType.Normal || Index < 0)
					return;
				for (int i = Index + 1; i < Grid.Rows.Count && Grid.Rows[i].Type == iGRowType.Normal; i++)
					Grid.Rows[i].Visible = value;
				Grid.InvalidateRow(this);
			}
		}

		public bool Selected
		{
			get => Grid.RowMode ? R.Selected : R.Cells.Cast<DataGridViewCell>().Any(c => c.Selected);
			set
			{
				if (Grid.RowMode)
					R.Selected = value;
				else
					foreach (DataGridViewCell c in R.Cells)
						if (c.Visible) c.Selected = value;
			}
		}

		/// <summary>Moves the row before the row that now has the index <paramref name="index"/>.</summary>
		public void Move(int index)
		{
			int old = Index;
			if (index == old)
				return;
			Grid.StopEditing(false);
			Grid.DgvRows.Remove(R);
			Grid.DgvRows.Insert(index > old ? index - 1 : index, R);
		}

		public void AutoHeight() => Height = Grid.GetAutoHeight(this);
	}

	public class iGRowCellCollection
	{
		private readonly iGRow _row;
		internal iGRowCellCollection(iGRow row) { _row = row; }
		public iGCell this[int colIndex] => _row.GetCell(_row.Grid.Cols[colIndex]);
	}

	public class iGRowCollection : IEnumerable
	{
		internal readonly iGrid Grid;
		internal iGRowCollection(iGrid grid) { Grid = grid; }

		private DataGridViewRowCollection Inner => Grid.DgvRows;
		public int Count => Inner.Count;
		public iGRow this[int index] => (iGRow)Inner[index].Tag;

		public iGRow Add()
		{
			var row = new iGRow(Grid);
			row.R.Height = Math.Max(Grid.DefaultRow.Height, row.R.MinimumHeight);
			Inner.Add(row.R);
			return row;
		}

		public void RemoveAt(int index)
		{
			Grid.StopEditing(false);
			Inner.RemoveAt(index);
		}

		public void Clear()
		{
			Grid.StopEditing(false);
			Inner.Clear();
		}

		public void AutoHeight()
		{
			foreach (iGRow row in this)
				row.AutoHeight();
		}

		public IEnumerator GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).ToList().GetEnumerator();
	}

	/// <summary>The cells of the grid by row and column index.</summary>
	public class iGCellCollection
	{
		private readonly iGrid _grid;
		internal iGCellCollection(iGrid grid) { _grid = grid; }
		public iGCell this[int rowIndex, int colIndex] => _grid.Rows[rowIndex].Cells[colIndex];
	}

	/// <summary>The selected rows in ascending index order.</summary>
	public class iGSelectedRowsCollection : IEnumerable
	{
		private readonly List<iGRow> _rows;
		internal iGSelectedRowsCollection(IEnumerable<iGRow> rows) { _rows = rows.OrderBy(r => r.Index).ToList(); }
		public int Count => _rows.Count;
		public iGRow this[int index] => _rows[index];
		public IEnumerator GetEnumerator() => _rows.GetEnumerator();
	}

	public class iGSelectedCellsCollection
	{
		private readonly List<iGCell> _cells;
		internal iGSelectedCellsCollection(IEnumerable<iGCell> cells) { _cells = cells.ToList(); }
		public int Count => _cells.Count;
	}

	/// <summary>The columns the rows are sorted by, first key first.</summary>
	public class iGSortObject
	{
		internal readonly List<KeyValuePair<iGCol, iGSortOrder>> Keys = new List<KeyValuePair<iGCol, iGSortOrder>>();
		internal int Count => Keys.Count;
		internal void Add(iGCol col, iGSortOrder order) => Keys.Add(new KeyValuePair<iGCol, iGSortOrder>(col, order));
		public void Clear() => Keys.Clear();
	}
}
