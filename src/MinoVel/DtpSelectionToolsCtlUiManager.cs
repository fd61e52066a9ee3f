using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Collections;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.UI;

namespace MinoVel
{
	/// <summary>
	/// Class DtpSelectionToolsCtlUiManager.
	/// Implements the <see cref="JaldeNia.UI.IToolControlUiManager" />
	/// </summary>
	/// <seealso cref="JaldeNia.UI.IToolControlUiManager" />
	/// <seealso cref="JaldeNia.UI.IToolControlUiManager" />
	internal class DtpSelectionToolsCtlUiManager : IToolControlUiManager
	{
		/// <summary>
		/// The ctl
		/// </summary>
		private DtpSelectionToolsCtl _ctl;

		/// <summary>
		/// The ignore events
		/// </summary>
		private bool _ignoreEvents;

		#region CTORs and Initialization

		/// <summary>
		/// Prevents a default instance of the <see cref="DtpSelectionToolsCtlUiManager"/> class from being created.
		/// </summary>
		private DtpSelectionToolsCtlUiManager()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DtpSelectionToolsCtlUiManager"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <exception cref="ArgumentNullException">control</exception>
		public DtpSelectionToolsCtlUiManager(DtpSelectionToolsCtl control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			_ctl = control;

			InitiallyLoadLists();

			// Events raised by the control UI that require app-level response
			_ctl.AddNewCommand += OnAddNewCommand;                               // action requested to create a new user command
			_ctl.BeforeRemoveSingleCommand += OnBeforeRemoveCommand;             // action requested to remove a single item
			_ctl.BeforeClearCommands += OnBeforeClearCommands;                   // action requested to remove all items
			_ctl.EditCommand += OnEditCommand;                                   // action requested to edit an item
			_ctl.ExecuteCommand += OnExecuteCommand;                             // action requested to execute command associated with an item
			_ctl.CopyCommand += OnCopyCommand;                                   // action requested to copy a single command into one of the existing lists
			_ctl.DuplicateCommand += OnDuplicateCommand;                         // action requested to create and prepopulate a new command using a single command as a template
			_ctl.ImportCommands += OnImportCommands;                             // action requested to import a list (or appended list) of items
			_ctl.ExportCommands += OnExportCommands;                             // action requested to export the currently-selected list or a subset thereof
			_ctl.ManageCommands += OnManageCommands;                             // action requested to manage the items in the currently-selected list
			_ctl.AfterClearCommands += OnAfterClearCommands;                     // all items have been removed from the selected list and list UI
			_ctl.AfterRemoveCommands += OnAfterRemoveCommands;                   // single item has been removed from the selected list and list UI
			_ctl.AfterUpdateCommand += OnAfterEditCommand;                       // an item in the list has been created or changed

			// Toolbar events raised by the UI that require app-level response
			_ctl.ListSaveButtonClick += OnListSaveButtonClick;                   // manually save current list into its configuration
			_ctl.ListRefreshButtonClick += OnListRefreshButtonClick;             // discard any unsaved changes and load the current list from the config into the UI
			_ctl.ListCreateButtonClick += OnListCreateButtonClick;               // discard any unsaved changes and create a new list
			_ctl.ListOpenButtonClick += OnListOpenButtonClick;                   // discard any unsaved changes and load a list from an external file
			_ctl.ManageListsButtonClick += OnManageListsButtonClick;             // manage (rename/delete) configuration lists
			_ctl.BeforeListSelected += OnBeforeListSelected;                     // before user selects a new list, save any changes
			_ctl.AfterListSelected += OnAfterListSelected;                       // after user selects a new list, load its items into the UI
		}

		#endregion

		#region IToolControlUiManager Members

		/// <summary>
		/// Gets or sets the application object.
		/// </summary>
		/// <value>The application object.</value>
		public Microsoft.Office.Interop.Word.Application AppObject { get; set; }
		/// <summary>
		/// Gets or sets the save file dialog.
		/// </summary>
		/// <value>The save file dialog.</value>
		public SaveFileDialog SaveFileDialog { get; set; }
		/// <summary>
		/// Gets or sets the open file dialog.
		/// </summary>
		/// <value>The open file dialog.</value>
		public OpenFileDialog OpenFileDialog { get; set; }

		/// <summary>
		/// Gets the user control responsible for displaying user interface for this feature.
		/// </summary>
		/// <value>The user control responsible for displaying user interface for this feature.</value>
		public UserControl ManagedControl
		{
			get { return _ctl; }
		}

		/// <summary>
		/// Helper method to raise an exception if no save dialogue has been created
		/// </summary>
		private void ThrowIfNoSaveDialogue()
		{
			if (SaveFileDialog == null)
			{
				throw new InvalidOperationException("SaveFileDialog is not specified");
			}
		}

		/// <summary>
		/// Helper method to raise an exception if no open file dialogue has been created
		/// </summary>
		private void ThrowIfNoOpenDialogue()
		{
			if (OpenFileDialog == null)
			{
				throw new InvalidOperationException("OpenFileDialog is not specified");
			}
		}

		/// <summary>
		/// Populate the configuration dropdown with the lists available
		/// </summary>
		private void InitiallyLoadLists()
		{
			try
			{
				List<ToolItemList> allListIds = DtpToolsSelectionItemListHelpers.GetConfigLists();
				_ctl.SetLists(allListIds);
			}
			catch (Exception)
			{
				// pass
			}
		}

		/// <summary>
		/// Refreshes the lists dropdown.
		/// </summary>
		/// <param name="renamedList">Name of the list that has just been renamed. Pass <c>null</c> to preserve current selected list (usual refresh)</param>
		private void RefreshListsDropdown(ToolItemList renamedList = null)
		{
			// With no lists loaded yet there is nothing to compare against, so no refresh is
			// attempted.
			List<ToolItemList> currentListList = _ctl.Lists;
			if (currentListList == null)
			{
				return;
			}

			// does the control need updating?
			// check config lists first
			bool update = false;
			bool externalFilesAllExist = false;
			List<ToolItemList> allListIds = DtpToolsSelectionItemListHelpers.GetConfigLists();
			List<string> existingConfigListNames = allListIds.Select(l => l.Name).ToList();
			IEnumerable<String> currentConfigListNames = currentListList.Where(l => (l.Type == ToolItemListType.ConfigurationList)).Select(l => l.Name);
			if (CollectionHelpers.ScrambledEquals(existingConfigListNames, currentConfigListNames))
			{
				update = true;
				externalFilesAllExist = currentListList.Where(l => (l.Type == ToolItemListType.ExternalFile)).All(l => File.Exists(l.FilePath));
			}

			// A rebuild is needed when the configuration list names differ from those shown,
			// ignoring order, or when any external-file list no longer exists on disk. The file
			// check only runs once the names match.
			if (!(update && externalFilesAllExist))
			{
				// need an update
				// save the current selection (to preserve later if present)
				List<ToolItemList> safeLists = new List<ToolItemList>();
				// add in all of the config lists
				safeLists.AddRange(allListIds);
				// External-file lists are kept only while their file still exists. A deleted file
				// drops out of the dropdown here.
				safeLists.AddRange(currentListList.Where(l => ((l.Type == ToolItemListType.ExternalFile) && File.Exists(l.FilePath))));    // note intentionally skipping non-existent files
				// determine what was the originally-selected list amongst the lists to which we are updating
				ToolItemList reselectList = null;
				bool saveFailed = false;
				ToolItemList origSelectedList = _ctl.SelectedList;
				if ((origSelectedList != null) && (origSelectedList.Type != ToolItemListType.NewList))
				{
					bool foundMatch = false;
					foreach (ToolItemList itemList in safeLists)
					{
						if (origSelectedList.Type == itemList.Type)
						{
							if (origSelectedList.Type == ToolItemListType.ConfigurationList)
							{
								// After a rename in the list manager, the old selection is matched
								// by its new name. A plain refresh matches by the selected list's
								// own name. Both comparisons ignore case.
								string refName = renamedList == null ? origSelectedList.Name : renamedList.Name;
								if (string.Equals(refName, itemList.Name, StringComparison.OrdinalIgnoreCase))
								{
									foundMatch = true;
									reselectList = itemList;
									break;
								}
							}
							else if ((origSelectedList.Type == ToolItemListType.ExternalFile) && string.Equals(origSelectedList.FilePath, itemList.FilePath, StringComparison.OrdinalIgnoreCase))
							{
								foundMatch = true;
								reselectList = itemList;
								break;
							}
						}
					}

					// The selected list is not among the rebuilt lists, so unsaved edits would be
					// lost. The user is offered a save first. Cancel or a failed save leaves the
					// commands in the UI rather than clearing them.
					if (!foundMatch)
					{
						// current list must be removed - check for dirty state
						if (_ctl.IsDirty)
						{
							saveFailed = !SaveChangesToCurrentList(true);
						}
					}
				}

				try
				{
					// Suppress the control's list-selection handlers while the lists are rebuilt.
					// Otherwise clearing and re-adding would trigger the save prompt and a reload
					// for each intermediate selection.
					_ignoreEvents = true;
					_ctl.ClearLists();
					_ctl.SetLists(safeLists);

					// A NewList selection is never in the rebuilt set, so its commands and dirty
					// state are left untouched.
					if ((origSelectedList != null) && (origSelectedList.Type == ToolItemListType.NewList))
					{
						// nothing
					}
					else if (reselectList != null)
					{
						// re-select choice
						_ctl.SelectList(reselectList);
						// controller will handle reloading the list
					}
					else if (!saveFailed)
					{
						// clear out UI commands since the previous list is no longer available
						_ctl.ClearCommands();
						_ctl.IsDirty = false;
					}
				}
				finally
				{
					_ignoreEvents = false;
				}
			}
		}

		/// <summary>
		/// Saves changes to the currently-selected list to disk
		/// </summary>
		/// <param name="prompt">if set to <c>true</c> [prompt].</param>
		/// <returns>System.Boolean.</returns>
		private bool SaveChangesToCurrentList(bool prompt = true)
		{
			// A missing or uninitialized selection has nowhere to save to and returns false, which
			// callers treat as cancel. A NewList is named and saved in the branch below.
			ToolItemList selList = _ctl.SelectedList;
			if ((selList == null) || (selList.Type == ToolItemListType.NotInitialized))
			{
				return false;
			}

			if (prompt)
			{
				DialogResult dr = MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_ListUnsavedChanges, Properties.Resources.AppTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
				if (dr == DialogResult.Cancel)
				{
					return false;
				}
				// "No" means discard. It returns true so the caller goes on as though the save
				// succeeded, and the caller then clears the dirty flag.
				if (dr == DialogResult.No)
				{
					return true;
				}
			}

			if (selList.Type == ToolItemListType.NewList)
			{
				ToolItemList newList = DtpToolsSelectionItemListHelpers.SaveNewList(_ctl.Commands);
				if (newList == null)
				{
					return false;
				}
				try
				{
					_ignoreEvents = true;
					_ctl.AddList(newList);
					_ctl.SelectList(newList);
				}
				finally
				{
					_ignoreEvents = false;
				}
			}
			else
			{
				// Read-only configuration lists are refused with a message. External-file lists
				// are not checked for read-only here.
				if ((selList.Type == ToolItemListType.ConfigurationList) && (selList.IsReadOnly))
				{
					MessageBox.Show(Properties.Resources._SearchExpressionList_ReadonlyListCannotBeSaved, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				if (!DtpToolsSelectionItemListHelpers.SaveExistingList(selList, _ctl.Commands, true))
				{
					MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_ListNotSaved, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Edits the custom command via dialogue.
		/// </summary>
		/// <param name="cmd">The command.</param>
		/// <param name="duplicate">if set to <c>true</c> [duplicate].</param>
		/// <returns>System.Boolean.</returns>
		private bool EditCustomCommandViaDialogue(DtpToolsSelectionCommandBase cmd, bool duplicate = false)
		{
			if (cmd == null)
			{
				// handle poorly
				return false;
			}

			// Remember whether the add-in was handling shortcuts so the finally block restores
			// only what was switched off. This holds even if the dialogue throws.
			bool access = false;
			AddinModule addin = _ctl.AddinModule;
			try
			{
				if (addin != null)
				{
					access = addin.HandleShortcuts;

					// While the editor is open the add-in must not react to key presses, so the
					// user can type a new hotkey combination into the dialogue.
					if (access)
					{
						// temporarily disallow the addin's own processing of shortcuts
						addin.HandleShortcuts = false;
					}
				}

				// The add-in module is read again here and may be null, and the dialogue is built
				// with it either way. The shortcut checks below handle a null add-in.
				using (DtpToolsCustomCommandEditorDlg dlg = new DtpToolsCustomCommandEditorDlg(_ctl.AddinModule))
				{
					// Only the window title changes for a duplicate. The same command object is
					// edited in place, and the control decides what to do with it through the
					// event's Cancel flag.
					if (duplicate)
					{
						// when saving, use a Save As approach to convey intent to save as a new command
						// (note that the command's ID must be unique when saving new - or the existing one will be overwritten)
						dlg.Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Title_New;
					}
					dlg.ShowAdvancedSettings = false;
					dlg.DefaultFontSize = DtpToolsHelpers.GetDefaultFontSizeFromWord(AppObject);
					dlg.ExistingListCommands = _ctl.Commands;
					dlg.ThisCommand = cmd;
					dlg.WordApp = AppObject;
					dlg.Title = cmd.Name;
					dlg.Description = cmd.Description;
					dlg.HotKey = cmd.HotKey;
					if (cmd.Type == DtpToolsSelectionCommandType.Custom)
					{
						DtpToolsSelectionCommandCustom customCmd = cmd as DtpToolsSelectionCommandCustom;
						// transfer formatting actions
						foreach (var action in cmd.FormattingActions)
						{
							dlg.SetPropertyParameters(action.FormattingType, action.Settings, action.Active ? CheckState.Checked : CheckState.Unchecked);
						}

						// transfer real values
						if ((customCmd != null) && (customCmd.RealValues != null))
						{
							foreach (DtpToolsSelectionCommandRealValue realValue in customCmd.RealValues)
							{
								dlg.SetRealValue(realValue.FormattingType, realValue.WordValue, realValue.ConvertedValue, realValue.ExtraKey);
							}
						}

						// need to force the table to shrink to its proper height
						// as grid requires a resize-shuffle if shorter than allotted space.
						dlg.AutoheightRows();
					}
					// The measurement converter is a shared singleton and needs the current Word
					// application before the dialogue values are converted.
					WordMeasurementConvertor.Instance.SetApplicationObject(AppObject);

					// prompt user
					bool reprompt;
					// The loop shows the dialogue again only when the chosen hotkey clashes with a
					// built-in shortcut. OK returns true after copying the values back, and any
					// other result returns false.
					do
					{
						reprompt = false;
						DialogResult eRes  = dlg.ShowDialog();
						HotKey hk = dlg.HotKey;
						if (eRes == DialogResult.OK)
						{
							// check for shortcut conflicts
							if (!(hk.IsEmpty || (addin == null)) && addin.IsBuiltInShortcut(hk))
							{
								reprompt = true;
								MessageBox.Show(Properties.Resources._Std_Prompt_IsBuiltInShortcut, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								continue;
							}

							cmd.Name = dlg.Title;
							cmd.Description = dlg.Description;
							if (!hk.IsEmpty)
							{
								cmd.HotKey = hk;
							}
							else
							{
								cmd.HotKey = hk;
							}
							// Formatting actions are rebuilt from scratch. Every
							// WordFormattingType the dialogue reports becomes one action,
							// including inactive ones, with Active taken from the checkbox state.
							if (cmd.Type == DtpToolsSelectionCommandType.Custom)
							{
								// refresh properties
								cmd.FormattingActions.Clear();
								foreach (WordFormattingType wft in ((WordFormattingType[])Enum.GetValues(typeof(WordFormattingType))))
								{
									// note that we do not want the paragraph with no spacing - we want to use the spacing method
									if (wft == WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle)
									{
										continue;
									}

									Tuple<object, bool> tup = dlg.GetPropertyParameters(wft);
									if (tup != null)
									{
										DtpToolsSelectionCommandFormattingAction action = new DtpToolsSelectionCommandFormattingAction()
										{
											Active = tup.Item2,
											FormattingType = wft,
											Settings = tup.Item1
										};
										cmd.FormattingActions.Add(action);
									}
								}
								DtpToolsSelectionCommandCustom customCmd = cmd as DtpToolsSelectionCommandCustom;
								if (customCmd != null)
								{
									// Real values are replaced wholesale with what the dialogue
									// returns, not merged with the previous set.
									customCmd.RealValues = dlg.GetRealValues();
								}
							}
							return true;
						}
						return false;
					} while (reprompt);
				}
			}
			finally
			{
				// Shortcut handling is turned back on only if it was on before and is still off,
				// so a change made elsewhere during the dialogue is not overridden.
				if (access && (!addin.HandleShortcuts))
				{
					addin.HandleShortcuts = true;
				}
			}
			return false;
		}

		/// <summary>
		/// Edits the builtin command via dialogue.
		/// </summary>
		/// <param name="cmd">The command.</param>
		/// <returns>System.Boolean.</returns>
		private bool EditBuiltinCommandViaDialogue(DtpToolsSelectionCommandBase cmd)
		{
			if (cmd == null)
			{
				// handle poorly
				return false;
			}

			// Unlike the custom editor, this dialogue is not in a using block. It is disposed only
			// on the two normal return paths.
			DtpToolsBuiltinCommandEditorDlg dlg = new DtpToolsBuiltinCommandEditorDlg();
			dlg.ExistingListCommands = _ctl.Commands;
			dlg.ThisCommand = cmd;
			dlg.WordApp = AppObject;
			dlg.Title = cmd.Name;
			dlg.Description = cmd.Description;
			dlg.HotKey = cmd.HotKey;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				cmd.Name = dlg.Title;
				cmd.Description = dlg.Description;
				if (!dlg.HotKey.IsEmpty)
				{
					cmd.HotKey = dlg.HotKey;
				}
				else
				{
					cmd.HotKey = dlg.HotKey;
				}
				dlg.Dispose();
				return true;
			}
			dlg.Dispose();
			return false;
		}
		#endregion

		#region Events raised by the UI that require App response
		/// <summary>
		/// Called when [add new command].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAddNewCommand(object sender, EventArgs eventArgs)
		{
			try
			{
				OnAddNewCommandImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [add new command].
		/// </summary>
		private void OnAddNewCommandImpl()
		{
			// Creating a command needs an open document. The second argument passes false to the
			// check.
			if (!JaldeNia.Office.Word.WordHelpers.CheckActiveDocument(AppObject, false))
			{
				MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_NoActiveDocument, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// disallow if readonly
			if (_ctl.IsReadonlyList)
			{
				return;
			}

			DtpToolsSelectionCommandCreator refDlg = new DtpToolsSelectionCommandCreator(_ctl.AddinModule, AppObject);
			refDlg.ExistingListCommands = _ctl.Commands;
			// A null result means the creator was cancelled. The list and dirty flag stay
			// unchanged.
			DtpToolsSelectionCommandCustom retVal = refDlg.CreateCommand();
			if (retVal != null)
			{
				_ctl.AddCommand(retVal);
				_ctl.IsDirty = true;
			}

			// always refocus on exit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [duplicate command].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="duplicateEventArgs">The <see cref="DuplicateDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnDuplicateCommand(object sender, DuplicateDtpToolsSelCommandActionEventArgs duplicateEventArgs)
		{
			try
			{
				OnDuplicateCommandImpl(duplicateEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [duplicate command].
		/// </summary>
		/// <param name="duplicateEventArgs">The <see cref="DuplicateDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnDuplicateCommandImpl(DuplicateDtpToolsSelCommandActionEventArgs duplicateEventArgs)
		{
			DtpToolsSelectionCommandBase cmd = duplicateEventArgs.Item;
			if (cmd == null)
			{
				return;
			}

			// Setting Cancel tells the control to discard the duplicate when the user backs out of
			// the editor.
			if (!EditCustomCommandViaDialogue(cmd, true))
			{
				duplicateEventArgs.Cancel = true;
			}
			// always refocus on exit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [manage commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnManageCommands(object sender, EventArgs eventArgs)
		{
			try
			{
				OnManageCommandsImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [manage commands].
		/// </summary>
		private void OnManageCommandsImpl()
		{
			DtpToolsCommandManagerDlg dlg = new DtpToolsCommandManagerDlg();
			dlg.SelectedList = _ctl.SelectedList;
			dlg.AppObject = AppObject;
			List<ToolItemList> dlgLists = new List<ToolItemList>();
			// if a new list which has no contents yet, it will need to be included manually
			if ((_ctl.SelectedList != null) && (_ctl.SelectedList.Type == ToolItemListType.NewList))
			{
				dlgLists.Add(_ctl.SelectedList);
			}
			if (_ctl.Lists != null)
			{
				dlgLists.AddRange(_ctl.Lists.Where(l => l.Type != ToolItemListType.NewList));
			}
			dlg.Lists = dlgLists;
			// if new list or if dirty, then editing a new list that is not yet saved so cannot simply load from a file or config index
			if ((_ctl.SelectedList == null) || (_ctl.SelectedList.Type == ToolItemListType.NewList) || _ctl.IsDirty)
			{
				dlg.SelectedListCommands = _ctl.Commands;
			}

			if ((dlg.ShowDialog() == DialogResult.OK) && (dlg.SelectedListCommands != null))
			{
				// The commands come back from the dialogue wholesale and are always marked dirty,
				// even if nothing changed.
				_ctl.Commands = dlg.SelectedListCommands;
				_ctl.IsDirty = true;
			}
			dlg.Dispose();

			// always refocus on exit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [export commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnExportCommands(object sender, EventArgs eventArgs)
		{
			try
			{
				OnExportCommandsImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [export commands].
		/// </summary>
		private void OnExportCommandsImpl()
		{
			ThrowIfNoSaveDialogue();

			// check if 0 items - do nothing if so
			if (_ctl.Commands.Count == 0)
			{
				return;
			}

			// Prepare prompt for New or Overwrite export
			// Obtain available config lists
			string dir = DtpToolsSelectionItemListHelpers.GetListFolderPath();
			// The XML element names and extension here are the on-disk format for list files. They
			// must match the names used by the import and the list helpers.
			JaldeNia.IO.XmlFileDataManager<DtpToolsSelectionCommandBase> dataManager = new JaldeNia.IO.XmlFileDataManager<DtpToolsSelectionCommandBase>();
			dataManager.FileExtension = "xml";
			dataManager.ListXmlName = "list";
			dataManager.ListItemContainerXmlName = "commands";
			dataManager.ListItemXmlName = "command";
			WordMeasurementConvertor.Instance.SetApplicationObject(AppObject);
			dataManager.ElementReaderWriter = new DtpToolsSelectionCommandReaderWriter(AppObject);
			List<JaldeNia.IO.XmlFileDataManagerSection<DtpToolsSelectionCommandBase>> configSections = null;
			// A missing or unreadable list folder leaves configSections null. The prompt then
			// offers no existing configuration lists rather than failing.
			try
			{
				if (Directory.Exists(dir))
				{
					configSections = dataManager.LoadSectionsFromConfigurationFolder(dir);
				}
			}
			catch (Exception)
			{
				// pass
			}

			// prompt
			ToolItemList selList = _ctl.SelectedList;
			string selectedListName = selList == null ? string.Empty : selList.Name;
			ListCopySourceTarget retTarget = ListCopySourceTarget.None;
			ListExportTargetCopyingMode retMode = ListExportTargetCopyingMode.None;
			string retListId = string.Empty;
			ListImportExportPromptDlg cpPromptDlg = null;
			try
			{
				cpPromptDlg = new ListImportExportPromptDlg();
				cpPromptDlg.ShowClipboardOption = false;
				cpPromptDlg.Operation = ListCopyOperation.Save;
				cpPromptDlg.Text = Properties.Resources.DtpTools_SelectionTools_Export_DlgTitle;
				cpPromptDlg.LocalizationStrings.Message = Properties.Resources.DtpTools_SelectionTools_Export_Message;
				cpPromptDlg.LocalizationStrings.ExportModePrompt = Properties.Resources.DtpTools_SelectionTools_Export_Label_Mode;
				cpPromptDlg.LocalizationStrings.ExportAppendOption = Properties.Resources.DtpTools_SelectionTools_Export_Option_Append;
				// localize strings
				cpPromptDlg.LocalizationStrings.ApplyToUi();
				cpPromptDlg.ShowConfigurationListsOption = true;
				cpPromptDlg.ShowNewConfigurationListOption = true;      // (to change the name of an existing list, they would need to first export to a file)
				if (configSections != null)
				{
					foreach (var configSection in configSections)
					{
						// do not include the selected list in the choices
						if (configSection.IsReadOnly || String.IsNullOrEmpty(configSection.Name) || (configSection.Name == selectedListName))
						{
							continue;
						}
						cpPromptDlg.AddConfigurationList(configSection.Name, configSection.Name);
					}
				}
				if (cpPromptDlg.ShowDialog() == DialogResult.OK)
				{
					retTarget = cpPromptDlg.SelectedOption;
					retListId = cpPromptDlg.SelectedListId;
					retMode = cpPromptDlg.ExportTargetCopyingMode;
				}
				_ctl.RefocusExportButton();
			}
			finally
			{
				if (cpPromptDlg != null)
				{
					cpPromptDlg.Dispose();
				}
			}

			// export
			if (retTarget == ListCopySourceTarget.ExistingList)
			{
				// Only overwriting an existing named list asks for confirmation. Append goes ahead
				// without asking.
				if (!String.IsNullOrEmpty(retListId) && (retMode == ListExportTargetCopyingMode.Overwrite))
				{
					DialogResult overwriteRes = MessageBox.Show(Properties.Resources._Std_Message_ListOverwritePrompt, Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
					if (overwriteRes == DialogResult.Cancel)
					{
						return;
					}
				}
				DtpToolsSelectionItemListHelpers.SaveListToConfigFile(_ctl.Commands, retListId, (retMode == ListExportTargetCopyingMode.Append));
				// A new configuration list may have been created, so the dropdown is
				// re-synchronised.
				RefreshListsDropdown();
			}
			else if (retTarget == ListCopySourceTarget.ExternalFile)
			{
				DtpToolsSelectionItemListHelpers.ExportListToExternalFile(_ctl.Commands, SaveFileDialog, (retMode == ListExportTargetCopyingMode.Append), selectedListName);
			}
		}

		/// <summary>
		/// Called when [import commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnImportCommands(object sender, EventArgs eventArgs)
		{
			try
			{
				OnImportCommandsImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [import commands].
		/// </summary>
		private void OnImportCommandsImpl()
		{
			// no import into readonly lists
			if (_ctl.IsReadonlyList)
			{
				return;
			}

			ThrowIfNoOpenDialogue();

			// Obtain available config lists
			string dir = DtpToolsSelectionItemListHelpers.GetListFolderPath();
			JaldeNia.IO.XmlFileDataManager<DtpToolsSelectionCommandBase> dataManager = new JaldeNia.IO.XmlFileDataManager<DtpToolsSelectionCommandBase>();
			dataManager.FileExtension = "xml";
			dataManager.ListXmlName = "list";
			dataManager.ListItemContainerXmlName = "commands";
			dataManager.ListItemXmlName = "command";
			WordMeasurementConvertor.Instance.SetApplicationObject(AppObject);
			dataManager.ElementReaderWriter = new DtpToolsSelectionCommandReaderWriter(AppObject);
			List<JaldeNia.IO.XmlFileDataManagerSection<DtpToolsSelectionCommandBase>> configSections = null;
			try
			{
				if (Directory.Exists(dir))
				{
					configSections = dataManager.LoadSectionsFromConfigurationFolder(dir);
				}
			}
			catch (Exception)
			{
				// pass
			}

			// prompt
			ListImportExportPromptDlg cpPromptDlg = null;
			ListCopySourceTarget retTarget = ListCopySourceTarget.None;
			string retListId = string.Empty;
			try
			{
				cpPromptDlg = new ListImportExportPromptDlg();
				cpPromptDlg.ShowClipboardOption = false;
				cpPromptDlg.Operation = ListCopyOperation.Load;
				cpPromptDlg.Text = Properties.Resources.DtpTools_SelectionTools_Import_DlgTitle;
				cpPromptDlg.LocalizationStrings.Message = Properties.Resources.DtpTools_SelectionTools_Import_Message;
				// localize strings
				cpPromptDlg.LocalizationStrings.ApplyToUi();
				cpPromptDlg.ShowConfigurationListsOption = true;
				cpPromptDlg.ShowNewConfigurationListOption = false;
				if (configSections != null)
				{
					foreach (var configSection in DtpToolsSelectionItemListHelpers.GetSortedSections(configSections))
					{
						// Writable lists with no items are left out because importing them would
						// add nothing. Read-only lists are always offered, with a read-only label.
						if (String.IsNullOrEmpty(configSection.Name) || (!configSection.IsReadOnly && !configSection.ContainsItems))
						{
							continue;
						}

						if (configSection.IsReadOnly)
						{
							// flag as read only if read only (since overwrite not permitted in read only lists)
							cpPromptDlg.AddConfigurationList(String.Format(MinoVel.Properties.Resources.ListImportExportPrompt_ReadOnlyListTemplate, configSection.Name), configSection.Name);
						}
						else
						{
							cpPromptDlg.AddConfigurationList(configSection.Name, configSection.Name);
						}
					}
				}
				if (cpPromptDlg.ShowDialog() == DialogResult.OK)
				{
					retTarget = cpPromptDlg.SelectedOption;
					retListId = cpPromptDlg.SelectedListId;
				}
				_ctl.RefocusImportButton();
			}
			finally
			{
				if (cpPromptDlg != null)
				{
					cpPromptDlg.Dispose();
				}
			}

			// import
			if (retTarget == ListCopySourceTarget.ExistingList)
			{
				// Imported commands are appended to the current ones. The callback marks the list
				// dirty, so the import is only persisted when the user saves.
				DtpToolsSelectionItemListHelpers.LoadListFromConfigFile(retListId, _ctl.AddCommands, () => { _ctl.IsDirty = true; });
			}
			else if (retTarget == ListCopySourceTarget.ExternalFile)
			{
				DtpToolsSelectionItemListHelpers.LoadListFromExternalFile(OpenFileDialog, _ctl.AddCommands, () => { _ctl.IsDirty = true; });
			}
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="ExecuteDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnExecuteCommand(object sender, ExecuteDtpToolsSelCommandActionEventArgs args)
		{
			try
			{
				OnExecuteCommandImpl(args);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="args">The <see cref="ExecuteDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnExecuteCommandImpl(ExecuteDtpToolsSelCommandActionEventArgs args)
		{
			DtpToolsSelectionCommandBase cmd = args.Item;

			// execute selected command
			if (cmd == null)
			{
				return;
			}
			DtpToolsHelpers.RunCommand(cmd, AppObject);

			// always refocus on exit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [edit].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="editEventArgs">The <see cref="EditDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnEditCommand(object sender, EditDtpToolsSelCommandActionEventArgs editEventArgs)
		{
			try
			{
				OnEditCommandImpl(editEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [edit].
		/// </summary>
		/// <param name="editEventArgs">The <see cref="EditDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnEditCommandImpl(EditDtpToolsSelCommandActionEventArgs editEventArgs)
		{
			DtpToolsSelectionCommandBase cmd = editEventArgs.Item;
			if (cmd == null)
			{
				return;
			}

			// edit
			bool retVal = false;
			if (cmd.Type == DtpToolsSelectionCommandType.Custom)
			{
				retVal = EditCustomCommandViaDialogue(cmd);
			}
			else if (cmd.Type == DtpToolsSelectionCommandType.BuiltIn)
			{
				retVal = EditBuiltinCommandViaDialogue(cmd);
			}
			editEventArgs.IsUpdated = retVal;

			// always refocus after edit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [copy command].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="CopiedDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnCopyCommand(object sender, CopiedDtpToolsSelCommandActionEventArgs args)
		{
			try
			{
				OnCopyCommandImpl(args);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [copy command].
		/// </summary>
		/// <param name="args">The <see cref="CopiedDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnCopyCommandImpl(CopiedDtpToolsSelCommandActionEventArgs args)
		{
			DtpToolsSelectionCommandBase cmd = args.Item;
			if (cmd == null)
			{
				return;
			}

			// prompt for existing lists
			ToolItemList commandList = _ctl.SelectedList;
			// Copy targets exclude the source list, unsaved NewLists and read-only lists. When
			// none remain, nothing happens, and focus is not restored on that path.
			List < ToolItemList > existing = _ctl.Lists.Where(l => (l != commandList) && (l.Type != ToolItemListType.NewList) && (!l.IsReadOnly)).ToList();
			if (existing.Count == 0)
			{
				return;
			}
			ListCopyToPromptDlg dlg = null;
			ToolItemList retList = null;
			try
			{
				dlg = new ListCopyToPromptDlg();
				dlg.Lists = existing;
				dlg.Text = Properties.Resources.DtpTools_SelectionTools_CopySelected_DlgTitle;
				dlg.LocalizationStrings.Message = Properties.Resources.DtpTools_SelectionTools_CopySelected_Message;
				dlg.LocalizationStrings.ApplyToUi();
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					retList = dlg.UserSelectedList;
				}
			}
			finally
			{
				if (dlg != null)
				{
					dlg.Dispose();
				}
			}

			// copy
			if (retList != null)
			{
				// wrap item to save into a collection
				List<DtpToolsSelectionCommandBase> listItems = new List<DtpToolsSelectionCommandBase>() { cmd };
				if (retList.Type == ToolItemListType.ConfigurationList)
				{
					// The single command is appended to the target. The copy is written straight
					// to storage and the current list is not marked dirty.
					DtpToolsSelectionItemListHelpers.SaveListToConfigFile(listItems, retList.Name, true);
				}
				else if (retList.Type == ToolItemListType.ExternalFile)
				{
					DtpToolsSelectionItemListHelpers.ExportListToFilePath(listItems, retList.FilePath, true);
				}
			}

			// always refocus after edit
			_ctl.Focus();
		}

		/// <summary>
		/// Called when [before clear commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="cancelEventArgs">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		private void OnBeforeClearCommands(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if (_ctl.IsReadonlyList)
			{
				cancelEventArgs.Cancel = true;
				return;
			}

			if (MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_ClearItems, Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				cancelEventArgs.Cancel = true;
			}
		}

		/// <summary>
		/// Called when [before remove command].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="removeEventArgs">The <see cref="RemoveSingleDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnBeforeRemoveCommand(object sender, RemoveSingleDtpToolsSelCommandActionEventArgs removeEventArgs)
		{
			try
			{
				OnBeforeRemoveCommandImpl(removeEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [before remove command].
		/// </summary>
		/// <param name="removeEventArgs">The <see cref="RemoveSingleDtpToolsSelCommandActionEventArgs"/> instance containing the event data.</param>
		private void OnBeforeRemoveCommandImpl(RemoveSingleDtpToolsSelCommandActionEventArgs removeEventArgs)
		{
			if (removeEventArgs.Item == null)
			{
				return;
			}

			if (MessageBox.Show(string.Format(Properties.Resources.DtpTools_SelectionTools_Prompt_RemoveOneCommand, removeEventArgs.Item.Name), Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				removeEventArgs.Cancel = true;
			}
		}

		/// <summary>
		/// Called when [after list selected].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAfterListSelected(object sender, EventArgs eventArgs)
		{
			try
			{
				OnAfterListSelectedImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [after list selected].
		/// </summary>
		private void OnAfterListSelectedImpl()
		{
			// Set while the manager changes the selection itself, so its own reselection does not
			// reload or clear the commands.
			if (_ignoreEvents)
			{
				return;
			}

			ToolItemList refList = _ctl.SelectedList;
			if (refList == null)
			{
				// nothing selected
				return;
			}

			// clear out prior values
			bool updateReadonlyOnlyStatus = false;
			// Commands are cleared before loading. If loading fails, the UI shows an empty list
			// that is marked clean.
			_ctl.ClearCommands();

			// load items from persisted storage
			if (refList.Type == ToolItemListType.ConfigurationList)
			{
				DtpToolsSelectionItemListHelpers.LoadListFromConfigFile(refList.Name, _ctl.AddCommands, null);
				// Only configuration lists carry a read-only status into the control. External
				// files are always shown as editable.
				updateReadonlyOnlyStatus = refList.IsReadOnly;
			}
			else if (refList.Type == ToolItemListType.ExternalFile)
			{
				XmlFileDataManager<DtpToolsSelectionCommandBase> manager = DtpToolsSelectionItemListHelpers.CreateManager();
				try
				{
					List<DtpToolsSelectionCommandBase> loadedItems = manager.LoadFromFile(refList.FilePath);
					if (loadedItems != null)
					{
						_ctl.AddCommands(loadedItems);
					}
				}
				catch (Exception ex)
				{
					AppExceptionHandler.HandleException(ex);
					// pass
				}
			}
			// A freshly loaded list always starts clean.
			_ctl.SetDirtyReadonlyStatus(false, updateReadonlyOnlyStatus);
		}

		/// <summary>
		/// Called when [before list selected].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="cancelEventArgs">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		private void OnBeforeListSelected(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			try
			{
				OnBeforeListSelectedImpl(cancelEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [before list selected].
		/// </summary>
		/// <param name="cancelEventArgs">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		private void OnBeforeListSelectedImpl(System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if (_ignoreEvents)
			{
				return;
			}

			if (_ctl.IsDirty)
			{
				// prompt to save, discard, or cancel
				if (!SaveChangesToCurrentList(true))
				{
					// exit out if there was a problem saving
					cancelEventArgs.Cancel = true;
					return;
				}
				_ctl.IsDirty = false;
			}
		}

		/// <summary>
		/// Called when [list open button click].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListOpenButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnListOpenButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [list open button click].
		/// </summary>
		private void OnListOpenButtonClickImpl()
		{
			ThrowIfNoOpenDialogue();

			// save before proceeding
			if (_ctl.IsDirty)
			{
				// prompt to save, discard, or cancel
				if (!SaveChangesToCurrentList(true))
				{
					// exit out if there was a problem saving
					_ctl.RefocusOpenListButton();
					return;
				}
				_ctl.IsDirty = false;
			}

			OpenFileDialog.Title = Properties.Resources._Std_Prompt_LoadExternalList_DialogTitle;
			OpenFileDialog.Filter = String.Format("{0}|*.xml|{1}|*.*", Properties.Resources.FileDialogue_Filter_XmlFiles, Properties.Resources.FileDialogue_Filter_AllFiles);
			// Clearing the file name keeps a previous selection from being offered again.
			OpenFileDialog.FileName = "";
			try
			{
				if (OpenFileDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
			}
			finally
			{
				_ctl.RefocusOpenListButton();
			}

			try
			{
				// load items
				string path = OpenFileDialog.FileName;
				List<DtpToolsSelectionCommandBase> loadedItems = DtpToolsSelectionItemListHelpers.CreateManager().LoadFromFile(path);
				if (loadedItems == null)
				{
					return;
				}

				// remove existing items
				_ctl.ClearCommands();

				// configure new list to represent
				ToolItemList newList = new ToolItemList();
				newList.Type = ToolItemListType.ExternalFile;
				newList.Name = Path.GetFileNameWithoutExtension(path);
				newList.FilePath = path;
				newList.IsDirty = false;
				newList.IsReadOnly = false;       // any ReadOnly attributes are handled IN the UI managers, as required to make editing a temporary operation;
				try
				{
					// Events are suppressed so selecting the new entry does not reload it from
					// disk. The commands already read are added afterwards.
					_ignoreEvents = true;
					_ctl.AddList(newList);
					_ctl.SelectList(newList);
					_ctl.IsDirty = false;
				}
				finally
				{
					_ignoreEvents = false;
				}

				// apply to ui
				_ctl.AddCommands(loadedItems);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
				// pass
			}
		}

		/// <summary>
		/// Called when [list create button click].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListCreateButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnListCreateButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [list create button click].
		/// </summary>
		private void OnListCreateButtonClickImpl()
		{
			if (_ctl.IsDirty)
			{
				// exit out if there was a problem saving
				if (!SaveChangesToCurrentList(true))
				{
					return;
				}
				_ctl.IsDirty = false;
			}

			// prompt for name
			string retListName = DtpToolsSelectionItemListHelpers.PromptForNewListName();
			if (string.IsNullOrEmpty(retListName))
			{
				_ctl.RefocusCreateListButton();
				return;
			}

			// wrap in list formality
			ToolItemList newList = new ToolItemList();
			newList.Type = ToolItemListType.ConfigurationList;
			newList.Name = retListName;
			newList.IsDirty = false;
			newList.IsReadOnly = false;       // any ReadOnly attributes are handled IN the UI managers, as required to make editing a temporary operation;
			try
			{
				// write list to config
				if (!DtpToolsSelectionItemListHelpers.SaveExistingList(newList, new List<DtpToolsSelectionCommandBase>(), true))
				{
					return;
				}
			}
			finally
			{
				_ctl.RefocusCreateListButton();
			}
			try
			{
				_ignoreEvents = true;
				_ctl.AddList(newList);
				_ctl.SelectList(newList);
				_ctl.ClearCommands();
				_ctl.IsDirty = false;
				_ctl.IsReadonlyList = false;
			}
			finally
			{
				_ignoreEvents = false;
			}
		}

		/// <summary>
		/// Called when [list save button click].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListSaveButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnListSaveButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [list save button click].
		/// </summary>
		private void OnListSaveButtonClickImpl()
		{
			if (_ctl.SelectedList == null)
			{
				return;
			}
			if (!_ctl.IsDirty)
			{
				// nothing to do; skip
				return;
			}

			// No prompt is shown on an explicit save. The flag is cleared only if the save
			// succeeded.
			if (SaveChangesToCurrentList(false))
			{
				_ctl.IsDirty = false;
			}
			// keep it looking nice and put the focus back to the button you clicked
			_ctl.RefocusSaveButton();
		}

		/// <summary>
		/// Called when [manage lists button click].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnManageListsButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnManageListsButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [manage lists button click].
		/// </summary>
		private void OnManageListsButtonClickImpl()
		{
			ToolItemListManagerDlg dlg = new ToolItemListManagerDlg();
			// load list manager
			dlg.ListManager = new DtpToolsSelectionCommandListManager();

			// pre-select current list
			ToolItemList refList = _ctl.SelectedList;
			if ((refList != null) && (refList.Type == ToolItemListType.ConfigurationList))
			{
				dlg.SelectedList = refList;
			}

			// prompt
			dlg.ShowDialog();

			ToolItemList renamedList = dlg.SelectedListAfterRename;
			bool dirty = dlg.IsDirty;
			dlg.Dispose();
			_ctl.RefocusManageListButton();
			// The dropdown is rebuilt only when the manager reports changes. A rename is passed
			// along so the renamed list stays selected.
			if (dirty)
			{
				// not all changes will be applicable like if just removing a list
				// reload the files nonetheless to be sure
				RefreshListsDropdown(renamedList);
			}
		}

		/// <summary>
		/// Called when [list refresh button click].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListRefreshButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnListRefreshButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when [list refresh button click].
		/// </summary>
		private void OnListRefreshButtonClickImpl()
		{
			RefreshListsDropdown();
		}
		#endregion

		#region Events raised by the UI where app no longer needs to provide response
		/// <summary>
		/// Called when [after edit command].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAfterEditCommand(object sender, EventArgs eventArgs)
		{
			if (_ignoreEvents)
			{
				return;
			}
			try
			{
				// Any create or edit of an item marks the list as having unsaved changes.
				_ctl.IsDirty = true;
			}
			catch (Exception)
			{
				// note: do not use exception handler as this operation should not
				// throw an error and will break the UI if one does. Swallow silently
				// pass
			}
		}

		/// <summary>
		/// Called when [after clear commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAfterClearCommands(object sender, EventArgs eventArgs)
		{
			if (_ignoreEvents)
			{
				return;
			}
			try
			{
				ToolItemList selected = _ctl.SelectedList;
				// Clearing an untouched NewList leaves nothing to save, so it stays clean.
				if ((selected != null) && (selected.Type == ToolItemListType.NewList))
				{
					// not dirty to clear an untouched new list
					_ctl.IsDirty = false;
				}
				else
				{
					_ctl.IsDirty = true;
				}
			}
			catch (Exception)
			{
				// note: do not use exception handler as this operation should not
				// throw an error and will break the UI if one does. Swallow silently
				// pass
			}
		}

		/// <summary>
		/// Called when [after remove commands].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnAfterRemoveCommands(object sender, EventArgs eventArgs)
		{
			if (_ignoreEvents)
			{
				return;
			}
			try
			{
				ToolItemList selected = _ctl.SelectedList;
				if ((selected != null) && (selected.Type == ToolItemListType.NewList))
				{
					// not dirty to clear an untouched new list
					_ctl.IsDirty = _ctl.Commands.Count > 0 ? true : false;
				}
				else
				{
					_ctl.IsDirty = true;
				}
			}
			catch (Exception)
			{
				// note: do not use exception handler as this operation should not
				// throw an error and will break the UI if one does. Swallow silently
				// pass
			}
		}
		#endregion
	}
}
