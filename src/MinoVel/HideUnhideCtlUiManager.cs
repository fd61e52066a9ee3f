/*
 * Connects a hide/unhide tool control to list storage, editor dialogs and the running Word
 * instance, so that user actions on the control become list loads, saves and document searches.
 * The constructor subscribes private handlers to the control's events. Item handlers open editor
 * dialogs and mark the control dirty. List handlers load and save configuration lists and external
 * files, and each asks about unsaved changes through SaveChangesToCurrentList. The _ignoreEvents
 * flag and the control's IsDirty are the shared state: the flag mutes selection and clear handlers
 * while the manager changes the lists itself. SaveFileDialog and OpenFileDialog must be assigned
 * before export, import or opening a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Collections;
using JaldeNia.Common;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Implements IToolControlUiManager so the host can reach the wrapped control through
    /// ManagedControl and can supply the Word application and the file dialogs as properties after
    /// construction.
    /// </summary>
    internal class HideUnhideCtlUiManager : IToolControlUiManager
    {
        /// <summary>
        /// The control whose events drive every handler; it is assigned once in the public
        /// constructor and is non-null from then on.
        /// </summary>
        private HideUnhideCtl _ctl;
        /// <summary>
        /// Set to true only inside try/finally blocks around list changes the manager makes itself,
        /// so that the list-selection, clear, remove and edit handlers skip their work; without it,
        /// SelectList would reload items from disk or show a second save prompt. Resetting it in
        /// finally keeps an exception from leaving the handlers muted.
        /// </summary>
        private bool _ignoreEvents = false;
        /// <summary>
        /// Private so that an instance cannot exist without a control.
        /// </summary>
        private HideUnhideCtlUiManager()
        { }

        /// <summary>
        /// Order matters: the palette and the configuration lists are applied before any handler is
        /// attached, so whatever SetLists raises during construction does not reach this manager's
        /// handlers.
        /// </summary>
        public HideUnhideCtlUiManager(HideUnhideCtl control)
        {
            if (control == null)
            {
                // A null control is rejected before anything is touched, so _ctl never holds null.
                throw new ArgumentNullException("control");
            }

            _ctl = control;
            // The palette depends on AppObject; while it is null, SetColorPalette returns without
            // changing the control.
            SetColorPalette();
            // Failures are swallowed inside, so construction still succeeds when the configuration
            // lists cannot be read.
            InitiallyLoadLists();

            // Set text item events
            _ctl.AddNewTextItem += OnAddNewTextItem;
            // These item handlers either open dialogs (add, edit, duplicate, batch edit, import,
            // export) or only maintain the dirty flag (the After* events).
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

            // Before/after update enabled/disable status on text item
            _ctl.BeforeUpdateEnabledStatus += OnBeforeUpdateEnabledStatus;
            _ctl.AfterUpdateEnabledStatus += OnAfterUpdateEnabledStatus;

            // Set list management events
            _ctl.ListSaveButtonClick += OnListSaveButtonClick;
            _ctl.ListRefreshButtonClick += OnListRefreshButtonClick;
            _ctl.ManageListsButtonClick += OnManageListsButtonClick;
            _ctl.ListCreateButtonClick += OnListCreateButtonClick;
            _ctl.ListOpenButtonClick += OnListOpenButtonClick;
            _ctl.BeforeListSelected += OnBeforeListSelected;
            _ctl.AfterListSelected += OnAfterListSelected;

            // Set document events
            _ctl.FindNextTextMatchButtonClick += OnFindNextTextMatchButtonClick;
        }

        /// <summary>
        /// Used to pick the palette and to run Find Next; when it is null, Find Next falls back to
        /// AppHelpers.WordApp.
        /// </summary>
        public Word.Application AppObject { get; set; }
        /// <summary>
        /// Required by export; OnExportTextItemsImpl checks it first and throws
        /// InvalidOperationException when it is unset.
        /// </summary>
        public SaveFileDialog SaveFileDialog { get; set; }
        /// <summary>
        /// Required by import and by opening an external list file.
        /// </summary>
        public OpenFileDialog OpenFileDialog { get; set; }
        /// <summary>
        /// Returns the same control that was passed to the constructor, typed as UserControl for
        /// the host.
        /// </summary>
        public UserControl ManagedControl
        {
            get
            {
                return _ctl;
            }
        }

        /// <summary>
        /// Throws instead of returning a flag; the calling handler's wrapper passes the exception
        /// to AppExceptionHandler, so the export stops before any dialog appears.
        /// </summary>
        private void ThrowIfNoSaveDialogue()
        {
            if (SaveFileDialog == null)
            {
                throw new InvalidOperationException("SaveFileDialog is not specified");
            }
        }

        /// <summary>
        /// Same guard as ThrowIfNoSaveDialogue, used by import and by opening a list file.
        /// </summary>
        private void ThrowIfNoOpenDialogue()
        {
            if (OpenFileDialog == null)
            {
                throw new InvalidOperationException("OpenFileDialog is not specified");
            }
        }

        /// <summary>
        /// Loads only the configuration lists at startup; external lists join the control when the
        /// user opens a file. Any exception leaves the control without lists rather than failing
        /// construction.
        /// </summary>
        private void InitiallyLoadLists()
        {
            try
            {
                List<ToolItemList> configurationLists = SimpleFormattableTextItemHelpers.GetConfigLists();
                _ctl.SetLists(configurationLists);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Versions at or above WordConstants.Word2007 get the Word2007 palette, and anything lower
        /// gets the Word2003 palette.
        /// </summary>
        private void SetColorPalette()
        {
            // Set color palette to control
            Word.Application app = this.AppObject;
            // Without an application object the version cannot be read, so the control keeps its
            // current palette.
            if (app == null)
            {
                return;
            }

            if (WordHelpers.GetVersion(app) >= WordConstants.Word2007)
            {
                // 2007 or newer
                _ctl.ColorSelectorPalette = ColorPalette.Word2007;
            }
            else
            {
                // 2003
                _ctl.ColorSelectorPalette = ColorPalette.Word2003;
            }
        }

        /// <summary>
        /// Rebuilds the set of lists the control shows from the configuration lists on disk plus
        /// the external lists whose files still exist, then tries to reselect the current list in
        /// the new set. renamedList is passed after the list manager renamed the current
        /// configuration list, so that list can be found under its new name.
        /// </summary>
        private void RefreshListsDropdown(ToolItemList renamedList = null)
        {
            List<ToolItemList> existingLists = _ctl.Lists;
            // With no list collection on the control there is nothing to refresh or reselect.
            if (existingLists == null)
            {
                return;
            }

            // Test whether the current list of lists match the available 
            // external lists and configuration lists (no refresh needed if true)
            // (any changes to the external lists or configuration lists between
            // tests would not be detected but that's a limitation agreed upon)
            bool matchedAllExternal = false;
            // Both flags must end up true for the refresh to be skipped; matchedAllExternal is
            // only evaluated once the configuration names match.
            bool matchedAllConfig = false;

            // Configuration lists are read from storage again on every refresh, unlike external
            // lists, which are only filtered by whether their file still exists.
            List<ToolItemList> configLists = SimpleFormattableTextItemHelpers.GetConfigLists();
            List<string> availableConfigLists = configLists.Select(l => l.Name).ToList();
            IEnumerable<string> existingConfigLists = existingLists.Where(
                l => l.Type == ToolItemListType.ConfigurationList).Select(l => l.Name);
            // ScrambledEquals compares the freshly read configuration names with the names already
            // shown as configuration lists; only when it succeeds are the external files checked.
            if (availableConfigLists.ScrambledEquals(existingConfigLists))
            {
                matchedAllConfig = true;
                // All returns true on an empty sequence, so when no external lists are shown,
                // matching configuration names alone is enough to skip the refresh.
                matchedAllExternal = existingLists.Where(
                    l => l.Type == ToolItemListType.ExternalFile).All(
                    l => System.IO.File.Exists(l.FilePath));
            }

            // Nothing changed: the shown lists, the selection and the loaded items stay untouched.
            if (matchedAllConfig && matchedAllExternal)
            {
                return;
            }

            // Get all the lists at once:
            List<ToolItemList> newItems = new List<ToolItemList>();
            // Configuration lists come first, followed by the surviving external lists; an
            // external list whose file was deleted drops out of the new set.
            newItems.AddRange(configLists);
            newItems.AddRange(existingLists.Where(l =>
                    l.Type == ToolItemListType.ExternalFile && System.IO.File.Exists(l.FilePath)));

            // Now find matches
            ToolItemList newCurrentList = null;
            // Becomes true when the user cancels, or the save fails, while the current list is
            // vanishing with unsaved changes; the items are then kept on screen instead of being
            // cleared.
            bool antiRedirectAbort = false;

            ToolItemList curList = _ctl.SelectedList;
            // A NewList has never been saved and is not in newItems, so it is not matched and is
            // not cleared further down.
            if (curList != null && curList.Type != ToolItemListType.NewList)
            {
                // The control looked for matches with the currently selected list, 
                // so if it disappeared now we do not match anything
                bool matchFound = false;

                // Matching is by type, then case-insensitive name for configuration lists or
                // case-insensitive file path for external lists. Example: current list "Terms",
                // renamed to "Glossary" in the manager, is looked up as "Glossary" and matches a
                // fresh entry named "glossary".
                foreach (ToolItemList newList in newItems)
                {
                    if (newList.Type == curList.Type)
                    {
                        if (curList.Type == ToolItemListType.ConfigurationList)
                        {
                            // A renamed list is looked up by its new name
                            string lookupName = renamedList == null ? curList.Name : renamedList.Name;
                            if (string.Equals(lookupName, newList.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                matchFound = true;
                                newCurrentList = newList;
                                break;
                            }
                        }
                        else if (curList.Type == ToolItemListType.ExternalFile &&
                            string.Equals(curList.FilePath, newList.FilePath, 
                                StringComparison.OrdinalIgnoreCase))
                        {
                            matchFound = true;
                            newCurrentList = newList;
                            break;
                        }
                    }
                }

                // The current list is gone and holds edits, so the user is offered a save;
                // choosing No counts as success, so the items are cleared below.
                if (!matchFound && _ctl.IsDirty)
                {
                    antiRedirectAbort = !SaveChangesToCurrentList(true);
                }
            }

            // Ignore SelectedIndextChanged events
            try
            {
                // ClearLists, SetLists and SelectList can raise selection events; with the flag
                // set, the selection handlers neither prompt nor reload items.
                _ignoreEvents = true;

                    // The old entries are removed before the new set is applied, so no stale list
                    // objects remain.
                    _ctl.ClearLists();
                _ctl.SetLists(newItems);

                // An unsaved NewList selection is left as it is: nothing is reselected and its
                // items are not cleared.
                if (curList == null || curList.Type != ToolItemListType.NewList)
                {
                    if (newCurrentList != null)
                    {
                        // The fresh object from newItems is selected, so later saves use the
                        // freshly read list, not the old entry.
                        _ctl.SelectList(newCurrentList);
                    }
                    else
                    {
                        if (!antiRedirectAbort)
                        {
                            // The current list no longer exists, so its items and dirty state are
                            // dropped, unless the save prompt was cancelled or failed, in which
                            // case the user's items stay visible.
                            _ctl.ClearTextItems();
                            _ctl.IsDirty = false;
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception during the rebuild does not leave the event
                // handlers muted.
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Returns true when the caller may go ahead (the list was saved, or the user chose not to
        /// save) and false when it must stop (no usable list, Cancel, a read-only list, or a failed
        /// save). With prompt false it saves without asking, as the Save button does.
        /// </summary>
        private bool SaveChangesToCurrentList(bool prompt = true)
        {
            ToolItemList curList = _ctl.SelectedList;
            // With no selection, or a list that is not initialized, there is nothing to save, and
            // the caller is told to stop.
            if (curList == null || curList.Type == ToolItemListType.NotInitialized)
            {
                return false;
            }

            if (prompt)
            {
                // Yes falls through to the save code below; only Cancel and No return early.
                DialogResult choice = MessageBox.Show(Properties.Resources._SearchExpressionList_Prompt_ListUnsavedChanges,
                    Properties.Resources.AppTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (choice == DialogResult.Cancel)
                {
                    // User cancelled, return
                    return false;
                }
                else if (choice == DialogResult.No)
                {
                    // User explicitly chose not to save, do not report failure
                    return true;
                }
            }

            // Unsaved list
            if (curList.Type == ToolItemListType.NewList)
            {
                // Save as a new list
                ToolItemList newList = SimpleFormattableTextItemHelpers.SaveNewList(_ctl.TextItems);

                // No list selected
                if (newList == null)
                {
                    // SaveNewList returned no list, so the caller stops and the items stay under
                    // the unsaved list.
                    return false;
                }

                // Ignore SelectedIndextChanged events
                try
                {
                    // The saved list is added and selected with events muted, so
                    // OnBeforeListSelected does not prompt again and OnAfterListSelected does not
                    // clear and reload the items that were just saved.
                    _ignoreEvents = true;

                    _ctl.AddList(newList);
                    _ctl.SelectList(newList);
                }
                finally
                {
                    _ignoreEvents = false;
                }
            }
            else // Saved list
            {
                // We can't be a read-only list
                if (curList.Type == ToolItemListType.ConfigurationList)
                {
                    // Read-only configuration lists are refused with a warning; external lists
                    // skip this check.
                    if (curList.IsReadOnly)
                    {
                        MessageBox.Show(
                            Properties.Resources._SearchExpressionList_ReadonlyListCannotBeSaved,
                            Properties.Resources.AppTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // Save again
                if (!SimpleFormattableTextItemHelpers.SaveExistingList(curList, _ctl.TextItems))
                {
                    // The helper reported failure; the warning is shown here, and false keeps the
                    // caller from discarding the unsaved items.
                    MessageBox.Show(
                        Properties.Resources._SearchExpressionList_Prompt_ListNotSaved,
                        Properties.Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // Done
            return true;
        }

        /// <summary>
        /// Asks for confirmation before the control clears its items; Cancel sets the event's
        /// Cancel flag. Unlike the After* handlers, it does not check _ignoreEvents.
        /// </summary>
        private void OnBeforeClearTextItems(object sender, CancelEventArgs cancelEventArgs)
        {
            if (MessageBox.Show(
                Properties.Resources._Std_Prompt_ClearItems,
                Properties.Resources.AppTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                // Cancel clearing
                cancelEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Decides the dirty state after a clear. Clears the manager makes while switching lists
        /// are muted by _ignoreEvents and so do not mark anything dirty. Exceptions are swallowed
        /// so that a dirty-state update never disrupts the clear itself.
        /// </summary>
        private void OnAfterClearTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                ToolItemList curList = _ctl.SelectedList;
                if (curList != null && curList.Type == ToolItemListType.NewList)
                {
                    // We did not have a list in the first place, so the list is not considered dirty
                    _ctl.IsDirty = false;
                }
                else
                {
                    // Emptying a saved list (configuration or external) is an unsaved change until
                    // the user saves it.
                    _ctl.IsDirty = true;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Same dirty rules as after a clear, except that an unsaved NewList only counts as dirty
        /// while items remain: removing 2 of 3 items leaves it dirty, and removing the last one
        /// makes it clean again.
        /// </summary>
        private void OnAfterRemoveTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                ToolItemList curList = _ctl.SelectedList;
                if (curList != null && curList.Type == ToolItemListType.NewList)
                {
                    // We did not have a list in the first place, so the list is not considered dirty until 
                    // the final item is gone, at which it is considered to be restored to the original 
                    // untouched blank state
                    _ctl.IsDirty = _ctl.TextItems.Count > 0;
                }
                else
                {
                    // Any removal from a saved list is an unsaved change.
                    _ctl.IsDirty = true;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Raised after OnEditTextItemImpl has copied changes and set IsUpdated, so every edit the
        /// control applies marks the list dirty.
        /// </summary>
        private void OnAfterEditTextItem(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                _ctl.IsDirty = true;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Toggling an item's enabled state counts as an unsaved change, even when the state does
        /// not actually change.
        /// </summary>
        private void OnAfterUpdateEnabledStatus(object sender, EventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }

            // Note: This event also fires when re-enabling/disabling already-enabled/disabled
            // items, but we don't care just to be quick and simple here.
            _ctl.IsDirty = true;
        }

        private void OnBeforeUpdateEnabledStatus(object sender, UpdateEnabledStatusSimpleTextItemActionEventArgs e)
        {
        }

        /// <summary>
        /// Raised after the control applies a batch edit that OnBatchEditTextItemsImpl reported as
        /// Updated.
        /// </summary>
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
            catch (Exception)
            { }
        }

        /// <summary>
        /// Every dialog-driven handler follows this pattern: the work runs in an Impl method, and
        /// any exception goes to AppExceptionHandler instead of escaping into WinForms event
        /// dispatch.
        /// </summary>
        private void OnAddNewTextItem(object sender, EventArgs eventArgs)
        {
            try
            {
                OnAddNewTextItemImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Adds one item only when the editor closes with OK and returns a non-null item. Focus
        /// goes back to the control whether or not anything was added.
        /// </summary>
        private void OnAddNewTextItemImpl()
        {
            using (var dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HideUnhideToolWord();
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    SimpleFormattableTextItem newItem = dlg.TextItem;
                    if (newItem != null)
                    {
                        // add text item
                        _ctl.AddTextItem(newItem);
                        _ctl.IsDirty = true;
                    }
                }
            }

            _ctl.Focus();
        }

        private void OnAddMultipleTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                OnAddMultipleTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Turns each entered expression into its own item with the shared options from the dialog.
        /// Only Item1 of each tuple becomes FindText, and Description is left empty. Example: three
        /// lines "a", "b", "c" with whole words on give three items, each with FindWholeWords true.
        /// </summary>
        private void OnAddMultipleTextItemsImpl()
        {
            // "Add" flavored multi-item editor
            using (var dlg = new MultiSearchExpressionEntryDlg(false))
            {
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    List<Tuple<string, string>> exprs = dlg.SearchExpressions;
                    // Confirming with no expressions adds nothing and leaves the dirty flag as it
                    // was.
                    if (exprs.Count > 0)
                    {
                        // Create text items and add
                        SearchableTextItemType type = dlg.Type;
                        bool useWildcards = dlg.UseWildcard;
                        bool wholeWord = dlg.WholeWords;
                        bool caseSensitive = dlg.CaseSensitive;

                        var textItems = new List<SimpleFormattableTextItem>(exprs.Count);

                        foreach (var expr in exprs)
                        {
                            var newItem = new SimpleFormattableTextItem();
                            newItem.Description = string.Empty;
                            newItem.FindText = expr.Item1;
                            newItem.Type = type;
                            newItem.CaseSensitive = caseSensitive;
                            newItem.FindWholeWords = wholeWord;
                            newItem.UseWordWildcards = useWildcards;
                            textItems.Add(newItem);
                        }

                        // All items are added in one call and the list is marked dirty once.
                        _ctl.AddTextItems(textItems);
                        _ctl.IsDirty = true;
                    }
                }
            }

            _ctl.Focus();
        }

        private void OnDuplicateTextItem(object sender, DuplicateSimpleTextItemActionEventArgs duplicateTextActionEventArgs)
        {
            try
            {
                OnDuplicateTextItemImpl(duplicateTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The item from the event arguments prefills the editor; the confirmed result is added as
        /// a separate new item, and the source item is left as it is.
        /// </summary>
        private void OnDuplicateTextItemImpl(DuplicateSimpleTextItemActionEventArgs duplicateTextActionEventArgs)
        {
            // With no item to duplicate, the handler returns before any dialog and without
            // refocusing.
            if (duplicateTextActionEventArgs.Item == null)
            {
                return;
            }

            // Prepopulate the edit item form with the cloned item
            using (var dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HideUnhideToolWord();
                dlg.TextItem = duplicateTextActionEventArgs.Item;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // See if we got extra user-provided info
                    SimpleFormattableTextItem newItem = dlg.TextItem;
                    if (newItem != null)
                    {
                        // add text item
                        _ctl.AddTextItem(newItem);
                        _ctl.IsDirty = true;
                    }
                }
            }

            _ctl.Focus();
        }

        private void OnExportTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                OnExportTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Exports the current items to a configuration list, an external file or the clipboard, as
        /// chosen in a prompt dialog. The dialog check comes first, so a missing SaveFileDialog
        /// fails even when there is nothing to export. An empty item list ends the export without
        /// showing anything.
        /// </summary>
        private void OnExportTextItemsImpl()
        {
            ThrowIfNoSaveDialogue();

            if (_ctl.TextItems.Count == 0)
            {
                return;
            }

            // Prompt the user where (s)he wants the list of terms to be saved.
            string configFolder = HideUnhideHelpers.GetConfigFolderPath();
            var mgr = new TabulatedFileDataManager<SimpleFormattableTextItem>();
            mgr.FileExtension = "txt";
            mgr.LineReaderWriter = new SimpleFormattableTextItemReaderWriter();

            List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> sections = null;
            try
            {
                if (Directory.Exists(configFolder))
                {
                    sections = mgr.LoadSectionsFromConfigurationFolder(configFolder);
                }
            }
            catch (Exception) // Ignore anything at this point: no existing lists
            { }

            // See if there's a current list
            ToolItemList curList = _ctl.SelectedList;
            // Used both to keep the current list out of the target choices and as the name passed
            // along for an external-file export; it is empty when no list is selected.
            string curListName = curList == null ? string.Empty : curList.Name;

            // Invoke the copying dialogue
            ListCopySourceTarget target = ListCopySourceTarget.None;
            ListExportTargetCopyingMode exportMode = ListExportTargetCopyingMode.None;
            string targetConfigurationListId = string.Empty;
            using (var dlg = new ListImportExportPromptDlg())
            {
                // Only writable sections with a non-empty name other than the current list are
                // offered, because saving into a read-only list is not possible.
                dlg.Operation = ListCopyOperation.Save;
                dlg.ShowConfigurationListsOption = true;
                dlg.ShowNewConfigurationListOption = true;

                if (sections != null)
                {
                    foreach (var sec in sections)
                    {
                        // (We're saving; can't save to a read-only list)
                        if (!sec.IsReadOnly &&
                            !string.IsNullOrEmpty(sec.Name) &&
                            sec.Name != curListName)
                        {
                            dlg.AddConfigurationList(sec.Name, sec.Name);
                        }
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    target = dlg.SelectedOption;
                    targetConfigurationListId = dlg.SelectedListId;
                    exportMode = dlg.ExportTargetCopyingMode;
                }

                // Focus returns to the export button whether the dialog was confirmed or
                // dismissed.
                _ctl.RefocusExportButton();
            }

            // Only an Overwrite into a named list asks for confirmation; Append goes straight to
            // the save, passing true as the append flag.
            if (target == ListCopySourceTarget.ExistingList)
            {
                // Copy to/overwrite existing configuration list
                if (!string.IsNullOrEmpty(targetConfigurationListId) && 
                    exportMode == ListExportTargetCopyingMode.Overwrite)
                {
                    DialogResult r = MessageBox.Show(
                        Properties.Resources._Std_Message_ListOverwritePrompt,
                        Properties.Resources.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (r == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Writes the current items into the chosen configuration list, appending or
                // replacing according to the mode picked in the dialog.
                SimpleFormattableTextItemHelpers.SaveListToConfigFile(
                    _ctl.TextItems, targetConfigurationListId, exportMode == ListExportTargetCopyingMode.Append);

                // The selected list stays the same
                RefreshListsDropdown();
            }
            else if (target == ListCopySourceTarget.ExternalFile)
            {
                // Copy to file
                SimpleFormattableTextItemHelpers.ExportListToExternalFile(
                    _ctl.TextItems, SaveFileDialog, exportMode == ListExportTargetCopyingMode.Append, curListName);
            }
            else if (target == ListCopySourceTarget.Clipboard)
            {
                // The clipboard target takes only the items; no append mode is passed.
                SimpleFormattableTextItemHelpers.SaveListToClipboard(_ctl.TextItems);
            }
        }

        private void OnImportTextItems(object sender, EventArgs eventArgs)
        {
            try
            {
                OnImportTextItemsImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Imports items from a configuration list, an external file or the clipboard, appending
        /// them to the items already shown through _ctl.AddTextItems. The dialog runs in Load mode
        /// with the new-list option hidden. Each import path passes a callback that marks the list
        /// dirty, and the helper decides when to call it.
        /// </summary>
        private void OnImportTextItemsImpl()
        {
            // A missing OpenFileDialog stops the import before any dialog, including when the
            // clipboard would have been chosen.
            ThrowIfNoOpenDialogue();

            // Prompt to see where the user wants to import items from. 1) Clipboard, 2) File to select
            string configFolder = HideUnhideHelpers.GetConfigFolderPath();
            var mgr = new TabulatedFileDataManager<SimpleFormattableTextItem>();
            mgr.FileExtension = "txt";
            mgr.LineReaderWriter = new SimpleFormattableTextItemReaderWriter();

            List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> sections = null;
            try
            {
                // As in export, a missing folder or an unreadable section leaves the dialog
                // without configuration lists.
                if (Directory.Exists(configFolder))
                {
                    sections = mgr.LoadSectionsFromConfigurationFolder(configFolder);
                }
            }
            catch (Exception) // Ignore anything at this point: no existing lists
            { }

            // Invoke the copy dialogue
            ListCopySourceTarget target = ListCopySourceTarget.None;
            string targetConfigurationListId = string.Empty;
            using (var dlg = new ListImportExportPromptDlg())
            {
                dlg.Operation = ListCopyOperation.Load;
                dlg.ShowConfigurationListsOption = true;
                dlg.ShowNewConfigurationListOption = false;

                if (sections != null)
                {
                    // Sections are offered in the order GetSortedSections returns, and unnamed
                    // sections are skipped.
                    foreach (var sec in SimpleFormattableTextItemHelpers.GetSortedSections(sections))
                    {
                        if (!string.IsNullOrEmpty(sec.Name))
                        {
                            // A read-only section is offered even when it is empty, but a writable
                            // section only when it has items, since importing an empty list would
                            // change nothing.
                            if (sec.IsReadOnly || sec.ContainsItems)
                            {
                                if (sec.IsReadOnly)
                                {
                                    // Read-only lists get a labelled display text from the
                                    // resource template, while the id passed to the dialog stays
                                    // the plain section name.
                                    dlg.AddConfigurationList(
                                        string.Format(Properties.Resources.ListImportExportPrompt_ReadOnlyListTemplate, sec.Name),
                                        sec.Name);
                                }
                                else
                                {
                                    dlg.AddConfigurationList(sec.Name, sec.Name);
                                }
                            }
                        }
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    target = dlg.SelectedOption;
                    targetConfigurationListId = dlg.SelectedListId;
                }

                // Focus returns to the import button whatever the dialog result.
                _ctl.RefocusImportButton();
            }

            if (target == ListCopySourceTarget.ExistingList)
            {
                // Load from configuration file
                SimpleFormattableTextItemHelpers.LoadListFromConfigFile(targetConfigurationListId, _ctl.AddTextItems, () =>
                    {
                        _ctl.IsDirty = true;
                    });
            }
            else if (target == ListCopySourceTarget.ExternalFile)
            {
                // Import from external file
                SimpleFormattableTextItemHelpers.LoadListFromExternalFile(
                    OpenFileDialog, _ctl.AddTextItems, () =>
                    {
                        _ctl.IsDirty = true;
                    });
            }
            else if (target == ListCopySourceTarget.Clipboard)
            {
                // Load from clipboard
                SimpleFormattableTextItemHelpers.LoadListFromClipboard(_ctl.AddTextItems, () =>
                {
                    _ctl.IsDirty = true;
                });
            }
        }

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
        /// Replaces the shown items with the contents of the list the user just picked, then marks
        /// the control clean, read-only only for a read-only configuration list. It runs only for
        /// user selections; selections the manager makes are muted by _ignoreEvents. For a NewList,
        /// the items are cleared and nothing is loaded.
        /// </summary>
        private void OnAfterListSelectedImpl()
        {
            if (_ignoreEvents)
            {
                // Only if user action
                return;
            }

            ToolItemList list = _ctl.SelectedList;
            if (list == null)
            {
                return;
            }
            bool readOnly = false;

            // Clearing first means a failed load leaves an empty item list rather than the
            // previous list's items.
            _ctl.ClearTextItems();
            if (list.Type == ToolItemListType.ConfigurationList)
            {
                // No callback is passed, because loading a list is not an edit and must not mark
                // it dirty.
                SimpleFormattableTextItemHelpers.LoadListFromConfigFile(list.Name, _ctl.AddTextItems, null);
                readOnly = list.IsReadOnly;
            }
            else if (list.Type == ToolItemListType.ExternalFile)
            {
                TabulatedFileDataManager<SimpleFormattableTextItem> mgr = SimpleFormattableTextItemHelpers.CreateManager();
                try
                {
                    // External lists are read fresh from their file path on every selection.
                    List<SimpleFormattableTextItem> items = mgr.LoadFromFile(list.FilePath);
                    if (items != null)
                    {
                        _ctl.AddTextItems(items);
                    }
                }
                catch (Exception ex)
                {
                    // A failed file read is reported, and execution still reaches
                    // SetDirtyReadonlyStatus, so the control is left clean and empty.
                    AppExceptionHandler.HandleException(ex);
                }
            }

            // Clean state is applied after loading, because the AddTextItems calls above may have
            // changed it.
            _ctl.SetDirtyReadonlyStatus(false, readOnly);
        }

        private void OnBeforeListSelected(object sender, CancelEventArgs cancelEventArgs)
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
        /// Runs before the selection changes: when there are unsaved edits, the user is asked to
        /// save, and the switch is cancelled if that is cancelled or fails. If the user chooses No,
        /// the dirty flag is cleared and the edits are lost when the new list loads.
        /// </summary>
        private void OnBeforeListSelectedImpl(CancelEventArgs cancelEventArgs)
        {
            if (_ignoreEvents)
            {
                // Only if user action
                return;
            }

            // Cancel the selection if the unsaved changes could not be handled
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    cancelEventArgs.Cancel = true;
                    return;
                }
                // Clearing the flag here keeps other dirty checks from prompting a second time for
                // the same edits.
                _ctl.IsDirty = false;
            }
        }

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
        /// Opens a text file as an external list, adds it to the control and selects it. Unsaved
        /// edits are handled first, and a cancelled save also cancels the open. The items are
        /// cleared before the file is read, so if the read returns null the control stays empty,
        /// with the previous list still selected.
        /// </summary>
        void OnListOpenButtonClickImpl()
        {
            ThrowIfNoOpenDialogue();

            // Save existing list if any
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    _ctl.RefocusOpenListButton();
                    return;
                }

                _ctl.IsDirty = false;
            }


            // Prompt for file
            OpenFileDialog.Title = Properties.Resources._Std_Prompt_LoadExternalList_DialogTitle;
            // Offers *.txt files first and all files second, with localized labels from resources.
            OpenFileDialog.Filter = string.Format("{0}|*.txt|{1}|*.*",
                Properties.Resources.FileDialogue_Filter_TextFiles,
                Properties.Resources.FileDialogue_Filter_AllFiles);
            // Resetting FileName stops the dialog from suggesting the last file that was picked.
            OpenFileDialog.FileName = "";
            try
            {
                // Cancelling the file dialog returns before the items are cleared, so the current
                // list is left unchanged.
                if (OpenFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            finally
            {
                // Runs in finally, so focus returns to the Open button whether the user picked a
                // file or cancelled.
                _ctl.RefocusOpenListButton();
            }

            // Load list
            _ctl.ClearTextItems();
            
            try {
                string fullName = OpenFileDialog.FileName;
                List<SimpleFormattableTextItem> items = 
                    SimpleFormattableTextItemHelpers.CreateManager().LoadFromFile(fullName);

                if (items == null)
                {
                    return;
                }
                
                ToolItemList newList = new ToolItemList();
                newList.Type = ToolItemListType.ExternalFile;
                // The list is named after the file without its extension; for example, a path
                // ending in "lists\terms.txt" gives "terms", while FilePath keeps the full path
                // used to match it in RefreshListsDropdown.
                newList.Name = Path.GetFileNameWithoutExtension(fullName);
                newList.FilePath = fullName;
                newList.IsDirty = false;
                newList.IsReadOnly = false;

                // Ignore SelectedIndextChanged events
                try
                {
                    // Adding and selecting with events muted keeps OnAfterListSelected from
                    // clearing and rereading the file that was just loaded.
                    _ignoreEvents = true;

                    _ctl.AddList(newList);
                    _ctl.SelectList(newList);
                    _ctl.IsDirty = false;
                }
                finally
                {
                    _ignoreEvents = false;
                }

                // The items are added after the list is selected and the flag is reset, so they
                // belong to the new list.
                _ctl.AddTextItems(items);            
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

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
        /// Creates an empty configuration list, saves it right away, and makes it the current list.
        /// Unsaved edits are handled first, and a cancelled save also cancels the creation. An
        /// empty or null name from the prompt cancels as well, after returning focus to the Create
        /// button.
        /// </summary>
        void OnListCreateButtonClickImpl()
        {
            // Save existing list if any
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    return;
                }

                _ctl.IsDirty = false;
            }

            // Prompt for name
            string newName = SimpleFormattableTextItemHelpers.PromptForNewListName();
            if (string.IsNullOrEmpty(newName))
            {
                _ctl.RefocusCreateListButton();
                return;
            }

            // Immediately save a configuration list
            ToolItemList newList = new ToolItemList();
            newList.Type = ToolItemListType.ConfigurationList;
            newList.Name = newName;
            newList.IsDirty = false;
            newList.IsReadOnly = false;

            try
            {
                // Saving an empty item collection creates the list in configuration storage before
                // it appears in the control; if the save fails, the control's lists stay as they
                // were.
                if (!SimpleFormattableTextItemHelpers.SaveExistingList(newList, new List<SimpleFormattableTextItem>()))
                {
                    return;
                }
            }
            finally
            {
                // In finally, so focus returns to the Create button whether the save succeeded or
                // failed.
                _ctl.RefocusCreateListButton();
            }

            // Ignore SelectedIndextChanged events
            try
            {
                // The new list is selected with events muted, so no save prompt or reload runs;
                // the old items are then cleared, and the list is marked clean and writable.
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
        }

        /// <summary>
        /// The search runs with AppObject, or with AppHelpers.WordApp when no application was
        /// assigned, on the item currently selected in the control.
        /// </summary>
        private void OnFindNextTextMatchButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                FindNextTextMatch(AppObject ?? AppHelpers.WordApp, _ctl.SelectedTextItem);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Selects the next match of the item after the selection in its story, as the multiple
        /// replace pane's Find Next does; tells the user when there is none and when the item
        /// cannot be searched. The highlighting pane's Find button uses it too.
        /// </summary>
        internal static bool FindNextTextMatch(Word.Application app, SimpleFormattableTextItem item)
        {
            // Returns false without any message when there is no application, no open document or
            // no item.
            if (app == null || app.Documents.Count == 0 || item == null)
            {
                return false;
            }

            // The search range runs from the end of the current selection to the end of its story.
            // For example, a selection covering characters 10 to 15 in a 100-character story gives
            // a range from 15 to 100. The search does not wrap back to the start.
            Word.Selection selection = app.Selection;
            Word.Range range = selection.Range.Duplicate;
            range.WholeStory();
            range.Start = selection.End;

            // The finder is given this single item, the Word version and the item's type;
            // FirstMatch holds the range it finds.
            var finder = new FirstSimpleFormattableTextItemFinder { AppObject = app, WordVersion = WordHelpers.GetVersion(app), TextItemType = item.Type };
            finder.AddTextItems(new[] { item });
            try
            {
                // A regular expression is matched paragraph by paragraph.
                bool found = item.Type == SearchableTextItemType.RegularExpression
                    ? new ParagraphRangeEnumerator { Direction = ProcessingDirection.Forward, ExitOnSuccess = true, RangeProcessor = finder }.Process(range, null)
                    : finder.Process(range, null);
                // Errors for items the finder could not process are shown before the result is
                // checked.
                AppFindReplaceHelpers.ShowSearchItemListErrors(finder.FailedItemsInfo, false);
                if (found && finder.FirstMatch != null)
                {
                    // Selecting the match moves the Word selection, so the next call continues
                    // searching from the end of this match.
                    finder.FirstMatch.Select();
                    return true;
                }
            }
            finally
            {
                // Runs on every path, including the early return after a match: the stored match
                // is dropped and the duplicated COM range is released.
                finder.FirstMatch = null;
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
            }

            // The "not found" message is skipped when failed items were reported, so the user does
            // not see both an error and a not-found notice.
            if (!finder.HasFailedItems)
            {
                MessageBox.Show(Properties.Resources._Std_Message_TextItemsNotFound, Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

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
        /// Saves without a prompt, and only when a list is selected and has unsaved edits. The
        /// dirty flag is cleared only when the save succeeds, so a refused or failed save keeps the
        /// edits marked. The early returns skip the refocus call.
        /// </summary>
        private void OnListSaveButtonClickImpl()
        {
            ToolItemList curList = _ctl.SelectedList;
            if (curList == null)
            {
                return;
            }

            if (!_ctl.IsDirty)
            {
                return;
            }

            if (SaveChangesToCurrentList(false))
            {
                _ctl.IsDirty = false;
            }
            _ctl.RefocusSaveButton();
        }

        /// <summary>
        /// On Refresh Button Click!
        /// </summary>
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
        /// No renamed list is passed, so the current list is matched by its existing name or path.
        /// </summary>
        private void OnListRefreshButtonClickImpl()
        {
            // Refresh lists with no intermediate renaming action
            RefreshListsDropdown();
        }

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
        /// Opens the list manager dialog, preselecting the current list only if it is a
        /// configuration list. After the dialog closes, it reads the renamed selection and whether
        /// anything changed, disposes the dialog, and refreshes the lists only when something
        /// changed.
        /// </summary>
        private void OnManageListsButtonClickImpl()
        {
            var dlg = new ToolItemListManagerDlg();
            dlg.ListManager = new SimpleFormattableTextItemListManager();
            ToolItemList selectedList = _ctl.SelectedList;
            if (selectedList != null && selectedList.Type == ToolItemListType.ConfigurationList)
            {
                dlg.SelectedList = selectedList;
            }

            dlg.ShowDialog();

            // Read the results from the dialog before disposing it
            ToolItemList resultingList = dlg.SelectedListAfterRename;
            // Both values are read before Dispose, because the dialog object is not used
            // afterwards.
            bool changed = dlg.IsDirty;
            dlg.Dispose();

            // Changes are already committed to configuration and external lists,
            // so refresh lists to show changes
            _ctl.RefocusManageListButton();
            if(changed)
            {
                // Passing the renamed list lets RefreshListsDropdown find the current
                // configuration list under its new name.
                RefreshListsDropdown(resultingList);
            }
        }

        private void OnBeforeRemoveTextItems(object sender, RemoveSimpleTextItemActionEventArgs removeTextActionEventArgs)
        {
            try
            {
                OnBeforeRemoveTextItemsImpl(removeTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation with the number of items formatted into the message; when Items is
        /// null, no prompt appears and the removal is not cancelled.
        /// </summary>
        private void OnBeforeRemoveTextItemsImpl(RemoveSimpleTextItemActionEventArgs removeTextActionEventArgs)
        {
            if (removeTextActionEventArgs.Items == null)
            {
                return;
            }

            if(MessageBox.Show(
                string.Format(Properties.Resources._Std_Prompt_RemoveItems, removeTextActionEventArgs.Items.Count),
                Properties.Resources.AppTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                removeTextActionEventArgs.Cancel = true;
            }
        }

        private void OnEditTextItem(object sender, EditSimpleTextItemActionEventArgs editTextActionEventArgs)
        {
            try
            {
                OnEditTextItemImpl(editTextActionEventArgs);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The editor is prefilled with the item from the event arguments. On OK, changes are
        /// written back into that same item object, property by property, so that the control keeps
        /// its reference. Setting IsUpdated tells the control that an update happened, and its
        /// AfterUpdateTextItem event then marks the list dirty.
        /// </summary>
        private void OnEditTextItemImpl(EditSimpleTextItemActionEventArgs editTextActionEventArgs)
        {
            // With no item to edit, the handler returns before any dialog and without refocusing.
            if (editTextActionEventArgs.Item == null)
            {
                return;
            }

            // Prepopulate the edit item form with the cloned item
            using (var dlg = new HideUnhideTextItemEditorDlg())
            {
                dlg.CallingTool = new HideUnhideToolWord();
                dlg.TextItem = editTextActionEventArgs.Item;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // See if we got extra user-provided info
                    SimpleFormattableTextItem newItem = dlg.TextItem;
                    // CompareTo returning 0 means the edited item equals the original; nothing is
                    // then copied and IsUpdated stays unset.
                    if (newItem != null && newItem.CompareTo(editTextActionEventArgs.Item) != 0)
                    {
                        // Update the existing item property by property,
                        // so that it is not replaced by a different item
                        editTextActionEventArgs.Item.Description = newItem.Description;
                        editTextActionEventArgs.Item.FindText = newItem.FindText;
                        editTextActionEventArgs.Item.Type = newItem.Type;
                        editTextActionEventArgs.Item.CaseSensitive = newItem.CaseSensitive;
                        editTextActionEventArgs.Item.FindWholeWords = newItem.FindWholeWords;
                        editTextActionEventArgs.Item.UseWordWildcards = newItem.UseWordWildcards;
                        editTextActionEventArgs.Item.RegexCapturingGroupIndex = newItem.RegexCapturingGroupIndex;
                        editTextActionEventArgs.Item.Disabled = newItem.Disabled;
                        editTextActionEventArgs.IsUpdated = true;
                    }
                }
            }

            _ctl.Focus();
        }

        private void OnBatchEditTextItems(object sender, BatchEditSimpleTextItemActionEventArgs e)
        {
            try
            {
                OnBatchEditTextItemsImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Batch edits only make sense for two or more items; with fewer, the handler returns
        /// before any dialog and without refocusing. The dialog is prefilled with the values all
        /// the items share, and a null value marks a property on which the items differ.
        /// </summary>
        private void OnBatchEditTextItemsImpl(BatchEditSimpleTextItemActionEventArgs eventArgs)
        {
            if (eventArgs.Items == null || eventArgs.Items.Count <= 1)
            {
                return;
            }

            // At least two items: calculate the values to batch edit
            // (if they are the same, show them as the default values)
            SimpleFormattableTextItem baseItem = eventArgs.Items[0];
            SimpleFormattableTextItemBatchEditInfo initValues =
                new SimpleFormattableTextItemBatchEditInfo()
                {
                    Type = baseItem.Type,
                    CaseSensitive = baseItem.CaseSensitive,
                    FindWholeWords = baseItem.FindWholeWords,
                    UseWordWildcards = baseItem.UseWordWildcards,
                };

            // Tag cleared values with null
            for (int i = 1; i < eventArgs.Items.Count; ++i)
            {
                SimpleFormattableTextItem curItem = eventArgs.Items[i];

                // Once a property is null it stays null, because of the != null test. Example:
                // CaseSensitive values true, true, false give null, while a Type shared by all
                // three items is kept.
                if (initValues.Type != null && initValues.Type != curItem.Type)
                {
                    initValues.Type = null;
                }
                if (initValues.CaseSensitive != null && initValues.CaseSensitive != curItem.CaseSensitive)
                {
                    initValues.CaseSensitive = null;
                }
                if (initValues.FindWholeWords != null && initValues.FindWholeWords != curItem.FindWholeWords)
                {
                    initValues.FindWholeWords = null;
                }
                if (initValues.UseWordWildcards != null && initValues.UseWordWildcards != curItem.UseWordWildcards)
                {
                    initValues.UseWordWildcards = null;
                }
            }

            // Edit batch to be applied to all the items
            using (var dlg = new HideUnhideTextItemMultiPropertiesEditorDlg())
            {
                dlg.CallingTool = new HighlightingToolWord();
                dlg.TextItemType = initValues.Type;
                dlg.TextItemCaseSensitive = initValues.CaseSensitive;
                dlg.TextItemFindWholeWords = initValues.FindWholeWords;
                dlg.TextItemUseWordWildcards = initValues.UseWordWildcards;

                // Each of the four values from the dialog is compared with its starting value,
                // nullable against nullable, so null against null counts as unchanged. Any
                // difference marks the batch as updated.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Check for differences
                    var updateInfo = new SimpleFormattableTextItemBatchEditInfo();
                    bool updated = false;

                    updateInfo.Type = dlg.TextItemType;
                    if (initValues.Type != updateInfo.Type)
                    {
                        updated = true;
                    }

                    updateInfo.CaseSensitive = dlg.TextItemCaseSensitive;
                    if (initValues.CaseSensitive != updateInfo.CaseSensitive)
                    {
                        updated = true;
                    }

                    updateInfo.FindWholeWords = dlg.TextItemFindWholeWords;
                    if (initValues.FindWholeWords != updateInfo.FindWholeWords)
                    {
                        updated = true;
                    }

                    updateInfo.UseWordWildcards = dlg.TextItemUseWordWildcards;
                    if (initValues.UseWordWildcards != updateInfo.UseWordWildcards)
                    {
                        updated = true;
                    }

                    // When nothing changed, Updated is false and UpdateInfo is left unset. When
                    // something changed, UpdateInfo carries all four dialog values, including
                    // those the user left as they were.
                    eventArgs.Updated = updated;
                    if (updated)
                    {
                        eventArgs.UpdateInfo = updateInfo;
                    }
                }
            }

            // Focus returns to the control after the dialog, whatever its result.
            _ctl.Focus();
        }
    }
}
