using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Collections;
using JaldeNia.Common;
using JaldeNia.IO;

namespace MinoVel
{
    /// <summary>
    /// Handles UI component events or functionality for HighlightApply tool toggle
    /// controls.
    /// </summary>
    internal class HighlightApplyCtlUiManager : IToolControlUiManager
    {
        #region Private fields

        private HighlightApplyCtl _ctl;
        private bool _ignoreEvents;

        #endregion // Private fields

        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="HighlightApplyCtlUiManager"/> class.
        /// </summary>
        private HighlightApplyCtlUiManager() { }

        /// <summary>
        /// Initialises a new instance of the <see cref="HighlightApplyCtlUiManager"/> class
        /// with the specified <see cref="HighlightApplyCtl" /> instance.
        /// </summary>
        /// <param name="control">The <see cref="HighlightApplyCtl" /> instance to be
        /// controlled by the <see cref="HighlightApplyCtlUiManager" />.</param>
        public HighlightApplyCtlUiManager(HighlightApplyCtl control)
        {
            // A manager cannot exist without a control. The private parameterless constructor
            // above keeps callers from creating one.
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            _ctl = control;
            // Lists are loaded before the handlers are attached, so filling the dropdown here
            // cannot trigger the selection handlers.
            InitiallyLoadLists();
            // Every control event is wired once, for the lifetime of this manager. No handler is
            // ever detached.
            _ctl.AddNewTextItem += OnAddNewTextItem;
            _ctl.AddMultipleTextItems += OnAddMultipleTextItems;
            _ctl.BeforeRemoveTextItems += OnBeforeRemoveTextItems;
            _ctl.BeforeClearTextItems += OnBeforeClearTextItems;
            _ctl.EditTextItem += OnEditTextItem;
            _ctl.BatchEditTextItems += OnBatchEditTextItems;
            _ctl.DuplicateTextItem += OnDuplicateTextItem;
            _ctl.ImportTextItems += OnImportTextItems;
            _ctl.ExportTextItems += OnExportTextItems;
            _ctl.AfterClearTextItems += OnAfterClearTextItems;
            _ctl.AfterRemoveTextItems += OnAfterRemoveTextItems;
            _ctl.AfterUpdateTextItem += OnAfterEditTextItem;
            _ctl.AfterBatchUpdateTextItems += OnAfterBatchUpdateTextItems;
            _ctl.BeforeUpdateEnabledStatus += OnBeforeUpdateEnabledStatus;
            _ctl.AfterUpdateEnabledStatus += OnAfterUpdateEnabledStatus;
            _ctl.ListSaveButtonClick += OnListSaveButtonClick;
            _ctl.ListRefreshButtonClick += OnListRefreshButtonClick;
            _ctl.ListCreateButtonClick += OnListCreateButtonClick;
            _ctl.ListOpenButtonClick += OnListOpenButtonClick;
            _ctl.ManageListsButtonClick += OnManageListsButtonClick;
            _ctl.BeforeListSelected += OnBeforeListSelected;
            _ctl.AfterListSelected += OnAfterListSelected;
            _ctl.FindNextTextMatchButtonClick += (sender, e) =>
            {
                try
                {
                    HideUnhideCtlUiManager.FindNextTextMatch(AppObject ?? AppHelpers.WordApp, _ctl.SelectedTextItem);
                }
                catch (Exception ex)
                {
                    AppExceptionHandler.HandleException(ex);
                }
            };
        }

        #endregion // Constructors

        #region Public properties

        /// <summary>
        /// Gets or sets the Word application instance with which the tool
        /// is associated.
        /// </summary>
        public Word.Application AppObject { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.SaveFileDialog" />

        /// instance to be used by the tool.
        /// </summary>
        /// <value>
        /// <para>
        /// The <see cref="System.Windows.Forms.SaveFileDialog" /> instance to be used by
        /// the tool.
        /// </para>
        /// </value>
        public SaveFileDialog SaveFileDialog { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.OpenFileDialog" />

        /// instance to be used by the tool.
        /// </summary>
        /// <value>
        /// <para>
        /// The <see cref="System.Windows.Forms.OpenFileDialog" /> instance to be used by
        /// the tool.
        /// </para>
        /// </value>
        public OpenFileDialog OpenFileDialog { get; set; }

        #endregion // Public properties

        #region Public methods

        /// <summary>
        /// Gets the managed <see cref="System.Windows.Forms.UserControl" /> instance.
        /// </summary>
        /// <value>
        /// <para>The managed <see cref="System.Windows.Forms.UserControl" /> instance.</para>
        /// </value>
        public UserControl ManagedControl
        {
            get
            {
                return _ctl;
            }
        } // ManagedControl property

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// Throws if no save file dialogue has been assigned.
        /// </summary>
        private void ThrowIfNoSaveDialogue()
        {
            if (SaveFileDialog == null)
            {
                throw new InvalidOperationException("SaveFileDialog is not specified");
            }
        } // ThrowIfNoSaveDialogue method

        /// <summary>
        /// Throws if no open file dialogue has been assigned.
        /// </summary>
        private void ThrowIfNoOpenDialogue()
        {
            if (OpenFileDialog == null)
            {
                throw new InvalidOperationException("OpenFileDialog is not specified");
            }
        } // ThrowIfNoOpenDialogue method

        /// <summary>
        /// Initially loads the drop down lists.
        /// </summary>
        private void InitiallyLoadLists()
        {
            try
            {
                // Any failure leaves the dropdown without configuration lists rather than stopping
                // the panel from opening.
                List<ToolItemList> configLists = SimpleFormattableTextItemHelpers.GetConfigLists();
                _ctl.SetLists(configLists);
            }
            catch (Exception ex)
            {
                // Ignore exceptions when loading the initial lists
            }
        } // InitiallyLoadLists method

        /// <summary>
        /// Refreshes the lists drop down.
        /// </summary>
        private void RefreshListsDropdown(ToolItemList renamedList = null)
        {
            // Get the lists currently in the dropdown. External files may not
            // exist anymore.
            List<ToolItemList> lists = _ctl.Lists;
            // A null list collection means the dropdown was never filled, so there is nothing to
            // compare against disk.
            if (lists == null)
            {
                return;
            }

            // Both flags must end up true to skip the refresh. The external-file check runs only
            // when the configuration names already match, because a name mismatch forces a rebuild
            // anyway.
            bool configListsUpToDate = false;
            bool externalFileListsUpToDate = false;

            // Return fresh lists from disk
            List<ToolItemList> currentLists = SimpleFormattableTextItemHelpers.GetConfigLists();

            // Are existing config lists up to date?
            List<string> currentListNames = currentLists.Select(l => l.Name).ToList();
            // This compares configuration list names without regard to order. For example, a
            // dropdown holding "A, B" and a disk set of "B, A" counts as up to date, while "A, B"
            // against "A, C" does not.
            IEnumerable<string> listNames = lists.Where(l => l.Type == ToolItemListType.ConfigurationList)
                .Select(l => l.Name);
            // Only lists of type ConfigurationList take part in the name comparison. External
            // files, new lists and separators are ignored here.
            if (JaldeNia.Collections.CollectionHelpers.ScrambledEquals(currentListNames, listNames))
            {
                configListsUpToDate = true;

                // Do external files exist still?
                externalFileListsUpToDate = lists.Where(l => l.Type == ToolItemListType.ExternalFile)
                    .All(l => File.Exists(l.FilePath));
            }

            // Nothing on disk changed, so the dropdown, the selection and the grid contents stay
            // exactly as they are.
            if (configListsUpToDate && externalFileListsUpToDate)
            {
                // Lists are still unchanges no need to refresh
                return;
            }

            // Update lists with fresh items from disk and prompt about deleted files
            List<ToolItemList> updatedLists = new List<ToolItemList>();
            // The rebuilt dropdown holds the fresh configuration lists first, then the external
            // files that still exist. Entries of any other type in the old dropdown are not
            // carried over.
            updatedLists.AddRange(currentLists);
            updatedLists.AddRange(lists.Where(l => l.Type == ToolItemListType.ExternalFile &&
                File.Exists(l.FilePath)));

            // Has the previously selected list been deleted from disk?
            ToolItemList selectListOnRefresh = null;
            // This becomes true only when the user cancelled or saving failed. The grid then keeps
            // its unsaved items instead of being cleared.
            bool listRemoved = false;
            
            // The selection is captured before the lists are cleared, because clearing the
            // dropdown changes what the control reports as selected.
            ToolItemList selectedList = _ctl.SelectedList;

            // Check for dirty current list
            if (selectedList != null && selectedList.Type != ToolItemListType.NewList)
            {
                // The matching rule depends on the list type. Configuration lists match by name
                // and ignore case. External files match by full file path and also ignore case.
                bool found = false;
                foreach (ToolItemList refreshedList in updatedLists)
                {
                    if (refreshedList.Type == selectedList.Type)
                    {
                        if (selectedList.Type == ToolItemListType.ConfigurationList)
                        {
                            // When a rename is passed in, the old selected name no longer exists
                            // on disk, so the lookup uses the new name instead.
                            if (renamedList == null)
                            {
                                if (String.Equals(selectedList.Name, refreshedList.Name,
                                    StringComparison.OrdinalIgnoreCase))
                                {
                                    found = true;
                                    selectListOnRefresh = refreshedList;
                                    break;
                                }
                            }
                            else
                            {
                                if (String.Equals(renamedList.Name, refreshedList.Name,
                                    StringComparison.OrdinalIgnoreCase))
                                {
                                    found = true;
                                    selectListOnRefresh = refreshedList;
                                    break;
                                }
                            }
                        }
                        else if (selectedList.Type == ToolItemListType.ExternalFile &&
                            String.Equals(selectedList.FilePath, refreshedList.FilePath, StringComparison.OrdinalIgnoreCase))
                        {
                            found = true;
                            selectListOnRefresh = refreshedList;
                            break;
                        }                        
                    }
                }

                // Was the current selected list removed from disk?
                if (!found)
                {
                    // Check for unsaved changes. First prompt the user if they
                    // would like to save to another list?
                    if (_ctl.IsDirty)
                    {
                        // A "No" answer returns true, so the changes are dropped and the grid is
                        // cleared below. Cancel or a failed save returns false, and the edits are
                        // kept.
                        listRemoved = !SaveChangesToCurrentList(true);                        
                    }
                }
            }

            // Events are suppressed while the dropdown is rebuilt. Otherwise the before and after
            // selection handlers would prompt about saving and reload the grid in the middle of
            // the rebuild.
            try
            {
                // Update the lists
                _ignoreEvents = true;
                _ctl.ClearLists();
                _ctl.SetLists(updatedLists);

                // When a new, unsaved list is selected, the selection and grid are left alone. The
                // new list is not part of the rebuilt dropdown, so there is nothing to reselect.
                if (selectedList == null || selectedList.Type != ToolItemListType.NewList)
                {
                    // Restore original selection
                    if (selectListOnRefresh != null)
                    {
                        // Reselecting with events suppressed keeps the grid's current items and
                        // dirty flag rather than reloading them from disk.
                        _ctl.SelectList(selectListOnRefresh);

                        // Do not reset - user may have edited custom list which should
                        // now be saved.
                    }
                    else
                    {
                        // Clear the original list which is no longer available
                        if (!listRemoved)
                        {
                            // The selected list is gone and its changes were saved or discarded,
                            // so the grid is emptied and marked clean.
                            _ctl.ClearTextItems();
                            _ctl.IsDirty = false;
                        }
                    }
                }
            }
            finally
            {
                // The flag is reset in finally, so an exception during the rebuild cannot leave
                // every handler permanently disabled.
                _ignoreEvents = false;
            }
        } // RefreshListsDropdown method

        /// <summary>
        /// Saves the changes to the current list.
        /// </summary>
        private bool SaveChangesToCurrentList(bool prompt = true)
        {
            // Returns true when the caller may go on, either because the list was saved or because
            // the user chose to discard. Returns false when the action should be abandoned.
            ToolItemList selectedList = _ctl.SelectedList;
            // Separator entries and an empty selection have nothing to save, so callers treat them
            // as a cancel.
            if (selectedList == null || selectedList.Type == ToolItemListType.Separator)
            {
                return false;
            }

            // With prompt set to false, as from the Save button, the save proceeds without asking.
            if (prompt)
            {
                // Prompt about saving changes
                DialogResult result = MessageBox.Show(Properties.Resources._SearchExpressionList_Prompt_ListUnsavedChanges,
                    Properties.Resources.AppTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else if (result == DialogResult.No)
                {
                    // Discarding counts as success. Callers then clear the dirty flag or move on
                    // without writing anything.
                    return true;
                }
            }

            // Is it a new list?
            if (selectedList.Type == ToolItemListType.NewList)
            {
                // A new list has no name or file yet, so the helper creates one. A null result
                // means nothing was stored.
                ToolItemList newList = SimpleFormattableTextItemHelpers.SaveNewList(_ctl.TextItems);
                if (newList == null)
                {
                    // A null result is reported as failure, so the caller keeps the dirty state.
                    return false;
                }
                try
                {
                    // Adding the stored list and selecting it with events suppressed replaces the
                    // placeholder selection without clearing and reloading the grid.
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
                // Read-only configuration lists are refused before any write is attempted. The
                // user is told, and the call reports failure.
                if (selectedList.Type == ToolItemListType.ConfigurationList && selectedList.IsReadOnly)
                {
                    MessageBox.Show(Properties.Resources._SearchExpressionList_ReadonlyListCannotBeSaved,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning); ;
                    return false;
                }

                // Is an existing list
                if (!SimpleFormattableTextItemHelpers.SaveExistingList(selectedList, _ctl.TextItems))
                {
                    // When the write fails, the user is warned and the call reports failure, so
                    // callers do not mark the list clean.
                    MessageBox.Show(Properties.Resources._SearchExpressionList_Prompt_ListNotSaved,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        } // SaveChangesToCurrentList method

        #region Event handlers

        /// <summary>
        /// Called when the need items needs to be added to the data grid.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAddNewTextItem(object sender, EventArgs eventArgs)
        {
            // Each event handler sends exceptions to the application handler instead of letting
            // them escape into the control's event code. The same pattern repeats below.
            try
            {
                // Note: Due to repeated exception this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnAddNewTextItemImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnAddNewTextItem method

        /// <summary>
        /// The item from the editor dialogue is appended only when the user confirms and the
        /// dialogue returns an item.
        /// </summary>
        private void OnAddNewTextItemImpl()
        {
            using (HideUnhideTextItemEditorDlg dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HighlightingToolWord();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SimpleFormattableTextItem textItem = dlg.TextItem;
                    if (textItem != null)
                    {
                        _ctl.AddTextItem(textItem);
                        _ctl.IsDirty = true;
                    }
                }
            }
            // Focus returns to the panel whether the dialogue was confirmed or cancelled.
            _ctl.Focus();
        } // OnAddNewTextItemImpl method

        /// <summary>
        /// Called when multiple text items are to be added to the data grid.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAddMultipleTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exception this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnAddMultipleTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnAddMultipleTextItems method

        private void OnAddMultipleTextItemsImpl()
        {
            using (MultiSearchExpressionEntryDlg dlg = new MultiSearchExpressionEntryDlg(false))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    List<Tuple<string, string>> searchExpressions = dlg.SearchExpressions;
                    // An empty entry list adds nothing and leaves the dirty flag unchanged.
                    if (searchExpressions.Count > 0)
                    {
                        // The type and the three match options are read once and applied to every
                        // entered expression. Only the first tuple element is used, as the find
                        // text.
                        SearchableTextItemType textItemType = dlg.Type;
                        bool useWildcard = dlg.UseWildcard;
                        bool wholeWords = dlg.WholeWords;
                        bool caseSensitive = dlg.CaseSensitive;

                        List<SimpleFormattableTextItem> textItems = new List<SimpleFormattableTextItem>(searchExpressions.Count);
                        foreach (Tuple<string, string> searchExpr in searchExpressions)
                        {
                            SimpleFormattableTextItem textItem = new SimpleFormattableTextItem()
                            {
                                Description = String.Empty,
                                FindText = searchExpr.Item1,
                                Type = textItemType,
                                CaseSensitive = caseSensitive,
                                FindWholeWords = wholeWords,
                                UseWordWildcards = useWildcard
                            };
                            textItems.Add(textItem);
                        }

                        _ctl.AddTextItems(textItems);
                        // The dirty flag is set once for the whole batch, after all items have
                        // been added.
                        _ctl.IsDirty = true;
                    }
                }
            }

            _ctl.Focus();
        } // OnAddMultipleTextItemsImpl method

        /// <summary>
        /// Called when the user wants to duplicate an existing text item.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="duplicateTextActionEventArgs">The <see cref="DuplicateSimpleTextItemActionEventArgs" /> instance
        /// containing the event data.</param>
        private void OnDuplicateTextItem(object sender, DuplicateSimpleTextItemActionEventArgs duplicateTextActionEventArgs)
        {
            try
            {
                // Note: Due to repeated exception this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnDuplicateTextItemImpl(duplicateTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnDuplicateTextItem method

        private void OnDuplicateTextItemImpl(DuplicateSimpleTextItemActionEventArgs duplicateTextActionEventArgs)
        {
            // A missing source item is ignored, and no dialogue is shown.
            if (duplicateTextActionEventArgs.Item == null)
            {
                return;
            }

            using (HideUnhideTextItemEditorDlg dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HighlightingToolWord();
                // The editor starts pre-filled with the source item. Whatever it returns on OK is
                // added as a new row, and the source row is left in place.
                dlg.TextItem = duplicateTextActionEventArgs.Item;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SimpleFormattableTextItem textItem = dlg.TextItem;
                    if (textItem != null)
                    {
                        _ctl.AddTextItem(textItem);
                        _ctl.IsDirty = true;
                    }
                }
            }

            _ctl.Focus();
        } // OnDuplicateTextItemImpl method

        /// <summary>
        /// Called when the specified text items need to be exported.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnExportTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnExportTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }

        } // OnExportTextItems method

        private void OnExportTextItemsImpl()
        {
            // Export needs the save dialogue even when only the clipboard or a configuration list
            // is chosen, because the check runs first.
            ThrowIfNoSaveDialogue();

            // An empty grid exports nothing, and the prompt is never shown.
            if (_ctl.TextItems.Count == 0)
            {
                return;
            }

            string configFilePath = HideUnhideHelpers.GetConfigFolderPath();

            TabulatedFileDataManager<SimpleFormattableTextItem> manager =
                new TabulatedFileDataManager<SimpleFormattableTextItem>();
            manager.FileExtension = "txt";
            manager.LineReaderWriter = new SimpleFormattableTextItemReaderWriter();

            List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> sections = null;

            try
            {
                if (Directory.Exists(configFilePath))
                {
                    // Configuration sections are read only to offer target lists. If the folder is
                    // missing or fails to load, the prompt appears without existing lists.
                    sections = manager.LoadSectionsFromConfigurationFolder(configFilePath);
                }
            }
            catch (System.Exception ex)
            {
                // Ignore errors when loading config file
            }


            ToolItemList selectedList = _ctl.SelectedList;
            // The current list's name is used both to exclude it as a target and as the suggested
            // external file name.
            string listName = selectedList == null ? String.Empty : selectedList.Name;

            ListCopySourceTarget selectedOption = ListCopySourceTarget.None;
            ListExportTargetCopyingMode exportTargetCopyingMode = ListExportTargetCopyingMode.None;

            string selectedListId = String.Empty;
            using (ListImportExportPromptDlg dlg = new ListImportExportPromptDlg())
            {
                dlg.Operation = ListCopyOperation.Save;
                dlg.ShowConfigurationListsOption = true;
                dlg.ShowNewConfigurationListOption = true;
                if (sections != null)
                {                   
                    foreach (TabulatedFileDataManagerSection<SimpleFormattableTextItem> section in sections)
                    {
                        // Read-only and unnamed sections are not offered as export targets. The
                        // list currently shown is excluded as well, so it cannot be exported onto
                        // itself.
                        if (!section.IsReadOnly && !String.IsNullOrEmpty(section.Name))
                        {
                            if (section.Name != listName)
                            {
                                dlg.AddConfigurationList(section.Name, section.Name);
                            }
                        }
                    }
                }

                // A cancelled prompt leaves the option as None, so none of the branches below
                // runs.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedOption = dlg.SelectedOption;
                    selectedListId = dlg.SelectedListId;
                    exportTargetCopyingMode = dlg.ExportTargetCopyingMode;
                }

                // Return focus to the calling control
                _ctl.RefocusExportButton();
            }

            if (selectedOption == ListCopySourceTarget.ExistingList)
            {
                // The overwrite confirmation is shown only for a named target in overwrite mode.
                // Choosing Cancel abandons the export entirely.
                if (!String.IsNullOrEmpty(selectedListId))
                {
                    // Overwrite?
                    if (exportTargetCopyingMode == ListExportTargetCopyingMode.Overwrite)
                    {
                        if (MessageBox.Show(Properties.Resources._Std_Message_ListOverwritePrompt,
                                Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }

                // Save to list from file exists in config
                SimpleFormattableTextItemHelpers.SaveListToConfigFile(_ctl.TextItems, selectedListId,
                    (exportTargetCopyingMode == ListExportTargetCopyingMode.Append));
                // Saving to a configuration list may create a new section on disk, so the dropdown
                // is checked against disk again.
                RefreshListsDropdown();
            }
            else if (selectedOption == ListCopySourceTarget.ExternalFile)
            {
                // Save to external file
                SimpleFormattableTextItemHelpers.ExportListToExternalFile(_ctl.TextItems,
                    SaveFileDialog, (exportTargetCopyingMode == ListExportTargetCopyingMode.Append), listName);
            }
            else if (selectedOption == ListCopySourceTarget.Clipboard)
            {
                // Save to clipboard
                SimpleFormattableTextItemHelpers.SaveListToClipboard(_ctl.TextItems);
            }
        } // OnExportTextItems

        /// <summary>
        /// Called when the specified text items need to be imported.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnImportTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnImportTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnImportTextItems method

        private void OnImportTextItemsImpl()
        {
            // Import needs the open dialogue even for the clipboard or configuration-list options,
            // because the check runs first.
            ThrowIfNoOpenDialogue();

            string configFilePath = HideUnhideHelpers.GetConfigFolderPath();

            TabulatedFileDataManager<SimpleFormattableTextItem> manager =
                new TabulatedFileDataManager<SimpleFormattableTextItem>();
            manager.FileExtension = "txt";
            manager.LineReaderWriter = new SimpleFormattableTextItemReaderWriter();

            List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> sections = null;

            try
            {
                if (Directory.Exists(configFilePath))
                {
                    sections = manager.LoadSectionsFromConfigurationFolder(configFilePath);
                }
            }
            catch (System.Exception ex)
            {
                // Ignore errors when loading config file
            }

            ListCopySourceTarget selectedOption = ListCopySourceTarget.None;

            string selectedListId = String.Empty;
            using (ListImportExportPromptDlg dlg = new ListImportExportPromptDlg())
            {
                dlg.Operation = ListCopyOperation.Load;
                dlg.ShowConfigurationListsOption = true;
                // Importing only reads from existing lists, so the option to create a new
                // configuration list is hidden.
                dlg.ShowNewConfigurationListOption = false;
                if (sections != null)
                {                    
                    foreach (TabulatedFileDataManagerSection<SimpleFormattableTextItem> section in
                        SimpleFormattableTextItemHelpers.GetSortedSections(sections))
                    {
                        // Read-only sections are always offered. Editable sections are offered
                        // only when they contain items, so empty lists are skipped.
                        if (!String.IsNullOrEmpty(section.Name) && (section.IsReadOnly || section.ContainsItems))
                        {
                            if (section.IsReadOnly)
                            {
                                // Read-only sections are shown through a display template, but the
                                // plain section name stays the identifier that is returned.
                                dlg.AddConfigurationList(String.Format(Properties.Resources.ListImportExportPrompt_ReadOnlyListTemplate, section.Name),
                                    section.Name);
                            }
                            else
                            {
                                dlg.AddConfigurationList(section.Name, section.Name);
                            }
                        }
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedOption = dlg.SelectedOption;
                    selectedListId = dlg.SelectedListId;
                }

                // Return focus to the calling control
                _ctl.RefocusImportButton();
            }

            if (selectedOption == ListCopySourceTarget.ExistingList)
            {
                // Load from list from file exists in config
                SimpleFormattableTextItemHelpers.LoadListFromConfigFile(selectedListId, _ctl.AddTextItems, () => _ctl.IsDirty = true);
            }
            else if (selectedOption == ListCopySourceTarget.ExternalFile)
            {
                // Load from external file                
                SimpleFormattableTextItemHelpers.LoadListFromExternalFile(OpenFileDialog, _ctl.AddTextItems, () => _ctl.IsDirty = true);
            }
            else if (selectedOption == ListCopySourceTarget.Clipboard)
            {
                // Load from clipboard                
                SimpleFormattableTextItemHelpers.LoadListFromClipboard(_ctl.AddTextItems, () => _ctl.IsDirty = true);
            }
        } // OnImportTextItems method

        /// <summary>
        /// Called when the specified text item needs to be edited for a data grid row.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="editTextActionEventArgs">The <see cref="EditSimpleTextItemActionEventArgs" /> instance
        /// containing the event data.</param>
        private void OnEditTextItem(object sender, EditSimpleTextItemActionEventArgs editTextActionEventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnEditTextItemImpl(editTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnEditTextItem method

        private void OnEditTextItemImpl(EditSimpleTextItemActionEventArgs editTextActionEventArgs)
        {
            // A missing item is ignored, and no dialogue is shown.
            if (editTextActionEventArgs.Item == null)
            {
                return;
            }

            using (HideUnhideTextItemEditorDlg dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HighlightingToolWord();
                dlg.TextItem = editTextActionEventArgs.Item;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SimpleFormattableTextItem textItem = dlg.TextItem;
                    // The comparison skips the update when the dialogue returned an item equal to
                    // the original, so confirming without changes does not mark the list dirty.
                    if (textItem != null && textItem.CompareTo(editTextActionEventArgs.Item) != 0)
                    {
                        // The edited values are copied field by field onto the original object, so
                        // the grid keeps the same item instance instead of replacing it.
                        editTextActionEventArgs.Item.Description = textItem.Description;
                        editTextActionEventArgs.Item.FindText = textItem.FindText;
                        editTextActionEventArgs.Item.Type = textItem.Type;
                        editTextActionEventArgs.Item.CaseSensitive = textItem.CaseSensitive;
                        editTextActionEventArgs.Item.FindWholeWords = textItem.FindWholeWords;
                        editTextActionEventArgs.Item.UseWordWildcards = textItem.UseWordWildcards;
                        editTextActionEventArgs.Item.RegexCapturingGroupIndex = textItem.RegexCapturingGroupIndex;
                        editTextActionEventArgs.Item.Disabled = textItem.Disabled;
                        // Setting IsUpdated is what tells the control the row changed. The dirty
                        // flag itself is set later, in the after-update handler.
                        editTextActionEventArgs.IsUpdated = true;
                    }
                }
            }
            _ctl.Focus();
        } // OnEditTextItemImpl method

        /// <summary>
        /// Called when the specified text items need to be edited.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="BatchEditSimpleTextItemActionEventArgs" /> instance
        /// containing the event data.</param>
        private void OnBatchEditTextItems(object sender, BatchEditSimpleTextItemActionEventArgs e)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnBatchEditTextItemsImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnBatchEditTextItems method

        private void OnBatchEditTextItemsImpl(BatchEditSimpleTextItemActionEventArgs eventArgs)
        {
            // Batch editing needs at least two items. A single selection belongs to the normal
            // edit path.
            if (eventArgs.Items == null || eventArgs.Items.Count <= 1)
            {
                return;
            }

            // The first item seeds every option. Any option that differs on a later item becomes
            // null, which means mixed.
            SimpleFormattableTextItem firstItem = eventArgs.Items[0];            

            // Initialise batch edit info object with settings based on the
            // first selected item
            SimpleFormattableTextItemBatchEditInfo batchEditInfo = new SimpleFormattableTextItemBatchEditInfo()
            {
                Type = firstItem.Type,
                CaseSensitive = firstItem.CaseSensitive,
                FindWholeWords = firstItem.FindWholeWords,
                UseWordWildcards = firstItem.UseWordWildcards
            };

            // See which fields of the selected items are similarly the same. Set
            // options within the batch edit info object to null where there is no
            // uniformity across selected items.
            for (int i = 1; i < eventArgs.Items.Count; i++)
            {
                SimpleFormattableTextItem item = eventArgs.Items[i];

                // Once an option is null it stays null, so the HasValue check skips further
                // comparisons for that option.
                if (batchEditInfo.Type.HasValue && batchEditInfo.Type != item.Type)
                {
                    batchEditInfo.Type = null;
                }

                if (batchEditInfo.CaseSensitive.HasValue && batchEditInfo.CaseSensitive != item.CaseSensitive)
                {
                    batchEditInfo.CaseSensitive = null;
                }

                if (batchEditInfo.FindWholeWords.HasValue && batchEditInfo.FindWholeWords != item.FindWholeWords)
                {
                    batchEditInfo.FindWholeWords = null;
                }

                if (batchEditInfo.UseWordWildcards.HasValue && batchEditInfo.UseWordWildcards != item.UseWordWildcards)
                {
                    batchEditInfo.UseWordWildcards = null;
                }
            } // for ...

            // Prompt for new options
            using (HideUnhideTextItemMultiPropertiesEditorDlg dlg = new HideUnhideTextItemMultiPropertiesEditorDlg())
            {
                dlg.CallingTool = new HighlightingToolWord();
                // Null values are handed to the dialogue so it can show those options as mixed.
                dlg.TextItemType = batchEditInfo.Type;
                dlg.TextItemCaseSensitive = batchEditInfo.CaseSensitive;
                dlg.TextItemFindWholeWords = batchEditInfo.FindWholeWords;
                dlg.TextItemUseWordWildcards = batchEditInfo.UseWordWildcards;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Work out what has been changed
                    SimpleFormattableTextItemBatchEditInfo changedOptions = new SimpleFormattableTextItemBatchEditInfo();
                    // Each option is compared as a nullable value. Changing a mixed option from
                    // null to a value, or the reverse, counts as an update.
                    bool updated = false;

                    // Store updated info
                    changedOptions.Type = dlg.TextItemType;
                    if (batchEditInfo.Type != changedOptions.Type)
                    {
                        updated = true;
                    }

                    changedOptions.CaseSensitive = dlg.TextItemCaseSensitive;
                    if (batchEditInfo.CaseSensitive != changedOptions.CaseSensitive)
                    {
                        updated = true;
                    }

                    changedOptions.FindWholeWords = dlg.TextItemFindWholeWords;
                    if (batchEditInfo.FindWholeWords != changedOptions.FindWholeWords)
                    {
                        updated = true;
                    }

                    changedOptions.UseWordWildcards = dlg.TextItemUseWordWildcards;
                    if (batchEditInfo.UseWordWildcards != changedOptions.UseWordWildcards)
                    {
                        updated = true;
                    }

                    // Updated is written on OK even when nothing changed. UpdateInfo is supplied
                    // only when at least one option differs.
                    eventArgs.Updated = updated;
                    if (updated)
                    {
                        eventArgs.UpdateInfo = changedOptions;
                    }
                }
            } // using ...

            _ctl.Focus();
        } // OnBatchEditTextItemsImpl

        /// <summary>
        /// Called when all data grid items are about to be cleared.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="cancelEventArgs">The <see cref="CancelEventArgs" /> instance
        /// containing the event data.</param>
        void OnBeforeClearTextItems(object sender, CancelEventArgs cancelEventArgs)
        {
            // Choosing Cancel in the confirmation stops the control from clearing the grid.
            if (MessageBox.Show(Properties.Resources._Std_Prompt_ClearItems,
                Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                cancelEventArgs.Cancel = true;
            }
        } // OnBeforeClearTextItems method

        /// <summary>
        /// Called when one or more data grid items are about to be removed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="removeTextActionEventArgs">The <see cref="RemoveSimpleTextItemActionEventArgs" /> instance
        /// containing the event data.</param>
        private void OnBeforeRemoveTextItems(object sender, RemoveSimpleTextItemActionEventArgs removeTextActionEventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnBeforeRemoveTextItemsImpl(removeTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnBeforeRemoveTextItems method

        private void OnBeforeRemoveTextItemsImpl(RemoveSimpleTextItemActionEventArgs removeTextActionEventArgs)
        {
            // A null item collection skips the prompt and leaves the removal uncancelled.
            if (removeTextActionEventArgs.Items == null)
            {
                return;
            }

            // The prompt includes the number of items about to be removed.
            if (MessageBox.Show(String.Format(Properties.Resources._Std_Prompt_RemoveItems,
                removeTextActionEventArgs.Items.Count), Properties.Resources.AppTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                removeTextActionEventArgs.Cancel = true;
            }
        } // OnBeforeRemoveTextItemsImpl method

        /// <summary>
        /// Called when a list has been selected
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterListSelected(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnAfterListSelectedImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } //  OnAfterListSelected(object sender, EventArgs eventArgs)

        /// <summary>
        /// Called when a list has been selected.
        /// </summary>
        private void OnAfterListSelectedImpl()
        {
            // Selections made by this manager with events suppressed already have their grid
            // contents in place, so the reload below is skipped.
            if (_ignoreEvents)
            {
                return;
            }

            ToolItemList selectedList = _ctl.SelectedList;
            if (selectedList == null)
            {
                return;
            }

            // Is the list read-only
            bool readOnly = false;
            // The grid is emptied before loading, so a list that fails to load ends up showing no
            // items.
            _ctl.ClearTextItems();

            if (selectedList.Type == ToolItemListType.ConfigurationList)
            {
                // Configuration lists are loaded without a dirty callback, because freshly loaded
                // items are not unsaved changes.
                SimpleFormattableTextItemHelpers.LoadListFromConfigFile(selectedList.Name, _ctl.AddTextItems, null);
                readOnly = selectedList.IsReadOnly;
            }
            else if (selectedList.Type == ToolItemListType.ExternalFile)
            {
                TabulatedFileDataManager<SimpleFormattableTextItem> manager =
                    SimpleFormattableTextItemHelpers.CreateManager();
                try
                {
                    List<SimpleFormattableTextItem> textItems = manager.LoadFromFile(selectedList.FilePath);

                    if (textItems != null)
                    {
                        _ctl.AddTextItems(textItems);
                    }
                }
                catch (Exception ex)
                {
                    // A load error from an external file is reported. The list stays selected with
                    // an empty grid.
                    AppExceptionHandler.HandleException(ex);
                }
            }

            // After any load the list is marked clean. The read-only state can be true only for
            // configuration lists.
            _ctl.SetDirtyReadonlyStatus(false, readOnly);
        } // OnAfterListSelectedImpl method

        /// <summary>
        /// Called before a list has been selected.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="cancelEventArgs">The <see cref="CancelEventArgs" /> instance
        /// containing the event data.</param>
        private void OnBeforeListSelected(object sender, CancelEventArgs cancelEventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnBeforeListSelectedImpl(cancelEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } //  OnBeforeListSelected(object sender, CancelEventArgs cancelEventArgs)

        /// <summary>
        /// Called before a list has been selected.
        /// </summary>
        /// <param name="cancelEventArgs">The <see cref="CancelEventArgs" /> instance
        /// containing the event data.</param>
        private void OnBeforeListSelectedImpl(CancelEventArgs cancelEventArgs)
        {
            // Programmatic selections must not raise the save prompt.
            if (_ignoreEvents)
            {
                return;
            }

            // When the user cancels or saving fails, Cancel is set so the dropdown keeps the
            // current list and its unsaved items.
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    cancelEventArgs.Cancel = true;
                    return;
                }
                // When the changes were saved or discarded, the list is marked clean before the
                // new selection loads.
                _ctl.IsDirty = false;
            }
        } // OnBeforeListSelected method

        /// <summary>
        /// Called when the list open button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnListOpenButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnListOpenButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnListOpenButtonClick method

        private void OnListOpenButtonClickImpl()
        {
            ThrowIfNoOpenDialogue();

            // Unsaved changes are settled before the file dialogue opens. Choosing Cancel in the
            // prompt leaves everything as it was.
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    _ctl.RefocusOpenListButton();
                    return;
                }
                _ctl.IsDirty = false;
            }

            OpenFileDialog.Title = Properties.Resources._Std_Prompt_LoadExternalList_DialogTitle;
            OpenFileDialog.Filter = String.Format("{0}|*.txt|{1}|*.*",
                Properties.Resources.FileDialogue_Filter_TextFiles,
                Properties.Resources.FileDialogue_Filter_AllFiles);
            // The previous file name is cleared so the dialogue does not suggest a file picked
            // earlier.
            OpenFileDialog.FileName = "";

            try
            {
                // The finally block returns focus to the button whether the user confirms or
                // cancels.
                if (OpenFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            finally
            {
                _ctl.RefocusOpenListButton();
            }

            // The grid is emptied before the file is read. A failed or null load leaves the old
            // selection in place with no items.
            _ctl.ClearTextItems();
            try
            {
                // Load the file
                string fileName = OpenFileDialog.FileName;
                List<SimpleFormattableTextItem> textItems =
                    SimpleFormattableTextItemHelpers.CreateManager().LoadFromFile(fileName);

                if (textItems == null)
                {
                    return;
                }

                // Set up a list object from this file
                ToolItemList newList = new ToolItemList();
                newList.Type = ToolItemListType.ExternalFile;
                newList.Name = Path.GetFileNameWithoutExtension(fileName);
                // The full path is stored as the list's identity. Refreshing matches external
                // lists by this path.
                newList.FilePath = fileName;
                newList.IsDirty = false;
                newList.IsReadOnly = false;

                try
                {
                    // The new entry is added and selected with events suppressed, so the selection
                    // handlers neither prompt nor load the file a second time.
                    _ignoreEvents = true;
                    _ctl.AddList(newList);
                    _ctl.SelectList(newList);
                    _ctl.IsDirty = false;
                }
                finally
                {
                    _ignoreEvents = false;
                }

                // Load the data grid
                _ctl.AddTextItems(textItems);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnListOpenButtonClickImpl method

        /// <summary>
        /// Called when the create button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnListCreateButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnListCreateButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnListCreateButtonClick method

        /// <summary>
        /// Adds a new list to the dropdown.
        /// </summary>
        private void OnListCreateButtonClickImpl()
        {
            // Unsaved changes are settled before the name prompt. Choosing Cancel aborts the
            // creation.
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    _ctl.RefocusCreateListButton();
                    return;
                }
                _ctl.IsDirty = false;
            }

            string newListName = SimpleFormattableTextItemHelpers.PromptForNewListName();

            // An empty or cancelled name creates nothing.
            if (String.IsNullOrEmpty(newListName))
            {
                _ctl.RefocusCreateListButton();
                return;
            }

            ToolItemList newList = new ToolItemList();
            newList.Type = ToolItemListType.ConfigurationList;
            newList.Name = newListName;
            newList.IsDirty = false;
            newList.IsReadOnly = false;

            try
            {
                // The empty list is written to disk first, so it exists before it appears in the
                // dropdown. If the write fails, the dropdown is left unchanged.
                if (!SimpleFormattableTextItemHelpers.SaveExistingList(newList, new List<SimpleFormattableTextItem>()))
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
                // The new list is added and selected with events suppressed, so no reload from
                // disk happens. The grid is then cleared and set to clean and editable state.
                _ignoreEvents = true;
                _ctl.AddList(newList);
                _ctl.SelectList(newList);
                _ctl.ClearTextItems(); 
                _ctl.IsDirty = false;
                _ctl.IsReadonlyList = false;
            }
            finally
            {
                _ignoreEvents = false;
            }
        } // OnListCreateButtonClickImpl method

        /// <summary>
        /// Called when the save button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnListSaveButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnListSaveButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnListSaveButtonClick method

        /// <summary>
        /// Called when the save button is clicked.
        /// </summary>
        private void OnListSaveButtonClickImpl()
        {
            if (_ctl.SelectedList == null)
            {
                return;
            }

            // Saving a clean list does nothing, and focus is not moved either.
            if (!_ctl.IsDirty)
            {
                return;
            }

            // Saving from the button skips the prompt. The dirty flag is cleared only when the
            // save succeeded.
            if (SaveChangesToCurrentList(false))
            {
                _ctl.IsDirty = false;
            }
            _ctl.RefocusSaveButton();
        } // OnListSaveButtonClickImpl

        /// <summary>
        /// Called when the manage button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnManageListsButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnManageListsButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnManageListsButtonClick method

        private void OnManageListsButtonClickImpl()
        {
            // The dialogue is not in a using block. Its results are read before the explicit
            // Dispose call below.
            ToolItemListManagerDlg dlg = new ToolItemListManagerDlg();
            dlg.ListManager = new SimpleFormattableTextItemListManager();
            ToolItemList selectedList = _ctl.SelectedList;
            // Only a configuration list is passed as the initial selection, because the manager
            // dialogue works with configuration lists.
            if (selectedList != null && selectedList.Type == ToolItemListType.ConfigurationList)
            {
                dlg.SelectedList = selectedList;
            }
            dlg.ShowDialog();
            ToolItemList selectedListAfterRename = dlg.SelectedListAfterRename;
            bool dirty = dlg.IsDirty;
            dlg.Dispose();

            _ctl.RefocusManageListButton();

            // The dropdown is rebuilt only when the dialogue reports changes. A renamed selection
            // is passed on so it can be found under its new name.
            if (dirty)
            {
                RefreshListsDropdown(selectedListAfterRename);
            }
        } // OnManageListsButtonClick method

        /// <summary>
        /// Called when the refresh button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnListRefreshButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Note: Due to repeated exceptions this was delegated to a
                // a method as a possible workaround over a .NET defect
                OnListRefreshButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        } // OnListRefreshButtonClick method

        /// <summary>
        /// Called when the refresh button is clicked.
        /// </summary>
        private void OnListRefreshButtonClickImpl()
        {
            // First check to see if any of the existing lists has been deleted outside the
            // tool.
            RefreshListsDropdown();
        } // OnListRefreshButtonClickImpl method

        /// <summary>
        /// Called after the specified text item has been edited for a data grid row.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterEditTextItem(object sender, EventArgs eventArgs)
        {
            // Updates made while events are suppressed do not count as user edits.
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                // Any error while setting the flag is swallowed, so the control's update is never
                // interrupted.
                _ctl.IsDirty = true;                                
            }
            catch
            {
                // Ignore error
            }
        } // OnAfterEditTextItem method

        /// <summary>
        /// Called after the enabled status has been updated for the specified items.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterUpdateEnabledStatus(object sender, EventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }

            // Enabling or disabling items always marks the list dirty unless events are
            // suppressed.
            _ctl.IsDirty = true;
        } // OnAfterUpdateEnabledStatus method

        /// <summary>
        /// Called before the specified items have their enabled status updated.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="UpdateEnabledStatusSimpleTextItemActionEventArgs" /> instance
        /// containing the event data.</param>
        private void OnBeforeUpdateEnabledStatus(object sender, UpdateEnabledStatusSimpleTextItemActionEventArgs e)
        {
        } // OnBeforeUpdateEnabledStatus method

        /// <summary>
        /// Called after the specified text items has been batch edited.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterBatchUpdateTextItems(object sender, EventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                _ctl.IsDirty = true;
            }
            catch
            {
                // Ignore error
            }
        } // OnAfterBatchUpdateTextItems method

        /// <summary>
        /// Called after the text items in the data grid have been cleared.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterClearTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                ToolItemList selectedList = _ctl.SelectedList;
                // Clearing a new, unsaved list leaves nothing to lose, so it is marked clean. For
                // any other list, clearing is an unsaved change.
                if (selectedList != null && selectedList.Type == ToolItemListType.NewList)
                {
                    // Simply clear the new list - no changes
                    _ctl.IsDirty = false;
                }
                else
                {
                    _ctl.IsDirty = true;
                }
            }
            catch
            {
                // Ignore error
            }
        } // OnAfterClearTextItems method

        /// <summary>
        /// Called after the remove button has been clicked to remove text items from
        /// the data grid.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance
        /// containing the event data.</param>
        private void OnAfterRemoveTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                ToolItemList selectedList = _ctl.SelectedList;
                // A new list is dirty only while it still has items. For example, removing the
                // last two of two items makes it clean, while removing one of three keeps it
                // dirty.
                if (selectedList != null && selectedList.Type == ToolItemListType.NewList)
                {
                    // Simply clear the new list - no changes
                    _ctl.IsDirty = _ctl.TextItems.Count > 0;
                }
                else
                {
                    _ctl.IsDirty = true;
                }
            }
            catch
            {
                // Ignore error
            }
        } // OnAfterRemoveTextItems method 

        #endregion // Event handlers

        #endregion // Private methods
    } // HighlightApplyCtlUiManager class
} // MinoVel namespace
