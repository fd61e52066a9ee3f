using System.IO;

namespace JaldeNia.UI
{
    /// <summary>
    /// A file in a list box: it keeps the full path and shows either the path or the file name
    /// only.
    /// </summary>
    internal class FileListItem
    {
        public FileListItem(string filePath, bool showFileNameOnly)
        {
            FilePath = filePath;
            ShowFileNameOnly = showFileNameOnly;
        }

        public string FilePath { get; private set; }

        public bool ShowFileNameOnly { get; set; }

        public override string ToString()
        {
            return ShowFileNameOnly ? Path.GetFileName(FilePath) : FilePath;
        }
    }
}
