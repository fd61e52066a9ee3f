/*
 * Keeps an edited copy of the manager's hot keys, shown in one read-only row per built-in command;
 * the Set buttons, Reset and SetHotKey change only that copy. SaveShortcuts passes each differing
 * hot key to the BuiltInShortcutManager and stops at the first one the manager refuses.
 * HasUnsavedChanges compares the copy with the manager, and a close started by the user with
 * differences asks before discarding them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// The options dialogue: the built-in keyboard shortcuts, each set with the extended hot key
    /// dialogue and saved through the BuiltInShortcutManager, which puts them in effect at once.
    /// </summary>
    internal partial class ConfigurationDlg : Form, IAddinForm
    {
        private readonly BuiltInShortcutManager _shortcutManager;
        // the hot keys as edited, saved only by Save
        private readonly Dictionary<BuiltInShortcutCommand, HotKeyEx> _hotKeys;
        /// <summary>
        /// Filled by InitializeComponent; SetHotKey needs an entry for every command.
        /// </summary>
        private readonly Dictionary<BuiltInShortcutCommand, TextBox> _hotKeyBoxes = new Dictionary<BuiltInShortcutCommand, TextBox>();
        private readonly TabControl tabOptions = new TabControl();
        private readonly TabPage tabGeneral = new TabPage();
        private readonly GroupBox grpAccessibility = new GroupBox();
        private readonly TableLayoutPanel pnlShortcuts = new TableLayoutPanel();
        private readonly Button btnResetToDefaults = new Button();
        private readonly Button btnSave = new Button();
        private readonly Button btnCancel = new Button();

        public ConfigurationDlg(BuiltInShortcutManager builtInShortcutManager)
        {
            if (builtInShortcutManager == null) throw new ArgumentNullException("builtInShortcutManager");

            _shortcutManager = builtInShortcutManager;
            // The copy must exist before InitializeComponent, which builds one row per key and
            // calls SetHotKey.
            _hotKeys = _shortcutManager.Shortcuts.ToDictionary(s => s.Command, s => s.HotKey);
            InitializeComponent();
            LocalizeUi();

            btnResetToDefaults.Click += (sender, args) =>
            {
                // The keys are copied first because SetHotKey writes into the same dictionary.
                // Reset clears every hot key in the dialog only, until Save.
                foreach (var command in _hotKeys.Keys.ToList()) SetHotKey(command, default(HotKeyEx));
            };
            btnSave.Click += (sender, args) =>
            {
                // A refused save leaves the window open with the edits kept.
                if (SaveShortcuts()) Close();
            };
            btnCancel.Click += (sender, args) => Close();
            FormClosing += OnFormClosing;
            Load += (sender, args) =>
            {
                // Runs on Load, after InitializeComponent has set the size the centring uses.
                if (ParentApplicationWindowHandle != IntPtr.Zero)
                {
                    ControlLayoutHelpers.CenterFormToParentWindow(this, ParentApplicationWindowHandle);
                }
            };
        }

        /// <summary>Handle of the Word window the dialogue is centred on (zero: centred on the screen).</summary>
        public IntPtr ParentApplicationWindowHandle { get; set; }

        internal bool HasUnsavedChanges
        {
            // After a successful save the manager matches the copy, so the closing warning no
            // longer appears.
            get { return _shortcutManager.Shortcuts.Any(s => !s.HotKey.Equals(_hotKeys[s.Command])); }
        }

        /// <summary>Changes a command's hot key in the dialogue (empty for none); Save keeps it.</summary>
        internal void SetHotKey(BuiltInShortcutCommand command, HotKeyEx hotKey)
        {
            _hotKeys[command] = hotKey;
            _hotKeyBoxes[command].Text = hotKey.IsEmpty ? "" : hotKey.ToPersistableString();
        }

        /// <summary>
        /// Saves the changed hot keys and registers the add-in's shortcuts again. False, with a
        /// message, when a hot key is refused because another built-in command has it.
        /// </summary>
        internal bool SaveShortcuts()
        {
            // The differing commands are listed before any SetShortcut changes the values this
            // filter reads. If a later command is refused, the earlier ones stay saved.
            foreach (var shortcut in _shortcutManager.Shortcuts.Where(s => !s.HotKey.Equals(_hotKeys[s.Command])).ToList())
            {
                if (!_shortcutManager.SetShortcut(shortcut.Command, _hotKeys[shortcut.Command]))
                {
                    MessageBox.Show(this, Properties.Resources._Std_Prompt_IsBuiltInShortcut, Properties.Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            OnShortcutsSaved();
            return true;
        }

        /// <summary>The add-in registers its shortcuts again (AddinModuleLinks.cs).</summary>
        partial void OnShortcutsSaved();

        private void OnSetShortcutClick(BuiltInShortcutCommand command)
        {
            using (var dlg = new SetHotKeyExtendedDlg(true, false))
            {
                dlg.Text = Properties.Resources._WinTitle_KeyboardShortcut;
                dlg.HotKey = _hotKeys[command];
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // A null result from the dialog means no shortcut and becomes the empty hot
                    // key.
                    SetHotKey(command, dlg.HotKey ?? default(HotKeyEx));
                }
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user ask; choosing OK closes and drops the edits.
            if (e.CloseReason == CloseReason.UserClosing && HasUnsavedChanges
                && MessageBox.Show(this, Properties.Resources.ConfigurationDlg_Warning_UnsavedChanges, Properties.Resources.AppTitle,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each label's text is looked up by a resource name built from the command, for example
        /// ConfigurationDlg_ParamLabel_FocusActiveToolPanel; the group grows by 32 pixels per
        /// command, so one command gives a height of 72.
        /// </summary>
        private void InitializeComponent()
        {
            pnlShortcuts.Dock = DockStyle.Fill;
            pnlShortcuts.ColumnCount = 3;
            pnlShortcuts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnlShortcuts.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            pnlShortcuts.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            foreach (var command in _hotKeys.Keys.ToList())
            {
                var cmd = command;
                var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Properties.Resources.ResourceManager.GetString("ConfigurationDlg_ParamLabel_" + cmd) };
                var box = new TextBox { ReadOnly = true, Anchor = AnchorStyles.Left | AnchorStyles.Right };
                var button = new Button { AutoSize = true, Text = Properties.Resources.ConfigurationDlg_Button_ShortcutSet };
                button.Click += (sender, args) => OnSetShortcutClick(cmd);
                _hotKeyBoxes.Add(cmd, box);
                pnlShortcuts.Controls.AddRange(new Control[] { label, box, button });
                SetHotKey(cmd, _hotKeys[cmd]);
            }

            grpAccessibility.Dock = DockStyle.Top;
            grpAccessibility.Height = 40 + 32 * _hotKeys.Count;
            grpAccessibility.Controls.Add(pnlShortcuts);
            tabGeneral.Padding = new Padding(8);
            tabGeneral.Controls.Add(grpAccessibility);
            tabOptions.TabPages.Add(tabGeneral);
            // The window gets its size first: the anchored tab control would grow with a later resize.
            ClientSize = new Size(480, 260);
            tabOptions.SetBounds(8, 8, 464, 200);
            tabOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            var buttons = new[] { btnResetToDefaults, btnSave, btnCancel };
            foreach (var button in buttons)
            {
                button.AutoSize = true;
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            }
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnSave, btnResetToDefaults });

            Controls.Add(tabOptions);
            Controls.Add(pnlButtons);
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void LocalizeUi()
        {
            Text = Properties.Resources.ConfigurationDlg_Title;
            tabGeneral.Text = Properties.Resources.ConfigurationDlg_Tab_General;
            grpAccessibility.Text = Properties.Resources.ConfigurationDlg_Group_Accessibility;
            btnResetToDefaults.Text = Properties.Resources.ConfigurationDlg_Button_ResetToDefaults;
            btnSave.Text = Properties.Resources.Button_Save;
            btnCancel.Text = Properties.Resources.Button_Cancel;
        }
    }
}
