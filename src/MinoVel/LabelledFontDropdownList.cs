/*
 * Fills an editable drop-down with the priority font names followed by the installed font
 * families. While the list is rebuilt, the text shown in the box is preserved. The list is built
 * once in the constructor and rebuilt, with a fresh read of the installed fonts, on each
 * SetPriorityFontList.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// A labelled list of the installed font families, with a set of priority fonts at its top. A
    /// name that is not installed can be typed.
    /// </summary>
    internal class LabelledFontDropdownList : LabelledControlBase
    {
        private readonly ComboBox _comboBox;
        private List<string> _priorityFonts = new List<string>();

        public LabelledFontDropdownList() : this(new ComboBox())
        {
        }

        private LabelledFontDropdownList(ComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
            // The DropDown style lets a name be typed that is not in the list, and typing is
            // completed from the listed names.
            _comboBox.DropDownStyle = ComboBoxStyle.DropDown;
            _comboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            _comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            FillItems();
        }

        public string SelectedFontName
        {
            get { return _comboBox.Text; }
            set { _comboBox.Text = value ?? string.Empty; }
        }

        public void SetPriorityFontList(List<string> priorityFonts)
        {
            // Null clears the priority fonts rather than leaving a null list for FillItems.
            _priorityFonts = priorityFonts ?? new List<string>();
            FillItems();
        }

        private void FillItems()
        {
            // Clearing the items can change the box's text, so the text is saved here and restored
            // at the end.
            string selected = _comboBox.Text;
            List<string> installed;
            using (var fonts = new InstalledFontCollection())
            {
                // The names are copied out before the font collection is disposed.
                installed = fonts.Families.Select(f => f.Name).ToList();
            }
            _comboBox.BeginUpdate();
            _comboBox.Items.Clear();
            // Priority names come first in their own order, including any that are not installed,
            // and then come the other installed names. For example, priority {Arial, Foo} with
            // installed {Calibri, Arial} gives Arial, Foo, Calibri.
            foreach (string name in _priorityFonts.Concat(installed.Except(_priorityFonts)).Distinct())
            {
                _comboBox.Items.Add(name);
            }
            _comboBox.EndUpdate();
            _comboBox.Text = selected;
        }
    }
}
