/*
 * Keeps a list of selected language codes and shows the provider's languages as a checked list,
 * narrowed by a filter text. The list is rebuilt from the provider whenever the filter, the
 * provider or the whole selection changes, and each item's check state is taken from the
 * selection. User checks in the list update the selection and raise Changed. The _filling flag
 * makes ItemCheck ignore check states set during a rebuild. Confirmed and Cancelled come from the
 * OK and Cancel buttons or from Enter and Escape; the box only raises them and does not close
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Languages;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// The pop-up part of MultipleLanguageSelectionCombobox: a filter box over a checked list of
    /// the provider's languages, the selection's names, and OK, Cancel and Clear selection.
    /// </summary>
    internal class MultipleLanguageSelectionBox : UserControl
    {
        private readonly Label lblFilter = new Label();
        private readonly TextBox txtFilter = new TextBox();
        private readonly CheckedListBox lstLanguages = new CheckedListBox();
        private readonly Label lblSelected = new Label();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private readonly Button btnClear = new Button();
        /// <summary>
        /// Selected codes in the order they were checked. It includes codes the filter currently
        /// hides, so narrowing the filter never drops a selection.
        /// </summary>
        private readonly List<string> _selected = new List<string>();
        private IExtendedLanguageInfoProvider _languageInfoProvider;
        /// <summary>
        /// True only while FillList runs, so OnItemCheck ignores check states applied by the
        /// rebuild.
        /// </summary>
        private bool _filling;

        public event EventHandler<EventArgs> Confirmed;
        public event EventHandler<EventArgs> Cancelled;
        public event EventHandler<EventArgs> Changed;

        public MultipleLanguageSelectionBox()
        {
            BorderStyle = BorderStyle.FixedSingle;
            lblFilter.Text = Resources.LanguageSelector_Filter_Label_Text;
            lblFilter.AutoSize = true;
            // Every filter edit rebuilds the list from the provider.
            txtFilter.TextChanged += (sender, e) => FillList();
            txtFilter.KeyDown += (sender, e) =>
            {
                // Down moves the focus from the filter into the list, but only when the list has
                // something to focus.
                if (e.KeyCode == Keys.Down && lstLanguages.Items.Count > 0) { lstLanguages.Focus(); e.Handled = true; }
            };
            lstLanguages.CheckOnClick = true;
            lstLanguages.IntegralHeight = false;
            lstLanguages.DisplayMember = "LocalizedName";
            lstLanguages.ItemCheck += OnItemCheck;
            lblSelected.AutoEllipsis = true;

            btnOK.Text = Resources.LanguageSelector_OK_Text;
            btnOK.Click += (sender, e) => Confirmed?.Invoke(this, EventArgs.Empty);
            btnCancel.Text = Resources.LanguageSelector_Cancel_Text;
            btnCancel.Click += (sender, e) => Cancelled?.Invoke(this, EventArgs.Empty);
            btnClear.Text = Resources.LanguageSelector_ClearSelection_Text;
            btnClear.AutoSize = true;
            // Clears hidden codes too, then rebuilds so the shown items come back unchecked
            // without per-item ItemCheck handling.
            btnClear.Click += (sender, e) =>
            {
                _selected.Clear();
                FillList();
                OnSelectionChanged();
            };

            Controls.AddRange(new Control[] { lblFilter, txtFilter, lstLanguages, lblSelected, btnOK, btnCancel, btnClear });
            // With nothing selected yet, the label shows only its prefix.
            UpdateSelectedLabel();
        }

        public IExtendedLanguageInfoProvider LanguageInfoProvider
        {
            get { return _languageInfoProvider; }
            // The list can only be filled once a provider is set; until then it stays empty.
            set { _languageInfoProvider = value; FillList(); }
        }

        /// <summary>
        /// The codes of the checked languages, in the order they were checked.
        /// </summary>
        public List<string> SelectedLanguages
        {
            // Returns a copy, so callers cannot change the selection without going through the
            // setter.
            get { return new List<string>(_selected); }
            set
            {
                _selected.Clear();
                // Drops null or empty codes and duplicates, keeping the first occurrence. For
                // example, {"de", "", "fr", "de"} becomes ["de", "fr"]. The setter does not raise
                // Changed.
                if (value != null) _selected.AddRange(value.Where(c => !string.IsNullOrEmpty(c)).Distinct());
                FillList();
                UpdateSelectedLabel();
            }
        }

        public void ClearFilter()
        {
            txtFilter.Text = string.Empty;
        }

        public void SelectFirstLanguage()
        {
            // Highlights the first item but leaves the keyboard focus in the filter box.
            if (lstLanguages.Items.Count > 0) lstLanguages.SelectedIndex = 0;
            txtFilter.Focus();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter and Escape are consumed anywhere inside the box, including in the list and the
            // filter.
            if (keyData == Keys.Escape) { Cancelled?.Invoke(this, EventArgs.Empty); return true; }
            if (keyData == Keys.Enter) { Confirmed?.Invoke(this, EventArgs.Empty); return true; }
            return base.ProcessDialogKey(keyData);
        }

        private void FillList()
        {
            _filling = true;
            lstLanguages.BeginUpdate();
            lstLanguages.Items.Clear();
            if (_languageInfoProvider != null)
            {
                // A language matches when its localized name contains the trimmed filter, ignoring
                // case in the current culture, or when its code equals the filter ignoring case.
                // An empty filter matches all languages, which are sorted by localized name.
                string filter = txtFilter.Text.Trim();
                foreach (IExtendedLanguageInfo info in _languageInfoProvider.GetAll()
                    .Where(l => filter.Length == 0 || (l.LocalizedName ?? string.Empty).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0
                        || string.Equals(l.Code, filter, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(l => l.LocalizedName, StringComparer.CurrentCultureIgnoreCase))
                {
                    lstLanguages.Items.Add(info, _selected.Contains(info.Code));
                }
            }
            lstLanguages.EndUpdate();
            _filling = false;
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_filling) return;

            // ItemCheck fires before the item's state changes, so e.NewValue is used rather than
            // the list's checked items. Removing first avoids duplicates and moves a re-checked
            // code to the end of the order.
            string code = ((IExtendedLanguageInfo)lstLanguages.Items[e.Index]).Code;
            _selected.Remove(code);
            if (e.NewValue == CheckState.Checked) _selected.Add(code);
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            UpdateSelectedLabel();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateSelectedLabel()
        {
            // Codes the provider does not know, or all codes when there is no provider, are left
            // out of the label but stay selected.
            IEnumerable<string> names = _selected.Select(c => _languageInfoProvider == null ? null : _languageInfoProvider.GetInfo(c))
                .Where(i => i != null).Select(i => i.LocalizedName);
            lblSelected.Text = Resources.LanguageSelector_SelectedLanguages_Label + " " + string.Join("; ", names);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // The filter row sits at the top and the buttons at the bottom, with the selection
            // label 22 pixels above the buttons. The list fills the space between them, but is
            // never narrower than 40 or shorter than 20 pixels.
            int w = ClientSize.Width - 8;
            lblFilter.Location = new Point(4, 4 + (txtFilter.Height - lblFilter.Height) / 2);
            txtFilter.SetBounds(lblFilter.Right + 4, 4, System.Math.Max(40, ClientSize.Width - lblFilter.Right - 8), txtFilter.Height);
            int buttonsTop = ClientSize.Height - btnOK.Height - 4;
            lblSelected.SetBounds(4, buttonsTop - 22, w, 18);
            lstLanguages.SetBounds(4, txtFilter.Bottom + 4, w, System.Math.Max(20, lblSelected.Top - txtFilter.Bottom - 8));
            btnClear.Location = new Point(4, buttonsTop);
            // OK and Cancel are right-aligned with Cancel outermost; Clear sits on the left.
            btnCancel.Location = new Point(ClientSize.Width - 4 - btnCancel.Width, buttonsTop);
            btnOK.Location = new Point(btnCancel.Left - 4 - btnOK.Width, buttonsTop);
        }
    }
}
