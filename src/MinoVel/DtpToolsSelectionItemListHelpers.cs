/*
 * Static helpers that save, load and export lists of selection commands as XML, either as named
 * lists in the user's configuration folder or as standalone external files. Each operation builds
 * a fresh manager through CreateManager, resolves the folder through GetListFolderPath, then loads
 * or saves sections, with message boxes reporting the outcome. New names come from
 * PromptForNewListName, which loops until a cleaned, unused name is entered. Appending to an
 * existing list or file skips commands whose signature is already present and clears hot keys that
 * would collide. CreateManager throws unless AppHelpers.WordApp is already set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.IO;
using JaldeNia.UI;

namespace MinoVel
{
	internal static class DtpToolsSelectionItemListHelpers
	{
		#region Constants

		/// <summary>
		/// Relative folder under the user folder; GetListFolderPath resolves it to the full path
		/// where configuration lists live.
		/// </summary>
		private static readonly string SearchListFolderName = @"DTP Tools Lists\Selection Tools";

		#endregion


		#region Public methods

		/// <summary>
		/// Throws ApplicationException when AppHelpers.WordApp is null. Otherwise it sets the XML
		/// file extension and the element names used for the list, its item container and each
		/// item. It also passes the Word application to the shared WordMeasurementConvertor
		/// singleton and to the command reader/writer, so every later load or save depends on that
		/// application object.
		/// </summary>
		public static XmlFileDataManager<DtpToolsSelectionCommandBase> CreateManager()
		{
			if (AppHelpers.WordApp == null) {
				throw new ApplicationException("WordApp object is not set.");
			}
			var lm = new XmlFileDataManager<DtpToolsSelectionCommandBase>();
			lm.FileExtension = "xml";
			lm.ListXmlName = "list";
			lm.ListItemContainerXmlName = "commands";
			lm.ListItemXmlName = "command";

			var wordMeasurementConvertor = WordMeasurementConvertor.Instance;
			wordMeasurementConvertor.SetApplicationObject(AppHelpers.WordApp);

			lm.ElementReaderWriter = new DtpToolsSelectionCommandReaderWriter(AppHelpers.WordApp);
			return lm;
		}

		public static string GetListFolderPath()
		{
			return AppHelpers.GetUserFolderPath(SearchListFolderName);
		}

		/// <summary>
		/// Builds a section that holds only the list name, which is enough for the manager to
		/// decide whether a list of that name may be written. With silent left at true, a refusal
		/// returns false without showing a message.
		/// </summary>
		public static bool CanOverwriteStandardList(string listName, bool silent = true)
		{
			var manager = CreateManager();
			string path = GetListFolderPath();
			var sec = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
			sec.Name = listName;
			bool result = manager.CanSaveToConfigurationFolder(path, sec);
			if (!silent && !result) {
				MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListReadonly,
					Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return result;
		}

		/// <summary>
		/// Returns the cleaned new name, or an empty string when the user cancels; callers treat
		/// the empty string as "abort".
		/// </summary>
		public static string PromptForNewListName()
		{
			var manager = CreateManager();
			string path = GetListFolderPath();
			// Existing sections are loaded once before the loop, so every entry is checked against
			// the same snapshot of names.
			var listSections = manager.LoadSectionsFromConfigurationFolder(path);
			InputBox nib = null;
			string listName = string.Empty;
			try {
				nib = new InputBox(false, false, false);
				nib.Title = Properties.Resources._Std_Prompt_NewListName_Title;
				nib.Prompt = Properties.Resources._Std_Prompt_NewListName_PromptText;
				bool nameIsValid = false;
				// The dialog reopens until an acceptable name is entered or Cancel is pressed.
				do {
					if (nib.ShowDialog() == DialogResult.Cancel) {
						return string.Empty;
					}
					// The name is trimmed, stripped of invalid file-name characters, trimmed again
					// and freed of trailing dots, so an answer ending in ".." loses those dots.
					listName = nib.Answer.Trim();
					listName = AppHelpers.RemoveInvalidFileNameChars(listName).Trim();
					listName = listName.TrimEnd(new char[] { '.' });
					nameIsValid = !string.IsNullOrEmpty(listName);
					if (nameIsValid) {
						// A name is accepted only when FindIndex finds no section whose
						// IsNameEqual matches it.
						nameIsValid = listSections != null && listSections.FindIndex(
							s => s.IsNameEqual(listName)) < 0;
						if (!nameIsValid) {
							MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListExists,
								Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							// The rejected, cleaned name is written back so the reopened dialog
							// shows it for editing.
							nib.Answer = listName;
						}
					} else {
						nib.Answer = listName;
					}
				} while (!nameIsValid);
			} finally {
				// The finally block disposes the dialog on every path, including the early return
				// on Cancel.
				nib?.Dispose();
			}
			return listName;
		}

		/// <summary>
		/// Returns null if the user cancels the name prompt or the save fails. On success it
		/// returns a list descriptor for the new configuration list, marked as not dirty, writable
		/// and not internal.
		/// </summary>
		public static ToolItemList SaveNewList(List<DtpToolsSelectionCommandBase> commands)
		{
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}
			string iListName = PromptForNewListName();
			if (string.IsNullOrEmpty(iListName)) {
				return null;
			}

			var manager = CreateManager();
			string path = GetListFolderPath();

			var section = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
			section.Name = iListName;
			foreach (var comm in commands) {
				section.AddItem(comm);
			}

			// An exception from the save is not rethrown; its message is shown inside the error
			// text instead.
			string exceptionMssg = string.Empty;
			bool saveResult = false;
			try {
				saveResult = manager.SaveToConfigurationFolder(path, section);
			} catch (Exception iex) {
				exceptionMssg = iex.Message;
			}
			if (saveResult) {
				MessageBox.Show(Properties.Resources._Std_Message_ListSaveSuccess, Properties.Resources.AppTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			} else {
				MessageBox.Show(string.Format(Properties.Resources._Std_Message_ListSaveError, exceptionMssg),
					Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			if (!saveResult) {
				return null;
			}
			var colTerm = new ToolItemList();
			colTerm.Type = ToolItemListType.ConfigurationList;
			colTerm.Name = iListName;
			colTerm.IsDirty = false;
			colTerm.IsReadOnly = false;
			colTerm.IsInternal = false;
			return colTerm;
		}

		/// <summary>
		/// Only ConfigurationList and ExternalFile lists are saved; NewList and None throw, and any
		/// other type returns false. Save exceptions are swallowed and reported as a false result.
		/// </summary>
		public static bool SaveExistingList(ToolItemList list,
			List<DtpToolsSelectionCommandBase> commands, bool showMessages = true)
		{
			if (list == null) {
				throw new ArgumentNullException("list");
			}
			if (list.Type == ToolItemListType.NewList ||
				list.Type == ToolItemListType.None) {
				throw new InvalidOperationException("Wrong method call.");
			}
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}

			var manager = CreateManager();
			string path = GetListFolderPath();

			if (list.Type == ToolItemListType.ConfigurationList) {
				var test = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
				test.Name = list.Name;
				// A configuration list that may not be written, such as a read-only standard list,
				// is refused before any section is built.
				if (!manager.CanSaveToConfigurationFolder(path, test)) {
					return false;
				}
				var section = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
				section.Name = list.Name;
				foreach (var comm in commands) {
					section.AddItem(comm);
				}
				bool saveResult = false;
				try {
					saveResult = manager.SaveToConfigurationFolder(path, section);
				} catch (Exception) {
				}
				return saveResult;
			} else if (list.Type == ToolItemListType.ExternalFile) {
				// Paths are compared case-insensitively after trimming backslashes, so "C:\Lists\"
				// and "C:\Lists" match. An external file located inside the configuration folder
				// is refused.
				if (string.Equals(path.Trim(new char[] { '\\' }),
					(Path.GetDirectoryName(list.FilePath) ?? string.Empty).Trim(new char[] { '\\' }),
					StringComparison.OrdinalIgnoreCase)) {
					if (showMessages) {
						MessageBox.Show(Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder,
							Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					return false;
				}
				bool saveResult = false;
				try {
					saveResult = manager.SaveToFile(list.FilePath, commands);
				} catch (Exception) {
				}
				return saveResult;
			}
			return false;
		}

		/// <summary>
		/// Each loaded section becomes a ConfigurationList entry. Its FilePath is built from the
		/// folder, the section name and ".xml", the same extension CreateManager sets.
		/// </summary>
		public static List<ToolItemList> GetConfigLists()
		{
			var manager = CreateManager();
			string path = GetListFolderPath();
			var configSections = manager.LoadSectionsFromConfigurationFolder(path);
			var lists = new List<ToolItemList>(configSections.Count);
			foreach (var sec in configSections) {
				var list = new ToolItemList();
				list.Type = ToolItemListType.ConfigurationList;
				list.Name = sec.Name;
				list.IsReadOnly = sec.IsReadOnly;
				list.IsInternal = sec.IsInternal;
				list.DisplayName = sec.DisplayName;
				list.FilePath = Path.Combine(path, sec.Name + ".xml");
				list.Description = sec.Description;
				lists.Add(list);
			}
			return lists;
		}

		/// <summary>
		/// An empty listName triggers the name prompt. A given name is first checked for
		/// writability. Appending happens only when a name was supplied; a prompted name always
		/// starts a fresh section.
		/// </summary>
		public static void SaveListToConfigFile(List<DtpToolsSelectionCommandBase> commands,
			string listName, bool append = false)
		{
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}
			var manager = CreateManager();
			string path = GetListFolderPath();
			bool isNewName = string.IsNullOrEmpty(listName);
			if (isNewName) {
				listName = PromptForNewListName();
				if (string.IsNullOrEmpty(listName)) {
					return;
				}
			} else {
				var test = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
				test.Name = listName;
				if (!manager.CanSaveToConfigurationFolder(path, test)) {
					MessageBox.Show(Properties.Resources._Std_Prompt_NewListName_ListReadonly,
						Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			XmlFileDataManagerSection<DtpToolsSelectionCommandBase> section = null;
			int totalCopyCount = 0;
			if (append && !isNewName) {
				try {
					section = manager.LoadSectionFromConfigurationFolder(path, listName);
				} catch (Exception iex) {
					// Load failures are reported through ShowSaveMessage with zero counts and stop
					// the save.
					ShowSaveMessage(false, 0, 0, iex.Message);
					return;
				}
				if (section == null) {
					return;
				}

				#region Copy items

				// Signatures and non-empty hot keys of the stored items are collected so incoming
				// commands can be screened against them.
				var sigValues = section.Items.Select(item => item.GetSignature()).ToList();
				var allHotKeys = new HashSet<HotKey>();
				foreach (var tItem in section.Items) {
					if (!tItem.HotKey.IsEmpty) {
						allHotKeys.Add(tItem.HotKey);
					}
				}
				if (sigValues.Count > 0) {
					var itemSignatures = new HashSet<string>(sigValues, StringComparer.Ordinal);
					// The signature set is not extended while adding, so only matches against
					// items already stored are skipped.
					foreach (var newItem in commands) {
						string sig = newItem.GetSignature();
						if (!itemSignatures.Contains(sig)) {
							// On a hot-key clash, ResetHotKey is called on the caller's own
							// command object before that object is added.
							if (!newItem.HotKey.IsEmpty) { // Validate for duplicates
								if (allHotKeys.Contains(newItem.HotKey)) {
									newItem.ResetHotKey();
								} else {
									allHotKeys.Add(newItem.HotKey);
								}
							}
							section.AddItem(newItem);
							totalCopyCount++;
						}
					}
				} else {
					foreach (var commItem in commands) {
						section.AddItem(commItem);
						totalCopyCount++;
					}
				}

				#endregion

			} else {
				section = new XmlFileDataManagerSection<DtpToolsSelectionCommandBase>();
				section.Name = listName;
				foreach (var commItem in commands) {
					section.AddItem(commItem);
					totalCopyCount++;
				}
			}
			// The save is skipped with a warning when nothing new would be written, for example
			// when every appended command already exists.
			if (totalCopyCount == 0) {
				MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_ZeroCommandsCopied,
					Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			string exceptionMssg = string.Empty;
			bool saveResult = false;
			try {
				saveResult = manager.SaveToConfigurationFolder(path, section);
			} catch (Exception iex) {
				exceptionMssg = iex.Message;
			}
			// Here commands.Count is the number passed in. For example, 5 commands with 2 already
			// stored gives 3 copied out of 5, which produces the partial-copy message.
			ShowSaveMessage(saveResult, totalCopyCount, commands.Count, exceptionMssg);
		}

		/// <summary>
		/// Seeds the file name from the current list name, lets the dialog confirm overwrites, and
		/// refuses targets inside the configuration folder. It then delegates the writing to
		/// ExportListToFilePath.
		/// </summary>
		public static void ExportListToExternalFile(List<DtpToolsSelectionCommandBase> commands,
			SaveFileDialog saveFileDialog, bool append = false, string currentListName = "")
		{
			if (saveFileDialog == null) {
				throw new ArgumentNullException("saveFileDialog");
			}
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}
			saveFileDialog.Title = Properties.Resources.DtpTools_SelectionTools_Prompt_ExportCommandsToFile_DialogTitle;
			saveFileDialog.Filter = string.Format("{0}|*.xml|{1}|*.*",
				Properties.Resources.FileDialogue_Filter_XmlFiles,
				Properties.Resources.FileDialogue_Filter_AllFiles);
			saveFileDialog.FileName = AppHelpers.RemoveInvalidFileNameChars(currentListName);
			saveFileDialog.OverwritePrompt = true;
			if (saveFileDialog.ShowDialog() != DialogResult.OK) {
				return;
			}

			#region Validate

			// Both paths are trimmed of backslashes before the case-insensitive comparison,
			// matching the check in SaveExistingList.
			string appDataPath = GetListFolderPath().Trim(new char[] { '\\' });
			string saveFilePath = (Path.GetDirectoryName(saveFileDialog.FileName) ?? string.Empty)
				.Trim(new char[] { '\\' });
			if (string.Equals(appDataPath, saveFilePath, StringComparison.OrdinalIgnoreCase)) {
				MessageBox.Show(Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder,
					Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			#endregion

			ExportListToFilePath(commands, saveFileDialog.FileName, append);
		}

		/// <summary>
		/// When append is false or the file does not exist, the file is written with exactly the
		/// given commands. With append set, the existing file's items come first and only commands
		/// with new signatures are added after them.
		/// </summary>
		public static void ExportListToFilePath(List<DtpToolsSelectionCommandBase> commands,
			string filePath, bool append = false)
		{
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}
			var manager = CreateManager();
			// This count stays at commands.Count unless an existing, non-empty file is merged, in
			// which case it is recounted from zero.
			int totalCopyCount = commands.Count;
			if (append && File.Exists(filePath)) {
				List<DtpToolsSelectionCommandBase> commTerms = null;
				try {
					commTerms = manager.LoadFromFile(filePath);
				} catch (Exception iex) {
					ShowSaveMessage(false, 0, 0, iex.Message);
					return;
				}
				if (commTerms != null) {
					#region Copy items

					var sigValues = commTerms.Select(item => item.GetSignature()).ToList();
					var allHotKeys = new HashSet<HotKey>();
					foreach (var tItem in commTerms) {
						if (!tItem.HotKey.IsEmpty) {
							allHotKeys.Add(tItem.HotKey);
						}
					}
					// An existing file that loads with no items is not merged, so the given
					// commands are written as they are.
					if (sigValues.Count > 0) {
						totalCopyCount = 0;
						var textItemSignatures = new HashSet<string>(sigValues, StringComparer.Ordinal);
						// Where is evaluated lazily, so each signature is tested while the loop
						// runs.
						var commItems = commands.Where(item =>
							!textItemSignatures.Contains(item.GetSignature()));
						foreach (var newItem in commItems) {
							if (!newItem.HotKey.IsEmpty) { // Validate for duplicates
								if (allHotKeys.Contains(newItem.HotKey)) {
									newItem.ResetHotKey();
								} else {
									allHotKeys.Add(newItem.HotKey);
								}
							}
							commTerms.Add(newItem);
							totalCopyCount++;
						}
						if (totalCopyCount == 0) {
							MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_ZeroCommandsCopied,
								Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						// From here on, commands refers to the merged list, so both the save and
						// the count passed to ShowSaveMessage use the merged items.
						commands = commTerms;
					}

					#endregion
				}
			}
			bool saveResult = false;
			string exceptionMssg = string.Empty;
			try {
				saveResult = manager.SaveToFile(filePath, commands);
			} catch (Exception iex) {
				exceptionMssg = iex.Message;
			}
			ShowSaveMessage(saveResult, totalCopyCount, commands.Count, exceptionMssg);
		}

		/// <summary>
		/// Returns sections with standard ones at top.
		/// </summary>
		public static IEnumerable<XmlFileDataManagerSection<DtpToolsSelectionCommandBase>>
			GetSortedSections(IEnumerable<XmlFileDataManagerSection<DtpToolsSelectionCommandBase>> sections)
		{
			if (sections == null) {
				throw new ArgumentNullException("sections");
			}
			// OrderBy is stable, so read-only sections come first while each group keeps its
			// incoming order. The result is evaluated lazily on enumeration.
			return sections.OrderBy(section => section.IsReadOnly ? 0 : 1);
		}

		/// <summary>
		/// Load list of commands.
		/// </summary>
		/// <param name="gridAddAction">Function that add values to database once all validations are OK.
		/// returns true if at least one command was added.</param>
		/// <param name="successAction">Action to perform on success.</param>
		public static void LoadListFromConfigFile(string listName,
			Predicate<IEnumerable<DtpToolsSelectionCommandBase>> gridAddAction, Action successAction)
		{
			if (gridAddAction == null) {
				throw new ArgumentNullException("gridAddAction");
			}
			if (string.IsNullOrEmpty(listName)) {
				return;
			}
			string path = GetListFolderPath();
			var manager = CreateManager();
			try {
				var section = manager.LoadSectionFromConfigurationFolder(path, listName);
				if (section != null && gridAddAction(section.Items) && successAction != null) {
					successAction();
				}
			} catch (Exception iex) {
				AppExceptionHandler.HandleException(iex);
			}
		}

		/// <summary>
		/// Load list of commands.
		/// </summary>
		/// <param name="gridAddAction">Function that add values to database once all validations are OK.
		/// returns true if at least one command was added.</param>
		/// <param name="successAction">Action to perform on success.</param>
		public static void LoadListFromExternalFile(OpenFileDialog openFileDialog,
			Predicate<IEnumerable<DtpToolsSelectionCommandBase>> gridAddAction, Action successAction)
		{
			if (openFileDialog == null) {
				throw new ArgumentNullException("openFileDialog");
			}
			if (gridAddAction == null) {
				throw new ArgumentNullException("gridAddAction");
			}
			var manager = CreateManager();
			openFileDialog.Title = Properties.Resources.DtpTools_SelectionTools_Prompt_ImportCommandsFromFile_DialogTitle;
			openFileDialog.Filter = string.Format("{0}|*.xml|{1}|*.*",
				Properties.Resources.FileDialogue_Filter_XmlFiles,
				Properties.Resources.FileDialogue_Filter_AllFiles);
			// The file name is cleared so the dialog does not offer the previous selection.
			openFileDialog.FileName = "";
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				try {
					var commTerms = manager.LoadFromFile(openFileDialog.FileName);
					if (commTerms != null && gridAddAction(commTerms) && successAction != null) {
						successAction();
					}
				} catch (Exception) {
				}
			}
		}

		#endregion


		#region Private methods

		/// <summary>
		/// Shows messages related to saving items.
		/// </summary>
		/// <param name="success">Indicates whether operation was successful.</param>
		/// <param name="exportedCommandCount">Number of exported items.</param>
		/// <param name="allCommandCount">Total items in the list.</param>
		/// <param name="errorMessage">Error message.</param>
		private static void ShowSaveMessage(bool success, int exportedCommandCount,
			int allCommandCount, string errorMessage)
		{
			if (success) {
				if (exportedCommandCount < allCommandCount) {
					MessageBox.Show(string.Format(Properties.Resources.DtpTools_SelectionTools_CommandsCopiedPartially,
						exportedCommandCount, allCommandCount - exportedCommandCount), Properties.Resources.AppTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_CommandListExportSuccess,
						Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			} else {
				MessageBox.Show(string.Format(Properties.Resources._Std_Message_ListExportError, errorMessage),
					Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		#endregion
	}
}
