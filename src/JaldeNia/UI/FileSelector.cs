/*
 * Keeps a two-column list of file paths that the user fills through a file dialog or by picking a
 * folder, and that the host reads back as full paths. Every addition goes through the public
 * AddFiles, which drops paths already listed without regard to case and raises FilesChanged only
 * when something was added. Removing and clearing first raise a cancellable event. Registered
 * filters feed both the dialog's filter string and the folder search patterns, and the Remove and
 * Clear buttons follow the selection and the item count after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// A list of files to process with buttons to add files, add a folder's files, remove the
    /// selected files and clear the list. Each file appears once.
    /// </summary>
    internal class FileSelector : UserControl
    {
        /// <summary>
        /// Texts the host sets in its own language.
        /// </summary>
        internal class FileSelectorLocalizableStrings
        {
            public string SelectFilesDialogTitle { get; set; }
            public string SelectFolderDialogTitle { get; set; }
        }

        private readonly ListView _list = new ListView();
        private readonly ColumnHeader _colLocation = new ColumnHeader();
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();
        private readonly Button _btnAddFiles = new Button();
        private readonly Button _btnAddFolder = new Button();
        private readonly Button _btnRemove = new Button();
        private readonly Button _btnClear = new Button();
        private readonly List<KeyValuePair<string, string>> _filters = new List<KeyValuePair<string, string>>();
        private ToolTip _toolTip;
        private bool _showLocationColumn;

        public event CancelEventHandler BeforeClearFiles;
        public event CancelEventHandler BeforeRemoveSelectedFiles;
        public event EventHandler<ProcessSubfoldersEventArgs> ProcessSubfoldersPrompt;
        public event EventHandler FilesChanged;

        public FileSelector()
        {
            LocalizableStrings = new FileSelectorLocalizableStrings();

            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.HideSelection = false;
            _list.Dock = DockStyle.Fill;
            // The location column is kept aside in _colLocation and joins the list only when
            // ShowLocationColumn is set. Every item still carries its folder text, so that text
            // appears as soon as the column is added.
            _list.Columns.Add(Resources.FileSelector_GridColumn_FileName, 200);
            _colLocation.Text = Resources.FileSelector_GridColumn_Location;
            _colLocation.Width = 300;
            _list.SelectedIndexChanged += (sender, e) => EnableButtons();
            _list.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Delete) RemoveSelectedFiles(); };

            AddButton(_btnAddFiles, Resources.FileSelector_Button_AddFiles, (sender, e) => AddFiles());
            AddButton(_btnAddFolder, Resources.FileSelector_Button_AddFolder, (sender, e) => AddFolder());
            AddButton(_btnRemove, Resources.FileSelector_Button_Remove, (sender, e) => RemoveSelectedFiles());
            AddButton(_btnClear, Resources.FileSelector_Button_Clear, (sender, e) => ClearFiles());
            _buttons.Dock = DockStyle.Right;
            _buttons.FlowDirection = FlowDirection.TopDown;
            _buttons.AutoSize = true;
            _buttons.WrapContents = false;

            // Docking is laid out from the last control in the collection back to the first, so
            // the button strip claims the right edge before the list fills the rest.
            Controls.Add(_list);
            Controls.Add(_buttons);
            // Starts with Remove and Clear disabled, because the list is empty and nothing is
            // selected.
            EnableButtons();
        }

        private void AddButton(Button button, string text, EventHandler onClick)
        {
            button.Text = text;
            button.AutoSize = true;
            button.MinimumSize = new System.Drawing.Size(100, 0);
            button.Click += onClick;
            _buttons.Controls.Add(button);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FileSelectorLocalizableStrings LocalizableStrings { get; private set; }

        [DefaultValue(false)]
        public bool ShowLocationColumn
        {
            get { return _showLocationColumn; }
            set
            {
                _showLocationColumn = value;
                // The Contains check stops a second true from adding the same column twice.
                if (value && !_list.Columns.Contains(_colLocation)) _list.Columns.Add(_colLocation);
                if (!value) _list.Columns.Remove(_colLocation);
            }
        }

        /// <summary>
        /// The tooltip control that shows the full path of a file under the mouse.
        /// </summary>
        [DefaultValue(null)]
        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                // This only switches on the list's own item tooltips, which show each item's
                // ToolTipText (its full path); the ToolTip instance itself is just stored.
                _list.ShowItemToolTips = value != null;
            }
        }

        /// <summary>
        /// True while a folder's files are being collected.
        /// </summary>
        [Browsable(false)]
        public bool InProgress { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> SelectedFiles
        {
            // Returns the full path of every listed item in list order, read from each item's Tag
            // rather than from the displayed columns.
            get { return _list.Items.Cast<ListViewItem>().Select(item => (string)item.Tag).ToList(); }
        }

        [Browsable(false)]
        public int SelectedFileCount
        {
            get { return _list.Items.Count; }
        }

        /// <summary>
        /// Adds a filter of the file dialogue and of the folder search, e.g. ("Word files",
        /// "*.docx; *.doc").
        /// </summary>
        public void AddFileFilter(string name, string patterns)
        {
            _filters.Add(new KeyValuePair<string, string>(name, patterns));
        }

        /// <summary>
        /// Adds files not yet in the list; returns how many were added.
        /// </summary>
        public int AddFiles(IEnumerable<string> filePaths)
        {
            // A single set holds both the paths already listed and those added in this call, so a
            // path repeated within filePaths is also added once. For example, "C:\A.docx" and
            // "c:\a.docx" count as the same file.
            var present = new HashSet<string>(SelectedFiles, StringComparer.OrdinalIgnoreCase);
            int added = 0;
            _list.BeginUpdate();
            foreach (string path in filePaths)
            {
                if (!present.Add(path)) continue;

                var item = new ListViewItem(new[] { Path.GetFileName(path), Path.GetDirectoryName(path) }) { Tag = path, ToolTipText = path };
                _list.Items.Add(item);
                added++;
            }
            _list.EndUpdate();
            if (added > 0) OnFilesChanged();
            return added;
        }

        private void AddFiles()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Title = LocalizableStrings.SelectFilesDialogTitle;
                // Builds the dialog filter by joining name and patterns with "|". For example,
                // ("Word files", "*.docx; *.doc") becomes "Word files|*.docx;*.doc", and any
                // further filter follows after another "|".
                dlg.Filter = string.Join("|", _filters.Select(f => f.Key + "|" + f.Value.Replace(" ", string.Empty)));
                if (dlg.ShowDialog(this) == DialogResult.OK) AddFiles(dlg.FileNames);
            }
        }

        private void AddFolder()
        {
            string folder;
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.Description = LocalizableStrings.SelectFolderDialogTitle;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                folder = dlg.SelectedPath;
            }

            var args = new ProcessSubfoldersEventArgs(folder);
            // The host is asked about subfolders only when the folder has at least one; Any stops
            // at the first directory found. Otherwise ProcessSubfolders keeps the value the new
            // args object was built with.
            if (Directory.EnumerateDirectories(folder).Any()) ProcessSubfoldersPrompt?.Invoke(this, args);

            InProgress = true;
            try
            {
                SearchOption option = args.ProcessSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                // Each pattern of each filter is searched on its own, or "*.*" when no filter was
                // added. A file that matches two patterns comes out twice here, but AddFiles keeps
                // only one copy.
                IEnumerable<string> patterns = _filters.Count == 0 ? new[] { "*.*" }
                    : _filters.SelectMany(f => f.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(p => p.Trim());
                // EnumerateFiles is lazy, so the disk walk actually runs inside AddFiles's loop
                // and thus within the try. Names starting with "~$" are skipped, and the result is
                // sorted by full path.
                AddFiles(patterns.SelectMany(p => Directory.EnumerateFiles(folder, p, option))
                    .Where(f => !Path.GetFileName(f).StartsWith("~$", StringComparison.Ordinal)).OrderBy(f => f));
            }
            finally
            {
                // Cleared in finally so that an exception from the folder walk does not leave
                // InProgress set; the exception still reaches the caller.
                InProgress = false;
            }
        }

        private void RemoveSelectedFiles()
        {
            if (_list.SelectedItems.Count == 0 || IsCancelled(BeforeRemoveSelectedFiles)) return;

            // The selection is copied first because removing items changes SelectedItems while it
            // is being walked.
            foreach (ListViewItem item in _list.SelectedItems.Cast<ListViewItem>().ToList()) _list.Items.Remove(item);
            OnFilesChanged();
        }

        private void ClearFiles()
        {
            if (_list.Items.Count == 0 || IsCancelled(BeforeClearFiles)) return;

            _list.Items.Clear();
            OnFilesChanged();
        }

        private bool IsCancelled(CancelEventHandler handler)
        {
            var args = new CancelEventArgs();
            // All handlers share one args object, so Cancel as the last handler leaves it decides
            // the outcome; with no handler, nothing is cancelled.
            handler?.Invoke(this, args);
            return args.Cancel;
        }

        private void OnFilesChanged()
        {
            EnableButtons();
            FilesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void EnableButtons()
        {
            _btnRemove.Enabled = _list.SelectedItems.Count > 0;
            _btnClear.Enabled = _list.Items.Count > 0;
        }
    }
}
