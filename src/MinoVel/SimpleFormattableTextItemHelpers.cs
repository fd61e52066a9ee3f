/*
 * Helpers that move lists of simple formattable text items between the grid and storage: the
 * per-user list folder, external text files and the clipboard, plus the event argument types used
 * when such items are edited, duplicated, removed or enabled. Every storage operation builds a
 * fresh tabulated-file manager through CreateManager and resolves the folder through
 * GetListFolderPath, so no state is kept between calls. Saves gather the items into a named
 * section or a plain item list, then report the result through a message box. Loads hand the
 * parsed items to a caller-supplied grid callback and run the optional success callback only after
 * that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using JaldeNia.IO;
// ReSharper disable UseStringInterpolation

namespace MinoVel
{
  // ========================================================================
  #region EditSimpleTextItemActionEventArgs class definition
  //
  internal class EditSimpleTextItemActionEventArgs : EventArgs
  {
    /// <summary>
    /// Rejects a null item. IsUpdated starts false and, having a public setter, can be changed by
    /// whoever receives these arguments.
    /// </summary>
    public EditSimpleTextItemActionEventArgs(SimpleFormattableTextItem textItem)
    {
      if (textItem == null) {
        throw new ArgumentNullException("textItem");
      }

      Item = textItem;
      IsUpdated = false;
    }
    // ------------------------------------------------------------------------
    public SimpleFormattableTextItem Item { get; private set; }

    // ------------------------------------------------------------------------
    public bool IsUpdated { get; set; }
  }
  //
  #endregion


  // ========================================================================
  #region BatchEditSimpleTextItemActionEventArgs class definition
  //
  internal class BatchEditSimpleTextItemActionEventArgs : EventArgs
  {
    /// <summary>
    /// Keeps the given list itself rather than a copy, so later changes to that list show through
    /// Items. Updated starts false and UpdateInfo starts null until someone assigns them.
    /// </summary>
    public BatchEditSimpleTextItemActionEventArgs(List<SimpleFormattableTextItem> textItems)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      Items = textItems;
      Updated = false;
    }
    // ------------------------------------------------------------------------
    public List<SimpleFormattableTextItem> Items { get; private set; }

    // ------------------------------------------------------------------------
    public bool Updated { get; set; }

    // ------------------------------------------------------------------------
    public SimpleFormattableTextItemBatchEditInfo UpdateInfo { get; set; }
  }
  //
  #endregion


  // ========================================================================
  #region DuplicateSimpleTextItemActionEventArgs class definition
  //
  internal class DuplicateSimpleTextItemActionEventArgs : EventArgs
  {
    /// <summary>
    /// Only wraps the item to duplicate; a null item is rejected.
    /// </summary>
    public DuplicateSimpleTextItemActionEventArgs(SimpleFormattableTextItem textItem)
    {
      if (textItem == null) {
        throw new ArgumentNullException("textItem");
      }

      Item = textItem;
    }
    // ------------------------------------------------------------------------
    public SimpleFormattableTextItem Item { get; private set; }
  }
  //
  #endregion


  // ========================================================================
  #region RemoveSimpleTextItemActionEventArgs class definition
  //
  internal class RemoveSimpleTextItemActionEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Derives from CancelEventArgs, so a receiver can set Cancel to true to veto removal of the
    /// listed items; Cancel is reset to false here.
    /// </summary>
    public RemoveSimpleTextItemActionEventArgs(List<SimpleFormattableTextItem> textItems)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      Items = textItems;
      Cancel = false;
    }
    // ------------------------------------------------------------------------
    public List<SimpleFormattableTextItem> Items { get; private set; }
  }
  //
  #endregion


  // ========================================================================
  #region UpdateEnabledStatusSimpleTextItemActionEventArgs class definition
  //
  internal class UpdateEnabledStatusSimpleTextItemActionEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Enabled is fixed at construction, while Cancel starts false and stays settable. Items keeps
    /// the given sequence as is, so a lazy query is enumerated only when someone reads it.
    /// </summary>
    public UpdateEnabledStatusSimpleTextItemActionEventArgs(bool enabled, IEnumerable<SimpleFormattableTextItem> textItems)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      Items = textItems;
      Enabled = enabled;
      Cancel = false;
    }
    // ------------------------------------------------------------------------
    public IEnumerable<SimpleFormattableTextItem> Items { get; private set; }

    // ------------------------------------------------------------------------
    public bool Enabled { get; private set; }
  }
  //
  #endregion


  // ========================================================================
  // ========================================================================
  // ========================================================================
  // ========================================================================
  // ========================================================================
  // ========================================================================
  // ========================================================================
  #region SimpleFormattableTextItemHelpers class
  //
  internal static class SimpleFormattableTextItemHelpers
  {
    /// <summary>
    /// Folder name passed to AppHelpers.GetUserFolderPath. Every method here that reads or writes
    /// configuration lists resolves its directory from it.
    /// </summary>
    private static readonly string SearchListFolderName = @"Simple Search Lists";

    //
    public static TabulatedFileDataManager<SimpleFormattableTextItem> CreateManager()
    {
      // Returns a new manager on every call. The "txt" extension must agree with GetConfigLists,
      // which builds each list's file path as name + ".txt".
      return new TabulatedFileDataManager<SimpleFormattableTextItem>
      {
        FileExtension = "txt",
        LineReaderWriter = new SimpleFormattableTextItemReaderWriter()
      };
    }

    // ------------------------------------------------------------------------
    // SEARCH LIST FOLDER
    //
    public static string GetListFolderPath()
    {
        // Shared by every configuration-list operation and by the checks that keep external files
        // out of this folder.
        return AppHelpers.GetUserFolderPath(SearchListFolderName);
    }

    // ------------------------------------------------------------------------
    public static bool CanOverwriteStandardList(string listName, bool silent = true)
    {
      // The section only carries a name; no items are needed for the manager to decide whether
      // that list may be written.
      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      var section = new TabulatedFileDataManagerSection<SimpleFormattableTextItem> { Name = listName };
      bool res = manager.CanSaveToConfigurationFolder(dirPath, section);

      // Shows the read-only warning only when silent is false and the list cannot be saved. With
      // the default silent = true the caller just gets the result.
      if (!(silent || res)) {
        MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListReadonly, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      return res;
    }

    // ------------------------------------------------------------------------
    public static string PromptForNewListName()
    {
      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      // Existing sections are loaded once before the dialog opens, so names are checked against
      // the folder as it was at that point.
      List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> cfgSections = manager.LoadSectionsFromConfigurationFolder(dirPath);

      InputBox dlg = null;
      string listName = string.Empty;

      try
      {
        dlg = new InputBox(false, false, false);
        dlg.Title = Properties.Resources._Std_Prompt_NewListName_Title;
        dlg.Prompt = Properties.Resources._Std_Prompt_NewListName_PromptText;

        bool cont;
        do
        {
          if (dlg.ShowDialog() == DialogResult.Cancel) {
            return string.Empty;
          }

          // Cleans the answer in stages: trim, remove invalid file-name characters, trim again,
          // then strip trailing dots. For example " Notes.. " becomes "Notes..", then "Notes".
          listName = dlg.Answer.Trim();
          listName = AppHelpers.RemoveInvalidFileNameChars(listName).Trim();
          listName = listName.TrimEnd('.');
          // An answer that cleans down to nothing reopens the dialog with the cleaned text rather
          // than being accepted.
          cont = !string.IsNullOrEmpty(listName);

          if (cont) {
            // A name matching an existing section by IsNameEqual is refused with a warning. The
            // cleaned name is put back into the dialog so the user can edit it.
            cont = (cfgSections != null) && cfgSections.FindIndex(s => s.IsNameEqual(listName)) < 0;
            if (!cont) {
              MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListExists, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              dlg.Answer = listName;
            }
          } else {
            dlg.Answer = listName;
          }
        } while (!cont);

      } finally {
        // The dialog is disposed on every exit path, including the early return on Cancel.
        if (dlg != null) {
          dlg.Dispose();
        }
      }

      return listName;
    }

    // ------------------------------------------------------------------------
    public static ToolItemList SaveNewList(List<SimpleFormattableTextItem> textItems)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      // An empty name means the user cancelled, and the method returns null without saving or
      // showing a message.
      string listName = PromptForNewListName();
      if (string.IsNullOrEmpty(listName)) {
        return null;
      }

      var manager = CreateManager();
      string dirPath = GetListFolderPath();

      var section = new TabulatedFileDataManagerSection<SimpleFormattableTextItem>();
      section.Name = listName;
      using (IEnumerator<SimpleFormattableTextItem> iter = textItems.GetEnumerator()) {  // don't use the foreach statement because when the "enumeration changed exception" happens
        while (iter.MoveNext()) {                                                        // (this can happen when the grid is filtered by multiple property columns),
          section.AddItem(iter.Current);                                                 // the iterator remains usable (it doesn't become invalid)
        }
      }

      string error = string.Empty;
      bool res = false;

      // Any exception becomes the error text shown in the failure message, so callers see only
      // null, never the exception.
      try {                                                                              // some errors may occur when saving (mandatory "header" column not defined, I/O errors etc.)
        res = manager.SaveToConfigurationFolder(dirPath, section);
      } catch (Exception exc) {
        error = exc.Message;
      }

      if (res) {
        MessageBox.Show(Properties.Resources._Std_Message_ListSaveSuccess, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else {
        MessageBox.Show(string.Format(Properties.Resources._Std_Message_ListSaveError, error), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }

      // On success the descriptor describes the new, writable, saved list. On failure null is
      // returned after the error message.
      return res ? new ToolItemList
      {
        Type = ToolItemListType.ConfigurationList,
        Name = listName,
        IsDirty = false,
        IsReadOnly = false,
        IsInternal = false
      } : null;
    }

    // ------------------------------------------------------------------------
    public static bool SaveExistingList(ToolItemList list, List<SimpleFormattableTextItem> textItems)
    {
      if (list == null) {
        throw new ArgumentNullException("list");
      }

      // Only configuration lists and external files can be saved in place. Unsaved new lists must
      // go through SaveNewList.
      if (list.Type == ToolItemListType.NewList || list.Type == ToolItemListType.None) {
        throw new InvalidOperationException("Wrong method call.");
      }

      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      bool res;

      // ----------------------------------------------------------------------
      if (list.Type == ToolItemListType.ConfigurationList) {
        var section = new TabulatedFileDataManagerSection<SimpleFormattableTextItem>
        {
          Name = list.Name
        };

        // Read-only lists fail silently here. Unlike CanOverwriteStandardList with silent = false,
        // no warning is shown.
        if (!manager.CanSaveToConfigurationFolder(dirPath, section))  // "system" config folder cannot be saved to
          return false;                                               // (this method should have been called with list.Type == ToolItemListType.NewList)

        // A second, fresh section receives the items, so the one used for the write check never
        // holds items.
        var newSection = new TabulatedFileDataManagerSection<SimpleFormattableTextItem>
        {
          Name = list.Name
        };

        using (IEnumerator<SimpleFormattableTextItem> iter = textItems.GetEnumerator()) {  // don't use the foreach statement because when the "enumeration changed exception" happens
          while (iter.MoveNext()) {                                                        // (this can happen when the grid is filtered by multiple property columns),
            newSection.AddItem(iter.Current);                                              // the iterator remains usable (it doesn't become invalid)
          }
        }

        res = false;
        // Any exception from the save is swallowed and reported only as a false result, with no
        // message.
        try {
          res = manager.SaveToConfigurationFolder(dirPath, newSection);
        } catch (Exception) {
        }

        return res;

      }

      // ----------------------------------------------------------------------
      if (list.Type == ToolItemListType.ExternalFile) {
        
        // Both paths lose their leading and trailing backslashes, and case is ignored, so
        // "C:\Lists\" and "c:\lists" count as the same folder. A FilePath with no directory part
        // compares as an empty string.
        if (string.Equals((dirPath.Trim('\\')), ((Path.GetDirectoryName(list.FilePath) ?? string.Empty).Trim('\\')), StringComparison.OrdinalIgnoreCase)) {
          // this should never happen because "Import" buttons are only available for all configuration lists: this is just a safety measure indeed...

          MessageBox.Show(Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }

        res = false;
        try {
          // Writes the items straight to the file without a section; exceptions again end up as
          // false.
          res = manager.SaveToFile(list.FilePath, textItems);
        } catch (Exception) {
        }

        return res;
      }

      // Reached for any list type other than the two handled above.
      return false;
    }

    // ------------------------------------------------------------------------
    public static List<ToolItemList> GetConfigLists()
    {
      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      List<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> cfgSections = manager.LoadSectionsFromConfigurationFolder(dirPath);
      // Each section becomes a descriptor for a configuration list. Read-only, internal, display
      // name and description are copied from the section, and the path is rebuilt in the list
      // folder.
      var lists = new List<ToolItemList>(cfgSections.Count);

      foreach (var section in cfgSections) {
        lists.Add(new ToolItemList
        {
          Type = ToolItemListType.ConfigurationList,
          Name = section.Name,
          IsReadOnly = section.IsReadOnly,
          IsInternal = section.IsInternal,
          DisplayName = section.DisplayName,
          FilePath = Path.Combine(dirPath, section.Name + ".txt"),
          Description = section.Description
        });
      }

      return lists;
    }


    // ========================================================================
    #region Save & export methods
    //
    // ------------------------------------------------------------------------
    public static void SaveListToConfigFile(List<SimpleFormattableTextItem> textItems, string listName, bool append = false)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      // ----------------
      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      // An empty or null listName means "save as new": the user is prompted for a name, and append
      // mode is then ignored.
      bool isNew = string.IsNullOrEmpty(listName);

      if (isNew) {
        listName = PromptForNewListName();
        if (string.IsNullOrEmpty(listName)) {
          return;  // user cancel
        }
      } else {   // let's check whether the current config list is readonly...
        var section = new TabulatedFileDataManagerSection<SimpleFormattableTextItem> { Name = listName };
        // Existing lists are checked for write access first, so nothing is loaded or merged for a
        // read-only list.
        if (!manager.CanSaveToConfigurationFolder(dirPath, section)) {
          MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListReadonly, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }

      // ------------------
      TabulatedFileDataManagerSection<SimpleFormattableTextItem> targetSection = null;

      // "append" mode enabled and existing config list (the section loaded from it) must (and can) be updated
      if (append && !isNew) {
        try {  // I/O errors may occur
          // Append mode starts from the list as stored on disk, not from the grid. A load failure
          // is reported with the standard save message and stops the save.
          targetSection = manager.LoadSectionFromConfigurationFolder(dirPath, listName);
        } catch (Exception exc) {
          ShowSaveMessage(false, exc.Message);
          return;
        }

        if (targetSection == null) {  // this never happens...
          return;
        }

        // Signatures identify items: a grid item is appended only if no stored item has the same
        // signature. For example, stored A,B plus grid B,C saves A,B,C, and the stored B keeps its
        // values.
        List<string> signatures = targetSection.Items.Select(item => item.GetSignature()).ToList();

        if (signatures.Count > 0) {  // some items in the config. list could have been deleted (or could be just missing if this is a new grid window)
                                     // so we need to add them again now...
          var listDefinedSignatures = new HashSet<string>(signatures, StringComparer.Ordinal);
          foreach (SimpleFormattableTextItem item in textItems) {
            if (!listDefinedSignatures.Contains(item.GetSignature())) {
              targetSection.AddItem(item);
            }
          }
        }
        else {  // list was emptied somehow
          // With no stored items there is nothing to compare against, so all grid items are added.
          foreach (SimpleFormattableTextItem item in textItems) {
            targetSection.AddItem(item);
          }
        }
      }
      else
      {
        // Without append, or for a new list, the saved list holds exactly the given items in their
        // order.
        targetSection = new TabulatedFileDataManagerSection<SimpleFormattableTextItem> { Name = listName };
        foreach (SimpleFormattableTextItem item in textItems) {
          targetSection.AddItem(item);
        }
      }

      // --------------
      string error = string.Empty;
      bool success = false;

      try                {      // some errors may happen (I/O errors etc.)
        // The manager's false result and an exception both lead to the failure message. An
        // exception also supplies its text as the error.
        success = manager.SaveToConfigurationFolder(dirPath, targetSection);
      } catch (Exception exc) {
        error = exc.Message;
      }

      // ------------------------
      ShowSaveMessage(success, error);  // this message is displayed even if the "append" mode is enabled, on purpose...
    }

    // ------------------------------------------------------------------------
    public static void ExportListToExternalFile(List<SimpleFormattableTextItem> textItems, SaveFileDialog saveFileDialog, bool append = false, string currentListName = "")
    {
      if (saveFileDialog == null) {
        throw new ArgumentNullException("saveFileDialog");
      }

      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      // ---------
      var manager = CreateManager();
      // The dialog is set up on every call. The suggested file name is the current list name with
      // invalid characters removed, so the default "" leaves it blank.
      saveFileDialog.Title = Properties.Resources._Std_Prompt_ExportTextItemsToFile_DialogTitle;
      saveFileDialog.Filter = string.Format("{0}|*.txt|{1}|*.*", Properties.Resources.FileDialogue_Filter_TextFiles, Properties.Resources.FileDialogue_Filter_AllFiles);
      saveFileDialog.FileName = AppHelpers.RemoveInvalidFileNameChars(currentListName);
      saveFileDialog.OverwritePrompt = true;

      if (saveFileDialog.ShowDialog() != DialogResult.OK) {
        return;
      }

      // prevent the user from creating a "pseudo" config. list by saving the associated file to the plugin's config. folder
      string configDirPath = GetListFolderPath().Trim('\\');
      // Uses the same backslash-trimmed, case-insensitive folder comparison as SaveExistingList.
      string newFileFolderPath = (Path.GetDirectoryName(saveFileDialog.FileName) ?? string.Empty).Trim('\\');
      if (string.Equals(configDirPath, newFileFolderPath, StringComparison.OrdinalIgnoreCase)) {
        MessageBox.Show(Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      // ----------
      string filePath = saveFileDialog.FileName;

      // "append" mode but the file to append to already exists
      if (append && File.Exists(filePath)) {
        // Append only applies when the chosen file already exists; otherwise the items are written
        // as a new file.
        List<SimpleFormattableTextItem> existingItems = null;
        try {  // I/O errors may occur
          existingItems = manager.LoadFromFile(filePath);
        } catch (Exception exc) {
          ShowSaveMessage(false, exc.Message);
          return;
        }

        if (existingItems != null) {
          // a) if some text items are duplicates of those already defined in the existing file, they must not be added again (potential overriding of the existing values)
          //    (this never happens because such duplicate items can't be added to the grid to begin with...)
          // b) however, some items in the grid could happen to be duplicates of those defined in a loaded configuration list (a list that doesn't match the one being saved)
          //    the user can even save a filtered grid to a new file, so duplicate grid items can still be saved
          //    for all these case it is necessary to remove duplicate items from saved grid items when overriding the existing file
          //    (in all other cases it would be perhaps preferable to override duplicate items as such operation can be performed on grid's items)
          List<string> existingSignatures = existingItems.Select(item => item.GetSignature()).ToList();
          // If the file loaded with no items, textItems stays the grid list, so the file is
          // rewritten with the grid items only.
          if (existingSignatures.Count > 0) {
            var textItemSignatures = new HashSet<string>(existingSignatures, StringComparer.Ordinal);
            existingItems.AddRange(textItems.Where(item => !textItemSignatures.Contains(item.GetSignature())));
            // From here on textItems refers to the merged list, which is the list loaded from the
            // file, so the caller's list is not changed.
            textItems = existingItems;
          }
        }
      }

      // --------------
      bool success = false;
      string error = string.Empty;

      try {
        // A false result with no exception shows the failure message with an empty error text.
        success = manager.SaveToFile(filePath, textItems);
      } catch (Exception exc) {
        error = exc.Message;
      }

      // ------------------------
      ShowSaveMessage(success, error);  // this message is displayed even if the "append" mode is enabled, on purpose...
    }

    // ------------------------------------------------------------------------
    public static void SaveListToClipboard(List<SimpleFormattableTextItem> textItems)
    {
      if (textItems == null) {
        throw new ArgumentNullException("textItems");
      }

      // --------------
      var manager = CreateManager();
      string error = string.Empty;
      try {
        // The items are serialized with the same manager format used for files. An empty result
        // leaves the clipboard untouched.
        string list = manager.ConvertToString(textItems);
        if (!string.IsNullOrEmpty(list)) {
          Clipboard.SetText(list); // "This method ... is not thread safe".
        }
      } catch (Exception exc) {
        error = exc.Message;
      }

      // -----------------
      ShowSaveMessage(error == string.Empty, error);
    }
    //
    #endregion


    // ========================================================================
    #region Load methods
    //
    // ------------------------------------------------------------------------
    public static IEnumerable<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> GetSortedSections(IEnumerable<TabulatedFileDataManagerSection<SimpleFormattableTextItem>> sections)
    {
      // The result is a lazy query, so sorting happens each time it is enumerated.
      if (sections == null) {
        throw new ArgumentNullException("sections");
      }

      // Read-only sections get key 0 and others key 1. OrderBy is a stable sort, so each group
      // keeps its input order: writable W1, read-only R1, writable W2 gives R1, W1, W2.
      return sections.OrderBy(section => !section.IsReadOnly ? 1 : 0);  // move "read-only"/standard list first
    }

    // ------------------------------------------------------------------------
    public static void LoadListFromConfigFile(string listName, Action<IEnumerable<SimpleFormattableTextItem>> gridAddAction, Action successAction)
    {
      if (gridAddAction == null) {
        throw new ArgumentNullException("gridAddAction");
      }

      // An empty name is a silent no-op; gridAddAction is checked before this, so a null callback
      // still throws.
      if (string.IsNullOrEmpty(listName)) {
        return;
      }

      var manager = CreateManager();
      string dirPath = GetListFolderPath();
      // Loading is outside any try block, so exceptions from the manager reach the caller here. A
      // null section runs neither callback.
      TabulatedFileDataManagerSection<SimpleFormattableTextItem> section = manager.LoadSectionFromConfigurationFolder(dirPath, listName);
      if (section != null) {
        // The section's own items go to the grid, and successAction runs only after the grid
        // callback returns.
        gridAddAction(section.Items);
        if (successAction != null) {
          successAction();
        }
      }
    }

    // ------------------------------------------------------------------------
    public static void LoadListFromExternalFile(OpenFileDialog openFileDialog, Action<IEnumerable<SimpleFormattableTextItem>> gridAddAction, Action successAction)
    {
      if (openFileDialog == null) {
        throw new ArgumentNullException("openFileDialog");
      }

      if (gridAddAction == null) {
        throw new ArgumentNullException("gridAddAction");
      }

      // ---------
      var manager = CreateManager();
      openFileDialog.Title = Properties.Resources._Std_Prompt_ImportTextItemsFromFile_DialogTitle;
      openFileDialog.Filter = string.Format("{0}|*.txt|{1}|*.*", Properties.Resources.FileDialogue_Filter_TextFiles, Properties.Resources.FileDialogue_Filter_AllFiles);
      // The file name is cleared so the dialog never offers a previous selection.
      openFileDialog.FileName = "";
      if (openFileDialog.ShowDialog() != DialogResult.OK) {
        return;
      }

      // Everything after the dialog is in one try block. Errors from loading, from gridAddAction
      // and from successAction are all swallowed with no message.
      try {  // I/O errors may happen
        List<SimpleFormattableTextItem> items = manager.LoadFromFile(openFileDialog.FileName);
        if (items != null) {
          gridAddAction(items);
          if (successAction != null) {
            successAction();
          }
        }
      } catch (Exception) {
      }
    }

    // ------------------------------------------------------------------------
    public static void LoadListFromClipboard(Action<IEnumerable<SimpleFormattableTextItem>> gridAddAction, Action successAction)
    {
      if (gridAddAction == null) {
        throw new ArgumentNullException("gridAddAction");
      }

      // ---------
      var manager = CreateManager();
      // An empty clipboard, or one with no text, ends here without parsing and without calling
      // either callback.
      string clipboardList = Clipboard.GetText();
      if (string.IsNullOrEmpty(clipboardList)) {
        return;
      }

      try {  // errors may happen (parsing and validations)
        // Parsing uses the same line format as files. Any failure, including one thrown by the
        // callbacks, is swallowed, so the grid may already hold the items when successAction
        // throws.
        List<SimpleFormattableTextItem> items = manager.LoadFromString(clipboardList);
        if (items != null) {
          gridAddAction(items);
          if (successAction != null) {
            successAction();
          }
        }
      } catch (Exception) {
      }
    }
    //
    #endregion


    // ========================================================================
    private static void ShowSaveMessage(bool success, string errorMessage)
    {
      // Used by the save, export and clipboard paths. The failure text is built by formatting the
      // export-error resource with the error message, which may be empty.
      if (success) {
        MessageBox.Show(Properties.Resources._Std_Message_SearchItemListExportSuccess, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else {
        MessageBox.Show(string.Format(Properties.Resources._Std_Message_ListExportError, errorMessage), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
    }

  }
  //
  #endregion


}
