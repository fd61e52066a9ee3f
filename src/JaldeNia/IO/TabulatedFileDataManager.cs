using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JaldeNia.IO
{
    /// <summary>
    /// Represents the data manager section which contains the collection of objects of the given type.
    /// </summary>
    class TabulatedFileDataManagerSection<T> where T : IObjectSignature
    {
        #region Instance properties

        /// <summary>
        /// Gets or sets a value indicating whether the section contains items (not just options header line).
        /// That is it has discernible main content.
        /// </summary>
        /// <value>
        ///   <c>true</c> if section contains items (not just options header line); otherwise, <c>false</c>.
        /// </value>
        public bool ContainsItems { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this section is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this section is internal that cannot be removed from plugin.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the section is internal; otherwise, <c>false</c>.
        /// </value>
        public bool IsInternal { get; set; }

        private string _name;
        /// <summary>
        /// Gets or sets the name of the section.
        /// </summary>
        /// <value>The name of the section.</value>
        public string Name
        { 
            get
            {
                // Never returns null, so name comparisons and file paths built from Name do not
                // need a null check.
                return _name ?? string.Empty;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the display name for the section.
        /// When set to null empty, the <see cref="Name"/> property value should be used as the section's display name value.
        /// </summary>
        /// <value>The display name of the section.</value>
        public string DisplayName { get; set; }

        private string _description;
        /// <summary>
        /// Gets or sets the description of this section.
        /// </summary>
        /// <value>The description of this section.</value>
        public string Description 
        {
            get
            {
                return _description ?? string.Empty;
            }
            set
            {
                _description = value;
            }
        }

        private List<T> _items;
        /// <summary>
        /// Gets the parsed typed items collection.
        /// </summary>
        /// <value>The items collection.</value>
        public List<T> Items
        { 
            get
            {
                // Items is created on first access, so callers can always add to it directly.
                if (_items == null)
                    _items = new List<T>();
                return _items;
            }
        }
        #endregion

        #region Instance methods

        /// <summary>
        /// Determines whether this section name is equal to the given one in case-insensitive comparison.
        /// </summary>
        /// <param name="name">The name to compare to.</param>
        /// <returns><c>true</c> if this section name is equal to the given one in case-insensitive comparison, otherwise <c>false</c>.</returns>
        public bool IsNameEqual(string name)
        {
            // Ordinal and case-insensitive, matching how section names map to file names on
            // Windows.
            return string.Compare(this.Name, name, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Removes the duplicate objects in this manager section's <see cref="Items"/> list according to the items signatures.
        /// Of the items having the same signature only the first met one is kept.
        /// </summary>
        public void RemoveDuplicates()
        {
            // Zero or one item cannot hold a duplicate. The early return also keeps the do-while
            // from indexing an empty list.
            if (_items == null || _items.Count < 2)
                return;

            HashSet<string> hs = new HashSet<string>();
            int i = 0;
            do
            {
                string signature = _items[i].GetSignature();
                if (!(hs.Add(signature)))
                {
                    // After a removal the next item moves down to index i, so i is not advanced.
                    // The first item with a given signature stays, and later ones are dropped.
                    _items.RemoveAt(i);
                    continue;
                }
                i++;
            }
            while (i < _items.Count);
        }

        /// <summary>
        /// Adds the specified item to the <see cref="TabulatedFileDataManagerSection{T}.Items"/> collection.
        /// </summary>
        /// <param name="item">The item to be added to the collection.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="item"/> must not be null.</exception>
        public void AddItem(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (_items == null)
                _items = new List<T>();
            _items.Add(item);
        }
        #endregion
    }

    /// <summary>
    /// Manages the data stored in tabulated format in files.
    /// </summary>
    class TabulatedFileDataManager<T> where T : IObjectSignature 
    {
        #region Class constants

        /// <summary>
        /// Separator character used to separate file, description, and options, fields in a single line of the data file: \t
        /// </summary>
        private const char Separator = '\t';

        #endregion

        #region Instance fields

        /// <summary>
        /// Only spaces are trimmed at line ends. Tabs stay, because a trailing tab marks an empty
        /// options field.
        /// </summary>
        private char[] _lineFinalWhitespace = new char[] { ' ' };
        private char[] _instructionNameValueSeparators = new char[] { ':' };
        private char[] _parameterSeparators = new char[] { ';' };

        private ITabulatedLineReaderWriter<T> _lineReaderWriter;
            
        private string _fileExtension = ".txt";
        /// <summary>
        /// The file listing uses this extension, without the dot. It is kept in step with
        /// FileExtension, so the files listed match how paths are built.
        /// </summary>
        private string _fileExtensionNoDot = "txt";

        #endregion

        #region Instance properties

        /// <summary>
        /// Gets or sets the line reader/writer object used to convert lines of text to the data objects, and data objects to the lines of text.
        /// </summary>
        /// <value>The line reader/writer object.</value>
        /// <exception cref="System.ArgumentNullException">value</exception>
        public ITabulatedLineReaderWriter<T> LineReaderWriter
        {
            get
            {
                return _lineReaderWriter;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _lineReaderWriter = value;
            }
        }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        /// <value>The file extension.</value>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> must not be set or specified null or empty string.</exception>
        public string FileExtension
        {
            get
            {
                return _fileExtension ?? string.Empty;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentNullException("value");
                _fileExtension = value.Trim();
                // A value such as "cfg" or " .cfg " is stored as ".cfg", so paths built as name +
                // extension always have a dot.
                if (!_fileExtension.StartsWith("."))
                    _fileExtension = "." + _fileExtension;
                _fileExtensionNoDot = _fileExtension.Substring(1);
            }
        }
        #endregion

        #region Instance methods

        /// <summary>
        /// Determines whether the configuration section with the specified name exists in the specified configuration folder.
        /// </summary>
        /// <param name="sectionName">Name of the section in question.</param>
        /// <param name="folderPath">The path to the folder with configuration files.</param>
        /// <returns><c>true</c> if the configuration section with the specified name exists in the specified configuration folder, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="folderPath"/> must not be set or specified null or empty string.</exception>
        public bool ConfigurationSectionExists(string sectionName, string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");

            if (string.IsNullOrEmpty(sectionName))
                return false;

            // Every section file in the folder is opened to check one name, because the name
            // stored in a section comes from its file name.
            List<TabulatedFileDataManagerSection<T>> sectionList = LoadSectionsFromConfigurationFolder(folderPath);
            if (sectionList == null)
                return false;

            int index = sectionList.FindIndex((section) => { return section.IsNameEqual(sectionName); } );
            return index >= 0 ;
        }

        /// <summary>
        /// Loads the data stored in tabulated format into objects using the ILineReader object.
        /// </summary>
        /// <param name="data">The multi-line string in tabulated format to be loaded as objects.</param>
        /// <returns>A generic list of data objects stored.</returns>
        /// <exception cref="System.InvalidOperationException">LineReaderWriter property has not been specified.</exception>
        public List<T> LoadFromString(string data)
        {
            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            // Null or empty input gives null rather than an empty list. A non-empty input whose
            // lines all fail to parse gives an empty list.
            if (string.IsNullOrEmpty(data))
                return null;

            // The separator is pushed into the reader/writer before every read or write. Each run
            // therefore uses the tab, whatever value was set on it before.
            ConfigureLineReaderWriter();

            List<T> items = new List<T>();

            using (StringReader strReader = new StringReader(data))
            {
                T item;
                string line;
                while ((line = strReader.ReadLine()) != null)
                {
                    // Empty lines are skipped before parsing. Whitespace-only lines reach
                    // ReadLine, which is expected to return null for them.
                    if (line.Length == 0)
                        continue;

                    item = _lineReaderWriter.ReadLine(line);
                    
                    if (item == null)
                        continue;
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Loads the data from file into objects using the ILineReader object.
        /// </summary>
        /// <param name="filePath">The full path of the file to be loaded as objects.</param>
        /// <returns>A generic list of data objects stored in the file.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="filePath"/> must not be set or specified null or empty string.</exception>
        public List<T> LoadFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");
            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            // A missing file gives null, not an exception. Only an open or read failure on an
            // existing file is rethrown.
            if (!File.Exists(filePath))
                return null;

            ConfigureLineReaderWriter();

            List<T> items = new List<T>();

            try
            {
                using (TextReader fileReader = File.OpenText(filePath))
                {
                    T item;
                    string line;
                    while ((line = fileReader.ReadLine()) != null)
                    {
                        if (line.Length == 0)
                            continue;

                        item = _lineReaderWriter.ReadLine(line);

                        if (item == null)
                            continue;
                        items.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return items;
        }

        /// <summary>
        /// Loads the name, the description, the options and the items for the specified section in the given configuration folder.
        /// </summary>
        /// <param name="folderPath">The configuration folder path.</param>
        /// <param name="sectionName">The name of the section.</param>
        /// <returns>The <see cref="TabulatedFileDataManagerSection{T}"/> object containing section information.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="folderPath"/> must not be set or specified null or empty string.
        /// <paramref name="sectionName"/> must not be set or specified null or empty string.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">LineReaderWriter is not specified.</exception>
        public TabulatedFileDataManagerSection<T> LoadSectionFromConfigurationFolder(string folderPath, string sectionName)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");
            if (string.IsNullOrEmpty(sectionName))
                throw new ArgumentNullException("sectionName");

            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            // The file name is the section name plus the current extension. For example, "Main"
            // with ".txt" becomes "Main.txt" in the folder.
            string filePath = Path.Combine(folderPath, sectionName + this._fileExtension);

            TabulatedFileDataManagerSection<T> item = new TabulatedFileDataManagerSection<T>();
            // The name is taken back from the path, not from the argument, so it matches what
            // LoadSectionInfo reports for the same file.
            item.Name = Path.GetFileNameWithoutExtension(filePath).Trim();

            try
            {
                using (TextReader fileReader = File.OpenText(filePath))
                {
                    string line;
                    while ((line = fileReader.ReadLine()) != null)
                    {
                        //Remove trailing white space characters at the end
                        line = line.TrimEnd(_lineFinalWhitespace);

                        if (line.Length == 0)
                            continue;

                        //REQUIREMENT to be as an options line (only)! The line must be with no tabs...
                        if (line.Length > 2 && line[0] == '[' && line[line.Length - 1] == ']' && line.IndexOf('\t') == -1)
                        {
                            // Only a bracketed line with no tab counts as an options line. An item
                            // line that happens to be bracketed still holds a tab from the written
                            // separators, so it stays an item. The inner text is split on the
                            // first ':' only, so a description holding ':' keeps it.
                            string[] optionTexts = line.Substring(1, line.Length - 2).Split(_instructionNameValueSeparators, 2);
                            if (optionTexts.Length == 2 && string.Compare(optionTexts[0].Trim(), "options", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Options are separated by ';', and each one is either
                                // "name=value" or a bare name. A bare name gets an empty value.
                                string[] targets = optionTexts[1].Trim().Split(_parameterSeparators);
                                for (int i = 0; i < targets.Length; i++)
                                {
                                    string optionName;
                                    string optionValue;
                                    int indEqu = targets[i].IndexOf('=');
                                    if (indEqu >= 0)
                                    {
                                        optionName = targets[i].Substring(0, indEqu).Trim();
                                        optionValue = targets[i].Substring(indEqu + 1).Trim();
                                    }
                                    else
                                    {
                                        optionName = targets[i].Trim();
                                        optionValue = string.Empty;
                                    }
                                    // Option names are matched without case. Unknown names are
                                    // ignored, and a later duplicate overrides an earlier one.
                                    switch (optionName.ToLowerInvariant())
                                    {
                                        case "readonly":
                                            item.IsReadOnly = JaldeNia.Strings.StringHelpers.StringToBool(optionValue);
                                            break;
                                        case "internal":
                                            item.IsInternal = JaldeNia.Strings.StringHelpers.StringToBool(optionValue);
                                            break;
                                        case "description":
                                            item.Description = optionValue;
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This flag is set for every non-options line, even one that the
                            // reader turns into null, so it means "has content lines", not "has
                            // parsed items".
                            item.ContainsItems = true;
                            T dataItem = _lineReaderWriter.ReadLine(line);
                            if (dataItem != null)
                                item.AddItem(dataItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // The display name is set only after all options are read, because "internal" can
            // appear anywhere in the file.
            SetDisplayNameIfInternal(item);

            return item;
        }

        /// <summary>
        /// Gets the sections' names and descriptions found in the configuration folder.
        /// </summary>
        /// <param name="folderPath">The configuration folder path.</param>
        /// <returns>The list of the <see cref="TabulatedFileDataManagerSection{T}"/> objects containing the configuration sections' names and descriptions.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="folderPath"/> must not be set or specified null or empty string.</exception>
        public List<TabulatedFileDataManagerSection<T>> LoadSectionsFromConfigurationFolder(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");

            List<TabulatedFileDataManagerSection<T>> sections = new List<TabulatedFileDataManagerSection<T>>();

            // Only files with the current extension are listed. Each one becomes a section
            // named after its file.
            List<string> filesInfo = FileFolderHelpers.GetDirectoryFilesSimple(folderPath, _fileExtensionNoDot);
            if (filesInfo == null || filesInfo.Count == 0)
                return sections;

            foreach (var filePath in filesInfo)
            {
                // This reads only the header and stops at the first content line, so listing a
                // folder does not parse every item.
                TabulatedFileDataManagerSection<T> section = LoadSectionInfo(filePath);
                if (section != null)
                    sections.Add(section);
            }

            return sections;
        }

        /// <summary>
        /// Determines whether this section can be saved to the configuration folder (does not exist or is not marked as read-only).
        /// </summary>
        /// <param name="folderPath">The configuration folder path.</param>
        /// <param name="section">The section.</param>
        /// <returns><c>true</c> if the section can be saved to the configuration folder, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="folderPath"/> must not be set or specified null or empty string.
        /// <paramref name="section"/> must not be null.
        /// </exception>
        public bool CanSaveToConfigurationFolder(string folderPath, TabulatedFileDataManagerSection<T> section)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");
            if (section == null)
                throw new ArgumentNullException("section");

            string filePath = Path.Combine(folderPath, section.Name + this._fileExtension);

            // A file that does not exist yet can always be written.
            if (!File.Exists(filePath))
                return true;
            TabulatedFileDataManagerSection<T> item = LoadSectionInfo(filePath);
            if (item == null)
                return true;
            // Only the read-only option in the existing file decides this. The read-only flag on
            // the section passed in is not used.
            return !item.IsReadOnly;       
        }

        /// <summary>
        /// Saves the specified section, containing a generic list of objects, to a file in the configuration folder.
        /// </summary>
        /// <param name="folderPath">The configuration folder path.</param>
        /// <param name="section">The section to be saved containing the list of objects as its <see cref="TabulatedFileDataManagerSection{T}.Items" /> property.</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="folderPath" /> must not be set or specified as null or empty string.<br /><paramref name="section" /> must not be set or specified as null.</exception>
        /// <exception cref="System.InvalidOperationException">LineReaderWriter is not specified.</exception>
        public bool SaveToConfigurationFolder(string folderPath, TabulatedFileDataManagerSection<T> section)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");
            if (section == null)
                throw new ArgumentNullException("section");

            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            string filePath = Path.Combine(folderPath, section.Name + this._fileExtension);

            // Lines are first written to a temporary file, which is then copied over the target.
            string tempFilePath = Path.GetTempFileName();
           try
            {
                // Section files are written as UTF-16 (Encoding.Unicode, with a byte order mark),
                // and File.OpenText detects that mark when reading them back.
                using (StreamWriter sWriter = new StreamWriter(tempFilePath, false, System.Text.Encoding.Unicode))
                {
                    //Writing parameters
                    string optionSData = string.Empty;

                    if (section.IsReadOnly)
                    {
                        if (optionSData != string.Empty)
                            optionSData += "; ";
                        // Options are written in a fixed order, read-only, internal, then
                        // description, joined with "; ". For example: "[Options: readonly=yes;
                        // internal=yes; description=Abc]".
                        optionSData += "readonly=yes";
                    }

                    if (section.IsInternal)
                    {
                        if (optionSData != string.Empty)
                            optionSData += "; ";
                        optionSData += "internal=yes";
                    }

                    if (!string.IsNullOrEmpty(section.Description))
                    {
                        if (optionSData != string.Empty)
                            optionSData += "; ";
                        // Tabs, brackets, ';' and '=' in the description become '_', so the written
                        // options line still splits the same way when read.
                        optionSData += string.Format("description={0}", RemoveIllegalCharactersOptionString(section.Description));
                    }

                    // With no option set, no header line is written, and the file holds item lines
                    // only.
                    if (optionSData != string.Empty)
                    {
                        string optionLine = string.Format("[Options: {0}]", optionSData);
                        sWriter.WriteLine(optionLine);
                    }

                    //Writing items
                    List<T> items = section.Items;

                    if (items != null)
                    {
                        foreach (T item in items)
                        {
                            // Null items are skipped here and in the other writers, so they never
                            // produce a line.
                            if (item == null)
                                continue;

                            sWriter.WriteLine(_lineReaderWriter.WriteLine(item));
                        }

                    }
                }
                File.Copy(tempFilePath, filePath, true);
            }
            finally
            {
                // The target is overwritten once the write completes, and the temporary file is removed afterwards.
                File.Delete(tempFilePath);
            }

            return true;
        }

        /// <summary>
        /// Saves items of the generic list to a file at the specified path.
        /// </summary>
        /// <param name="filePath">The path of the file to be saved.</param>
        /// <param name="items">The items to be saved to the file.</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="filePath"/> must not be set or specified as null or empty string.<br /><paramref name="items"/> must not be set or specified as null reference.</exception>
        /// <exception cref="System.InvalidOperationException">LineReaderWriter is not specified.</exception>
        public bool SaveToFile(string filePath, List<T> items)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");
            if (items == null)
                throw new ArgumentNullException("items");

            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            string tempFilePath = Path.GetTempFileName();
            try
            {
                using (StreamWriter sWriter = new StreamWriter(tempFilePath, false, System.Text.Encoding.Unicode))
                {
                    foreach (T item in items)
                    {
                        if (item == null)
                            continue;
                        sWriter.WriteLine(_lineReaderWriter.WriteLine(item));
                    }
                }
                File.Copy(tempFilePath, filePath, true);
            }
            finally
            {
                File.Delete(tempFilePath);
            }

            return true;
        }

        /// <summary>
        /// Converts the specified generic list of objects into the multi-line string in tabulated format.
        /// </summary>
        /// <param name="items">The items to be converted to string.</param>
        /// <returns>A multi-line string in tabulated format.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="items"/> must not be set or specified as null reference.</exception>
        /// <exception cref="System.InvalidOperationException">LineReaderWriter is not specified.</exception>
        public string ConvertToString(List<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            if (_lineReaderWriter == null)
                throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            StringBuilder sb = new StringBuilder();

            foreach (T item in items)
            {
                if (item == null)
                    continue;
                sb.AppendLine(_lineReaderWriter.WriteLine(item));
            }

            return sb.ToString();
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Loads the name and options of the specified section file without the items themselves.
        /// </summary>
        /// <param name="sectionFilePath">The file path of the configuration section.</param>
        /// <returns>The <see cref="TabulatedFileDataManagerSection{T}"/> object containing section information.</returns>
        private TabulatedFileDataManagerSection<T> LoadSectionInfo(string sectionFilePath)
        {
            // A missing file gives null. Callers treat that as "no section" or as "can save".
            if (!File.Exists(sectionFilePath))
                return null;

            TabulatedFileDataManagerSection<T> item = new TabulatedFileDataManagerSection<T>();
            // Unlike LoadSectionFromConfigurationFolder, the name is not trimmed here.
            item.Name = Path.GetFileNameWithoutExtension(sectionFilePath);

            try
            {
                using (TextReader fileReader = File.OpenText(sectionFilePath))
                {
                    string line;
                    while ((line = fileReader.ReadLine()) != null)
                    {
                        //Remove trailing white space characters at the end
                        line = line.TrimEnd(_lineFinalWhitespace);

                        if (line.Length == 0)
                            continue;

                        //We need to be as options line (only)! no tabs...
                        if (line.Length > 2 && line[0] == '[' && line[line.Length - 1] == ']' && line.IndexOf('\t') == -1)
                        {
                            string[] optionTexts = line.Substring(1, line.Length - 2).Split(_instructionNameValueSeparators, 2);
                            if (optionTexts.Length == 2 && 
                                string.Compare(optionTexts[0].Trim(), "options", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string[] targets = optionTexts[1].Trim().Split(_parameterSeparators);
                                for (int i = 0; i < targets.Length; i++)
                                {
                                    string optionName;
                                    string optionValue;
                                    int indEqu = targets[i].IndexOf('=');
                                    if (indEqu >= 0)
                                    {
                                        optionName = targets[i].Substring(0, indEqu).Trim();
                                        optionValue = targets[i].Substring(indEqu + 1).Trim();
                                    }
                                    else
                                    {
                                        optionName = targets[i].Trim();
                                        optionValue = string.Empty;
                                    }
                                    switch (optionName.ToLowerInvariant())
                                    {
                                        case "readonly":
                                            item.IsReadOnly = JaldeNia.Strings.StringHelpers.StringToBool(optionValue);
                                            break;
                                        case "internal":
                                            item.IsInternal = JaldeNia.Strings.StringHelpers.StringToBool(optionValue);
                                            break;
                                        case "description":
                                            item.Description = optionValue;
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The header must come before any item. Reading stops at the first
                            // content line, so an options line placed after items is not seen
                            // here.
                            item.ContainsItems = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            SetDisplayNameIfInternal(item);

            return item;
        }

        /// <summary>
        /// Configures the line reader/writer.
        /// </summary>
        private void ConfigureLineReaderWriter()
        {
            if (this.LineReaderWriter == null)
                return;

            // The manager's tab always replaces any separator set on the reader/writer.
            this.LineReaderWriter.Separator = Separator;
        }

        /// <summary>
        /// Removes the illegal characters in parameter/option string used on storage, such as <c>"["</c>, <c>"]"</c>, <c>";"</c>, <c>"="</c>.
        /// </summary>
        /// <param name="text">The text to be cleared of illegal characters.</param>
        /// <returns>The cleared string.</returns>
        private string RemoveIllegalCharactersOptionString(string text)
        {
            // Tabs are replaced as well.
            StringBuilder sb = new StringBuilder(text);
            sb.Replace('\t', '_');
            sb.Replace('[', '_');
            sb.Replace(']', '_');
            sb.Replace(';', '_');
            sb.Replace('=', '_');
            return sb.ToString();
        }

        /// <summary>
        /// Sets the section's <see cref="TabulatedFileDataManagerSection{T}.DisplayName"/> if the section is internal.
        /// </summary>
        /// <param name="section">The section.</param>
        private void SetDisplayNameIfInternal(TabulatedFileDataManagerSection<T> section)
        {
            if (section == null)
                return;
            // Only internal sections with a name get a display name, made of the app title in
            // parentheses, a space and the name. Other sections keep DisplayName as it was.
            if (section.IsInternal && !(string.IsNullOrEmpty(section.Name)))
                section.DisplayName = string.Format("({0}) {1}", MinoVel.Properties.Resources.AppTitle, section.Name);
        }

        #endregion
    }
}
