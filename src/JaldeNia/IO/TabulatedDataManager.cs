using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using JaldeNia.Strings;

namespace JaldeNia.IO
{
    /// <summary>
    /// Base class for loading and saving any data that can be represented in a line-based text format
    /// with multiple parameters separated by tab characters.
    /// </summary>
    /// <typeparam name="T">
    /// Data structure representing one row (or one record in a file).
    /// </typeparam>
    internal class TabulatedDataManager<T> where T: IObjectSignature
    {
        #region Private fields
        /// <summary>
        /// Tab is forced onto the line reader-writer before every read or write, so item fields
        /// always split on tabs whatever separator it had before.
        /// </summary>
        private const char
            Separator = '\t';

        /// <summary>
        /// Only spaces are trimmed from line ends in section files; tabs are kept because a
        /// trailing empty field is still a tab-separated value.
        /// </summary>
        private readonly char[]
            _lineFinalWhitespace = new[] { ' ' },
            _instructionNameValueSeparators = new[] { ':' },
            _parameterSeparators = new[] { ';' };

        private ILineReaderWriter<T>
            _lineReaderWriter;

        /// <summary>
        /// The no-dot extension is used only for listing folder files and is kept in step with
        /// the dotted extension by the FileExtension setter.
        /// </summary>
        private string
            _fileExtension = ".txt",          // default extension with leading dot
            _fileExtensionNoDot = "txt";      // default extension without the dot
        #endregion Private fields


        #region Public properties

        /// <summary>
        /// Line reader-writer object.
        /// </summary>
        public ILineReaderWriter<T> LineReaderWriter {
            get { return _lineReaderWriter; }
            set {
                if (value == null) throw new ArgumentNullException("value");
                _lineReaderWriter = value;
            }
        }
        
        /// <summary>
        /// Always returns the extension with a leading dot; for example "csv" or " .csv " both
        /// become ".csv".
        /// </summary>
        public string FileExtension {
            get { return _fileExtension ?? string.Empty; }
            set {
                // Null, empty or whitespace-only values are rejected, so the Substring check below
                // always has at least one character.
                if (string.IsNullOrWhiteSpace(value)) throw new ArgumentNullException("value");

                _fileExtension = value.Trim();
                // If extension has no leading dot, add it:
                if (_fileExtension.Substring(0, 1) != ".")
                    _fileExtension = "." + _fileExtension;
                _fileExtensionNoDot = _fileExtension.Substring(1);
            }
        }
        #endregion Public properties


        #region Public methods - Verification of existence of items

        /// <summary>
        /// Verifies if the specified configuration list exists.
        /// </summary>
        /// <param name="sectionName"></param>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public bool ConfigurationSectionExists(string sectionName, string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException("folderPath");
            // An empty name can never match, so this returns false instead of throwing.
            if (string.IsNullOrEmpty(sectionName)) return false;

            // Loads header info for every file in the folder, so the cost grows with the folder
            // size even though only one name is looked for.
            List<TabulatedDataManagerSection<T>> loadedSections = LoadSectionsFromConfigurationFolder(folderPath);
            if (loadedSections == null) return false;

            // Verify if the section with the specified name exists in the search path.
            int i = loadedSections.FindIndex(
                delegate(TabulatedDataManagerSection<T> section) { return (section.IsNameEqual(sectionName)); }
            );
            return (i >= 0);
        }
        #endregion Verification of existence of items


        #region Public methods - Loading data to memory

        /// <summary>
        /// Loads data from a string. Every new line in the string is considered a new item. An empty line or a new line
        /// that violates format is ignored.
        /// </summary>
        /// <param name="data">transform configuration list in a simple string form</param>
        /// <returns></returns>
        public List<T> LoadFromString(string data)
        {
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");
            // Null or empty input gives null rather than an empty list; callers must handle both.
            if (string.IsNullOrEmpty(data)) return null;

            ConfigureLineReaderWriter();
            
            List<T> list = new List<T>();
            using (StringReader sr = new StringReader(data))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines are fully trimmed here, unlike section files, so leading and trailing
                    // tabs and empty edge fields are lost.
                    line = line.Trim();
                    if (line.Length == 0) continue;

                    T obj = _lineReaderWriter.ReadLine(line);
                    // Lines the reader-writer rejects by returning null are skipped without error.
                    if (obj != null) list.Add(obj);
                }
            }

            return list;
        }

        /// <summary>
        /// Loads data from an external text file. Every new line in the file is considered a new item. An empty line or a new line
        /// that violates format is ignored.
        /// </summary>
        /// <param name="filePath">exact file path</param>
        /// <returns></returns>
        public List<T> LoadFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");

            // A missing file returns null rather than throwing.
            if (!File.Exists(filePath)) return null;

            ConfigureLineReaderWriter();

            List<T> list = new List<T>();
            try
            {
                // Read the file.
                using (TextReader tr = File.OpenText(filePath))
                {
                    string line;
                    while ((line = tr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length == 0) continue;

                        T obj = _lineReaderWriter.ReadLine(line);
                        if (obj != null) list.Add(obj);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Loads a section with the specified name from the specified configuration folder. If folder contains multiple sections with the same name,
        /// only the first one is loaded.
        /// </summary>
        /// <param name="folderPath">Fully qualified configuration folder path</param>
        /// <param name="sectionName">Filename of the section without extension.</param>
        /// <returns></returns>
        public TabulatedDataManagerSection<T> LoadSectionFromConfigurationFolder(string folderPath, string sectionName)
        {
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException("folderPath");
            if (string.IsNullOrEmpty(sectionName)) throw new ArgumentNullException("sectionName");
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            // The extension already carries its dot; for example "Names" with ".txt" gives
            // "Names.txt".
            string sectionFilePath = Path.Combine(folderPath, sectionName + _fileExtension);

            TabulatedDataManagerSection<T> section = new TabulatedDataManagerSection<T>();
            section.Name = Path.GetFileNameWithoutExtension(sectionFilePath).Trim();

            try
            {
                // Read the file.
                using (TextReader tr = File.OpenText(sectionFilePath))
                {
                    string line;
                    while ((line = tr.ReadLine()) != null)
                    {
                        // Make sure that trailing whitespace is removed
                        // (solves problem of files saved on Linux or Mac OS
                        // using just line feed "\n" instead of carriage
                        // return and line feed combination "\r\n").
                        line = line.TrimEnd(_lineFinalWhitespace);
                        if (line.Length == 0) continue;

                        // A header line needs at least one character between the brackets and no
                        // tab; a bracketed line containing a tab is read as an item.
                        if (line.Length > 2 && line[0] == '[' && line[line.Length - 1] == ']' && line.IndexOf(Separator) == -1)
                        {
                            // Instruction section.
                            string instructionString = line.Substring(1, line.Length - 2);

                            // Split on the first colon only, so a colon in a value stays part of it.
                            string[] instructionNameValue = instructionString.Split(_instructionNameValueSeparators, 2);
                            // The "options" keyword is matched case-insensitively; other bracketed
                            // instructions are skipped.
                            if (instructionNameValue.Length == 2 && string.Compare(instructionNameValue[0].Trim(), "options", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Each parameter is "name=value" or a bare name; a bare name gets
                                // an empty value.
                                string[] parameters = instructionNameValue[1].Trim().Split(_parameterSeparators);
                                for (int i = 0; i < parameters.Length; i++)
                                {
                                    string parameterName, parameterValue;
                                    int equalSignPosition = parameters[i].IndexOf('=');
                                    if (equalSignPosition >= 0)
                                    {
                                        parameterName = parameters[i].Substring(0, equalSignPosition).Trim();
                                        parameterValue = parameters[i].Substring(equalSignPosition + 1).Trim();
                                    }
                                    else
                                    {
                                        parameterName = parameters[i].Trim();
                                        parameterValue = string.Empty;
                                    }

                                    // Unknown parameter names are ignored, and when a name repeats
                                    // the last one wins.
                                    switch (parameterName.ToLowerInvariant())
                                    {
                                        case "readonly":
                                            section.IsReadOnly = StringHelpers.StringToBool(parameterValue);
                                            break;
                                        case "internal":
                                            section.IsInternal = StringHelpers.StringToBool(parameterValue);
                                            break;
                                        case "description":
                                            section.Description = parameterValue;
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Item line: the section is not empty, read the item.
                            section.ContainsItems = true;

                            T item = _lineReaderWriter.ReadLine(line);
                            if (item != null) section.AddItem(item);
                        }                        
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Set displayed name of the internal lists.
            SetDisplayNameIfInternal(section);

            return section;
        }

        /// <summary>
        /// Loads all sections from the specified configuration folder.
        /// </summary>
        /// <param name="folderPath">Fully qualified path of the configuration folder</param>
        public List<TabulatedDataManagerSection<T>> LoadSectionsFromConfigurationFolder(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException("folderPath");

            List<TabulatedDataManagerSection<T>> loadedSections = new List<TabulatedDataManagerSection<T>>();

            // Only files with the current extension without the dot are listed.
            List<string> filePaths =
                FileFolderHelpers.GetDirectoryFilesSimple(folderPath, _fileExtensionNoDot);
            
            // No files in the folder:
            if (filePaths == null || filePaths.Count == 0) return loadedSections;

            // Load info about every section:
            foreach (string filePath in filePaths)
            {
                // load only the basic info - name, description, internal flag:
                TabulatedDataManagerSection<T> section = LoadSectionInfo(filePath);
                // Sections whose file disappeared between listing and reading come back null and
                // are left out.
                if (section != null) loadedSections.Add(section);
            }

            return loadedSections;
        }
        #endregion Public methods - Loading data to memory


        #region Public methods - Saving data from memory

        /// <summary>
        /// Checks if section can be saved.
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public bool CanSaveToConfigurationFolder(string folderPath, TabulatedDataManagerSection<T> section)
        {
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException("folderPath");
            if (section == null) throw new ArgumentNullException("section");

            string sectionFilePath = Path.Combine(folderPath, section.Name + _fileExtension);

            // File doesn't exist - ok, can save:
            if (!File.Exists(sectionFilePath)) return true;

            // Open existing file and check if it's read only:
            TabulatedDataManagerSection<T> loadedSection = LoadSectionInfo(sectionFilePath);
            // Can't read this file - save an overwrite it.
            if (loadedSection == null) return true;

            // Only the header's readonly flag blocks saving; file system attributes are not
            // checked here.
            return (! loadedSection.IsReadOnly);
        }

        /// <summary>
        /// Saves the specified lineReaderWriter-based configuration list to the specified configuration folder.
        /// The list name specifies the name of the configuration file.
        /// </summary>
        /// <param name="folderPath">Fully qualified path to the existing folder</param>
        /// <param name="section">Configuration list</param>
        /// <returns></returns>
        public bool SaveToConfigurationFolder(string folderPath, TabulatedDataManagerSection<T> section)
        {
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException("folderPath");
            if (section == null) throw new ArgumentNullException("section");
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            string sectionFilePath = Path.Combine(folderPath, section.Name + _fileExtension);

            // Content is written to a temporary file first and copied over the target afterwards.
            string tempFilePath = Path.GetTempFileName();
            try
            {
                // Save lineReaderWriter to the file:
                using (StreamWriter sw = new StreamWriter(tempFilePath, false, Encoding.Unicode))
                {
                    // Write global non-default settings in the header the file:
                    string options = string.Empty;
                    if (section.IsReadOnly)
                    {
                        if (options != string.Empty) options += "; ";
                        options += "readonly=yes";
                    }
                    if (section.IsInternal)
                    {
                        if (options != string.Empty) options += "; ";
                        options += "internal=yes";
                    }
                    if (!string.IsNullOrEmpty(section.Description))
                    {
                        if (options != string.Empty) options += "; ";
                        // Brackets, semicolons and equals signs would break header parsing on
                        // reload, so they become underscores.
                        options += string.Format("description={0}", RemoveIllegalCharactersOptionString(section.Description));
                    }

                    string optionHeader;

                    if (options != string.Empty)
                    {
                        optionHeader = string.Format("[Options: {0}]", options);
                        sw.WriteLine(optionHeader);
                    }

                    // Write the rest of lines in the file:
                    List<T> items = section.Items;
                    if (items != null)
                    {
                        foreach (T item in items)
                        {
                            // Null items are skipped, so they leave no blank line.
                            if (item == null) continue;
                            sw.WriteLine(_lineReaderWriter.WriteLine(item));
                        }
                    }
                }
                // Finally, if temporary file was created succesfully, move the temporary file
                // to the destination path and rename it accordingly.
                File.Copy(tempFilePath, sectionFilePath, true);
            }
            finally
            {
                File.Delete(tempFilePath);
            }

            return true;
        }

        /// <summary>
        /// Saves the lineReaderWriter-based configuration list to create an exact copy of the input file. This data manager
        /// doesn't need to be user for that operation, but it is certainly possible. Items in the list are read using the ILineReaderWriter
        /// object that can create a new item and is responsible for converting the data to the managed data structure.
        /// 
        /// Note that a new internal temporary file has to be created to successfully save the data to an output file
        /// in case that the input and output file are the same file. If input and output path are different a direct
        /// copy procedure is used.
        /// </summary>
        /// <param name="filePath">exact file path</param>
        /// <param name="items">transform configuration list</param>
        public bool SaveToFile(string filePath, List<T> items)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
            if (items == null) throw new ArgumentNullException("items");
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");

            // Unlike the section save, no header line is written, so option flags are not kept by
            // this method.
            ConfigureLineReaderWriter();

            string tempFilePath = Path.GetTempFileName();
            try
            {
                // Save lineReaderWriter to the file.
                using (StreamWriter sw = new StreamWriter(tempFilePath, false, Encoding.Unicode))
                {
                    foreach (T item in items)
                    {
                        if (item == null) continue;
                        sw.WriteLine(_lineReaderWriter.WriteLine(item));
                    }
                }
                // Finally, if temporary file was created succesfully, move the temporary file
                // to the destination path and rename it accordingly.
                File.Copy(tempFilePath, filePath, true);
            }
            finally
            {
                File.Delete(tempFilePath);
            }

            return true;
        }

        /// <summary>
        /// Saves the lineReaderWriter-based configuration list to a string. Every item in the list is stored to a new line of the string.
        /// </summary>
        /// <param name="items">transform configuration list</param>
        /// <returns>all items of the list in string format. Each new item is in it's own line.</returns>
        public string ConvertToString(List<T> items)
        {
            if (items == null) throw new ArgumentNullException("items");
            if (_lineReaderWriter == null) throw new InvalidOperationException("LineReaderWriter is not specified.");

            ConfigureLineReaderWriter();

            StringBuilder sb = new StringBuilder();
            foreach (T item in items)
            {
                if (item == null) continue;
                // AppendLine ends every item, including the last, with a line break.
                sb.AppendLine(_lineReaderWriter.WriteLine(item));
            }
            return sb.ToString();
        }
        #endregion Public methods - Saving data from memory


        #region Private methods

        /// <summary>
        /// Loads global info about the section, but doesn't load file content!
        /// </summary>
        /// <param name="sectionFilePath"></param>
        /// <returns></returns>
        private TabulatedDataManagerSection<T> LoadSectionInfo(string sectionFilePath)
        {
            // Returns null for a missing file so callers can treat it as absent.
            if (!File.Exists(sectionFilePath)) return null;

            TabulatedDataManagerSection<T> section = new TabulatedDataManagerSection<T>();
            // Unlike the full load, the name is not trimmed here.
            section.Name = Path.GetFileNameWithoutExtension(sectionFilePath);

            try
            {
                // Read the file.
                using (TextReader tr = File.OpenText(sectionFilePath))
                {
                    string line;
                    while ((line = tr.ReadLine()) != null)
                    {
                        // Make sure that trailing whitespace is removed
                        // (solves problem of files saved on Linux or Mac OS
                        // using just line feed "\n" instead of carriage
                        // return and line feed combination "\r\n").
                        line = line.TrimEnd(_lineFinalWhitespace);
                        if (line.Length == 0) continue;

                        if (line.Length > 2 && line[0] == '[' && line[line.Length - 1] == ']' && line.IndexOf(Separator) == -1)
                        {
                            // Instruction section.
                            string instructionString = line.Substring(1, line.Length - 2);

                            string[] instructionNameValue = instructionString.Split(_instructionNameValueSeparators, 2);
                            if (instructionNameValue.Length == 2 && string.Compare(instructionNameValue[0].Trim(), "options", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string[] parameters = instructionNameValue[1].Trim().Split(_parameterSeparators);
                                for (int i = 0; i < parameters.Length; i++)
                                {
                                    string parameterName, parameterValue;
                                    int equalSignPosition = parameters[i].IndexOf('=');
                                    if (equalSignPosition >= 0)
                                    {
                                        parameterName = parameters[i].Substring(0, equalSignPosition).Trim();
                                        parameterValue = parameters[i].Substring(equalSignPosition + 1).Trim();
                                    }
                                    else
                                    {
                                        parameterName = parameters[i].Trim();
                                        parameterValue = string.Empty;
                                    }

                                    switch (parameterName.ToLowerInvariant())
                                    {
                                        case "readonly":
                                            section.IsReadOnly = StringHelpers.StringToBool(parameterValue);
                                            break;
                                        case "internal":
                                            section.IsInternal = StringHelpers.StringToBool(parameterValue);
                                            break;
                                        case "description":
                                            section.Description = parameterValue;
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // We are not interested in the file content, we only
                            // need to indicate that non-option content exists.
                            section.ContainsItems = true;
                            // Reading stops at the first item line, so only headers placed before
                            // any item are seen.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Set displayed name of the internal lists.
            SetDisplayNameIfInternal(section);

            return section;
        }

        private void ConfigureLineReaderWriter()
        {
            if (LineReaderWriter == null) return;
            LineReaderWriter.Separator = Separator;
        }

        /// <summary>
        /// REmoves items that can't be stored in the [options] string ... like [ ] ; =
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string RemoveIllegalCharactersOptionString(string text)
        {
            StringBuilder sb = new StringBuilder(text);
            sb.Replace('[', '_');
            sb.Replace(']', '_');
            sb.Replace(';', '_');
            sb.Replace('=', '_');
            return sb.ToString();
        }

        /// <summary>
        /// Internal sections get the application title prefixed, for example "(Title) Names"; other
        /// sections keep their display name unchanged.
        /// </summary>
        private void SetDisplayNameIfInternal(TabulatedDataManagerSection<T> section)
        {
            if (section == null) return;

            if (section.IsInternal && !string.IsNullOrEmpty(section.Name))
            {
                section.DisplayName = string.Format("({0}) {1}", MinoVel.Properties.Resources.AppTitle, section.Name);
            }
        }
        #endregion Private methods


    }
}
