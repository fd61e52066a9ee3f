/*
 * Shows installed font family names in a drop-down list that is filled the first time the control
 * gets focus. Until some instance has loaded the system list, the SelectedFontName setter keeps
 * the assigned name as the only item. This lets a selection show without listing the fonts. On
 * first focus, LoadFonts builds the list from optional priority names followed by the sorted
 * system families, which are cached in a static field. It keeps the earlier selection by finding
 * it or inserting it. After that, the setter finds a name with a case-insensitive scan or inserts
 * it in sorted position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;


namespace MinoVel
{
    class FontComboBox : ComboBox
    {
        #region Declarations

        /// <summary>
        /// Set when the first load starts; after that LoadFonts returns at once and
        /// SetPriorityFontList is ignored.
        /// </summary>
        private bool _isFontListLoaded;
        /// <summary>
        /// Static, so every instance shares the enumerated, sorted names; null until some instance
        /// runs LoadFonts.
        /// </summary>
        private static List<string> _systemFontList;
        /// <summary>
        /// Names shown ahead of the system fonts, in the given order; the reference is stored as
        /// passed.
        /// </summary>
        private List<string> _priorityFonts;

        #endregion


        #region Constructor

        public FontComboBox()
        {
            // Users can only pick existing items, so every selection comes from Items.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        #endregion


        #region Properties

        public string SelectedFontName
        {
            get
            {
                if (SelectedIndex >= 0)
                {
                    return Items[SelectedIndex].ToString();
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    SelectedIndex = -1;
                    return;
                }

                string fontName = value.Trim();

                // Before any instance has loaded the shared list, the assigned name becomes the
                // control's single item.
                if (_systemFontList == null)
                {
                    if (Items.Count > 0)
                    {
                        Items.Clear();
                    }
                    Items.Add(fontName);
                    SelectedIndex = 0;
                    return;
                }

                int index = 0;
                bool found = false;
                // The scan checks every item for a case-insensitive match and places a new name
                // after the last smaller one. With Arial, Calibri and value "Bahnschrift", index ends as 1.
                for (int i = 0; i < Items.Count; i++)
                {
                    int comparison = string.Compare(Items[i].ToString(), fontName, StringComparison.OrdinalIgnoreCase);
                    if (comparison < 0)
                    {
                        index = i + 1;
                        continue;
                    }
                    else if (comparison == 0)
                    {
                        SelectedIndex = i;
                        found = true;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                if (!found)
                {
                    Items.Insert(index, fontName);
                    SelectedIndex = index;
                }
            }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Only a load that has not yet happened sees this, since LoadFonts runs once.
        /// </summary>
        public void ClearPriorityFontList()
        {
            _priorityFonts = null;
        }

        /// <summary>
        /// Has no effect once fonts are loaded.
        /// </summary>
        public void SetPriorityFontList(List<string> priorityFonts)
        {
            if (_isFontListLoaded) { return; }
            _priorityFonts = priorityFonts;
        }

        #endregion


        #region Overriden methods

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Fonts are listed on first focus rather than at construction.
            LoadFonts();
        }

        #endregion


        #region Private methods

        private List<string> GetSystemFontList()
        {
            if (_systemFontList == null)
            {
                _systemFontList = FontFamily.Families.Select(family => family.Name).ToList();
                // This case-insensitive order is what the binary search in LoadFonts depends on.
                _systemFontList.Sort(StringComparer.OrdinalIgnoreCase);
            }
            return _systemFontList;
        }

        private void LoadFonts()
        {
            if (_isFontListLoaded)
            {
                return;
            }
            // Set before the work, so a load that throws is not retried.
            _isFontListLoaded = true;

            try
            {
                BeginUpdate();

                string selectedFontName = this.SelectedFontName;
                // Removes the placeholder item; the selected name is found again or re-added in
                // the full list below.
                if (selectedFontName != string.Empty)
                {
                    Items.Clear();
                }

                // A copy, so inserting priority and selected names leaves the shared cache
                // unchanged.
                List<string> fontList = new List<string>(GetSystemFontList());
                if (_priorityFonts != null)
                {
                    for (int i = 0; i < _priorityFonts.Count; i++)
                    {
                        fontList.Insert(i, _priorityFonts[i]);
                    }
                }

                // With no earlier selection, the first entry is selected.
                int selectedIndex = 0;
                if (selectedFontName != string.Empty)
                {
                    int priorityCount = _priorityFonts != null ? _priorityFonts.Count : 0;
                    // Priority names are unsorted, so they are searched linearly; only the sorted
                    // system part after them is binary-searched.
                    int index = fontList.FindIndex(0, priorityCount, f => string.Equals(f, selectedFontName, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        index = fontList.BinarySearch(priorityCount, fontList.Count - priorityCount, selectedFontName, StringComparer.OrdinalIgnoreCase);
                    }
                    if (index < 0)
                    {
                        // A miss gives the complement of the insertion point in the whole list.
                        // With two priority names and Arial and Calibri at 2 and 3, "Bahnschrift"
                        // gives ~3, so it is inserted and selected at 3.
                        selectedIndex = ~index;
                        fontList.Insert(selectedIndex, selectedFontName);
                    }
                    else
                    {
                        selectedIndex = index;
                    }
                }

                Items.AddRange(fontList.ToArray());
                SelectedIndex = selectedIndex;
            }
            finally
            {
                // Runs in finally so repainting resumes even if loading throws.
                EndUpdate();
            }
        }

        #endregion
    }
}
