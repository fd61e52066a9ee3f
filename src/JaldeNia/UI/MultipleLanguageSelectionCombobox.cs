/*
 * A drop-down list combo box that opens a multi-language picker and shows the chosen languages as
 * one line of localized names joined by "; ". Item 0 is a fixed "none" entry, and item 1, when
 * present, holds the joined names and is selected. Opening the popup loads the current selection
 * into the box and resets its filter. Confirming closes the popup, and only if the box reported a
 * change since opening does it store the box's selection and raise Changed. Setting
 * LanguageInfoProvider or SelectedLanguages rebuilds the displayed item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.Languages;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    class MultipleLanguageSelectionCombobox : PopupComboBox
    {
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Copies the delegate to a local before the null check so the check and the call use the
        /// same value.
        /// </summary>
        protected virtual void OnChanged(EventArgs args)
        {
            EventHandler<EventArgs> handler = Changed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private MultipleLanguageSelectionBox _box;
        /// <summary>
        /// Set by the box's Changed event and cleared on each opening, so confirming without edits
        /// leaves SelectedLanguages untouched and raises no Changed.
        /// </summary>
        private bool _selectionsChanged;

        public MultipleLanguageSelectionCombobox()
        {
            // Must run before DropDownControl is assigned, because _box is null until this call.
            InitializeLanguageSelectionBox();

            DropDownStyle = ComboBoxStyle.DropDownList;

            DropDownControl = _box;

            // Index 0 is the "none" entry that UpdateSelectedLanguages falls back to.
            Items.Add(Resources.LanguageSelector_Language_None);

            SelectedIndex = 0;

            KeyDown += (sender, args) =>
            {
                if (args.KeyCode == Keys.Down)
                {
                    ShowDropDown();
                }
            };

            DropDown += (o, args) =>
            {
                _box.SelectedLanguages = SelectedLanguages;
                // Cleared after the selection is loaded, so only edits made while this popup is
                // open count toward Changed.
                _selectionsChanged = false;
                _box.ClearFilter();
                _box.SelectFirstLanguage();
            };

            SizeChanged += (sender, args) =>
            {
                DropDownPart.Width = _box.Width = Width;
            };

            FontChanged += (sender, args) =>
            {
                // The box always uses regular style, whatever bold or italic the combo box's font
                // has.
                _box.Font = new Font(Font, FontStyle.Regular);
            };
        }

        IExtendedLanguageInfoProvider _languageInfoProvider;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExtendedLanguageInfoProvider LanguageInfoProvider
        {
            get { return _languageInfoProvider; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                _languageInfoProvider = value;
                _box.LanguageInfoProvider = _languageInfoProvider;
                UpdateSelectedLanguages();
            }
        }

        List<string> _selectedLanguages;

        public List<string> SelectedLanguages
        {
            // A null field yields a new empty list that is not stored, so adding to it changes
            // nothing.
            get { return _selectedLanguages ?? new List<string>(); }
            set
            {
                _selectedLanguages = value ?? new List<string>();
                UpdateSelectedLanguages();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text { get { return base.Text; } private set { base.Text = value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ComboBoxStyle DropDownStyle { get { return base.DropDownStyle; } private set { base.DropDownStyle = value; } }

        private void InitializeLanguageSelectionBox()
        {
            _box = new MultipleLanguageSelectionBox();
            _box.Font = new Font(Font, FontStyle.Regular);
            _box.Size = new Size(Width, 250);
            _box.Confirmed += (sender, args) =>
            {
                DropDownPart.Close();
                if (_selectionsChanged)
                {
                    // Assigning through the property rebuilds the displayed item before Changed is
                    // raised.
                    SelectedLanguages = _box.SelectedLanguages;
                    OnChanged(new EventArgs());
                }
            };
            _box.Changed += (sender, args) =>
            {
                _selectionsChanged = true;
            };
            _box.Cancelled += (sender, args) =>
            {
                DropDownPart.Close();
            };
        }

        private void UpdateSelectedLanguages()
        {
            string selectionText = null;

            // Example: codes "en", "" and "fr" whose infos have the names English and French give
            // "English; French". Empty codes and codes with no info are skipped. If no provider is
            // set or no code resolves, the text stays null.
            if (SelectedLanguages.Count > 0 && _languageInfoProvider != null)
            {
                foreach (string code in SelectedLanguages)
                {
                    if (string.IsNullOrEmpty(code)) continue;
                    IExtendedLanguageInfo info = _languageInfoProvider.GetInfo(code);
                    if (info == null) continue;
                    if (selectionText == null)
                    {
                        selectionText = info.LocalizedName;
                    }
                    else
                    {
                        selectionText += "; " + info.LocalizedName;
                    }
                }
            }

            if (selectionText == null)
            {
                // Selects the "none" entry before removing item 1, so the selection never rests on
                // a removed item.
                SelectedIndex = 0;
                if (Items.Count > 1) Items.RemoveAt(1);
            }
            else
            {
                if (Items.Count > 1)
                {
                    // Reuses slot 1, so the list never holds more than two items.
                    Items[1] = selectionText;
                }
                else
                {
                    Items.Add(selectionText);
                }
                SelectedIndex = 1;
            }
        }
    }
}
