using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace JaldeNia.IO
{
	internal static class FileFolderHelpers
	{
		/// <summary>
		/// Base folder of OneDrive web page files.
		/// </summary>
		private const string OneDriveBaseFolder = "https://d.docs.live.net/";

		/// <summary>
		/// Base folder of cloud storage web page files other than OneDrive base folder.
		/// </summary>
		private const string CloudStorageBaseFolder = "https://";

		/// <summary>
		/// Is the specified file path under a known file/storage location.
		/// </summary>
		/// <param name="filePath">File path to examine.</param>
		/// <returns>FileLocationType value.</returns>
		public static FileLocationType GetFileLocationType(string filePath)
		{
			// Null or empty paths are treated as ordinary local paths rather than rejected.
			if (string.IsNullOrEmpty(filePath)) {
				return FileLocationType.Normal;
			}
			// The OneDrive prefix also begins with the generic https prefix, so it must be tested
			// first or OneDrive paths would be reported as other cloud storage.
			if (filePath.StartsWith(OneDriveBaseFolder, StringComparison.OrdinalIgnoreCase)) {
				return FileLocationType.OneDriveWeb;
			}
			if (filePath.StartsWith(CloudStorageBaseFolder, StringComparison.OrdinalIgnoreCase)) {
				return FileLocationType.CloudStorageWebOther;
			}
			return FileLocationType.Normal; // The file is not under a known location.
		}

		/// <summary>
		/// Does the given directory contain subfolders/child folders.
		/// </summary>
		/// <param name="directory">Directory to examine.</param>
		/// <returns>True if the directory contains subfolders/child folders, otherwise False.</returns>
		public static bool DirectoryHasSubfolders(string directory)
		{
			// Any failure, such as a missing folder or denied access, is reported as having no
			// subfolders instead of throwing.
			try
			{
				IEnumerable<string> directories = System.IO.Directory.EnumerateDirectories(directory);
				return ((directories != null) && directories.Any());
			}
			catch (Exception)
			{
				// Do nothing.
			}
			return false;
		}

		/// <summary>
		/// Gets a list of .NET regex matches objects that correspond to the provided document file extensions
		/// filter string.
		/// </summary>
		/// <param name="fileNameFilterString">
		/// Semi-colon separated list of filtered file extensions, meaning only the file extensions that should
		/// be list are kept in this extensions list string. This string may contain * and ? wildcard
		/// characters.
		/// </param>
		/// <returns>A collection of Regex objects that match the provided document extensions filter string.</returns>
		public static List<Regex> GetDocumentExtensionRegexMatchers(string fileNameFilterString)
		{
			// Returns null, not an empty list, for a blank filter; callers treat null and empty
			// alike as "no filtering".
			if (string.IsNullOrWhiteSpace(fileNameFilterString)) {
				return null;
			}
			List<Regex> fileMatchers = new List<Regex>();
			string[] filters = fileNameFilterString.Split(new char[] { ';' });
			// Duplicate patterns that differ only in case or surrounding spaces collapse to one
			// regex.
			HashSet<string> filtersSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string filter in filters) {
				filtersSet.Add(filter.Trim());
			}
			foreach (string filter in filtersSet) {
				// Only the last dot splits name from extension, so "a.b.txt" gives name part "a.b"
				// and extension ".txt"; entries without a dot are silently dropped.
				int pos = filter.LastIndexOf('.');
				if (pos >= 0) {
					string before = filter.Substring(0, pos), after = filter.Substring(pos);
					// A bare "*" name part adds no anchor, so "*.doc" becomes "\.doc$" and matches
					// any name ending in .doc.
					if (before == "*") {
						before = "";
					}
					else if (before != string.Empty) {
						// Only a specific name part is anchored at the start; for example
						// "rep?.txt" becomes "^rep.?\.txt$".
						before = "^" + before.Replace(".", "\\.").Replace("*", ".*").Replace("?", ".?");
					}
					// The "?" wildcard becomes ".?" here, so it matches zero or one character
					// rather than exactly one.
					after = after.Replace(".", "\\.").Replace("*", ".*").Replace("?", ".?");
					string fileNameMatchRegEx = before + after + "$";
					fileMatchers.Add(new Regex(fileNameMatchRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled));
				}
			}
			return fileMatchers;
		}

		/// <summary>
		/// Gets files in a given directory optionally including subdirectories. Optional case-insensitive file name
		/// matching regular expressions may be provided to include and exclude certain files in the returned list.
		/// </summary>
		/// <param name="directory">Directory or folder to search.</param>
		/// <param name="processSubfolders">If true process subfolders in the directory.</param>
		/// <param name="fileMatchers">A collection of Regex objects that match file names. May be null.</param>
		/// <param name="ct">Cancellation token to check for cancellation of the operation.</param>
		/// <returns></returns>
		/// <exception cref="System.OperationCanceledException">Raised when a cancellation token is cancelled.</exception>
		public static List<string> GetDirectoryFiles(string directory, bool processSubfolders, List<Regex> fileMatchers, CancellationToken ct)
		{
			// Search activity can be cancelled until found files are returned (below).
			List<FolderFiles> folderList = new List<FolderFiles>();
			// Categorzie files by folder.
			Queue<string> processQueue = new Queue<string>();
			processQueue.Enqueue(directory);
			string[] folders;
			// Cancellation is only checked after the first folder's subfolders are queued, so the
			// top folder is always scanned in full.
			bool enableCancellation = false;
			bool cancellationSupported = ct.CanBeCanceled;
			while (processQueue.Count > 0) {
				if (enableCancellation && cancellationSupported) {
					ct.ThrowIfCancellationRequested();
				}
				directory = processQueue.Dequeue();
				// Only access denial is skipped; other errors from listing files or subfolders
				// propagate out of the whole search.
				try {
					folders = System.IO.Directory.GetFiles(directory);
				}
				catch (UnauthorizedAccessException) {
					// Skip unauthorized access folders -- this doesn't work otherwise
					// since the outer try will throw and break out of all the loops.
					// Do not log the error to log file.
					continue;
				}
				FolderFiles folderFiles = new FolderFiles();
				folderFiles.FolderPath = directory;
				bool hasFileMatchers = (fileMatchers != null) && (fileMatchers.Count > 0);
				foreach (string file in folders) {
					if (hasFileMatchers) {
						string fileName = System.IO.Path.GetFileName(file);
						// A file is kept when any one matcher accepts its name.
						if (string.IsNullOrEmpty(fileName) || !fileMatchers.Any(fileMatcher => fileMatcher.IsMatch(fileName))) {
							continue; // File name does not match any of the allowed match patterns.
						}
					}
					folderFiles.AddFile(file);
				}
				if (folderFiles.FileList.Count > 0) {
					folderList.Add(folderFiles);
				}
				if (processSubfolders) {
					// Breadth-first: subfolders are queued after the current folder, so shallower
					// folders are read first.
					folders = System.IO.Directory.GetDirectories(directory);
					for (int index = 0; index < folders.Length; index++) {
						processQueue.Enqueue(folders[index]);
					}
					enableCancellation = true;
				}
			}
			// Output is grouped by folder and ordered by folder path, not by discovery order;
			// files within a folder keep the order returned by the file system.
			folderList.Sort((folder1, folder2) => string.Compare(folder1.FolderPath, folder2.FolderPath, StringComparison.OrdinalIgnoreCase));
			List<string> filesOutput = new List<string>();
			foreach (FolderFiles folderFiles in folderList) {
				if (folderFiles.FileList.Count > 0) {
					filesOutput.AddRange(folderFiles.FileList);
				}
			}
			return filesOutput;
		}

		/// <summary>
		/// Gets files in a given directory that may include subdirectories. A fixed number of subfolder levels
		/// must be provided or else -1 for the method to process all subfolders. Optional case-insensitive file
		/// name matching regular expressions may be provided to include and exclude certain files from the
		/// returned list.
		/// </summary>
		/// <param name="directory">Directory or folder to search.</param>
		/// <param name="maxSubfolderLevels">Number of subfolder levels to search in the given folder.</param>
		/// <param name="fileMatchers">A collection of Regex objects that match file names. May be null.</param>
		/// <param name="ct">Cancellation token to check for cancellation of the operation.</param>
		/// <returns></returns>
		/// <exception cref="System.OperationCanceledException">Raised when cancellation token is cancelled.</exception>
		public static List<string> GetDirectoryFiles(string directory, int maxSubfolderLevels, List<Regex> fileMatchers, CancellationToken ct)
		{
			// Search activity can be cancelled until found files are returned (below).
			List<FolderFiles> folderList = new List<FolderFiles>();
			// Categorzie files by folder.
			Queue<Tuple<string, int>> processQueue = new Queue<Tuple<string, int>>();
			// Item1 = string file folder path.
			// Item2 = int current subfolder level that folder is on.
			processQueue.Enqueue(new Tuple<string, int>(directory, 0));
			string[] folders;
			bool enableCancellation = false;
			bool cancellationSupported = ct.CanBeCanceled;
			while (processQueue.Count > 0) {
				if (enableCancellation && cancellationSupported) {
					ct.ThrowIfCancellationRequested();
				}
				Tuple<string, int> folder = processQueue.Dequeue();
				try {
					// Item1 = file folder path.
					folders = System.IO.Directory.GetFiles(folder.Item1);
				}
				catch (UnauthorizedAccessException) {
					// Skip unauthorized access folders -- this doesn't work otherwise
					// since the outer try will throw and break out of all the loops.
					// Do not log the error to log file.
					continue;
				}
				FolderFiles folderFiles = new FolderFiles();
				folderFiles.FolderPath = folder.Item1;
				bool hasFileMatchers = (fileMatchers != null) && (fileMatchers.Count > 0);
				foreach (string file in folders) {
					if (hasFileMatchers) {
						string fileName = System.IO.Path.GetFileName(file);
						if (string.IsNullOrEmpty(fileName) || !fileMatchers.Any(fileMatcher => fileMatcher.IsMatch(fileName))) {
							continue; // File name does not match any of the allowed match patterns.
						}
					}
					folderFiles.AddFile(file);
				}
				if (folderFiles.FileList.Count > 0) {
					folderList.Add(folderFiles);
				}
				// Item2 = current subfolder level that folder is on.
				if ((maxSubfolderLevels == -1) || ((maxSubfolderLevels > 0) && (folder.Item2 < maxSubfolderLevels))) {
					folders = System.IO.Directory.GetDirectories(folder.Item1);
					for (int index = 0; index < folders.Length; index++) {
						processQueue.Enqueue(new Tuple<string, int>(folders[index], folder.Item2 + 1));
					}
					enableCancellation = true;
				}
			}
			folderList.Sort((folder1, folder2) => string.Compare(folder1.FolderPath, folder2.FolderPath, StringComparison.OrdinalIgnoreCase));
			List<string> filesOutput = new List<string>();
			foreach (FolderFiles folderFiles in folderList) {
				if (folderFiles.FileList.Count > 0) {
					filesOutput.AddRange(folderFiles.FileList);
				}
			}
			return filesOutput;
		}

		/// <summary>
		/// Gets all the files in the specified folder. Optionally include or exclude certain files by their
		/// extensions.
		/// </summary>
		/// <param name="folderPath">Folder from which to get files within. Subfolders are not examined.</param>
		/// <param name="extensionMatchRegex">
		/// Optional regular expression that defines the extensions to include or ignore in the returned list.
		/// This argument may be empty string to include all files.
		/// </param>
		/// <returns>List of all the files found in the specified folder that matched the regular expression.</returns>
		public static List<string> GetDirectoryFilesSimple(string folderPath, string extensionMatchRegex = "")
		{
			string[] files;
			try {
				// Returns null, not an empty list, when the folder cannot be read, which callers
				// must distinguish from "no files".
				files = System.IO.Directory.GetFiles(folderPath, "*", SearchOption.TopDirectoryOnly);
			}
			catch (UnauthorizedAccessException) {
				// This exception can be generated by a restricted/system folder like Saved Games.
				return null;
			}
			if (files.Length == 0) {
				return new List<string>();
			}
			// Match files by their file extensions using the provided extensionMatchRegex argument.
			Regex extensionMatcherRegex = null;
			if (!string.IsNullOrEmpty(extensionMatchRegex)) {
				// The pattern is anchored at both ends so it must match the whole extension; "xml"
				// does not match "xmlx".
				if (extensionMatchRegex[0] != '^') {
					extensionMatchRegex = '^' + extensionMatchRegex;
				}
				if (extensionMatchRegex[extensionMatchRegex.Length - 1] != '$') {
					extensionMatchRegex += '$';
				}
				extensionMatcherRegex = new Regex(extensionMatchRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			}
			List<string> filteredFiles;
			if (extensionMatcherRegex != null) {
				filteredFiles = files.Where(filePath => {
					string fileExtension = Path.GetExtension(filePath);
					if (!string.IsNullOrEmpty(fileExtension)) {
						// The leading dot is stripped so patterns are written without it; files
						// with no extension are always excluded.
						fileExtension = fileExtension.TrimStart(new char[] { '.' });
						return extensionMatcherRegex.IsMatch(fileExtension);
					}
					return false;
				}).ToList();
			}
			else {
				filteredFiles = files.ToList();
			}
			if (filteredFiles.Count > 1) {
				filteredFiles.Sort(); // By filepath.
			}
			return filteredFiles;
		}

		/// <summary>
		/// Deletes a file by the given file path quitely, no error if cannot delete.
		/// </summary>
		/// <param name="filePath">File path to delete.</param>
		/// <returns>True if the file was deleted, False otherwise.</returns>
		public static bool DeleteFileIfExistsNoErrors(string filePath)
		{
			// Whitespace-only paths throw too, though the exception type names a null argument.
			if (string.IsNullOrWhiteSpace(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (File.Exists(filePath)) {
				try {
					File.Delete(filePath);
					return true;
				}
				catch (IOException) {
					// 1st, HRESULT:0x80070020 (ERROR_SHARING_VIOLATION).
					// 2nd, HRESULT: 0x80070091 (ERROR_DIR_NOT_EMPTY);
				}
				catch (UnauthorizedAccessException) {
					// May be caused by antivirus software. No list access.
				}
				return false;
			}
			// A file that is already absent counts as deleted.
			return true;
		}

		/// <summary>
		/// Deletes a file by the given file path if it exists.
		/// </summary>
		/// <param name="filePath">File path to delete.</param>
		public static void DeleteFileIfExists(string filePath)
		{
			if (string.IsNullOrWhiteSpace(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (File.Exists(filePath)) {
				File.Delete(filePath);
			}
		}

		/// <summary>
		/// Returns a random temporary file path.
		/// </summary>
		/// <param name="folderPath">The folder path to use, and the file path to return.</param>
		/// <param name="extension">The file extension to use.</param>
		/// <returns>A random temporary file path.</returns>
		public static string GetTempFilePath(string folderPath, string extension = "")
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			if (extension == null) {
				throw new System.ArgumentNullException("extension");
			}
			// Prefixes a dot when missing, so "tmp" and ".tmp" give the same result.
			if (extension != string.Empty && extension[0] != '.') {
				extension = '.' + extension;
			}
			string newfile, newpath;
			// Regenerates the random name until no file with that path exists; the file is not
			// created, so the name is only free at the time of the check.
			do {
				newfile = Path.GetRandomFileName() + extension;
				newpath = Path.Combine(folderPath, newfile);
			} while (File.Exists(newpath));
			return newpath;
		}

		/// <summary>
		/// Determines if a file is locked. Of course this does not indicate if it is safe to write to file,
		/// nor can this code be inside the try catch block since the file may resolve lock state before writing.
		/// </summary>
		/// <param name="filePath">The file to check.</param>
		/// <returns>true if file is locked otherwise false.</returns>
		public static bool IsFileLocked(string filePath)
		{
			FileStream stream = null;
			try {
				// Exclusive read-write open fails with an IOException when another process holds
				// the file; other errors such as access denial are not caught and propagate.
				stream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			}
			catch (IOException) {
				return true;
			}
			finally {
				if (stream != null) {
					stream.Close();
				}
			}
			return false;
		}

		/// <summary>
		/// Attempt to delete a file if it is locked then try to delete it a number of times.
		/// </summary>
		/// <param name="filePath">The file path to delete.</param>
		/// <param name="timeOutMs">The number of milliseconds to wait if a file is locked.</param>
		/// <param name="attemptCount">The number of attempts to try to delete the locked file.</param>
		/// <returns>True if the file was successfully deleted. False otherwise.</returns>
		public static bool DeleteFileNoErrors(string filePath, int timeOutMs = 500, int attemptCount = 5)
		{
			if (string.IsNullOrEmpty(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (timeOutMs < 20) {
				throw new System.ArgumentOutOfRangeException("timeOutMs");
			}
			// Waits at most attemptCount + 1 times; with the defaults that is up to 6 waits of 500
			// ms before one final delete attempt.
			try {
				for (int i = 0; IsFileLocked(filePath) && i <= attemptCount; i++) {
					System.Threading.Thread.Sleep(timeOutMs);
				}
				File.Delete(filePath);
				return true;
			}
			catch (IOException) {
				// Can be one of two errors:
				//   HRESULT: 0x80070020 (ERROR_SHARING_VIOLATION);
				//	 HRESULT: 0x80070091 (ERROR_DIR_NOT_EMPTY);
			}
			catch (UnauthorizedAccessException) {
				// Read-only or access-protected file.
			}
			return false;
		}

		/// <summary>
		/// Files found in a single folder.
		/// </summary>
		private class FolderFiles
		{
			private List<string> _filePaths = new List<string>();

			public string FolderPath { get; set; }

			public List<string> FileList
			{
				get
				{
					return _filePaths;
				}
			}

			public void AddFile(string filePath)
			{
				_filePaths.Add(filePath);
			}
		}
	}
}
