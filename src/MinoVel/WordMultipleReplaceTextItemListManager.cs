using System;
using System.Collections.Generic;
using System.IO;

using JaldeNia.IO;

namespace MinoVel {
	/// <summary>
	/// The list manager for configuration lists
	/// </summary>
	internal class WordMultipleReplaceTextItemListManager : IToolItemListManager {
		#region IToolItemListManager Members
		/// <summary>
		/// Tries to delete the list
		/// </summary>
		/// <param name="list">List to delete</param>
		/// <returns>True on success, false otherwise</returns>
		public bool DeleteList(ToolItemList list) {
			if(list == null) {
				throw new ArgumentNullException("list");
			}
			if(list.IsReadOnly || list.IsInternal) {
				return false;
			}
			string path = list.FilePath;
			if(string.IsNullOrEmpty(path)) {
				return false;
			}
			// File.Delete does not fail on a missing file, so check first to report false instead.
			if(!File.Exists(path)) {
				return false;
			}
			File.Delete(path);
			return true;
		}
		/// <summary>
		/// Tries to rename the given list
		/// </summary>
		/// <param name="list">List to rename</param>
		/// <param name="newName">New name, no file extensions</param>
		/// <returns>True on success, false otherwise</returns>
		public bool RenameList(ToolItemList list, string newName) {
			if(list == null) {
				throw new ArgumentNullException("list");
			}
			if(string.IsNullOrEmpty(newName)) {
				throw new ArgumentNullException("newName");
			}
			if(list.IsReadOnly || list.IsInternal) {
				return false;
			}
			string path = list.FilePath;
			if(string.IsNullOrEmpty(path)) {
				return false;
			}
			if(!File.Exists(path)) {
				return false;
			}
			// An unchanged name counts as failure.
			if(newName == Path.GetFileNameWithoutExtension(path)) {
				return false;
			}
			// The new file always gets a ".txt" extension, whatever the old one was; renaming
			// "a.cfg" to "b" gives "b.txt".
			string newPath = Path.Combine(Path.GetDirectoryName(path), newName + ".txt");
			// Refuse rather than overwrite another list's file.
			if(File.Exists(newPath)) {
				return false;
			}
			// Copy before delete so a failed copy leaves the original file in place; the list's
			// path and name change only after both steps succeed.
			File.Copy(path, newPath);
			File.Delete(path);
			list.FilePath = newPath;
			list.Name = newName;
			return true;
		}
		/// <summary>
		/// Gets all configuration lists
		/// </summary>
		/// <returns>List containing the lists</returns>
		public List<ToolItemList> LoadConfigurationLists() {
			return WordMultipleReplaceTextItemHelpers.GetConfigLists();
		}
		/// <summary>
		/// The path of the current list where items should be created in
		/// </summary>
		public string ListPath {
			get {
				return WordMultipleReplaceTextItemHelpers.GetListFolderPath();
			}
		}
		#endregion
	}
}
