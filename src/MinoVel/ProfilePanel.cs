/*
 * Builds a WinForms control that lists profiles in a drop-down and raises events so the host can
 * load, save, add or remove them. The combo box holds ProfilePanelItem entries. An optional
 * default entry sits at index 0, user profiles come next, and the fixed "new profile" entry is
 * last; user profiles are inserted just before it. Picking "new profile" prompts for a name,
 * checks it, and lets BeforeAddProfile veto it before inserting it. Remove goes through
 * BeforeRemoveProfile. _lastIndex remembers the last real selection so a cancelled prompt can
 * restore it, and EnableButtons runs on every index change so the buttons follow SelectedProfile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// A row of profile controls: a list of the saved profiles (the default profile first, a
    /// "new profile" entry last) with Load, Save and Remove buttons. The host does the loading and
    /// saving in its handlers and may veto adding or removing a profile.
    /// </summary>
    internal class ProfilePanel : UserControl
    {
        private readonly Label lblProfiles = new Label();
        private readonly ComboBox cboProfiles = new ComboBox();
        private readonly Button btnLoad = new Button();
        private readonly Button btnSave = new Button();
        private readonly Button btnRemove = new Button();
        /// <summary>
        /// Created once and added in the constructor; AddProfile and OnProfilePicked find it with
        /// IndexOf and insert user profiles before it, so it stays last.
        /// </summary>
        private readonly ProfilePanelItem _newProfileItem = new ProfilePanelItem(Resources._ProfilePanel_NewProfile, ProfilePanelItemType.NewProfile);
        private ProfilePanelItem _defaultProfileItem;
        private bool _showDefaultProfile;
        private string _customDefaultProfileTitle;
        private ToolTip _toolTip;
        /// <summary>
        /// Index of the last selection made through Select or a pick other than "new profile"; -1
        /// until then.
        /// </summary>
        private int _lastIndex = -1;

        public event EventHandler<CancellableProfileActionEventArgs> BeforeAddProfile;
        public event EventHandler<CancellableProfileActionEventArgs> BeforeRemoveProfile;
        public event EventHandler LoadButtonClick;
        public event EventHandler SaveButtonClick;

        public ProfilePanel()
        {
            lblProfiles.Text = Resources._ProfilePanel_Label;
            lblProfiles.AutoSize = true;
            cboProfiles.DropDownStyle = ComboBoxStyle.DropDownList;
            cboProfiles.Items.Add(_newProfileItem);
            cboProfiles.DisplayMember = "Text";
            // SelectionChangeCommitted fires only for user picks, not when code sets SelectedItem
            // or SelectedIndex, so Select and the restore in OnProfilePicked never reopen the name
            // prompt. SelectedIndexChanged fires for both kinds of change, so the buttons track
            // either.
            cboProfiles.SelectionChangeCommitted += (sender, e) => OnProfilePicked();
            cboProfiles.SelectedIndexChanged += (sender, e) => EnableButtons();

            InitButton(btnLoad, Resources._ProfilePanel_Load, (sender, e) => LoadButtonClick?.Invoke(this, EventArgs.Empty));
            InitButton(btnSave, Resources._ProfilePanel_Save, (sender, e) => SaveButtonClick?.Invoke(this, EventArgs.Empty));
            InitButton(btnRemove, Resources._ProfilePanel_Remove, (sender, e) => RemoveSelectedProfile());

            Controls.AddRange(new Control[] { lblProfiles, cboProfiles, btnLoad, btnSave, btnRemove });
            // The list holds only the "new profile" entry here, so SelectedProfile is null and all
            // three buttons start disabled.
            EnableButtons();
        }

        private static void InitButton(Button button, string text, EventHandler onClick)
        {
            button.Text = text;
            button.AutoSize = true;
            button.Click += onClick;
        }

        /// <summary>
        /// The text of the default profile's entry; null keeps the standard text.
        /// </summary>
        [DefaultValue(null)]
        public string CustomDefaultProfileTitle
        {
            get { return _customDefaultProfileTitle; }
            set
            {
                _customDefaultProfileTitle = value;
                // While the default entry is hidden, the title is only stored and is used once
                // ShowDefaultProfile turns on.
                if (_showDefaultProfile) SetDefaultProfileItem();
            }
        }

        [DefaultValue(false)]
        public bool ShowDefaultProfile
        {
            get { return _showDefaultProfile; }
            set
            {
                _showDefaultProfile = value;
                // The old default entry is removed before a new one is made, so setting true twice
                // still leaves a single entry at index 0.
                if (_defaultProfileItem != null) cboProfiles.Items.Remove(_defaultProfileItem);
                _defaultProfileItem = null;
                if (value) SetDefaultProfileItem();
                EnableButtons();
            }
        }

        [DefaultValue(null)]
        public ToolTip ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                // Null only clears the field, which makes ShowBalloon return without showing
                // anything.
                if (value == null) return;

                value.SetToolTip(btnLoad, Resources._ProfilePanel_LoadTooltip);
                value.SetToolTip(btnSave, Resources._ProfilePanel_SaveTooltip);
                value.SetToolTip(btnRemove, Resources._ProfilePanel_RemoveTooltip);
            }
        }

        /// <summary>
        /// The selected profile; null while none (or the "new profile" entry) is selected.
        /// </summary>
        [Browsable(false)]
        public ProfilePanelItem SelectedProfile
        {
            get
            {
                var item = cboProfiles.SelectedItem as ProfilePanelItem;
                return item == null || item.Type == ProfilePanelItemType.NewProfile ? null : item;
            }
        }

        /// <summary>
        /// Adds a user profile before the "new profile" entry; the first profile added is
        /// selected when nothing is.
        /// </summary>
        public void AddProfile(string name)
        {
            var item = new ProfilePanelItem(name, ProfilePanelItemType.UserProfile);
            if (cboProfiles.Items.Contains(item)) return;

            cboProfiles.Items.Insert(cboProfiles.Items.IndexOf(_newProfileItem), item);
            // Selects the new item only when no real profile is selected, such as on the first add
            // with only "new profile" listed; a selected default entry stays selected.
            if (SelectedProfile == null) Select(item);
        }

        public void ShowSavedTooltip()
        {
            ShowBalloon(btnSave, Resources._ProfilePanel_SettingsSavedTooltip_Title, Resources._ProfilePanel_SettingsSavedTooltip);
        }

        public void ShowLoadedTooltip()
        {
            ShowBalloon(btnLoad, Resources._ProfilePanel_SettingsLoadedTooltip_Title, Resources._ProfilePanel_SettingsLoadedTooltip);
        }

        private void ShowBalloon(Control control, string title, string text)
        {
            if (_toolTip == null) return;

            _toolTip.ToolTipTitle = title;
            // Places the balloon below the control's horizontal centre for 2500 ms, then resets
            // the title so it does not stay set on the shared ToolTip.
            _toolTip.Show(text, control, control.Width / 2, control.Height, 2500);
            _toolTip.ToolTipTitle = string.Empty;
        }

        private void SetDefaultProfileItem()
        {
            // Notes whether the old default entry was selected before it is removed, so its
            // replacement can take over that selection. The new entry is also selected when no
            // real profile is selected.
            bool selected = _defaultProfileItem != null && cboProfiles.SelectedItem == _defaultProfileItem;
            if (_defaultProfileItem != null) cboProfiles.Items.Remove(_defaultProfileItem);

            string text = string.IsNullOrEmpty(_customDefaultProfileTitle) ? Resources._ProfilePanel_DefaultProfileOptionText : _customDefaultProfileTitle;
            _defaultProfileItem = new ProfilePanelItem(text, ProfilePanelItemType.DefaultProfile);
            cboProfiles.Items.Insert(0, _defaultProfileItem);
            if (selected || SelectedProfile == null) Select(_defaultProfileItem);
        }

        private void Select(ProfilePanelItem item)
        {
            cboProfiles.SelectedItem = item;
            // Keeps the resulting index as the restore point; selecting null stores -1.
            _lastIndex = cboProfiles.SelectedIndex;
        }

        private void OnProfilePicked()
        {
            var item = cboProfiles.SelectedItem as ProfilePanelItem;
            // Any pick other than "new profile" just becomes the new restore point.
            if (item == null || item.Type != ProfilePanelItemType.NewProfile)
            {
                _lastIndex = cboProfiles.SelectedIndex;
                return;
            }

            // The "new profile" entry asks for a name; without one the old selection comes back.
            string name = AskNewProfileName();
            if (name == null)
            {
                // Guards against a stored index past the end of the list, for example 3 when only
                // 3 items remain; in that case nothing is selected.
                cboProfiles.SelectedIndex = _lastIndex < cboProfiles.Items.Count ? _lastIndex : -1;
                return;
            }
            var newItem = new ProfilePanelItem(name, ProfilePanelItemType.UserProfile);
            cboProfiles.Items.Insert(cboProfiles.Items.IndexOf(_newProfileItem), newItem);
            Select(newItem);
        }

        private string AskNewProfileName()
        {
            using (var dlg = new InputBox(false, false, false))
            {
                dlg.Title = Resources._ProfilePanel_NewProfile_PromptTitle;
                dlg.Prompt = Resources._ProfilePanel_NewProfile_PromptText;
                // Each invalid name shows a warning and reopens the dialog, as does a host veto;
                // only a result other than OK ends the loop, giving null.
                while (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string name = dlg.Answer.Trim();
                    string problem = null;
                    if (name.Length == 0) problem = Resources._ProfilePanel_ProfileNameInvalid;
                    else if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) problem = Resources._ProfilePanel_ProfileNameInvalidChars;
                    else if (cboProfiles.Items.Cast<ProfilePanelItem>().Any(i => i.Type != ProfilePanelItemType.NewProfile
                        && string.Equals(i.Text, name, StringComparison.CurrentCultureIgnoreCase))) problem = Resources._ProfilePanel_ProfileExists;
                    if (problem != null)
                    {
                        MessageBox.Show(this, problem, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }

                    var args = new CancellableProfileActionEventArgs(name);
                    BeforeAddProfile?.Invoke(this, args);
                    if (!args.Cancel) return name;
                }
            }
            return null;
        }

        private void RemoveSelectedProfile()
        {
            ProfilePanelItem item = SelectedProfile;
            // Only user profiles can be removed, which matches the rule EnableButtons uses for the
            // Remove button.
            if (item == null || item.Type != ProfilePanelItemType.UserProfile) return;

            var args = new CancellableProfileActionEventArgs(item.Text);
            BeforeRemoveProfile?.Invoke(this, args);
            if (args.Cancel) return;

            cboProfiles.Items.Remove(item);
            // Selects index 0 when anything besides "new profile" remains: the default entry if
            // shown, else the first user profile. With only "new profile" left, the selection is
            // cleared.
            Select(cboProfiles.Items.Count > 1 ? (ProfilePanelItem)cboProfiles.Items[0] : null);
        }

        private void EnableButtons()
        {
            ProfilePanelItem item = SelectedProfile;
            btnLoad.Enabled = btnSave.Enabled = item != null;
            btnRemove.Enabled = item != null && item.Type == ProfilePanelItemType.UserProfile;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int top = Padding.Top;
            int x = Padding.Left;
            // The label and, below, each button are centred vertically on the combo box's height.
            lblProfiles.Location = new Point(x, top + (cboProfiles.Height - lblProfiles.Height) / 2);
            x = lblProfiles.Right + lblProfiles.Margin.Right;
            // Reserves room for the three buttons plus one left margin each, all taken from
            // btnLoad's margin.
            int buttonsWidth = btnLoad.Width + btnSave.Width + btnRemove.Width + 3 * btnLoad.Margin.Left;
            // The combo box takes whatever width is left, but never less than 80. Example: client
            // width 400, no padding, x = 60, buttons 240 gives 400 − 0 − 60 − 240 = 100.
            cboProfiles.SetBounds(x, top, Math.Max(80, ClientSize.Width - Padding.Right - x - buttonsWidth), cboProfiles.Height);
            x = cboProfiles.Right;
            foreach (Button button in new[] { btnLoad, btnSave, btnRemove })
            {
                button.Location = new Point(x + button.Margin.Left, top + (cboProfiles.Height - button.Height) / 2);
                x = button.Right;
            }
        }
    }
}
