using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using TenTec.Windows.iGridLib;
using JaldeNia;
using MinoVel;
using JaldeNia.Common;
using JaldeNia.Strings;
using JaldeNia.Globalization;

namespace JaldeNia.UI
{
	internal static class GridHelpers
	{
		public static void SetModernSelectionHighlightColor(iGrid grid)
		{
            if (grid == null)
                throw new ArgumentNullException("grid");

            // Selected background is 20% of the system highlight and 80% of the window colour per
            // channel, e.g. highlight R 0 and window R 255 give (0 + 2040) / 10 = 204.
            grid.SelCellsBackColor = Color.FromArgb((2 * SystemColors.Highlight.R + 8 * SystemColors.Window.R) / 10,
                (2 * SystemColors.Highlight.G + 8 * SystemColors.Window.G) / 10, (2 * SystemColors.Highlight.B + 8 * SystemColors.Window.B) / 10);

            // Same 20/80 mix for text, so selected text stays close to the normal window text
            // colour.
            grid.SelCellsForeColor = Color.FromArgb((2 * SystemColors.HighlightText.R + 8 * SystemColors.WindowText.R) / 10,
                (2 * SystemColors.HighlightText.G + 8 * SystemColors.WindowText.G) / 10, (2 * SystemColors.HighlightText.B + 8 * SystemColors.WindowText.B) / 10);
		}

		public static void GroupingRowExpandCollapse(this iGrid grid, iGRow groupingRow, bool expanded)
		{
			// Only manual group rows own the normal rows that follow them; any other row type is
			// ignored.
			if (groupingRow.Type != iGRowType.ManualGroupRow)
				return;

			try
			{
				// BeginUpdate must be matched by EndUpdate even if a row throws, hence the
				// finally.
				grid.BeginUpdate();
				// We'll go from the row after groupingRow, until we encounter a row that isn't
				// a normal row (the next group) or until we reach the end of the grid.
				iGRowCollection rows = grid.Rows;
				for (int i = groupingRow.Index + 1; i < rows.Count; ++i)
				{
					iGRow row = rows[i];
					if (row.Type != iGRowType.Normal)
						// The previous row was the last row in this group
						break; 

					row.Visible = expanded;
				}
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		/// <summary>
		/// This is a standard implementation for handling the Tab key when overriding the ProcessDialogKey method
		/// of a Control. If this method returns true, then your ProcessDialogKey should return true, otherwise
		/// to process the tab key normally, call base.ProcessDialogKey. 
		/// </summary>
		/// <param name="processTabKeyHandler">
		/// A delegate to your control's ProcessTabKey method, which is needed because ProcessTabKey is
		/// a protected method and we're not overriding it.
		/// ProcessTabKey's return value isn't relevant to our function's return value.
		/// </param>
		public static bool HandleGridTabKey(iGrid grid, Func<bool, bool> processTabKeyHandler, bool shiftPressed)
		{
			if (grid.RowMode)
			{
				// Keyboard 'Tab' key will go to the next row and select the first column.
				int curIndex = (grid.CurRow == null) ? -1 : grid.CurRow.Index;
				if (shiftPressed)
					grid.PerformAction(iGActions.UpRowSelectFirstColumn);
				else 
					grid.PerformAction(iGActions.DownRowSelectFirstColumn);

				int curIndex2 = (grid.CurRow == null) ? -1 : grid.CurRow.Index;
				
				// An unchanged row, including -1 before and after when there is no current row,
				// means the grid could not move, so Tab leaves the grid.
				if (curIndex == curIndex2)
				{
					// If the row is the same, then we're at the end of the line and we haven't
					// changed the row. Pass the Tab instead to let the next control have focus
					processTabKeyHandler(!shiftPressed);
					return true;
				}
			}
			else
			{
				// "Standard" .NET "tabbing" through cells. Row by row.
				int curIndex, curIndex2;
				if (grid.CurCell == null)
				{
					curIndex = -1;  curIndex2 = -1;
				}
				else
				{ 
					curIndex = grid.CurCell.RowIndex;  curIndex2 = grid.CurCell.ColIndex;
				}

				if (shiftPressed)
					grid.PerformAction(iGActions.PrevInRow);
				else
					grid.PerformAction(iGActions.NextInRow);

				int curIndex3, curIndex4;
				if (grid.CurCell == null)
				{
					curIndex3 = -1;  curIndex4 = -1;
				}
				else
				{
					curIndex3 = grid.CurCell.RowIndex;  curIndex4 = grid.CurCell.ColIndex;
				}
				
				// Both row and column must be unchanged; a wrap to the next row changes the row
				// index and keeps Tab inside the grid.
				if (curIndex3 == curIndex && curIndex4 == curIndex2)
				{
					// If the cell pos is the same, then we're at the end of the line and we haven't
					// changed the cell selection. Now we can tell the base class to pass the Tab
					// to the next control and move focus elsewhere.
					processTabKeyHandler(!shiftPressed);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Assuming our grid.RowMode, removes the selected rows. No validation is done at all.
		/// </summary>
		/// <returns>true if any rows were removed</returns>
        public static bool RemoveSelectedRows(iGrid grid)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");

            List<int> indexes = new List<int>();

            foreach (iGRow row in grid.SelectedRows)
            {
                indexes.Add(row.Index);
            }
            indexes.Sort();

			bool ret = false;

            // Removing from the last collected index backwards keeps the earlier indexes valid,
            // since the collected indexes are sorted in ascending order.
            for (int i = indexes.Count - 1; i >= 0; --i)
            {
                grid.Rows.RemoveAt(indexes[i]);
				ret = true;
            }

			return ret ;
        }

		/// <summary>
		/// Returns a list of unique selected rows indexes. If we're not in RowMode,
		/// this returns an empty list.
		/// </summary>
		public static List<int> GetSelectedRowIndexes(iGrid grid)
		{
			if (grid == null)
				throw new ArgumentNullException("grid");

			// An empty list is returned both outside RowMode and with nothing selected, so callers
			// need not check either case.
			if (false == grid.RowMode || grid.SelectedRows.Count == 0)
				return new List<int>();

			// Btw, if we're not in RowMode, SelectedRows can return duplicate rows since a row
			// can have more than one cell selected. If RowMode, this won't happen.
			List<int> ret = grid.SelectedRows.Cast<iGRow>().Select(row => row.Index).OrderBy(index => index).ToList();

			return ret;
		}

		/// <summary>
		/// Assuming our grid.RowMode, moves the selected rows. No validation at all.
		/// This will also give focus to the grid.
		/// </summary>
		/// <param name="delta">number of rows to move.</param>
		/// <returns>true if the operation was effective.</returns>
		public static bool MoveSelectedRows(iGrid grid, int delta)
		{
            if (grid == null)
                throw new ArgumentNullException("grid");

			if (delta == 0)
				return false;

			if (false == grid.RowMode)
				// This feature is only supported in RowMode
				return false;

			List<int> indexes = GetSelectedRowIndexes(grid);
			if (indexes.Count == 0)
				return false;

			if (delta < 0)
			{
				// indexes are in ascending order; this check relies on indexes[0] being the
				// topmost and the last entry being the bottommost selected row.
				if (indexes[0] + delta < 0)
				{
					grid.Focus();
					return false;
				}
			}
			else
			{
				if (indexes[indexes.Count - 1] + delta >= grid.Rows.Count)
				{
					grid.Focus();
					return false;
				}
			}

			try
			{
				grid.BeginUpdate();
				if (delta < 0)
				{
					// Move up x-many rows, starting from the top, so the rows don't end up shifted
					// downwards if "delta" is negative.
					foreach (var idx in indexes) {
						// Going top-down, each target index idx + delta is above every row not yet
						// moved, so earlier moves don't shift the remaining indexes.
						grid.Rows[idx].Move(idx + delta);
					}
				}
				else
				{
					// Move the rows to higher row indexes starting at the bottom of the selection.
					// Otherwise the rows would end up shifted upwards, messing everything up.
					// But first, we need to 'unselect' the rows, else they'll jump ahead too.
					foreach (int idx in indexes)
					{
						// Rows are unselected before moving down, since selected rows would
						// otherwise be carried along with the row being moved.
						grid.Rows[idx].Selected = false;
					}

					for (int i = indexes.Count - 1; i >= 0; --i)
					{
						int idx = indexes[i];
						// The extra + 1 is because Move places the row before the target index,
						// and removing the row from above first shifts that target up by one; e.g.
						// row 3 with delta 1 ends at index 4.
						grid.Rows[idx].Move(idx + delta + 1);
					}
				}
				
				// Restore selection
				foreach (int idx in indexes)
				{
					// After the move every selected row sits exactly delta rows away, because the
					// bounds check above kept the whole block inside the grid.
					grid.Rows[idx + delta].Selected = true;
				}
			}
			finally
			{
				grid.EndUpdate();
			}

			grid.Focus();
			return true;
		}

        public static string GetContextTooltipText(ContextualMatchInfo ctInfo, bool displayNonPrintingInOccurrence,
            bool displayTabsInOccurrence, bool displayParaBreaksInOccurrence, bool displayLineBreaksInOccurrence, bool displayDeletedOccurrence)
        {
            if ((ctInfo == null) || (ctInfo.MatchText == null))
                return string.Empty;

            if ((ctInfo.LeftContext == null) || (ctInfo.RightContext == null))
                return string.Empty;

            if (ctInfo.RegularTextDisplay)
                return ctInfo.MatchText;

            string occurrence = displayNonPrintingInOccurrence ?
                ctInfo.MatchText.ConvertNonPrintingSymbols(displayTabsInOccurrence,
                    displayParaBreaksInOccurrence, displayLineBreaksInOccurrence, false, false)
                : ctInfo.MatchText;

            var leftContext = ctInfo.LeftContext;
            var rightContext = ctInfo.RightContext;

            // For right-to-left text, a U+200F mark keeps an ellipsis beside RTL characters from
            // being drawn on the wrong side.
            if (ctInfo.IsRTL == MixedBoolean.True)
            {
                // leftContext[0] == '…' -> It's truncated which means the text is not completely left aligned.
                if (leftContext.Length > 1
                    && leftContext[0] == '…'
                    && leftContext.Substring(1, 1).IsRTL(true))
                {
                    // preceedes leftContext with the RTL mark (U+200F)
                    leftContext = "…\u200F" + leftContext.Substring(1);
                }

                // The length check guarantees Length - 2 is a valid index; a one-character right
                // context is left as it is.
                if (rightContext.Length > 1)
                {
                    if (rightContext[rightContext.Length - 1] == '…'
                        && rightContext.Substring(rightContext.Length - 2, 1).IsRTL(true))
                    {
                        // appends RTL mark U+200F to the end
                        rightContext += "\u200F";
                    }
                }
                else if ((rightContext == string.Empty) && occurrence.Length > 1
                    && occurrence.Substring(occurrence.Length - 2, 1).IsRTL(true)
                    && occurrence[occurrence.Length - 1] == '…')
                {
                    // appends RTL mark U+200F to the end
                    occurrence += "\u200F";
                }
            }

            // Shows an underscore so a deleted, empty occurrence still appears between its
            // contexts.
            if ((occurrence == string.Empty) && displayDeletedOccurrence)
                occurrence = "_";

            return leftContext + occurrence + rightContext;
        }

		/// <summary>
		/// This is useful since depending on our settings we want to be able to allow checkboxes to be use
		/// as normal check boxes (just True or False, no third state), or we want to allow them to be use as
		/// true three-state checkboxes, with True, False and Indeterminate.
		/// </summary>
		public static CheckState GetCheckboxCellCheckStateFromValue(iGCell cell,
			iGCellTypeFlags cellTypeFlags)
		{
			if (cell == null)
				throw new ArgumentNullException("cell");

			object val = cell.Value;
			CheckState ret;
			if (val != null)
			{
				Type valType = val.GetType();

				if (valType == typeof(bool))
				{
					if ((bool)val)
						ret = CheckState.Checked;
					else ret = CheckState.Unchecked;
				}
				else if (valType == typeof(CheckState))
				{
					ret = (CheckState)val;
					// Indeterminate is only kept for three-state cells; otherwise it is shown as
					// Checked rather than Unchecked.
					if (ret == CheckState.Indeterminate && !cellTypeFlags.HasFlag(iGCellTypeFlags.ThreeStateCheckBox))
					{
						ret = CheckState.Checked;
					}
				}
				else if (IsNumericType(valType))
				{
					// zero = false. Indeterminate = 2. Anything else: true
					double intVal = Convert.ToDouble(val);
					if (intVal == 0)
						ret = CheckState.Unchecked;
					else
					{
						// The value 2 means Indeterminate only in three-state cells; for example 2
						// in a two-state cell, or 3 or -1 anywhere, gives Checked.
						if (intVal == 2 && cellTypeFlags.HasFlag(iGCellTypeFlags.ThreeStateCheckBox))
						{
							ret = CheckState.Indeterminate;
						}
						else
							ret = CheckState.Checked;
					}
				}
				else
				{
					// Other types aren't really allowed, but user-defined types could be
					// allowed if they're implicitly or explicitly convertible
					// (I'm not sure how to deal with that last one, though)

					// For now, any other value means Checked. Null means unchecked.
					ret = CheckState.Checked;
				}
			}
			else
				ret = CheckState.Unchecked;

			return ret;
		}

		/// <summary>
		/// Returns whether the given type is a non-enum numeric type.
		/// </summary>
		private static bool IsNumericType(Type type)
		{
			// Enums are excluded because GetTypeCode would report their underlying integer type.
			if (type.IsEnum == false)
			{
				TypeCode tc = Type.GetTypeCode(type);

				// Relies on the TypeCode enum order, where SByte through Decimal are exactly the
				// built-in numeric types; Boolean, Char and String fall outside that range.
				if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal)
					return true;
			}

			return false;
		}
	}
}
