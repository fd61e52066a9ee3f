// Stands in for the grid control library TenTec.Windows.iGridLib: its enums, indents, event
// arguments and delegates, as far as the add-in's code names them. Written from the callers.
using System;
using System.Drawing;

namespace TenTec.Windows.iGridLib
{
	public enum iGBool { NotSet, True, False }

	public enum iGCellType { NotSet, Text, Check, CheckBox = Check }

	[Flags]
	public enum iGCellTypeFlags { Default = 0, ThreeStateCheckBox = 1, HasEllipsisButton = 2, AllowEditing = 4 }

	public enum iGContentAlignment { NotSet, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	/// <summary>Any type but Normal is drawn as a group row: its RowTextCell spans the row.</summary>
	public enum iGRowType { Normal, ManualGroupRow, GroupRow, AutoGroupRow }

	public enum iGSelectionMode { One, MultiSimple, MultiExtended }

	/// <summary>None: the column does not sort; ByText and StringNumeric compare the shown text
	/// (StringNumeric with runs of digits as numbers); NumericAscending compares the values.</summary>
	public enum iGSortType { None, ByText, StringNumeric, NumericAscending }

	/// <summary>
	/// Internal here, so code outside this assembly cannot name a sort order. The library's
	/// iGSortOrder is public and is passed to its sort object from outside.
	/// </summary>
	internal enum iGSortOrder { Ascending, Descending }

	public enum iGRowResizeMode { None, AllRows, VisibleRows }

	public enum iGActions { FirstCell, NextInRow, PrevInRow, UpRowSelectFirstColumn, DownRowSelectFirstColumn }

	public enum iGControlPaintAppearance { Flat, NoBorder, StandardDarker }

	[Flags]
	public enum iGCustomDrawFlags { None = 0, Foreground = 1 }

	public enum iGTreeButtonState { Hidden, Visible }

	[Flags]
	public enum iGStringFormatFlags { None = 0, WordWrap = 1 }

	/// <summary>State of a cell handed to custom drawing.</summary>
	public enum iGControlState { Normal, Disabled }

	public struct iGIndent
	{
		public iGIndent(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left, Top, Right, Bottom;
		internal static readonly iGIndent Standard = new iGIndent(2, 2, 2, 2);
		internal Rectangle Deflate(Rectangle r) => new Rectangle(r.X + Left, r.Y + Top, Math.Max(0, r.Width - Left - Right), Math.Max(0, r.Height - Top - Bottom));
	}

	public class iGCellEventArgs : EventArgs
	{
		public iGCellEventArgs(int rowIndex, int colIndex) { RowIndex = rowIndex; ColIndex = colIndex; }
		public int RowIndex { get; }
		public int ColIndex { get; }
	}

	public class iGRequestEditEventArgs : iGCellEventArgs
	{
		public iGRequestEditEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
		public bool DoDefault { get; set; } = true;
	}

	public class iGBeforeCommitEditEventArgs : iGCellEventArgs
	{
		public iGBeforeCommitEditEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
	}

	public class iGAfterCommitEditEventArgs : iGCellEventArgs
	{
		public iGAfterCommitEditEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
	}

	public class iGCellDoubleClickEventArgs : iGCellEventArgs
	{
		public iGCellDoubleClickEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
	}

	public class iGEllipsisButtonClickEventArgs : iGCellEventArgs
	{
		public iGEllipsisButtonClickEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
	}

	public class iGRequestCellToolTipTextEventArgs : iGCellEventArgs
	{
		public iGRequestCellToolTipTextEventArgs(int rowIndex, int colIndex) : base(rowIndex, colIndex) { }
		public string Text { get; set; }
	}

	public class iGBeforeRowStateChangedEventArgs : EventArgs
	{
		public iGBeforeRowStateChangedEventArgs(int rowIndex) { RowIndex = rowIndex; }
		public int RowIndex { get; }
		public bool DoDefault { get; set; } = true;
	}

	public class iGColWidthEventArgs : EventArgs
	{
	}

	public class iGCustomDrawCellEventArgs : iGCellEventArgs
	{
		public iGCustomDrawCellEventArgs(int rowIndex, int colIndex, Graphics graphics, Rectangle bounds, bool selected, iGControlState state)
			: base(rowIndex, colIndex) { Graphics = graphics; Bounds = bounds; Selected = selected; State = state; }
		public Graphics Graphics { get; }
		public Rectangle Bounds { get; }
		public bool Selected { get; }
		public iGControlState State { get; }
	}

	public class iGCustomDrawCellGetHeightEventArgs : iGCellEventArgs
	{
		public iGCustomDrawCellGetHeightEventArgs(int rowIndex, int colIndex, int height) : base(rowIndex, colIndex) { Height = height; }
		public int Height { get; set; }
	}

	public class iGCustomDrawCellGetWidthEventArgs : iGCellEventArgs
	{
		public iGCustomDrawCellGetWidthEventArgs(int rowIndex, int colIndex, int width) : base(rowIndex, colIndex) { Width = width; }
		public int Width { get; set; }
	}

	public delegate void iGRequestEditEventHandler(object sender, iGRequestEditEventArgs e);
	public delegate void iGBeforeCommitEditEventHandler(object sender, iGBeforeCommitEditEventArgs e);
	public delegate void iGAfterCommitEditEventHandler(object sender, iGAfterCommitEditEventArgs e);
	public delegate void iGBeforeRowStateChangedEventHandler(object sender, iGBeforeRowStateChangedEventArgs e);
	public delegate void iGRequestCellToolTipTextEventHandler(object sender, iGRequestCellToolTipTextEventArgs e);
	public delegate void iGCustomDrawCellEventHandler(object sender, iGCustomDrawCellEventArgs e);
	public delegate void iGCustomDrawCellGetHeightEventHandler(object sender, iGCustomDrawCellGetHeightEventArgs e);
	public delegate void iGCustomDrawCellGetWidthEventHandler(object sender, iGCustomDrawCellGetWidthEventArgs e);
}
