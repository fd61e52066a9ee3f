using System;
using System.Collections.Generic;

namespace JaldeNia.IO
{
    /// <summary>
    /// Represents the file's data that can be used for checking if the file is modified.
    /// </summary>
    class FileUniquenessData
    {
        #region Instance fields

        private string _filePath = string.Empty;
        private DateTime _modDate = DateTime.MinValue;
        private long _fileSize;

        Dictionary<string, object> _customProps;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUniquenessData"/> class.
        /// </summary>
        public FileUniquenessData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileUniquenessData"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public FileUniquenessData(string filePath)
        {
            // This goes through the setter, so a null path throws and the file info is read at
            // construction.
            this.FilePath = filePath;
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _filePath = value;
                // Setting the path always re-reads the write time and size, so a new path never
                // keeps the values of the old file.
                this.RefreshFileInfo();
            }
        }

        /// <summary>
        /// Refreshes the file info.
        /// </summary>
        public void RefreshFileInfo()
        {
            // With no path, the stored date and size are left exactly as they were.
            if (string.IsNullOrEmpty(_filePath))
                return;
            if (System.IO.File.Exists(_filePath))
            {
                try
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(_filePath);

                    // Write time and length are read together, so the pair comes from a single
                    // FileInfo snapshot.
                    _modDate = fi.LastWriteTime;
                    _fileSize = fi.Length;
                    return;
                }
                catch (Exception)
                {
                }
            }

            // A missing file, and any error while reading its info, both fall through to this
            // pair. The "missing or unreadable" state is therefore always MinValue with size 0.
            _modDate = DateTime.MinValue;
            _fileSize = 0;
        }

        /// <summary>
        /// Gets the file's modification date.
        /// </summary>
        /// <value>The modification date.</value>
        public DateTime ModificationDate
        {
            get
            {
                return _modDate;
            }
        }

        /// <summary>
        /// Gets the file's size.
        /// </summary>
        /// <value>The file's size.</value>
        public long FileSize
        {
            get
            {
                return _fileSize;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The text form joins path, write time and size as "path;time;size". For example, a
            // 2048-byte file gives "C:\a.txt;<round-trip time>;2048". IsModified compares two such
            // strings, so any change in any of the three parts counts as a modification.
            return string.Format("{0};{1:O};{2}",
                _filePath ?? string.Empty,
                _modDate,
                _fileSize);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the tracked file is modified since it was refreshed last time.
        /// </summary>
        /// <returns><c>true</c> if the tracked file has been modified since it was refreshed last time, otherwise <c>false</c>.</returns>
        public bool IsModified()
        {
            // A fresh instance reads the file's current state through the FilePath setter. This
            // instance keeps the values from its last refresh, so the two can differ.
            FileUniquenessData fdu = new FileUniquenessData(_filePath);
            // The path part of both strings is the same value, so only a differing write time or
            // size makes this return true. A file that was deleted, or that could not be read,
            // shows MinValue and size 0 here. That counts as modified unless the stored values
            // were already MinValue and 0.
            return !(string.Equals(this.ToString(),
                fdu.ToString(),
                StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sets the user-defined custom property value.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public void SetCustomProperty(string propName, object value)
        {
            // The dictionary is created on the first set. Keys ignore case, so "Name" and "name"
            // refer to one property.
            if (_customProps == null)
                _customProps = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            if (_customProps.ContainsKey(propName))
                _customProps[propName] = value;
            else
                _customProps.Add(propName, value);
        }

        /// <summary>
        /// Gets the user-defined custom property value.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <returns>User-defined custom property value.</returns>
        public object GetCustomProperty(string propName)
        {
            // Before any property is set, every lookup returns null. A property stored with the
            // value null looks the same as one that was never set.
            if (_customProps == null)
                return null;
            object obj = null;
            if (_customProps.TryGetValue(propName, out obj))
                return obj;
            else
                return null;
        }

        #endregion
    }
}
