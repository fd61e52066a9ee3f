/*
 * Connects a Word multiple find-and-replace pane to its item lists, its dialogs and the active
 * document. Each control event is routed to a handler, and most handlers go through Run, so an
 * exception reaches AppExceptionHandler instead of leaving the WinForms event. The _ignoreEvents
 * flag is raised while the code itself changes lists, selections or items, so the selection and
 * dirty-state handlers skip work that only a user action should trigger. The _currentMatch field
 * links the two document buttons: Find Next records and selects a match, and Replace acts on it
 * only while it is still exactly the selection. Lists are either configuration lists, matched by
 * name, or external files, matched by path; dirty items are saved or discarded before any list
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using JaldeNia.Collections;
using JaldeNia.Common;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Connects the multiple replace control's events to dialogs, list storage, dirty-state
    /// tracking and the document: Find Next selects the next match after the selection, Replace
    /// replaces the selected match and finds the next, Replace All replaces every match; Find All
    /// lists every match on the Results tab, whose checked matches Replace Selected and Format
    /// Selected process (Format All: all of them).
    /// SaveFileDialog and OpenFileDialog must be set before export, import or open are used.
    /// </summary>
    internal class WordMultipleReplaceCtlUiManager : IToolControlUiManager
    {
        /// <summary>
        /// Set once by the public constructor and never replaced; every handler reads and writes
        /// the pane through it.
        /// </summary>
        private WordMultipleReplaceCtl _ctl;
        /// <summary>
        /// Raised in try/finally blocks around AddList, SelectList, ClearLists, SetLists and
        /// ClearTextItems calls made by this class, and always reset in the finally. While it is
        /// true, OnBeforeListSelected, OnAfterListSelectedImpl, OnAfterClearTextItems,
        /// OnAfterRemoveTextItems and OnAfterChange return without acting, so a programmatic list
        /// switch neither reloads items nor marks them dirty.
        /// </summary>
        private bool _ignoreEvents = false;

        /// <summary>The match Find Next selected last; Replace replaces it while it is still selected.</summary>
        private WordMultipleReplaceRangeMatch _currentMatch;

        /// <summary>
        /// Being private, this constructor leaves the control-taking constructor as the only way
        /// for other classes to build an instance, so _ctl is never null after construction.
        /// </summary>
        private WordMultipleReplaceCtlUiManager()
        { }

        public WordMultipleReplaceCtlUiManager(WordMultipleReplaceCtl control)
        {
            if (control == null)
            {
                // A null control is rejected before anything is stored or subscribed.
                throw new ArgumentNullException("control");
            }

            _ctl = control;
            // The lists are loaded before any handler is attached, so selection events raised
            // while SetLists fills the dropdown reach none of this class's handlers.
            InitiallyLoadLists();

            // Set text item events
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
            // These three change notifications share OnAfterChange, which only marks the items
            // dirty.
            _ctl.AfterUpdateTextItem += OnAfterChange;
            _ctl.AfterBatchUpdateTextItems += OnAfterChange;
            _ctl.AfterUpdateEnabledStatus += OnAfterChange;

            // Set list management events
            _ctl.ListSaveButtonClick += OnListSaveButtonClick;
            _ctl.ListRefreshButtonClick += OnListRefreshButtonClick;
            _ctl.ManageListsButtonClick += OnManageListsButtonClick;
            _ctl.ListCreateButtonClick += OnListCreateButtonClick;
            _ctl.ListOpenButtonClick += OnListOpenButtonClick;
            _ctl.BeforeListSelected += OnBeforeListSelected;
            _ctl.AfterListSelected += OnAfterListSelected;

            // Set results events
            _ctl.FindAllButtonClick += (s, e) => Run(FindAll);
            // The two Selected buttons pass checkedOnly = true, so only checked results are
            // processed; Format All passes false and processes every listed result.
            _ctl.ReplaceSelectedButtonClick += (s, e) => Run(() => ProcessResults(WordMultipleReplaceMatchProcessorAction.Replace, true));
            _ctl.FormatSelectedButtonClick += (s, e) => Run(() => ProcessResults(WordMultipleReplaceMatchProcessorAction.ApplyFormatting, true));
            _ctl.FormatAllButtonClick += (s, e) => Run(() => ProcessResults(WordMultipleReplaceMatchProcessorAction.ApplyFormatting, false));
            _ctl.EditResultReplacementClick += (s, e) => Run(EditResultReplacement);
            _ctl.ResultSelectionChanged += (s, e) => Run(SelectResultInDocument);
            // A delegate rather than an event: the control calls it per result to get the note
            // shown for that row, or null when the match is unchanged.
            _ctl.ResultChangeNote = GetResultChangeNote;

            // Set document events
            _ctl.FindNextButtonClick += (s, e) => Run(() => FindNext(true));
            _ctl.ReplaceButtonClick += (s, e) => Run(ReplaceCurrentAndFindNext);
            // This button works on the document directly and ignores the Results tab.
            _ctl.ReplaceAllButtonClick += (s, e) => Run(ReplaceAll);
        }

        /// <summary>
        /// May stay null; GetWordApp then falls back to AppHelpers.WordApp.
        /// </summary>
        public Word.Application AppObject { get; set; }
        /// <summary>
        /// Export hands this dialog to the external-file export; OnExportTextItemsImpl throws
        /// InvalidOperationException when it is still null.
        /// </summary>
        public SaveFileDialog SaveFileDialog { get; set; }
        /// <summary>
        /// Both the Open button and import use this dialog; they throw InvalidOperationException
        /// before showing anything when it is null.
        /// </summary>
        public OpenFileDialog OpenFileDialog { get; set; }
        public UserControl ManagedControl
        {
            get
            {
                return _ctl;
            }
        }

        /// <summary>
        /// Any exception thrown by the action is handed to AppExceptionHandler and is not rethrown,
        /// so one failing handler does not take down the pane's event loop.
        /// </summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void ThrowIfNoSaveDialogue()
        {
            if (SaveFileDialog == null)
            {
                throw new InvalidOperationException("SaveFileDialog is not specified");
            }
        }

        private void ThrowIfNoOpenDialogue()
        {
            if (OpenFileDialog == null)
            {
                throw new InvalidOperationException("OpenFileDialog is not specified");
            }
        }

        /// <summary>
        /// Called only from the constructor, before events are wired; the swallowed exception means
        /// a broken configuration folder simply yields no lists.
        /// </summary>
        private void InitiallyLoadLists()
        {
            try
            {
                // A failure leaves the dropdown empty rather than stopping the pane from opening.
                _ctl.SetLists(WordMultipleReplaceTextItemHelpers.GetConfigLists());
            }
            catch (Exception)
            { }
        }

        #region Document

        private Word.Application GetWordApp()
        {
            // The explicitly set application wins; callers still test for null, because the
            // fallback may be null too.
            return AppObject ?? AppHelpers.WordApp;
        }

        /// <summary>
        /// Disabled items and items with a null or empty find text are dropped. For example, from
        /// the items "a" (enabled), "b" (disabled) and "" (enabled) only "a" is returned. FindNext,
        /// ReplaceAll and FindAll return without doing anything when the result is empty.
        /// </summary>
        private List<WordMultipleReplaceTextItem> GetEnabledItems()
        {
            return _ctl.TextItems.Where(item => !item.Disabled && !string.IsNullOrEmpty(item.FindText)).ToList();
        }

        /// <summary>
        /// Releases the COM range held by the last Find Next match and forgets the match. FindNext,
        /// ReplaceAll and FindAll call it first, so a Replace click after any of them finds no
        /// recorded match and only searches.
        /// </summary>
        private void ReleaseCurrentMatch()
        {
            if (_currentMatch != null && _currentMatch.Range != null)
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(_currentMatch.Range);
            }
            _currentMatch = null;
        }

        /// <summary>
        /// Selects the first match of the enabled items after the selection in its story; tells
        /// the user when there is none (if asked to), and which items could not be searched (as
        /// after an update when it follows a replacement).
        /// </summary>
        private bool FindNext(bool reportNothingFound, bool afterUpdate = false)
        {
            // Releasing first means a failed or fruitless search leaves _currentMatch null, so the
            // next Replace click does not replace anything it did not find.
            ReleaseCurrentMatch();
            Word.Application app = GetWordApp();
            List<WordMultipleReplaceTextItem> items = GetEnabledItems();
            if (app == null || items.Count == 0)
            {
                return false;
            }

            Word.Selection selection = app.Selection;
            // Duplicate keeps the user's selection from moving while the search range is widened.
            Word.Range range = selection.Range.Duplicate;
            // WholeStory widens the copy to the story that holds the selection, and the next line
            // cuts it back to start at the selection's end. For example, a selection from 10 to 15
            // in a story from 0 to 100 gives a searched range from 15 to 100, in that story only.
            range.WholeStory();
            range.Start = selection.End;

            // The wrapper is fed the same enabled items that FindAll and ReplaceAll use, so all
            // three buttons search for the same things.
            var finder = new WordMultipleReplaceTextItemFinderWrapper { AppObject = app, WordVersion = WordHelpers.GetVersion(app) };
            finder.AddTextItems(items);
            try
            {
                bool found = finder.Process(range, null);
                // Errors are shown before the result is examined, so they are reported whether or
                // not anything was found; afterUpdate is passed through to the helper.
                AppFindReplaceHelpers.ShowSearchItemListErrors(finder.FailedItemsInfo, afterUpdate);
                // Both the flag and FirstMatch must be set before a match is recorded; otherwise
                // the code falls through to the nothing-found path.
                if (found && finder.FirstMatch != null)
                {
                    _currentMatch = new WordMultipleReplaceRangeMatch
                    {
                        SearchItem = finder.FirstMatchTextItem,
                        RegexReplacement = finder.FirstMatchRegexReplacement,
                        MatchText = finder.FirstMatch.Text,
                        IsValid = true
                    };
                    // The match gets its own duplicate of the found range, because the finally
                    // block clears the finder's FirstMatch reference.
                    _currentMatch.SetFromRange(finder.FirstMatch.Duplicate);
                    // Selecting the match is what lets ReplaceCurrentAndFindNext later recognise
                    // it by comparing the selection's bounds with this range.
                    _currentMatch.Range.Select();
                    return true;
                }
            }
            finally
            {
                finder.FirstMatch = null;
                // The finally block releases the COM search range whether the search succeeds,
                // fails or throws.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
            }

            // Reached when nothing matched, or when Process reported success without a FirstMatch.
            if (reportNothingFound)
            {
                MessageBox.Show(Properties.Resources.MultipleReplace_Notification_FindAll_NothingFound,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return false;
        }

        /// <summary>
        /// Replaces the match Find Next selected if it is still the selection, then selects the
        /// next match.
        /// </summary>
        private void ReplaceCurrentAndFindNext()
        {
            Word.Application app = GetWordApp();
            if (app == null)
            {
                return;
            }

            Word.Selection selection = app.Selection;
            // A replacement needs all of these: a recorded match, a range that Word still reports
            // as valid, and a selection whose start and end equal that range. When the user has
            // moved the selection or edited the text, nothing is replaced and the click behaves
            // like Find Next.
            if (_currentMatch != null && _currentMatch.Range != null && app.IsObjectValid[_currentMatch.Range]
                && selection.Start == _currentMatch.Range.Start && selection.End == _currentMatch.Range.End)
            {
                // Uses the same processor as Replace Selected on the Results tab, limited to a
                // single-element list that holds the recorded match.
                var processor = new WordMultipleReplaceMatchProcessor
                {
                    Action = WordMultipleReplaceMatchProcessorAction.Replace,
                    Scope = WordMultipleReplaceMatchProcessorScope.Selected,
                    AppObject = app,
                    CustomReplacementOptions = _ctl.FormattingSettings,
                    DisableSmartQuotes = _ctl.DisableSmartQuotes,
                    MinimizeReplacedTextLength = _ctl.MinimizeReplacedTextLength
                };
                // CancellationToken.None: a single replacement cannot be cancelled.
                processor.Process(new List<WordMultipleReplaceRangeMatch> { _currentMatch }, null, CancellationToken.None);
                // The Results tab is refreshed because its listed ranges may overlap the text just
                // replaced, and their change notes are recomputed.
                _ctl.RefreshResults();
                // A non-zero count means the match overlapped a field and was skipped; the user is
                // warned, and the search still moves on.
                if (processor.MatchSkippedFieldOverlapCount > 0)
                {
                    MessageBox.Show(Properties.Resources.MultipleReplace_Prompt_ReplacementImpossibleFieldOverlap,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The next search starts after the replaced text.
                if (_currentMatch.Range != null && app.IsObjectValid[_currentMatch.Range])
                {
                    // Collapsing to the end turns the selection into an insertion point after the
                    // replacement; FindNext starts its search from selection.End.
                    _currentMatch.Range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                    _currentMatch.Range.Select();
                }
            }

            // Runs whether or not anything was replaced; afterUpdate = true is passed to the error
            // display, and an empty result shows the nothing-found message.
            FindNext(true, true);
        }

        /// <summary>Replaces every match of the enabled items in the document and reports the counts.</summary>
        private void ReplaceAll()
        {
            // Any recorded Find Next match is dropped first, because its range may no longer hold
            // what was found once every match has been replaced.
            ReleaseCurrentMatch();
            Word.Application app = GetWordApp();
            List<WordMultipleReplaceTextItem> items = GetEnabledItems();
            if (app == null || items.Count == 0)
            {
                return;
            }

            var processor = new WordMultipleReplaceAllDocumentProcessor
            {
                AppObject = app,
                CustomReplacementOptions = _ctl.FormattingSettings,
                DisableSmartQuotes = _ctl.DisableSmartQuotes,
                MinimizeReplacedTextLength = _ctl.MinimizeReplacedTextLength
            };
            // The processor takes the same enabled items as FindNext, together with the pane's
            // formatting, smart-quote and minimise-length options.
            processor.AddTextItems(items);

            // Asks first when some item would delete what it finds.
            if (!processor.IsValidConfiguration)
            {
                return;
            }

            // Only the active document is processed, whatever story the selection is in.
            IDocumentProcessingResult result = processor.Process(app.ActiveDocument, null);
            _ctl.RefreshResults();
            // The counts summary is shown before the list of items that could not be searched.
            MessageBox.Show(result.DetailedInformation, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            AppFindReplaceHelpers.ShowSearchItemListErrors(processor.FailedItemsInfo, true);
        }

        #endregion

        #region Lists

        /// <summary>
        /// Rebuilds the dropdown from the configuration folder and the external files that still
        /// exist, then tries to keep the current list selected. renamedList, passed after the list
        /// manager renamed the selected list, supplies the name to look up in place of the stale
        /// one.
        /// </summary>
        private void RefreshListsDropdown(ToolItemList renamedList = null)
        {
            List<ToolItemList> existingLists = _ctl.Lists;
            if (existingLists == null)
            {
                // A control with no lists at all has nothing to refresh.
                return;
            }

            // No refresh when the configuration list names and the external files still match
            List<ToolItemList> configLists = WordMultipleReplaceTextItemHelpers.GetConfigLists();
            List<string> availableConfigLists = configLists.Select(l => l.Name).ToList();
            IEnumerable<string> existingConfigLists = existingLists.Where(
                l => l.Type == ToolItemListType.ConfigurationList).Select(l => l.Name);
            // Names are compared with ScrambledEquals, and every external-file entry must still
            // exist on disk; when both hold, the dropdown is left untouched.
            if (availableConfigLists.ScrambledEquals(existingConfigLists) && existingLists.Where(
                l => l.Type == ToolItemListType.ExternalFile).All(l => File.Exists(l.FilePath)))
            {
                return;
            }

            // The new entries are all configuration lists first, then the external files still on
            // disk; entries of any other type are not carried over.
            List<ToolItemList> newItems = new List<ToolItemList>();
            newItems.AddRange(configLists);
            newItems.AddRange(existingLists.Where(l =>
                    l.Type == ToolItemListType.ExternalFile && File.Exists(l.FilePath)));

            // Now find matches
            ToolItemList newCurrentList = null;
            // Set when the current list vanished and the user cancelled, or the save failed; the
            // items are then kept on screen instead of being cleared.
            bool antiRedirectAbort = false;

            ToolItemList curList = _ctl.SelectedList;
            if (curList != null && curList.Type != ToolItemListType.NewList)
            {
                // Configuration lists are found again by name, ignoring case, using the new name
                // after a rename; external files are found by path, ignoring case. For example, a
                // current list "Terms" renamed to "Glossary" is matched against the new entry
                // "glossary".
                string lookupName = renamedList == null ? curList.Name : renamedList.Name;
                newCurrentList = newItems.FirstOrDefault(newList => newList.Type == curList.Type &&
                    (curList.Type == ToolItemListType.ConfigurationList
                        ? string.Equals(lookupName, newList.Name, StringComparison.OrdinalIgnoreCase)
                        : string.Equals(curList.FilePath, newList.FilePath, StringComparison.OrdinalIgnoreCase)));

                // The current list vanished while it holds unsaved edits: a Cancel or a failed
                // save keeps the items on screen.
                if (newCurrentList == null && _ctl.IsDirty)
                {
                    // The prompt returns true for Yes with a successful save, and for No; Cancel
                    // or a failed save returns false.
                    antiRedirectAbort = !SaveChangesToCurrentList(true);
                }
            }

            // Ignore SelectedIndextChanged events
            try
            {
                // ClearLists, SetLists and SelectList may raise selection events; the flag keeps
                // OnBeforeListSelected from prompting again and OnAfterListSelectedImpl from
                // reloading the items.
                _ignoreEvents = true;

                _ctl.ClearLists();
                _ctl.SetLists(newItems);

                // A NewList selection keeps its unsaved items; only the dropdown entries change.
                if (curList == null || curList.Type != ToolItemListType.NewList)
                {
                    if (newCurrentList != null)
                    {
                        // Reselecting the equivalent entry keeps the items on screen and their
                        // dirty state, because the after-selection handler is suppressed.
                        _ctl.SelectList(newCurrentList);
                    }
                    else if (!antiRedirectAbort)
                    {
                        // The current list is gone, and the user either saved or declined, so its
                        // items are dropped and the now list-less pane is marked clean.
                        _ctl.ClearTextItems();
                        _ctl.IsDirty = false;
                    }
                }
            }
            finally
            {
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Returns true when the items were saved or the user chose No; returns false on Cancel, on
        /// a failed or declined save, on a read-only list, or when no list is selected.
        /// </summary>
        private bool SaveChangesToCurrentList(bool prompt = true)
        {
            ToolItemList curList = _ctl.SelectedList;
            // With no list, or a list of type None, there is nowhere to save, so the call counts
            // as not handled.
            if (curList == null || curList.Type == ToolItemListType.None)
            {
                return false;
            }

            // The Save button passes false, so it saves directly; list switches, Create and Open
            // pass true and ask Yes/No/Cancel first.
            if (prompt)
            {
                DialogResult choice = MessageBox.Show(Properties.Resources._SearchExpressionList_Prompt_ListUnsavedChanges,
                    Properties.Resources.AppTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (choice == DialogResult.Cancel)
                {
                    return false;
                }
                else if (choice == DialogResult.No)
                {
                    // No means discard: true is returned without writing anything, and callers
                    // then clear the dirty flag as if the items had been saved.
                    return true;
                }
            }

            if (curList.Type == ToolItemListType.NewList)
            {
                // Save as a new list
                ToolItemList newList = WordMultipleReplaceTextItemHelpers.SaveNewList(_ctl.TextItems);
                // A null result from SaveNewList means no list was written, so the unsaved NewList
                // stays selected.
                if (newList == null)
                {
                    return false;
                }

                try
                {
                    // Without the flag, selecting the new list would run OnAfterListSelectedImpl,
                    // which clears the pane and reloads the items from the saved file.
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
                // Only configuration lists are checked for read-only; an external file goes
                // straight to SaveExistingList.
                if (curList.Type == ToolItemListType.ConfigurationList && curList.IsReadOnly)
                {
                    MessageBox.Show(Properties.Resources._SearchExpressionList_ReadonlyListCannotBeSaved,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Any failure reported by SaveExistingList shows the not-saved warning and keeps
                // the items dirty.
                if (!WordMultipleReplaceTextItemHelpers.SaveExistingList(curList, _ctl.TextItems))
                {
                    MessageBox.Show(Properties.Resources._SearchExpressionList_Prompt_ListNotSaved,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        private void OnListCreateButtonClick(object sender, EventArgs eventArgs)
        {
            Run(OnListCreateButtonClickImpl);
        }

        private void OnListCreateButtonClickImpl()
        {
            // Unsaved items must be saved or discarded first; Cancel stops here, before any name
            // is asked for.
            if (_ctl.IsDirty)
            {
                if (!SaveChangesToCurrentList(true))
                {
                    return;
                }

                _ctl.IsDirty = false;
            }

            string newName = WordMultipleReplaceTextItemHelpers.PromptForNewListName();
            // A null or empty name is taken as a cancelled prompt.
            if (string.IsNullOrEmpty(newName))
            {
                _ctl.RefocusCreateListButton();
                return;
            }

            // The new configuration list is written empty straight away
            ToolItemList newList = new ToolItemList();
            newList.Type = ToolItemListType.ConfigurationList;
            newList.Name = newName;
            newList.IsDirty = false;
            newList.IsReadOnly = false;

            try
            {
                // A failed write returns before the list is added to the dropdown; the finally
                // block refocuses the button in both cases.
                if (!WordMultipleReplaceTextItemHelpers.SaveExistingList(newList, new List<WordMultipleReplaceTextItem>()))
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
                // The new list is selected with events suppressed, so the pane is cleared directly
                // instead of reloading the empty file, and the clear does not mark the items
                // dirty.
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

        private void OnListSaveButtonClick(object sender, EventArgs eventArgs)
        {
            Run(() =>
            {
                // Nothing is done unless a list is selected and has unsaved changes.
                if (_ctl.SelectedList == null || !_ctl.IsDirty)
                {
                    return;
                }

                // A failed save leaves IsDirty true, so the user can retry or switch lists and be
                // asked again.
                if (SaveChangesToCurrentList(false))
                {
                    _ctl.IsDirty = false;
                }
                // The button is refocused after every save attempt, successful or not.
                _ctl.RefocusSaveButton();
            });
        }

        private void OnListRefreshButtonClick(object sender, EventArgs eventArgs)
        {
            Run(() => RefreshListsDropdown());
        }

        private void OnManageListsButtonClick(object sender, EventArgs eventArgs)
        {
            Run(OnManageListsButtonClickImpl);
        }

        private void OnManageListsButtonClickImpl()
        {
            // The dialog gets its own list manager; only a configuration list is preselected,
            // because external files are not managed there.
            var dlg = new ToolItemListManagerDlg();
            dlg.ListManager = new WordMultipleReplaceTextItemListManager();
            ToolItemList selectedList = _ctl.SelectedList;
            if (selectedList != null && selectedList.Type == ToolItemListType.ConfigurationList)
            {
                dlg.SelectedList = selectedList;
            }

            dlg.ShowDialog();

            // Both values are read before Dispose, which releases the dialog.
            ToolItemList resultingList = dlg.SelectedListAfterRename;
            bool changed = dlg.IsDirty;
            dlg.Dispose();

            _ctl.RefocusManageListButton();
            // The dropdown is rebuilt only when the dialog reports changes; the renamed list lets
            // RefreshListsDropdown keep the current selection under its new name.
            if (changed)
            {
                RefreshListsDropdown(resultingList);
            }
        }

        private void OnListOpenButtonClick(object sender, EventArgs eventArgs)
        {
            Run(OnListOpenButtonClickImpl);
        }

        void OnListOpenButtonClickImpl()
        {
            // Throws before any prompt, so a pane without an open dialog never asks about unsaved
            // changes.
            ThrowIfNoOpenDialogue();

            if (_ctl.IsDirty)
            {
                // Cancel or a failed save stops the open and keeps the current items.
                if (!SaveChangesToCurrentList(true))
                {
                    _ctl.RefocusOpenListButton();
                    return;
                }

                _ctl.IsDirty = false;
            }

            OpenFileDialog.Title = Properties.Resources._Std_Prompt_LoadExternalList_DialogTitle;
            // Builds a two-entry filter: text files (*.txt) first, then all files (*.*).
            OpenFileDialog.Filter = string.Format("{0}|*.txt|{1}|*.*",
                Properties.Resources.FileDialogue_Filter_TextFiles,
                Properties.Resources.FileDialogue_Filter_AllFiles);
            // Clearing FileName keeps the dialog from preselecting the previously opened file.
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

            _ctl.ClearTextItems();

            string fullName = OpenFileDialog.FileName;
            // A null result from LoadFromFile is treated as a failed load; no list entry is
            // created.
            List<WordMultipleReplaceTextItem> items = WordMultipleReplaceTextItemHelpers.CreateManager().LoadFromFile(fullName);
            if (items == null)
            {
                return;
            }

            // The opened file becomes an external list named after the file
            ToolItemList newList = new ToolItemList();
            newList.Type = ToolItemListType.ExternalFile;
            newList.Name = Path.GetFileNameWithoutExtension(fullName);
            newList.FilePath = fullName;
            newList.IsDirty = false;
            newList.IsReadOnly = false;

            try
            {
                // Selecting the new entry with events suppressed skips the reload in
                // OnAfterListSelectedImpl; the already loaded items are added only after the entry
                // is selected.
                _ignoreEvents = true;

                _ctl.AddList(newList);
                _ctl.SelectList(newList);
                _ctl.IsDirty = false;
            }
            finally
            {
                _ignoreEvents = false;
            }

            _ctl.AddTextItems(items);
        }

        private void OnBeforeListSelected(object sender, CancelEventArgs cancelEventArgs)
        {
            Run(() =>
            {
                // Only if user action; cancel the selection if the unsaved changes could not be handled
                if (_ignoreEvents || !_ctl.IsDirty)
                {
                    return;
                }

                if (!SaveChangesToCurrentList(true))
                {
                    // Cancelling the event keeps the previous list selected, together with its
                    // unsaved items.
                    cancelEventArgs.Cancel = true;
                    return;
                }
                _ctl.IsDirty = false;
            });
        }

        private void OnAfterListSelected(object sender, EventArgs eventArgs)
        {
            Run(OnAfterListSelectedImpl);
        }

        private void OnAfterListSelectedImpl()
        {
            // Runs after each user-driven selection and replaces the pane's items with the
            // selected list's content.
            ToolItemList list = _ctl.SelectedList;
            if (_ignoreEvents || list == null)
            {
                return;
            }

            bool readOnly = false;
            // The pane is cleared for every list type; a NewList or a None list ends up empty.
            _ctl.ClearTextItems();
            if (list.Type == ToolItemListType.ConfigurationList)
            {
                bool hasHighlightColors;
                // The mark-dirty callback is null, so loading a list does not mark it changed; the
                // highlight-colour output is not used.
                WordMultipleReplaceTextItemHelpers.LoadListFromConfigFile(list.Name, _ctl.AddTextItems, null, out hasHighlightColors);
                // Only configuration lists carry a read-only flag here; external files are always
                // shown as editable.
                readOnly = list.IsReadOnly;
            }
            else if (list.Type == ToolItemListType.ExternalFile)
            {
                try
                {
                    List<WordMultipleReplaceTextItem> items = WordMultipleReplaceTextItemHelpers.CreateManager().LoadFromFile(list.FilePath);
                    if (items != null)
                    {
                        _ctl.AddTextItems(items);
                    }
                }
                catch (Exception ex)
                {
                    // A load error is reported here rather than passed to Run, so
                    // SetDirtyReadonlyStatus below still resets the pane's state.
                    AppExceptionHandler.HandleException(ex);
                }
            }

            // The freshly loaded list is marked clean, with the read-only state worked out above.
            _ctl.SetDirtyReadonlyStatus(false, readOnly);
        }

        #endregion

        #region Items

        /// <summary>
        /// Unlike most handlers, this one runs outside Run; choosing Cancel in the confirmation
        /// cancels the clear.
        /// </summary>
        private void OnBeforeClearTextItems(object sender, CancelEventArgs cancelEventArgs)
        {
            if (MessageBox.Show(
                Properties.Resources._Std_Prompt_ClearItems,
                Properties.Resources.AppTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                cancelEventArgs.Cancel = true;
            }
        }

        private void OnAfterClearTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            // Clearing a never-saved NewList brings it back to its untouched blank state
            ToolItemList curList = _ctl.SelectedList;
            // For example, clearing a configuration list or an external file marks it dirty, while
            // clearing a NewList leaves it clean.
            _ctl.IsDirty = curList == null || curList.Type != ToolItemListType.NewList;
        }

        private void OnAfterRemoveTextItems(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
            {
                return;
            }

            // A NewList is back to its blank state once its last item is gone
            ToolItemList curList = _ctl.SelectedList;
            // For example, removing one of three items from a NewList leaves two items and marks
            // it dirty; removing its last item leaves it clean. Other list types are always dirty
            // after a removal.
            _ctl.IsDirty = curList == null || curList.Type != ToolItemListType.NewList || _ctl.TextItems.Count > 0;
        }

        /// <summary>After an edit, a batch edit or an enable/disable of items.</summary>
        private void OnAfterChange(object sender, EventArgs eventArgs)
        {
            if (!_ignoreEvents)
            {
                _ctl.IsDirty = true;
            }
        }

        private void OnBeforeRemoveTextItems(object sender, RemoveWordMultipleReplaceTextItemActionEventArgs e)
        {
            Run(() =>
            {
                // When e.Items is null no confirmation is shown and the removal goes ahead;
                // otherwise the item count is put into the prompt text.
                if (e.Items != null && MessageBox.Show(
                    string.Format(Properties.Resources._Std_Prompt_RemoveItems, e.Items.Count),
                    Properties.Resources.AppTitle,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            });
        }

        /// <summary>Shows the item editor, prefilled with the item when given; null on Cancel.</summary>
        private WordMultipleReplaceTextItem ShowItemEditor(WordMultipleReplaceTextItem item)
        {
            // The using block disposes the editor once its result has been read.
            using (var dlg = new FindReplaceTextItemEditor())
            {
                dlg.CallingTool = new MultipleReplaceWord();
                dlg.ColorSelectorPalette = _ctl.ColorSelectorPalette;
                if (item != null)
                {
                    dlg.TextItem = item;
                }

                // Cancel yields null, which every caller treats as no change.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.TextItem : null;
            }
        }

        private void OnAddNewTextItem(object sender, EventArgs eventArgs)
        {
            Run(() =>
            {
                WordMultipleReplaceTextItem newItem = ShowItemEditor(null);
                if (newItem != null)
                {
                    // Added items always mark the pane dirty, and focus returns to the pane even
                    // after Cancel.
                    _ctl.AddTextItem(newItem);
                    _ctl.IsDirty = true;
                }
                _ctl.Focus();
            });
        }

        private void OnDuplicateTextItem(object sender, DuplicateWordMultipleReplaceTextItemActionEventArgs e)
        {
            Run(() =>
            {
                // The editor opens prefilled with the source item, and what it returns is added as
                // a separate new item; the source item is not changed.
                WordMultipleReplaceTextItem newItem = e.Item == null ? null : ShowItemEditor(e.Item);
                if (newItem != null)
                {
                    _ctl.AddTextItem(newItem);
                    _ctl.IsDirty = true;
                }
                _ctl.Focus();
            });
        }

        private void OnEditTextItem(object sender, EditWordMultipleReplaceTextItemActionEventArgs e)
        {
            Run(() =>
            {
                WordMultipleReplaceTextItem item = e.Item;
                WordMultipleReplaceTextItem newItem = item == null ? null : ShowItemEditor(item);
                if (newItem != null)
                {
                    // The editor does not show the enabled state, so the item keeps its own
                    newItem.Disabled = item.Disabled;
                    // A non-zero CompareTo result means the editor changed something; when nothing
                    // changed, IsUpdated stays false.
                    if (newItem.CompareTo(item) != 0)
                    {
                        // Update the existing item property by property, so that it is not
                        // replaced by a different item
                        item.Description = newItem.Description;
                        item.FindText = newItem.FindText;
                        item.ReplacementText = newItem.ReplacementText;
                        item.Type = newItem.Type;
                        item.CaseSensitive = newItem.CaseSensitive;
                        item.FindWholeWords = newItem.FindWholeWords;
                        item.UseWordWildcards = newItem.UseWordWildcards;
                        item.RegexCapturingGroupIndex = newItem.RegexCapturingGroupIndex;
                        item.HighlightColor = newItem.HighlightColor;
                        item.FindFormatting = newItem.FindFormatting;
                        item.ReplacementFormatting = newItem.ReplacementFormatting;
                        // Tells the control that the existing item object was changed in place.
                        e.IsUpdated = true;
                    }
                }
                _ctl.Focus();
            });
        }

        private void OnAddMultipleTextItems(object sender, EventArgs eventArgs)
        {
            Run(OnAddMultipleTextItemsImpl);
        }

        private void OnAddMultipleTextItemsImpl()
        {
            // Multi-item editor with a replacement column
            using (var dlg = new MultiSearchExpressionEntryDlg(true))
            {
                // A dialog closed with OK but holding no expressions adds nothing and leaves the
                // dirty state alone.
                if (dlg.ShowDialog() == DialogResult.OK && dlg.SearchExpressions.Count > 0)
                {
                    // Item1 becomes the find text and Item2 the replacement, with null turned into
                    // an empty string; type, case, whole-word and wildcard options come from the
                    // dialog and are the same for every new item.
                    var textItems = dlg.SearchExpressions.Select(expr => new WordMultipleReplaceTextItem
                    {
                        FindText = expr.Item1,
                        ReplacementText = expr.Item2 ?? string.Empty,
                        Type = dlg.Type,
                        CaseSensitive = dlg.CaseSensitive,
                        FindWholeWords = dlg.WholeWords,
                        UseWordWildcards = dlg.UseWildcard
                    }).ToList();

                    _ctl.AddTextItems(textItems);
                    _ctl.IsDirty = true;
                }
            }

            _ctl.Focus();
        }

        private void OnBatchEditTextItems(object sender, BatchEditWordMultipleReplaceTextItemActionEventArgs e)
        {
            Run(() => OnBatchEditTextItemsImpl(e));
        }

        private void OnBatchEditTextItemsImpl(BatchEditWordMultipleReplaceTextItemActionEventArgs eventArgs)
        {
            // A batch edit needs at least two items; a single item or none is ignored.
            if (eventArgs.Items == null || eventArgs.Items.Count <= 1)
            {
                return;
            }

            // Values shared by all the items are shown; the others are null
            List<WordMultipleReplaceTextItem> items = eventArgs.Items;
            // Yields the common value when every item agrees, otherwise null, which the dialog
            // shows as mixed. For example, CaseSensitive values true, true, false give null, while
            // true, true give true.
            Func<Func<WordMultipleReplaceTextItem, bool>, bool?> shared =
                get => items.All(item => get(item) == get(items[0])) ? get(items[0]) : (bool?)null;
            // Type is worked out the same way, with a null type standing for mixed.
            var initValues = new WordMultipleReplaceTextItemBatchEditInfo()
            {
                Type = items.All(item => item.Type == items[0].Type) ? items[0].Type : (SearchableTextItemType?)null,
                CaseSensitive = shared(item => item.CaseSensitive),
                FindWholeWords = shared(item => item.FindWholeWords),
                UseWordWildcards = shared(item => item.UseWordWildcards),
            };

            using (var dlg = new HideUnhideTextItemMultiPropertiesEditorDlg())
            {
                dlg.CallingTool = new MultipleReplaceWord();
                dlg.TextItemType = initValues.Type;
                dlg.TextItemCaseSensitive = initValues.CaseSensitive;
                dlg.TextItemFindWholeWords = initValues.FindWholeWords;
                dlg.TextItemUseWordWildcards = initValues.UseWordWildcards;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var updateInfo = new WordMultipleReplaceTextItemBatchEditInfo
                    {
                        Type = dlg.TextItemType,
                        CaseSensitive = dlg.TextItemCaseSensitive,
                        FindWholeWords = dlg.TextItemFindWholeWords,
                        UseWordWildcards = dlg.TextItemUseWordWildcards
                    };
                    // Updated is true only when the dialog's result differs from the initial
                    // values in at least one field. For example, leaving a mixed (null) field as
                    // null and touching nothing else gives false, and UpdateInfo is then not set.
                    eventArgs.Updated = initValues.Type != updateInfo.Type || initValues.CaseSensitive != updateInfo.CaseSensitive
                        || initValues.FindWholeWords != updateInfo.FindWholeWords || initValues.UseWordWildcards != updateInfo.UseWordWildcards;
                    if (eventArgs.Updated)
                    {
                        eventArgs.UpdateInfo = updateInfo;
                    }
                }
            }

            _ctl.Focus();
        }

        private void OnExportTextItems(object sender, EventArgs eventArgs)
        {
            Run(OnExportTextItemsImpl);
        }

        /// <summary>
        /// Returns null when the list folder does not exist or reading it throws; callers then
        /// offer no configuration lists.
        /// </summary>
        private List<TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>> LoadConfigSections()
        {
            try
            {
                string configFolder = WordMultipleReplaceTextItemHelpers.GetListFolderPath();
                if (Directory.Exists(configFolder))
                {
                    return WordMultipleReplaceTextItemHelpers.CreateManager().LoadSectionsFromConfigurationFolder(configFolder);
                }
            }
            catch (Exception) // Ignore anything at this point: no existing lists
            { }
            return null;
        }

        private void OnExportTextItemsImpl()
        {
            ThrowIfNoSaveDialogue();
            // An empty pane has nothing to export, so no dialog is shown.
            if (_ctl.TextItems.Count == 0)
            {
                return;
            }

            var sections = LoadConfigSections();
            ToolItemList curList = _ctl.SelectedList;
            // A NewList, or no list at all, has no name, so no configuration list is excluded
            // below and the external export gets an empty name.
            string curListName = curList == null || curList.Type == ToolItemListType.NewList ? string.Empty : curList.Name;

            ListCopySourceTarget target = ListCopySourceTarget.None;
            ListExportTargetCopyingMode exportMode = ListExportTargetCopyingMode.None;
            string targetConfigurationListId = string.Empty;
            using (var dlg = new ListImportExportPromptDlg())
            {
                dlg.Operation = ListCopyOperation.Save;
                dlg.ShowConfigurationListsOption = true;
                dlg.ShowNewConfigurationListOption = true;

                // (We're saving; can't save to a read-only list)
                foreach (var sec in sections ?? Enumerable.Empty<TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>>())
                {
                    // Read-only and unnamed lists are not offered, nor is the current list itself.
                    // For example, with sections "A" (read-only), "B" and "C" while "C" is
                    // selected, only "B" is listed.
                    if (!sec.IsReadOnly && !string.IsNullOrEmpty(sec.Name) && sec.Name != curListName)
                    {
                        dlg.AddConfigurationList(sec.Name, sec.Name);
                    }
                }

                // Cancel leaves target as None, so none of the branches below runs.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    target = dlg.SelectedOption;
                    targetConfigurationListId = dlg.SelectedListId;
                    exportMode = dlg.ExportTargetCopyingMode;
                }

                _ctl.RefocusExportButton();
            }

            if (target == ListCopySourceTarget.ExistingList)
            {
                // The confirmation appears only when overwriting a named existing list; Cancel
                // there stops the export before anything is written.
                if (!string.IsNullOrEmpty(targetConfigurationListId) &&
                    exportMode == ListExportTargetCopyingMode.Overwrite &&
                    MessageBox.Show(Properties.Resources._Std_Message_ListOverwritePrompt, Properties.Resources.AppTitle,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return;
                }
                // The items are appended to the target list in Append mode and written over it
                // otherwise.
                WordMultipleReplaceTextItemHelpers.SaveListToConfigFile(
                    _ctl.TextItems, targetConfigurationListId, exportMode == ListExportTargetCopyingMode.Append);

                // The dropdown is refreshed so that a newly created configuration list shows up.
                RefreshListsDropdown();
            }
            else if (target == ListCopySourceTarget.ExternalFile)
            {
                // The external export uses SaveFileDialog, with the current list's name passed
                // along.
                WordMultipleReplaceTextItemHelpers.ExportListToExternalFile(
                    _ctl.TextItems, SaveFileDialog, exportMode == ListExportTargetCopyingMode.Append, curListName);
            }
            else if (target == ListCopySourceTarget.Clipboard)
            {
                WordMultipleReplaceTextItemHelpers.SaveListToClipboard(_ctl.TextItems);
            }
        }

        private void OnImportTextItems(object sender, EventArgs eventArgs)
        {
            Run(OnImportTextItemsImpl);
        }

        private void OnImportTextItemsImpl()
        {
            ThrowIfNoOpenDialogue();

            var sections = LoadConfigSections();
            ListCopySourceTarget target = ListCopySourceTarget.None;
            string targetConfigurationListId = string.Empty;
            using (var dlg = new ListImportExportPromptDlg())
            {
                dlg.Operation = ListCopyOperation.Load;
                dlg.ShowConfigurationListsOption = true;
                // Loading offers no new-configuration-list choice, only existing lists, an
                // external file or the clipboard.
                dlg.ShowNewConfigurationListOption = false;

                if (sections != null)
                {
                    // Writable lists with no items are not offered; read-only ones are, labelled so
                    foreach (var sec in WordMultipleReplaceTextItemHelpers.GetSortedSections(sections))
                    {
                        if (!string.IsNullOrEmpty(sec.Name) && (sec.IsReadOnly || sec.ContainsItems))
                        {
                            // The first argument is the label shown, with read-only lists marked
                            // through a template; the second is the list name used as the id.
                            dlg.AddConfigurationList(sec.IsReadOnly
                                ? string.Format(Properties.Resources.ListImportExportPrompt_ReadOnlyListTemplate, sec.Name)
                                : sec.Name, sec.Name);
                        }
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    target = dlg.SelectedOption;
                    targetConfigurationListId = dlg.SelectedListId;
                }

                _ctl.RefocusImportButton();
            }

            bool hasHighlightColors;
            // Every loader gets this callback, so imported items mark the pane dirty, unlike items
            // loaded by a plain list selection.
            Action markDirty = () => _ctl.IsDirty = true;
            if (target == ListCopySourceTarget.ExistingList)
            {
                WordMultipleReplaceTextItemHelpers.LoadListFromConfigFile(targetConfigurationListId, _ctl.AddTextItems, markDirty, out hasHighlightColors);
            }
            else if (target == ListCopySourceTarget.ExternalFile)
            {
                // The external file is chosen through OpenFileDialog, which ThrowIfNoOpenDialogue
                // has already checked.
                WordMultipleReplaceTextItemHelpers.LoadListFromExternalFile(OpenFileDialog, _ctl.AddTextItems, markDirty, out hasHighlightColors);
            }
            else if (target == ListCopySourceTarget.Clipboard)
            {
                WordMultipleReplaceTextItemHelpers.LoadListFromClipboard(_ctl.AddTextItems, markDirty, out hasHighlightColors);
            }
        }

        #endregion

        #region Results

        /// <summary>
        /// Lists every match of the enabled items in the active document's stories on the Results
        /// tab, all checked, and tells how many were found.
        /// </summary>
        private void FindAll()
        {
            // A recorded Find Next match is dropped, so Replace searches again after a Find All.
            ReleaseCurrentMatch();
            Word.Application app = GetWordApp();
            List<WordMultipleReplaceTextItem> items = GetEnabledItems();
            if (app == null || items.Count == 0)
            {
                return;
            }

            var finder = new WordMultipleReplaceTextItemFinder { AppObject = app, WordVersion = WordHelpers.GetVersion(app) };
            finder.AddTextItems(items);
            // ExitOnSuccess = false keeps processing after the first hit, so every match is
            // collected; empty ranges are skipped and all story types are searched.
            new WordDocumentProcessor
            {
                RangeProcessor = finder,
                ExitOnSuccess = false,
                ProcessEmptyRanges = false,
                StoryFilter = WordDocumentStoryTypeFilter.All
            }.ProcessDocument(app.ActiveDocument);
            // Items that could not be searched are reported before the results are replaced.
            AppFindReplaceHelpers.ShowSearchItemListErrors(finder.FailedItemsInfo, false);

            // The COM ranges of the old results are released before SetResults replaces the list
            // with the new matches.
            _ctl.Results.ForEach(r => JaldeNia.Office.OfficeHelpers.ReleaseComObject(r.Match.Range));
            _ctl.SetResults(finder.Matches.Select(m => new WordMultipleReplaceMatchListRecord { Match = m }));
            // A count of zero shows the nothing-found message; any other count is put into the
            // success message.
            MessageBox.Show(finder.FoundCount == 0 ? Properties.Resources.MultipleReplace_Notification_FindAll_NothingFound
                : string.Format(Properties.Resources.MultipleReplace_Notification_FindAllSuccess_Count, finder.FoundCount),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Replaces or formats the checked matches of the Results tab (all of them when not
        /// checkedOnly) and reports the counts; the list stays, with the matches that no longer
        /// hold what was found greyed.
        /// </summary>
        private void ProcessResults(WordMultipleReplaceMatchProcessorAction action, bool checkedOnly)
        {
            Word.Application app = GetWordApp();
            // Replace Selected and Format Selected pass checkedOnly, so only checked rows are
            // used; Format All uses every row.
            List<WordMultipleReplaceMatchListRecord> results = checkedOnly ? _ctl.CheckedResults : _ctl.Results;
            if (app == null || results.Count == 0)
            {
                // The nothing-selected message appears only for the Selected buttons; Format All
                // with no results, or no Word application, returns silently.
                if (checkedOnly)
                {
                    MessageBox.Show(Properties.Resources.MultipleReplace_ResultsGrid_NothingSelected,
                        Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            WordMultipleReplaceCustomReplaceSettings settings = _ctl.FormattingSettings;
            // The empty-replacement warning is for Replace only: if any chosen result would be
            // replaced with empty text, answering No stops before anything changes.
            if (action == WordMultipleReplaceMatchProcessorAction.Replace
                && results.Any(r => WordMultipleReplaceRangeMatchHelpers.IsReplacedWithEmptyText(r, settings, app))
                && MessageBox.Show(Properties.Resources.MultipleReplace_ReplaceSelected_ReplaceWithEmptyWarning, Properties.Resources.AppTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            var processor = new WordMultipleReplaceMatchProcessor
            {
                Action = action,
                Scope = checkedOnly ? WordMultipleReplaceMatchProcessorScope.Selected : WordMultipleReplaceMatchProcessorScope.All,
                AppObject = app,
                CustomReplacementOptions = settings,
                DisableSmartQuotes = _ctl.DisableSmartQuotes,
                MinimizeReplacedTextLength = _ctl.MinimizeReplacedTextLength
            };
            // Processing cannot be cancelled, and the rows are refreshed afterwards so that
            // changed or deleted matches show their notes.
            processor.Process(results, null, CancellationToken.None);
            _ctl.RefreshResults();

            // The report is told whether the active document is protected, and whether it covers
            // the selected or all results.
            var report = new WordMultipleReplaceMatchProcessorReportGenerator(WordHelpers.IsProtectedDocument(app.ActiveDocument))
            {
                Mode = checkedOnly ? WordMultipleReplaceMatchProcessorReportGeneratorMode.Selected : WordMultipleReplaceMatchProcessorReportGeneratorMode.All
            };
            MessageBox.Show(report.GetTextReport(processor), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Edits the replacement of the selected result's match; a text equal to the one its item
        /// gives goes back to the item's.
        /// </summary>
        private void EditResultReplacement()
        {
            WordMultipleReplaceMatchListRecord result = _ctl.SelectedResult;
            if (result == null)
            {
                MessageBox.Show(Properties.Resources.MultipleReplace_ResultsGrid_NothingSelected,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The cast assumes every result came from a WordMultipleReplaceTextItem, which is what
            // FindAll feeds its finder.
            var item = (WordMultipleReplaceTextItem)result.Match.SearchItem;
            // For a regular expression match the replacement already computed for that match is
            // used; otherwise it is the item's own replacement text.
            string original = result.Match.RegexReplacement ?? item.ReplacementText;
            using (var dlg = new ReplacementTextEditorDlg())
            {
                dlg.ItemType = item.Type;
                dlg.UseWildcards = item.UseWordWildcardsSearchEnabled;
                dlg.OrigReplacementText = original;
                // A previous user edit, when there is one, is shown in place of the original text.
                dlg.ReplacementText = result.UserReplacementText ?? original;
                // An edited replacement is inserted as typed: a reference to a part of the found
                // text (\1 with wildcards, $1 in a regular expression) is not filled in.
                string reference = item.Type == SearchableTextItemType.RegularExpression ? @"\$(\d|\{)"
                    : item.UseWordWildcardsSearchEnabled ? @"\\\d" : null;
                // The text is accepted when no reference is found, or when the user confirms the
                // warning with Yes; No rejects it.
                dlg.ValidateNewTextDelegate = text => reference == null || !Regex.IsMatch(text, reference)
                    || MessageBox.Show(Properties.Resources.MultipleReplace_ReplacementEdit_SpecialCodesWarning, Properties.Resources.AppTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // An edit equal to the original is stored as null, so the result goes back to
                    // following its item's replacement.
                    result.UserReplacementText = dlg.ReplacementText == original ? null : dlg.ReplacementText;
                    _ctl.RefreshResults();
                }
            }
        }

        /// <summary>Selects the selected result's match in the document while its range exists.</summary>
        private void SelectResultInDocument()
        {
            WordMultipleReplaceMatchListRecord result = _ctl.SelectedResult;
            // The row is selected in the document unless its note says the range was deleted; a
            // range whose text changed is still selected.
            if (result != null && GetResultChangeNote(result) != Properties.Resources.MultipleReplace_ResultsGrid_Tooltip_RangeDeleted)
            {
                result.Match.Range.Select();
            }
        }

        /// <summary>
        /// Tells whether a result's range was deleted or its text changed since it was found; null
        /// when it still holds what was found.
        /// </summary>
        private string GetResultChangeNote(WordMultipleReplaceMatchListRecord result)
        {
            Word.Range range = result.Match.Range;
            // A null range, or one Word no longer reports as valid, counts as deleted.
            if (range == null || !GetWordApp().IsObjectValid[range])
            {
                return Properties.Resources.MultipleReplace_ResultsGrid_Tooltip_RangeDeleted;
            }
            // A range still holding the text that was found gives null; any difference gives the
            // changed note.
            return WordHelpers.RangeTextEquals(range, result.Match.MatchText) ? null : Properties.Resources.MultipleReplace_ResultsGrid_Tooltip_RangeChanged;
        }

        #endregion
    }
}
