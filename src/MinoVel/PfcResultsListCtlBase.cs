using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using TenTec.Windows.iGridLib;
using Word = Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
	/// <summary>
	/// Base class for substitute terminology, inconsistency, untranslated segment and UI string preflight checker results list.
	/// </summary>
	internal abstract partial class PfcResultsListCtlBase : UserControl, IPfcResultsControl
	{
		#region Event declarations

		public event EventHandler<EventArgs>? ShowListButtonClicked;
		public event EventHandler<PfcResultsListCtlAffectedItemEventArgs>? CheckedStateChanged;
		public event EventHandler<PfcResultsListCtlAffectedItemEventArgs>? ActionChanged;

		#endregion

		#region Protected variables

		protected bool _hasResults;
		/// <summary>
		/// Column 0 holds the check state in Value and the PfcMatchRecord in AuxValue. Several
		/// methods index it with the literal 0.
		/// </summary>
		protected const int COL_INDEX_CORRECT = 0;
		protected bool _resultsGridInitialized;
		protected iGRow? _keyDownCurrentRow;
		protected bool _showHighlightColorControl;
		protected List<ControlMousewheelEventPreventer>? _comboBoxMouseWheelPreventers;
		protected bool _cellMouseDown;
		protected int _cellMouseDownColIndex;

		// Commands for objects in the context menu of individual grids.
		protected const string MENU_COMMAND_CHECKSELECTED = "checksel";
		protected const string MENU_COMMAND_UNCHECKSELECTED = "unchecksel";
		protected const string MENU_COMMAND_CHECKALL = "checkall";
		protected const string MENU_COMMAND_UNCHECKALL = "uncheckall";

		// Resource indices for grid icons
		protected const int ICON_INDEX_HIGHLIGHT_COLOR = 0;
		protected const int ICON_INDEX_WARNING = 1;
		protected const int ICON_INDEX_EYE = 2;
		protected const int ICON_INDEX_QUESTION_MARK = 3;

		protected const byte MINIMUM_CHECKED_MATCH_CERTAINTY = 50;
		protected const byte MINIMUM_CERTAIN_MATCH_CERTAINTY = 100;

		private const int MAX_TOOLTIP_LENGTH = 500;
		private const string TOOLTIP_ELLIPSIS = "...";

		// Adjustable height up to this number of grid rows
		protected const int MAX_ROW_COUNT_FOR_ADJUSTABLE_GRID_HEIGHT = 10;

		// Used when list is being manipulated and whose action should be used
		protected const int USE_INDIVIDUAL_ACTION = -2;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes the object.
		/// </summary>
		public PfcResultsListCtlBase()
		{
			InitializeComponent();
		}

		#endregion

		#region Event raising handlers

		/// <summary>
		/// Raises the ShowListButtonClicked event.
		/// </summary>
		protected virtual void OnShowListButtonClicked()
		{
			ShowListButtonClicked?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the CheckedStateChanged event.
		/// </summary>
		/// <param name="itemsAffected">
		/// Number of results items affected.
		/// </param>
		protected virtual void OnCheckedStateChanged(int itemsAffected)
		{
			// Zero or negative counts raise no event, so handlers never see an empty change.
			if (itemsAffected <= 0)
			{
				return;
			}

			CheckedStateChanged?.Invoke(this, new(itemsAffected));
		}

		/// <summary>
		/// Raises the ActionChanged event.
		/// </summary>
		/// <param name="itemsAffected">
		/// Number of results items affected.
		/// </param>
		protected virtual void OnActionChanged(int itemsAffected)
		{
			// Zero or negative counts raise no event.
			if (itemsAffected <= 0)
			{
				return;
			}

			ActionChanged?.Invoke(this, new(itemsAffected));
		}

		#endregion

		#region Privates

		/// <summary>
		/// Determines the height of the results list.
		/// </summary>
		/// <param name="grid">
		/// Results grid.
		/// </param>
		/// <returns>
		/// Suitable height in logical pixels; maximum height if no rows in the grid.
		/// </returns>
		protected int CalculateRequiredGridHeight(iGrid grid)
		{
			// The default maximum height is 250 logical pixels.
			return CalculateRequiredGridHeight(grid, 250);
		}

		/// <summary>
		/// Determines the height of the results list.
		/// </summary>
		/// <param name="grid">
		/// Results grid.
		/// </param>
		/// <param name="maxListHeight">
		/// Maximum preferred height.
		/// </param>
		/// <returns>
		/// Suitable height in logical pixels; maximum height if no rows in the grid.
		/// </returns>
		protected int CalculateRequiredGridHeight(iGrid grid, int maxListHeight)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// A maximum of zero or less is rejected, because it would also be the result for empty
			// grids.
			if (maxListHeight <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(maxListHeight));
			}

			// With no rows, or more than MAX_ROW_COUNT_FOR_ADJUSTABLE_GRID_HEIGHT rows, no case
			// matches and the maximum height is returned.
			switch (grid.Rows.Count)
			{
				case > 0 and <= MAX_ROW_COUNT_FOR_ADJUSTABLE_GRID_HEIGHT:
					iGRow lastRow = grid.Rows[grid.Rows.Count - 1];
					// Bottom edge of the last row plus two more row heights of spare space.
					// Example: last row at Y 80 with height 20 gives 80 + 20 + 40 = 140. The
					// result is used only if it is below maxListHeight.
					int calculatedHeight = lastRow.Y + lastRow.Height + lastRow.Height * 2;

					if (calculatedHeight < maxListHeight)
					{
						return calculatedHeight;
					}

					break;
			}

			return maxListHeight;
		}

		/// <summary>
		/// Adds one match to the list of search results.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <param name="match">
		/// Checker match.
		/// </param>
		/// <param name="isVisible">
		/// Specifies whether the row containing the match record should be visible.
		/// </param>
		protected void AddMatchToResultsGrid(iGrid grid, PfcMatchRecord match, bool isVisible)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// Don't add empty matches
			if (match is null)
			{
				return;
			}

			iGRow row = grid.Rows.Add();
			row.Visible = isVisible;

			// Fill grid with information about the found match
			SetMatchInGridRow(match, row);

			// The flag only ever turns on here. It stays true until ClearMatchesList resets it.
			if (!_showHighlightColorControl && match.Match.DefaultModificationOption == PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor)
			{
				_showHighlightColorControl = true;
			}
		}

		/// <summary>
		/// Adds all matches to the list of search results.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <param name="matches">
		/// List of matches.
		/// </param>
		/// <param name="clearExistingMatches">
		/// True if the search results grid needs to be cleared before
		/// adding matches. Defaults to true.
		/// </param>
		protected void FillMatchesList(iGrid grid, List<PfcMatchRecord>? matches, bool clearExistingMatches = true)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// The grid is initialized before any row is added, even when there are no matches.
			InitializeResultsGrid();

			if (matches is null)
			{
				// With null matches and no clearing, _hasResults keeps its previous value.
				if (clearExistingMatches)
				{
					ClearMatchesList(grid);
				}

				return;
			}

			try
			{
				// BeginUpdate and EndUpdate are paired through finally, so the grid leaves update
				// mode even if adding a match throws.
				grid.BeginUpdate();

				if (clearExistingMatches)
				{
					ClearMatchesList(grid);
				}

				foreach (PfcMatchRecord match in matches)
				{
					AddMatchToResultsGrid(grid, match, true);
				}

				// This reflects every row in the grid, including rows kept from before when
				// clearExistingMatches is false.
				_hasResults = grid.Rows.Count > 0;
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		/// <summary>
		/// Removes all matches from the list of search results.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <param name="disposing">
		/// Is the method called from <see cref="Dispose"/>? Default is false.
		/// </param>
		protected void ClearMatchesList(iGrid grid, bool disposing = false)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			_hasResults = false;
			_showHighlightColorControl = false;

			// The flags are reset before this check, so an uninitialized grid still reports no
			// results.
			if (!_resultsGridInitialized)
			{
				return;
			}

			if (grid.Rows.Count == 0)
			{
				return;
			}

			// Release COM objects in custom cell values
			foreach (iGRow row in grid.Rows)
			{
				// Only Normal rows carry match records. Group rows are skipped.
				if (row.Type == iGRowType.Normal)
				{
					PfcMatchRecord? tag = row.Cells[COL_INDEX_CORRECT].AuxValue as PfcMatchRecord;

					if (tag is not null)
					{
						tag.Match.ReleaseComObjects();
					}

					// AuxValue is cleared even when it held no match record. Afterwards GetMatch
					// returns null for this row.
					row.Cells[COL_INDEX_CORRECT].AuxValue = null;
				}
			}

			// When disposing, only the COM objects and AuxValue references are released. The rows
			// themselves are left in place.
			if (!disposing)
			{
				grid.Rows.Clear();
			}
		}

		/// <summary>
		/// Retrieves a copy of the context range text with modifications
		/// applied.
		/// </summary>
		/// <param name="match">
		/// Checker match.
		/// </param>
		/// <param name="app">
		/// Reference to Word user application.
		/// </param>
		/// <param name="option">
		/// Modification option code.
		/// </param>
		/// <returns>
		/// Context range text with modifications applied. Empty string if the
		/// context range is no longer available.
		/// </returns>
		protected string GetContextRangeTextAfterCorrection(IPfcMatch match, Word.Application app, int option)
		{
			if (match is null)
			{
				throw new ArgumentNullException(nameof(match));
			}

			Word.Range? contextRange = match.ContextRange;

			// The context range may have been deleted from the document since the check ran. An
			// invalid range gives an empty string instead of a COM error.
			if (contextRange is null || !app.IsObjectValid[contextRange])
			{
				return string.Empty;
			}

			if (option == PfcModificationOptionLibrary.ModificationOptionCodeDoNotChange)
			{
				return contextRange.Text;
			}

			Word.Range? contextDifference = null;
			RangeCorrectionInfo? update = null;
			string prefix = string.Empty;
			string suffix = string.Empty;

			try
			{
				update = match.GetUpdateInfo(app, option);

				if (update is null)
				{
					return contextRange.Text;
				}

				// Is there a prefix in the context range?
				if (update.Range.Start > contextRange.Start)
				{
					// Duplicate gives a separate range, so SetRange does not move update.Range,
					// which is still needed for the suffix test.
					contextDifference = update.Range.Duplicate;
					contextDifference.SetRange(contextRange.Start, update.Range.Start);
					prefix = contextDifference.Text;
				}

				// Is there a suffix in the context range?
				if (update.Range.End < contextRange.End)
				{
					if (contextDifference is null)
					{
						contextDifference = update.Range.Duplicate;
					}

					// The same duplicate range is reused for the suffix. Its prefix text has
					// already been read, so overwriting its bounds here loses nothing.
					contextDifference.SetRange(update.Range.End, contextRange!.End);
					suffix = contextDifference.Text;
				}

				return prefix + update.NewText + suffix;
			}
			finally
			{
				// The finally block also runs for the early return when update is null. The
				// context range itself is not released here.
				if (contextDifference is not null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(contextDifference);
				}

				if (update is not null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(update.Range);
				}
			}
		}

		/// <summary>
		/// Retrieves the collective modification setting state of all selected matches in the search results list.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <returns>
		/// True if all selected matches in the search results list are selected for modification,
		/// false if all are unselected, null if some are and some are not.
		/// </returns>
		protected bool? GetSelectedMatchesUpdateSetting(iGrid grid)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// Tri-state scan over selected Normal rows. It returns null on the first mismatch. If
			// no Normal rows are selected, both flags stay false and the result is false.
			bool allUnselected = false;
			bool allSelected = false;

			foreach (iGRow row in grid.SelectedRows)
			{
				if (row.Type == iGRowType.Normal)
				{
					if (GetMatchUpdateSetting(row))
					{
						if (allUnselected)
						{
							return null;
						}
						else
						{
							allSelected = true;
						}
					}
					else
					{
						if (allSelected)
						{
							return null;
						}
						else
						{
							allUnselected = true;
						}
					}
				}
			}

			return allSelected;
		}

		/// <summary>
		/// Selects or unselects all matches in the search results list.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <param name="update">
		/// True to select for modification, false to unselect.
		/// </param>
		protected void ChangeAllMatchesUpdateSetting(iGrid grid, bool update)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			if (grid.Rows.Count == 0)
			{
				return;
			}

			int changedCount = 0;

			try
			{
				grid.BeginUpdate();

				foreach (iGRow row in grid.Rows)
				{
					if (row.Type != iGRowType.Normal)
					{
						continue;
					}

					// Rows that already hold the target value are not counted, so the event
					// reports only real changes.
					if (GetMatchUpdateSetting(row) != update)
					{
						row.Cells[0].Value = update;
						changedCount++;
					}
				}
			}
			finally
			{
				grid.EndUpdate();
			}

			// The event is raised once, after EndUpdate, with the total number of rows whose value
			// changed.
			if (changedCount > 0)
			{
				OnCheckedStateChanged(changedCount);
			}
		}

		/// <summary>
		/// Selects or unselects all selected matches in the search results list.
		/// </summary>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <param name="update">
		/// True to select for modification, false to unselect.
		/// </param>
		protected void ChangeSelectedMatchesUpdateSetting(iGrid grid, bool update)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			int selectedCount = grid.SelectedRows.Count;

			if (selectedCount == 0)
			{
				return;
			}

			try
			{
				grid.BeginUpdate();
				// Build a list of modified rows
				List<iGRow> modifiedRows = new(selectedCount);

				foreach (iGRow row in grid.SelectedRows)
				{
					if (row.Type != iGRowType.Normal)
					{
						continue;
					}

					if (GetMatchUpdateSetting(row) != update)
					{
						modifiedRows.Add(row);
					}
				}

				// Apply changes to the grid
				foreach (iGRow row in modifiedRows)
				{
					row.Cells[0].Value = update;
				}

				// This event is raised before EndUpdate, while the grid is still in update mode.
				// ChangeAllMatchesUpdateSetting raises it only after EndUpdate.
				if (modifiedRows.Count > 0)
				{
					OnCheckedStateChanged(modifiedRows.Count);
				}
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		/// <summary>
		/// Retrieves the modification setting state of one match in the search results list.
		/// </summary>
		/// <param name="row">
		/// Grid row containing a match.
		/// </param>
		/// <returns>
		/// True if the match is selected for modification, false if not.
		/// </returns>
		protected bool GetMatchUpdateSetting(iGRow row)
		{
			if (row is null)
			{
				return false;
			}

			object? updateValue = row.Cells[0].Value;
			// A null cell value counts as unchecked. Any non-null value must be a boxed bool, or
			// the cast throws.
			return updateValue is not null && (bool)updateValue;
		}

		/// <summary>
		/// Toggles the modification setting of one match in the search results list.
		/// </summary>
		/// <param name="row">
		/// Grid row containing a match.
		/// </param>
		protected void ToggleMatchUpdateSetting(iGRow row)
		{
			if (row is null)
			{
				return;
			}

			object? updateValue = row.Cells[0].Value;
			// A null value toggles to true. The event is always raised with a count of 1.
			row.Cells[0].Value = updateValue is null || !(bool)updateValue;
			OnCheckedStateChanged(1);
		}

		/// <summary>
		/// Retrieves the object in the "AuxValue" property of the Modify column in the specified row.
		/// </summary>
		/// <param name="row">
		/// Grid row.
		/// </param>
		/// <returns>
		/// Object in the "AuxValue" property of the Modify column in the specified row, or null if
		/// the row is not of "normal" type.
		/// </returns>
		protected PfcMatchRecord? GetMatch(iGRow row)
		{
			if (row is null)
			{
				throw new ArgumentNullException(nameof(row));
			}

			// Returns null when AuxValue holds no PfcMatchRecord, including after the COM objects
			// are released.
			return row.Cells[0].AuxValue as PfcMatchRecord;
		}

		/// <summary>
		/// Retrieves the object in the "AuxValue" property of the Modify column in the specified row.
		/// </summary>
		/// <param name="rowIndex">
		/// Grid row index.
		/// </param>
		/// <returns>
		/// Object in the "AuxValue" property of the Modify column in the specified row, or null if
		/// the row is not of "normal" type.
		/// </returns>
		protected PfcMatchRecord? GetMatch(iGrid grid, int rowIndex)
		{
			// There is no null or range check. The grid must be non-null and rowIndex must be a
			// valid row.
			return grid.Cells[rowIndex, 0].AuxValue as PfcMatchRecord;
		}

		/// <summary>
		/// Configures the context menu strip for the results grid.
		/// </summary>
		/// <param name="menuStrip">
		/// Menu strip.
		/// </param>
		/// <param name="grid">
		/// Grid instance.
		/// </param>
		/// <returns>
		/// True if the context menu strip should be shown, false if not (no menu items).
		/// </returns>
		protected virtual bool ConfigureResultsGridPopupMenu(ContextMenuStrip menuStrip, iGrid grid)
		{
			menuStrip = menuStrip ?? throw new ArgumentNullException(nameof(menuStrip));
			grid = grid ?? throw new ArgumentNullException(nameof(grid));

			// Items are rebuilt on every call, so the menu always reflects the current selection
			// and check states.
			menuStrip.Items.Clear();

			if (grid.SelectedRows.Count > 0)
			{
				// Build check/uncheck selected items

				if (GetSelectedMatchesUpdateSetting(grid) is false or null)
				{
					// Neither or both (some selected): enable check selected
					menuStrip.Items.Add(new ToolStripMenuItem() { Text = Resources.PreflightChecker_Results_PopupMenu_CheckSelected, Tag = MENU_COMMAND_CHECKSELECTED });
				}

				// Neither or both (some selected): enable uncheck selected
				if (GetSelectedMatchesUpdateSetting(grid) is null or true)
				{
					menuStrip.Items.Add(new ToolStripMenuItem() { Text = Resources.PreflightChecker_Results_PopupMenu_UnCheckSelected, Tag = MENU_COMMAND_UNCHECKSELECTED });
				}
			}

			if (grid.Rows.Count > 0)
			{
				// Build check/uncheck all items

				if (menuStrip.Items.Count > 0)
				{
					menuStrip.Items.Add(new ToolStripSeparator());
				}

				// Enable check all
				menuStrip.Items.Add(new ToolStripMenuItem() { Text = Resources.PreflightChecker_Results_PopupMenu_CheckAll, Tag = MENU_COMMAND_CHECKALL });

				// Enable uncheck all
				menuStrip.Items.Add(new ToolStripMenuItem() { Text = Resources.PreflightChecker_Results_PopupMenu_UncheckAll, Tag = MENU_COMMAND_UNCHECKALL });
			}

			// The grid is stored in the menu's Tag so the click handler can ignore menus that were
			// configured for another grid.
			menuStrip.Tag = grid;
			// An empty menu returns false, so the caller can skip showing it.
			return menuStrip.Items.Count > 0;
		}

		/// <summary>
		/// Releases all COM object but keeps the match records in the list available
		/// for future opening of COM objects.
		/// </summary>
		protected void ReleaseComObjects(iGrid grid)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// Release COM objects in custom cell values
			if (grid.Rows.Count == 0)
			{
				return;
			}

			foreach (iGRow row in grid.Rows)
			{
				if (row.Type == iGRowType.Normal)
				{
					PfcMatchRecord? tag = row.Cells[COL_INDEX_CORRECT].AuxValue as PfcMatchRecord;

					if (tag is not null)
					{
						tag.Match.ReleaseComObjects();
					}
				}
			}
		}

		/// <summary>
		/// Handles key up event for the search results list.
		/// </summary>
		/// <param name="keyEventArgs">
		/// Key event arguments.
		/// </param>
		protected void OnResultsGridKeyUpImpl(KeyEventArgs keyEventArgs)
		{
			// Space acts on the row recorded at KeyDown. A group row is expanded or collapsed; any
			// other row has its check value toggled.
			if (keyEventArgs.KeyCode == Keys.Space && _keyDownCurrentRow != null)
			{
				if (_keyDownCurrentRow.Type == iGRowType.AutoGroupRow)
				{
					_keyDownCurrentRow.Expanded = !_keyDownCurrentRow.Expanded;
				}
				else
				{
					object? updateValue = _keyDownCurrentRow.Cells[0].Value;
					// Same toggle rule as ToggleMatchUpdateSetting: null becomes true.
					bool newValue = updateValue is null || !(bool)updateValue;
					_keyDownCurrentRow.Cells[0].Value = newValue;
					OnCheckedStateChanged(1);
				}
			}
		}

		/// <summary>
		/// Handles menu item clicks of the context menu for the results grid.
		/// </summary>
		/// <param name="sender">
		/// Event sender.
		/// </param>
		/// <param name="toolStripItemClickedEventArgs">
		/// Event arguments.
		/// </param>
		protected void OnResultsGridMenuItemClickedImpl(object sender, iGrid grid, ToolStripItemClickedEventArgs toolStripItemClickedEventArgs)
		{
			if (sender is not ContextMenuStrip menuStrip)
			{
				return;
			}

			// This is a reference comparison against the grid stored by
			// ConfigureResultsGridPopupMenu. A menu configured for another grid is ignored.
			if (grid != menuStrip.Tag)
			{
				return;
			}

			ToolStripItem? menuItem = toolStripItemClickedEventArgs.ClickedItem;

			if (menuItem is not null)
			{
				string? tag = menuItem.Tag as string;

				if (tag is not null)
				{
					switch (tag)
					{
						case MENU_COMMAND_CHECKSELECTED:
							ChangeSelectedMatchesUpdateSetting(grid, true);
							break;

						case MENU_COMMAND_UNCHECKSELECTED:
							ChangeSelectedMatchesUpdateSetting(grid, false);
							break;

						case MENU_COMMAND_CHECKALL:
							ChangeAllMatchesUpdateSetting(grid, true);
							break;

						case MENU_COMMAND_UNCHECKALL:
							ChangeAllMatchesUpdateSetting(grid, false);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Handles key down event for the search results list.
		/// </summary>
		/// <param name="keyEventArgs">
		/// Key event arguments.
		/// </param>
		protected void OnResultsGridKeyDownImpl(iGrid grid, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.KeyCode == Keys.Space)
			{
				// When the current cell is in column 0, no row is recorded, so KeyUp does nothing.
				// Otherwise a row is recorded only when exactly one row is selected.
				if (grid.CurCell is not null && grid.CurCell.ColIndex == 0)
				{
					_keyDownCurrentRow = null;
				}
				else
				{
					_keyDownCurrentRow = grid.SelectedRows.Count == 1 ? grid.CurRow : null;
				}
			}
		}

		/// <summary>
		/// Convert value into checkbox state.
		/// </summary>
		/// <param name="checkBox">
		/// Checkbox control on the form.
		/// </param>
		/// <param name="value">
		/// Value to convert into checkbox state.
		/// </param>
		protected void SetCheckboxValue(CheckBox checkBox, object? value)
		{
			if (checkBox is null)
			{
				throw new ArgumentNullException(nameof(checkBox));
			}

			// A null value leaves the box unchecked. A non-null value must be a boxed bool.
			checkBox.Checked = value is not null && (bool)value;
		}

		/// <summary>
		/// Convert value into highlight color combo state.
		/// </summary>
		/// <param name="comboBox">
		/// Combo box control on the form.
		/// </param>
		/// <param name="value">
		/// Value to convert into highlight color combo state.
		/// </param>
		protected void SetHighlightColorValue(WordColorPickerComboBox comboBox, object? value)
		{
			if (comboBox is null)
			{
				throw new ArgumentNullException(nameof(comboBox));
			}

			if (value is null)
			{
				comboBox.SelectedColors = null;
			}
			else
			{
				// The value must be a boxed int Word color index. Index 0 maps to "do not
				// highlight" or "any color", depending on which the combo box offers.
				int colorIndex = (int)value;

				if (colorIndex == 0)
				{
					if (comboBox.UseDoNotHighlight)
					{
						comboBox.SelectedColors = new(ColorSelectorColorType.DoNotHighlight, Color.Transparent, -1);
					}
					else
					{
						if (comboBox.UseHighlightColorAny)
						{
							comboBox.SelectedColors = new(ColorSelectorColorType.AnyColor, Color.Transparent, -1);
						}
						else
						{
							// Impossible condition, just in case
							comboBox.SelectedColors = null;
						}
					}
				}
				else
				{
					comboBox.SelectedColors = new(ColorSelectorColorType.NormalColor,
						ColorSelector.WordColorIndexToColor(colorIndex), -1);
				}
			}
		}

		/// <summary>
		/// Gets tooltip text for matches in the grid of search results.
		/// </summary>
		/// <param name="origText">
		/// Original matched document text.
		/// </param>
		/// <returns>
		/// Tooltip text (without any modifications to the original), truncated to a certain
		/// length plus ellipsis if needed.
		/// </returns>
		protected string GetTooltipText(string? origText)
		{
			// Null and empty input both give an empty tooltip.
			if (string.IsNullOrEmpty(origText))
			{
				return "";
			}

			if (origText.Length > MAX_TOOLTIP_LENGTH)
			{
				// The tooltip is capped at MAX_TOOLTIP_LENGTH characters plus the ellipsis. A
				// 600-character text becomes 500 characters + "..." = 503.
				return origText.Substring(0, MAX_TOOLTIP_LENGTH) + TOOLTIP_ELLIPSIS;
			}

			return origText;
		}

		/// <summary>
		/// Configures common grid parameters.
		/// </summary>
		/// <param name="grid">
		/// Grid to be configured.
		/// </param>
		protected void SetCommonGridParameters(iGrid grid)
		{
			GridHelpers.SetModernSelectionHighlightColor(grid);
			// With row mode and MultiExtended selection, SelectedRows drives the check and uncheck
			// commands.
			grid.RowMode = true;
			grid.RowResizeMode = iGRowResizeMode.VisibleRows;
			grid.RowHeader.Appearance = iGControlPaintAppearance.Flat;
			grid.RowHeader.Visible = false;
			grid.SelectionMode = iGSelectionMode.MultiExtended;
			grid.ProcessTab = false;
		}

		/// <summary>
		/// Saves preflight checker control scroll position in the parent control.
		/// </summary>
		/// <returns>
		/// Scroll position (for the Y axis) of the control to be later restored, or "int.MinValue"
		/// if nothing should be saved.
		/// </returns>
		protected int SaveThisControlScrollPosition()
		{
			WordPreflightResultsCtl? parentCtl = Parent as WordPreflightResultsCtl;

			// A parent that is not scrolled has nothing to restore. int.MinValue is the sentinel
			// that RestoreThisControlScrollPosition skips.
			if (parentCtl is null || parentCtl.AutoScrollPosition.Y == 0)
			{
				return int.MinValue;
			}

			// Top is in the parent's client coordinates, so it reflects the current scroll offset.
			return Top;
		}

		/// <summary>
		/// Restores preflight checker control scroll position in the parent control.
		/// </summary>
		protected void RestoreThisControlScrollPosition(int prevPosition)
		{
			if (prevPosition == int.MinValue)
			{
				return;
			}

			WordPreflightResultsCtl? parentCtl = Parent as WordPreflightResultsCtl;

			if (parentCtl is null)
			{
				return;
			}

			// If Top has not changed, the control has not moved and the scroll position is left
			// alone.
			if (Top == prevPosition)
			{
				return;
			}

			// Top is measured in the parent's client area, which moves with scrolling.
			// AutoScrollPosition.Y is zero or negative in Windows Forms, so Top -
			// AutoScrollPosition.Y is the control's offset within the scrolled content.
			// Subtracting the saved on-screen top gives the scroll offset that puts the control
			// back where it was. Example: Top 300, AutoScrollPosition.Y -200, prevPosition 250
			// gives 300 + 200 - 250 = 250.
			int newPosition = Top - parentCtl.AutoScrollPosition.Y - prevPosition;

			// A negative offset cannot be applied as a scroll position, so nothing is changed.
			if (newPosition < 0)
			{
				// This shouldn't actually happen
				return;
			}

			Point scrollPosition = new(0, newPosition);
			parentCtl.AutoScrollPosition = scrollPosition;
		}

		/// <summary>
		/// Determines whether Cursor is inside the child control with which is mouse wheel associated.
		/// </summary>
		/// <param name="childControl">
		/// Control to check.
		/// </param>
		/// <returns>
		/// True if mouse cursor is inside the control, false if not.
		/// </returns>
		protected bool IsMouseCursorInsideChildControl(Control childControl)
		{
			// Cursor.Position is in screen coordinates and is converted to the control's client
			// coordinates before the test.
			return childControl.ClientRectangle.Contains(childControl.PointToClient(Cursor.Position));
		}

		/// <summary>
		/// Determines whether entire grid contents are (not) visible and the user (not)
		/// needs to scroll grid contents.
		/// </summary>
		/// <param name="grid">
		///	Grid to check.
		/// </param>
		/// <param name="delta">
		/// Direction to check for. Positive values check for scrolling up, negative values
		/// check for scrolling down.
		/// </param>
		/// <returns>
		/// <list type="number">
		/// <item>
		///		<term>True</term>
		///		<description>
		///		The grid contents can be scrolled in the given direction.
		///		</description>
		/// </item>
		/// <item>
		///		<term>False</term>
		///		<description>
		///		The grid is not scrollable in the given direction.
		///		</description>
		/// </item>
		/// </list>
		/// </returns>
		protected bool CanScrollGrid(VariableFontGrid grid, int delta)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			if (IsInteractingWithGrid(grid))
			{
				// At the top, scrolling up (positive delta) is refused. Elsewhere, scrolling down
				// (negative delta) is refused once the bottom is reached. Every other case can
				// scroll.
				if (grid.Grid.VScrollBar.Value == 0)
				{
					if (delta > 0)
					{
						return false;
					}
				}
				else
				{
					if (IsScrollBarAtBottom(grid.Grid) && delta < 0)
					{
						return false;
					}
				}

				return true;
			}

			// No need to scroll
			return false;
		}

		/// <summary>
		/// Determines whether vertical scroll bar is at the bottom.
		/// </summary>
		/// <param name="grid">
		///		Grid.
		///	</param>
		/// <returns>
		///	True if the scroll bar is at the bottom of the grid, false if not.
		/// </returns>
		private bool IsScrollBarAtBottom(iGrid grid)
		{
			// A Windows Forms scroll bar's Value cannot go past Maximum - LargeChange + 1.
			// Example: Maximum 100 and LargeChange 20 give a bottom value of 81.
			int maxScrollBarValue = grid.VScrollBar.Maximum - grid.VScrollBar.LargeChange + 1;
			return grid.VScrollBar.Value >= maxScrollBarValue;
		}

		/// <summary>
		/// Determines whether the user is interacting with the scrollable grid.
		/// </summary>
		/// <param name="grid">
		/// Grid containing the scroll bar.
		/// </param>
		/// <returns>
		/// <list type="number">
		/// <item>
		///		<term>True</term>
		///		<description>
		///			The user is interacting with the scroll bar.
		///		</description>
		/// </item>
		/// <item>
		///		<term>False</term>
		///		<description>
		///			The user is NOT interacting with the scroll bar.
		///		</description>
		/// </item>
		/// </list>
		/// </returns>
		protected bool IsInteractingWithGrid(VariableFontGrid grid)
		{
			if (grid is null)
			{
				throw new ArgumentNullException(nameof(grid));
			}

			// A hidden grid never counts as being interacted with, wherever the cursor is.
			return grid.Visible && IsMouseCursorInsideChildControl(grid);
		}
		#endregion

		#region IPfcResultsControl implementation: public members

		/// <summary>
		/// Adds search results, parsed into checker-specific information about instances of check failures.
		/// </summary>
		/// <param name="resultList">
		/// Full list of found items.
		/// </param>
		/// <param name="document">
		///	Not used.
		///	</param>
		public virtual void AddResults(List<PfcMatchRecord> resultList, string? document = null)
		{
		}

		/// <summary>
		/// Removes all results.
		/// </summary>
		public virtual void ClearResults()
		{
		}

		/// <summary>
		/// Releases all COM objects but keeps the match records in the list available
		/// for future opening of COM objects.
		/// </summary>
		public virtual void ReleaseComObjects()
		{
		}

		/// <summary>
		/// Retrieves whether this instance has any results.
		/// </summary>
		/// <value>
		/// True if there are any results, false if not.
		/// </value>
		public virtual bool HasResults => false;

		/// <summary>
		/// Loads checker settings into the control.
		/// </summary>
		public virtual void LoadSettings(PfcCheckSettings checkSettings)
		{
		}

		/// <summary>
		/// Configures the count label label with specified value,
		/// used when quick checks are performed in the control (like inconsistency
		/// checker).
		/// </summary>
		/// <param name="count">
		/// Count value to set.
		/// </param>
		public virtual void SetFoundIssueCount(int count)
		{
		}

		/// <summary>
		/// Retrieves the number of all possibly uncorrected/unmodified issues found during
		/// the last quick scan of the document.
		/// <value>
		/// Issue count.
		/// </value>
		/// </summary>
		public virtual int GetFoundIssueCount()
		{
			return 0;
		}

		/// <summary>
		/// Sets selected parameter.
		/// </summary>
		/// <param name="paramName">
		/// Parameter name (for debug purposes).
		/// </param>
		/// <param name="paramValue">
		/// Parameter value.
		/// </param>
		public virtual void SetParameter(string paramName, object paramValue)
		{
		}

		/// <summary>
		/// Gets control's check type.
		/// </summary>
		public virtual PfcCheckType CheckType
		{
			get { return PfcCheckType.None; }
		}

		/// <summary>
		/// Determines whether any items are marked for modification.
		/// </summary>
		/// <value>
		/// True if there are any results in the grid. false if not.
		/// </value>
		public virtual bool HasCheckedItems
		{
			get { return false; }
		}

		/// <summary>
		/// Gets processing scope for the checker control.
		/// </summary>
		/// <returns>
		///	Processing scope for the checker control.
		/// </returns>
		public virtual PfcMatchProcessorScope? GetProcessingScope()
		{
			return null;
		}

		/// <summary>
		/// Determines whether the user is interacting with the scrollable child control (such as grid).
		/// </summary>
		/// <returns>
		/// <list type="number">
		/// <item>
		///     <term>True.</term>
		///     <description>User is interacting with the scrollable child control.</description>
		/// </item>
		/// <item>
		///     <term>False.</term>
		///     <description>User is NOT interacting with the child control.</description>
		/// </item>
		/// </list>
		/// </returns>
		public virtual bool IsInteractingWithScrollableChild => false;

		/// <summary>
		/// Determines if the active scrollable child can be scrolled in the given direction.
		/// </summary>
		/// <returns>
		/// <list type="number">
		/// <item>
		///     <term>True</term>
		///     <description>Control can scroll in the given direction.</description>
		/// </item>
		/// <item>
		///     <term>False</term>
		///     <description>Control can NOT scroll in the given direction.</description>
		/// </item>
		/// </list>
		/// </returns>
		public virtual bool CanScrollActiveScrollableChild(int delta)
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// True if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	}
}
