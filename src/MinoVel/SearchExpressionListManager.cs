using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia.IO;
using JaldeNia.UI;

namespace MinoVel
{
	/// <summary>
	/// Displays a common dialog box to let the user manage (rename or delete)
	/// the user Search &amp; Replace expression lists.
	/// </summary>
	internal class SearchExpressionListManager : Form
	{
		private		bool	_isGridInitialized;

		private		bool	_isFormLoaded;

		private		bool	_isDirty;

		private		bool	_isSelectedListDeleted;

		private System.ComponentModel.IContainer components;
		private iGrid ctlLists;
		private Label lblDescription;
		private Button btnRename;
		private Button btnDelete;
		private Button btnClose;


		/// <summary>
		/// Initializes a new instance of the <see cref="SearchExpressionListManager"/> class.
		/// </summary>
		public SearchExpressionListManager()
		{
			InitializeComponent();
			this.LocalizeUi();
			this.InitializeGrid(this.ctlLists);

			// Wire up event handlers.
			this.Load += (sender, args) =>
			{
				// This must be set before LayoutControls, which does nothing until the form is
				// loaded.
				_isFormLoaded = true;
				this.LayoutControls();
				// ListManager and SelectedList must be assigned before the dialog is shown,
				// because lists are read only here.
				this.LoadLists();
				this.EnableDisableButtons();
			};

			this.btnDelete.Click += this.OnDeleteButtonClick;
			this.btnRename.Click += this.OnRenameButtonClick;
			// Close is also the CancelButton, so Escape goes through this handler too and the
			// dialog always returns OK. Callers should read IsDirty to see whether anything
			// changed.
			this.btnClose.Click += (sender, args) =>this.DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// Gets a value indicating whether the dialog box has unsaved changes and needs to be saved.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return _isDirty;
			}
		}

		/// <summary>
		/// Gets or sets the expression list that should be selected when the dialog box is loaded.
		/// </summary>
		public SearchExpressionList SelectedList
		{
			private get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="ISearchExpressionListManager"/> object used to load the lists.
		/// </summary>
		public ISearchExpressionListManager ListManager
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="SelectedList"/> specified
		/// has been deleted by the user.
		/// </summary>
		public bool IsSelectedListDeleted
		{
			get
			{
				return _isSelectedListDeleted;
			}
		}

		/// <summary>
		/// Gets information about the <see cref="SelectedList"/> after it has been
		/// renamed by the user through the dialog box.
		/// </summary>
		/// <remarks>
		/// Returns a null reference if the user hasn't renamed the selected list.
		/// </remarks>
		public SearchExpressionList SelectedListAfterRename
		{
			get
			{
				return this.GetSelectedListInfoAfterRename();
			}
		}

		/// <summary>
		/// Gets the information about the <see cref="SelectedList"/> after the user has
		/// renamed it through the dialog box. Returns null if the <see cref="SelectedList"/>
		/// hasn't been renamed.
		/// </summary>
		/// <returns>
		/// A <see cref="SearchExpressionList"/> object containing the updated properties
		/// of the list, or a null reference if the list hasn't been renamed.
		/// </returns>
		private SearchExpressionList GetSelectedListInfoAfterRename()
		{
			if (this.SelectedList == null)
				return null;

			// A deleted list has no name to report, so a deletion always wins over an earlier
			// rename of the same list.
			if (_isSelectedListDeleted)
				return null;

			foreach (iGRow row in this.ctlLists.Rows)
			{
				ListInfo listInfo = row.Cells[0].AuxValue as ListInfo;
				// ExistingList is set only on the row whose file path matched SelectedList at load
				// time, so at most one row matches and the loop can stop there. The name is
				// compared after the rename, because RenameList is expected to update LoadedList
				// in place.
				if (listInfo != null && listInfo.LoadedList != null && listInfo.ExistingList == this.SelectedList)
				{
					if (listInfo.LoadedList.Name != this.SelectedList.Name)
						return listInfo.LoadedList;
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads the user search &amp; replace expression lists.
		/// </summary>
		private void LoadLists()
		{
			ISearchExpressionListManager listManager = this.ListManager;
			if (listManager == null)
				return;

			// Load all lists.
			List<SearchExpressionList> lists = null;
			try
			{
				lists = listManager.LoadConfigurationLists();
				// No lists, or a null result, leaves the grid empty and the buttons disabled
				// without an error message.
				if (lists == null || lists.Count == 0)
					return;
			}
			catch (Exception ex)
			{
				// Load failures are reported and the dialog stays open with an empty grid instead
				// of throwing out of the Load event.
				MessageBox.Show(string.Format(Properties.Resources.FindReplace_ListEditor_ErrorTemplate_Loading, ex.Message), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The grid rows follow this order, and the grid's selected row is the only link back
			// to a list, through the ListInfo kept in AuxValue.
			List<SearchExpressionList> orderedLists = lists.OrderBy(list => list, new SearchExpressionListComparer()).ToList();

			try
			{
				this.ctlLists.BeginUpdate();
				ListInfo listInfo;
				iGRow row;

				// Insert the lists that the user can use to the grid.
				foreach (SearchExpressionList list in orderedLists)
				{
					listInfo = new ListInfo();
					listInfo.LoadedList = list;

					// See if the list is the currently selected one.
					if (this.SelectedList != null && list.FilePath == this.SelectedList.FilePath)
						listInfo.ExistingList = this.SelectedList;

					// Add the list information to the grid.
					row = this.ctlLists.Rows.Add();
					// DisplayName wins when set; otherwise the file-based Name is shown.
					row.Cells[0].Value = list.DisplayName ?? list.Name;
					row.Cells[0].AuxValue = listInfo;
					row.Cells[1].Value = list.Description;
				}
			}
			finally
			{
				this.ctlLists.EndUpdate();
			}
		}

		/// <summary>
		/// Enables or disables the dialog box buttons.
		/// </summary>
		private void EnableDisableButtons()
		{
			bool itemSelected = (this.ctlLists.SelectedRows.Count > 0);

			if (itemSelected)
			{
				bool listSelected = false;
				ListInfo listInfo = this.ctlLists.SelectedRows[0].Cells[0].AuxValue as ListInfo;
				if (listInfo != null && listInfo.LoadedList != null)
					listSelected = !listInfo.LoadedList.IsInternal && !listInfo.LoadedList.IsReadOnly;

				this.btnRename.Enabled = this.btnDelete.Enabled = listSelected;
			}
			else
				this.btnRename.Enabled = this.btnDelete.Enabled = false;
		}

		/// <summary>
		/// Lays out the controls on the main form.
		/// </summary>
		private void LayoutControls()
		{
			// Layout needs the real client size, which is only final once the form is loaded;
			// before that this is a no-op.
			if (!_isFormLoaded)
				return;

			// Resize label.
			lblDescription.SetMaximumWidth(this.ClientSize.Width - lblDescription.Left * 2);

			// Resize the grid, move the buttons into position.
			this.ctlLists.OffsetDownFromControlEdge(lblDescription);
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new[] { this.btnRename, this.btnDelete, this.btnClose }, this.ClientSize.Width / 3);
			// Rename is pinned to the right edge at the grid's top, and the grid then shrinks up
			// to it. Rename must be placed before the grid is resized, and the grid resized before
			// Close is placed below it.
			this.btnRename.Location = new System.Drawing.Point(this.ClientSize.Width - this.btnRename.Margin.Right - this.btnRename.Width, this.ctlLists.Top);
			this.btnDelete.Location = new System.Drawing.Point(this.btnRename.Left, this.btnRename.Bottom + this.btnRename.Margin.Bottom + this.btnDelete.Margin.Top);
			this.ctlLists.ResizeControlUpToControlLeftEdge(this.btnRename);
			this.btnClose.Location = new System.Drawing.Point(this.btnRename.Left, this.ctlLists.Bottom + this.ctlLists.Margin.Bottom + this.btnClose.Margin.Top);
			// The form height follows the Close button, so it must be the last control positioned.
			this.ResizeContainerVerticallyToFitControl(this.btnClose, 4);
		}

		/// <summary>
		/// Localizes the user interface.
		/// </summary>
		private void LocalizeUi()
		{
			this.Text = Properties.Resources.FindReplace_ListEditor_Title;
			lblDescription.Text = Properties.Resources.FindReplace_ListEditor_Message;

			// Caption button texts.
			this.btnRename.Text = Properties.Resources.FindReplace_ListEditor_Button_Rename_Caption;
			this.btnDelete.Text = Properties.Resources.FindReplace_ListEditor_Button_Delete_Caption;
			this.btnClose.Text = Properties.Resources.Button_Close;
		}

		/// <summary>
		/// Initializes the specified grid.
		/// </summary>
		/// <param name="grid">The <see cref="iGrid"/> object to initialize.</param>
		private void InitializeGrid(iGrid grid)
		{
			// Guards against adding the columns and event handlers twice.
			if (_isGridInitialized)
				return;

			try
			{
				grid.BeginUpdate();

				grid.RowMode = true;
				grid.RowResizeMode = iGRowResizeMode.None;
				grid.RowHeader.Visible = false;
				grid.SelectionMode = iGSelectionMode.One;
				grid.ProcessTab = false;
				grid.Header.Visible = true;

				// Set the default cell style.
				iGCellStyle style = new iGCellStyle(true);
				style.TextAlign = iGContentAlignment.MiddleLeft;
				style.ReadOnly = iGBool.False;
				style.CustomDrawFlags = iGCustomDrawFlags.None;

				// Each column gets half of the client width after removing the vertical scroll bar
				// and a small margin. For example, a 385-pixel client with a 17-pixel scroll bar
				// gives 360, so each column gets 180.
				int gridWidth = grid.ClientRectangle.Width - grid.VScrollBar.Width - 8;
				int minColWidth = grid.MinimumSize.Width == 0 ? 100 : this.ctlLists.MinimumSize.Width;

				// Add columns.
				iGCol col = grid.Cols.Add("name", "");
				col.CellStyle = style;
				col.AllowMoving = false;
				col.AllowGrouping = false;
				col.AllowSizing = true;
				col.Width = Convert.ToInt32(gridWidth * 0.50);
				col.MinWidth = Convert.ToInt32(minColWidth * 0.50);
				col.Text = Properties.Resources.FindReplace_ListEditor_Column_ListName;

				col = grid.Cols.Add("description", "");
				col.CellStyle = style;
				col.AllowMoving = false;
				col.AllowGrouping = false;
				col.AllowSizing = true;
				col.Width = Convert.ToInt32(gridWidth * 0.50);
				col.MinWidth = Convert.ToInt32(minColWidth * 0.50);
				col.Text = Properties.Resources.FindReplace_ListEditor_Column_ListDescription;

				// Adjust the height of default row and the width of the columns.
				grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, false);
				grid.AutoResizeCols = true;
			}
			finally
			{
				grid.EndUpdate();
				// This is set in finally, so a failure partway through still counts as
				// initialized, and the handlers below are then never attached.
				_isGridInitialized = true;
			}

			grid.SelectionChanged += (sender, args) =>
			{
				try { this.EnableDisableButtons(); }
				catch (Exception ex) { AppExceptionHandler.HandleException(ex); }
			};

			// Fire delete button's `Click` event handler if the user presses the Delete key while the focus is in the list.
			grid.KeyDown += (sender, args) =>
			{
				// This runs the same checks as the button, so the key does nothing on internal or
				// read-only lists even though the button is disabled.
				if (args.KeyCode == Keys.Delete)
				{
					try { this.OnDeleteButtonClickImpl(); }
					catch (Exception ex) { AppExceptionHandler.HandleException(ex); }
				}
			};
		}

		/// <summary>
		/// Handles the Click event of the btnRename button.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnRenameButtonClick(object sender, EventArgs e)
		{
			try { this.OnRenameButtonClickImpl(); }
			catch (Exception ex) { AppExceptionHandler.HandleException(ex); }
		}

		/// <summary>
		/// Handles the Click event of the btnDelete button.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnDeleteButtonClick(object sender, EventArgs eventArgs)
		{
			try { this.OnDeleteButtonClickImpl(); }
			catch (Exception ex) { AppExceptionHandler.HandleException(ex); }
		}

		/// <summary>
		/// Handles the Click event of the btnRename button.
		/// </summary>
		private void OnRenameButtonClickImpl()
		{
			// These guards repeat the button-enabling rules, because the Delete key path and stale
			// button states can reach here without them.
			if (this.ctlLists.SelectedRows.Count == 0)
				return;

			ISearchExpressionListManager listManager = this.ListManager;
			if (listManager == null)
				return;

			// Get the selected list.
			iGRow selectedRow = this.ctlLists.SelectedRows[0];
			ListInfo listInfo = selectedRow.Cells[0].AuxValue as ListInfo;
			if (listInfo == null || listInfo.LoadedList == null)
				return;

			// internal/readonly lists cannot be renamed.
			if (listInfo.LoadedList.IsInternal || listInfo.LoadedList.IsReadOnly)
				return;

			string existingListName = listInfo.LoadedList.Name;

			// Ask the user for the new name.
			string newListName = string.Empty;
			DialogResult dlgRes;
			using (InputBox dlg = new InputBox())
			{
				dlg.Title = Properties.Resources._Std_Prompt_ListRename_Title;
				dlg.Prompt = Properties.Resources._Std_Prompt_ListRename_PromptText;
				dlg.Answer = existingListName;

				bool valid = false;
				do
				{
					dlgRes = dlg.ShowDialog();
					if (dlgRes == DialogResult.Cancel)
						return;

					// The name is trimmed, stripped of invalid file name characters, trimmed again
					// and stripped of trailing dots so it can serve as a file name. For example, "
					// a?b. " becomes "ab".
					newListName = dlg.Answer.Trim();
					newListName = AppHelpers.RemoveInvalidFileNameChars(newListName).Trim().TrimEnd('.');
					// A name that only differs in case, or is unchanged after cleanup, ends the
					// rename without touching the file, because file names are compared without
					// regard to case.
					if (string.Equals(newListName, existingListName, StringComparison.OrdinalIgnoreCase))
						return;

					valid = !string.IsNullOrEmpty(newListName);
					if (valid)
					{
						// Lists are stored as "<name>.txt" under ListPath, so an existing file
						// with that name blocks the rename and the prompt is shown again.
						string path = Path.Combine(listManager.ListPath, newListName + ".txt");
						valid = !File.Exists(path);
						if (!valid)
						{
							MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListExists, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							// The cleaned-up name is put back in the box, so the user edits what
							// would actually be used.
							dlg.Answer = newListName;
						}
					}
					else
						dlg.Answer = newListName;
				}
				while (!valid);
			}

			// Ok, rename the list.
			bool result = listManager.RenameList(listInfo.LoadedList, newListName);
			if (!result)
			{
				MessageBox.Show(Properties.Resources.ListManager_Prompt_ListRenameFailure, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Show the new name in the list.
			selectedRow.Cells[0].Value = listInfo.LoadedList.DisplayName ?? listInfo.LoadedList.Name;
			_isDirty = true;
		}

		/// <summary>
		/// Handles the Click event of the btnDelete button.
		/// </summary>
		private void OnDeleteButtonClickImpl()
		{
			if (this.ctlLists.SelectedRows.Count == 0)
				return;

			ISearchExpressionListManager listManager = this.ListManager;
			if (listManager == null)
				return;

			// Get the selected list.
			iGRow selectedRow = this.ctlLists.SelectedRows[0];
			ListInfo listInfo = selectedRow.Cells[0].AuxValue as ListInfo;
			if (listInfo == null || listInfo.LoadedList == null)
				return;

			// internal/readonly lists cannot be deleted.
			if (listInfo.LoadedList.IsInternal || listInfo.LoadedList.IsReadOnly)
				return;

			// Prompt the user.
			DialogResult res = MessageBox.Show(Properties.Resources.ListManager_Prompt_ConfirmListDelete, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// Only an explicit No cancels; closing the box any other way returns a value that lets
			// the delete go ahead.
			if (res == DialogResult.No)
				return;

			// Ok, delete the list.
			bool result = listManager.DeleteList(listInfo.LoadedList);
			if (!result)
			{
				MessageBox.Show(Properties.Resources.ListManager_Prompt_ListDeleteFailure, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Now the user has to save anyway.
			if (listInfo.ExistingList != null)
				_isSelectedListDeleted = true;

			// Finally remove the grid row.
			this.ctlLists.Rows.RemoveAt(selectedRow.Index);
			_isDirty = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLists = new iGrid();
			this.lblDescription = new Label();
			this.btnRename = new Button();
			this.btnDelete = new Button();
			this.btnClose = new Button();
			((System.ComponentModel.ISupportInitialize)(this.ctlLists)).BeginInit();
			this.SuspendLayout();
			//
			// ctlLists
			//
			this.ctlLists.Location = new System.Drawing.Point(12, 28);
			this.ctlLists.Name = "ctlLists";
			this.ctlLists.Size = new System.Drawing.Size(385, 181);
			this.ctlLists.TabIndex = 1;
			//
			// lblDescription
			//
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(13, 9);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(66, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Existing lists:";
			//
			// btnRename
			//
			this.btnRename.Location = new System.Drawing.Point(403, 28);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(91, 27);
			this.btnRename.TabIndex = 2;
			this.btnRename.Text = "Rename";
			this.btnRename.UseVisualStyleBackColor = true;
			//
			// btnDelete
			//
			this.btnDelete.Location = new System.Drawing.Point(403, 61);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(91, 27);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			//
			// btnClose
			//
			this.btnClose.Location = new System.Drawing.Point(403, 216);
			this.btnClose.Margin = new Padding(4);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(91, 26);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			//
			// SearchExpressionListManager
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(506, 248);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnRename);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.ctlLists);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchExpressionListManager";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "SearchExpressionListManager";
			((System.ComponentModel.ISupportInitialize)(this.ctlLists)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Contains list information for the dialog box.
		/// </summary>
		private class ListInfo
		{
			/// <summary>
			/// Gets or sets the <see cref="SearchExpressionList"/> object loaded from disk.
			/// </summary>
			public SearchExpressionList LoadedList { get; set; }
			/// <summary>
			/// Gets or sets the <see cref="SearchExpressionList"/> object that is the same
			/// (by its <see cref="SearchExpressionList.FilePath"/> property) as the one already
			/// loaded in the <see cref="SearchExpressionListManager.SelectedList"/> property of
			/// the <see cref="SearchExpressionListManager"/>.
			/// </summary>
			/// <seealso cref="SearchExpressionListManager.SelectedList"/>
			public SearchExpressionList ExistingList { get; set; }
		}
	}
}
