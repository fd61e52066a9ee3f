using System;

namespace JaldeNia.UI
{
    /// <summary>
    /// Asks the handler whether the files of a folder's subfolders are to be added too.
    /// </summary>
    internal class ProcessSubfoldersEventArgs : EventArgs
    {
        public ProcessSubfoldersEventArgs(string folderPath)
        {
            FolderPath = folderPath;
        }

        public string FolderPath { get; private set; }

        /// <summary>
        /// False unless the handler says yes.
        /// </summary>
        public bool ProcessSubfolders { get; set; }
    }
}
