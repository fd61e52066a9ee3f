// Stands in for the grid control library TenTec.Windows.iGridLib: cell and column-header styles,
// the drop-down list a cell can pick its value from, and the base of custom cell editors.
// Written from the add-in's callers. A style property left unset (NotSet, null, empty colour)
// lets the next style in the chain decide: cell, row, column, the grid's default column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TenTec.Windows.iGridLib
{
	public abstract class iGStyleBase
	{
		public iGContentAlignment TextAlign { get; set; }
		public Font Font { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
	}

	public class iGCellStyle : iGStyleBase
	{
		public iGCellStyle(bool empty) { }

		internal iGCellTypeFlags? _typeFlags;
		internal iGIndent? _contentIndent;
		internal iGCustomDrawFlags? _customDrawFlags;
		internal iGStringFormatFlags? _textFormatFlags;

		public iGCellType Type { get; set; }
		public iGContentAlignment ImageAlign { get; set; }
		public iGBool ReadOnly { get; set; }
		public iGBool Enabled { get; set; }
		public iGBool SingleClickEdit { get; set; }
		public iGCellTypeFlags TypeFlags { get => _typeFlags ?? iGCellTypeFlags.Default; set => _typeFlags = value; }
		public iGIndent ContentIndent { get => _contentIndent ?? iGIndent.Standard; set => _contentIndent = value; }
		public iGCustomDrawFlags CustomDrawFlags { get => _customDrawFlags ?? iGCustomDrawFlags.None; set => _customDrawFlags = value; }
		public iGStringFormatFlags TextFormatFlags { get => _textFormatFlags ?? iGStringFormatFlags.None; set => _textFormatFlags = value; }
		public iGCellEditorBase CustomEditor { get; set; }
		public iGDropDownList DropDownControl { get; set; }
		public IFormatProvider FormatProvider { get; set; }
		public string FormatString { get; set; }
		public ImageList ImageList { get; set; }

		public iGCellStyle Clone() => (iGCellStyle)MemberwiseClone();
	}

	public class iGColHdrStyle : iGStyleBase
	{
		public iGColHdrStyle(bool empty) { }
	}

	/// <summary>A list of values with their texts: a cell that names it shows the text of its value
	/// and edits the value with a drop-down list.</summary>
	public class iGDropDownList
	{
		public iGDropDownListItemCollection Items { get; } = new iGDropDownListItemCollection();

		internal string GetText(object value)
		{
			foreach (iGDropDownListItem item in Items)
				if (Equals(item.Value, value))
					return item.Text;
			return null;
		}
	}

	internal class iGDropDownListItem
	{
		public iGDropDownListItem(object value, string text) { Value = value; Text = text; }
		public object Value { get; }
		public string Text { get; }
		public override string ToString() => Text;
	}

	public class iGDropDownListItemCollection : IEnumerable
	{
		private readonly List<iGDropDownListItem> _items = new List<iGDropDownListItem>();
		public int Count => _items.Count;
		public void Add(object value, string text) => _items.Add(new iGDropDownListItem(value, text));
		public void Clear() => _items.Clear();
		public IEnumerator GetEnumerator() => _items.GetEnumerator();
	}

	/// <summary>A cell editor that hosts its own control in the cell while the cell is edited: the grid
	/// hands it the cell's value, places EditControl with SetBounds, and takes Value back on commit.</summary>
	public abstract class iGCellEditorBase
	{
		public abstract Control EditControl { get; }
		public abstract object Value { get; set; }
		/// <summary>When true the grid hands the editor the cell's shown text rather than its value.</summary>
		public virtual bool PassValueAsText => false;
		public virtual void SetBounds(Rectangle textBounds, Rectangle suggestedBounds) => EditControl.Bounds = suggestedBounds;
	}
}
