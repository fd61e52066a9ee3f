using System;
using System.Collections.Generic;
using System.Linq;
using AddinExpress.MSO;
using Microsoft.Win32;

namespace MinoVel
{
    /// <summary>The add-in's commands that have a keyboard shortcut of their own, set in the options.</summary>
    internal enum BuiltInShortcutCommand
    {
        FocusActiveToolPanel
    }

    /// <summary>A built-in command with its hot key (empty when it has none).</summary>
    internal class BuiltInShortcut
    {
        public BuiltInShortcut(BuiltInShortcutCommand command, HotKeyEx hotKey)
        {
            Command = command;
            HotKey = hotKey;
        }

        public BuiltInShortcutCommand Command { get; }
        public HotKeyEx HotKey { get; internal set; }
    }

    internal class BuiltInShortcutFiredEventArgs : EventArgs
    {
        public BuiltInShortcutFiredEventArgs(BuiltInShortcut shortcut)
        {
            Shortcut = shortcut;
        }

        public BuiltInShortcut Shortcut { get; }
    }

    /// <summary>
    /// Keeps the built-in shortcuts: reads them from the general settings, binds each to one of the
    /// keyboard shortcuts AddinModule preallocates for them, and raises BuiltInShortcutFired when
    /// Word passes one on. A hot key belongs to one command at most.
    /// </summary>
    internal partial class BuiltInShortcutManager
    {
        private const string RegValueNamePrefix = "BuiltInShortcut";

        private readonly ADXAddinModule _addinModule;
        private readonly List<ADXKeyboardShortcut> _slots;
        private readonly List<BuiltInShortcut> _shortcuts;

        /// <summary>
        /// Binds the commands in order to the given preallocated shortcuts, which must be at least
        /// as many as the commands.
        /// </summary>
        internal BuiltInShortcutManager(ADXAddinModule addinModule, IList<ADXKeyboardShortcut> preallocatedShortcuts)
        {
            if (addinModule == null) throw new ArgumentNullException("addinModule");
            if (preallocatedShortcuts == null) throw new ArgumentNullException("preallocatedShortcuts");

            _addinModule = addinModule;
            _shortcuts = Enum.GetValues(typeof(BuiltInShortcutCommand)).Cast<BuiltInShortcutCommand>()
                .Select(command => new BuiltInShortcut(command, ReadHotKey(command))).ToList();
            if (preallocatedShortcuts.Count < _shortcuts.Count)
                throw new ArgumentException("Fewer preallocated shortcuts than built-in commands.", "preallocatedShortcuts");

            _slots = preallocatedShortcuts.ToList();
            foreach (var slot in _slots)
            {
                slot.Action += OnSlotAction;
            }
            UpdateSlots();
        }

        public event EventHandler<BuiltInShortcutFiredEventArgs> BuiltInShortcutFired;

        public IList<BuiltInShortcut> Shortcuts
        {
            get { return _shortcuts.AsReadOnly(); }
        }

        public bool HasActiveShortcuts()
        {
            return _shortcuts.Any(s => !s.HotKey.IsEmpty);
        }

        /// <summary>True when a built-in command has the hot key (an empty one never clashes).</summary>
        public bool IsShortcutRegistered(HotKeyEx hotKey)
        {
            return !hotKey.IsEmpty && _shortcuts.Any(s => s.HotKey.Equals(hotKey));
        }

        /// <summary>
        /// Gives the command a new hot key (empty for none), saved in the settings and in effect at
        /// once. Refused, with false, when another built-in command has the hot key.
        /// </summary>
        public bool SetShortcut(BuiltInShortcutCommand command, HotKeyEx hotKey)
        {
            if (!hotKey.IsEmpty && _shortcuts.Any(s => s.Command != command && s.HotKey.Equals(hotKey)))
                return false;

            _shortcuts.First(s => s.Command == command).HotKey = hotKey;
            using (var key = Registry.CurrentUser.CreateSubKey(AppProperties.GeneralSettingsRegKeyPath))
            {
                key.SetValue(RegValueNamePrefix + command, hotKey.ToPersistableString(), RegistryValueKind.String);
            }
            UpdateSlots();
            if (HasActiveShortcuts())
            {
                _addinModule.HandleShortcuts = true;
            }
            return true;
        }

        private static HotKeyEx ReadHotKey(BuiltInShortcutCommand command)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(AppProperties.GeneralSettingsRegKeyPath))
            {
                HotKeyEx hotKey;
                var text = key == null ? null : key.GetValue(RegValueNamePrefix + command) as string;
                return HotKeyEx.TryParse(text, out hotKey) ? hotKey : default(HotKeyEx);
            }
        }

        private void UpdateSlots()
        {
            for (int i = 0; i < _slots.Count; i++)
            {
                var hotKey = i < _shortcuts.Count ? _shortcuts[i].HotKey : default(HotKeyEx);
                _slots[i].ShortcutText = hotKey.ToPersistableString();
                _slots[i].SupportedApps = ADXOfficeHostApp.ohaWord;
                _slots[i].Enabled = !hotKey.IsEmpty;
            }
        }

        private void OnSlotAction(object sender)
        {
            int index = _slots.IndexOf(sender as ADXKeyboardShortcut);
            if (index < 0 || index >= _shortcuts.Count || _shortcuts[index].HotKey.IsEmpty)
                return;

            var handler = BuiltInShortcutFired;
            if (handler != null)
            {
                handler(this, new BuiltInShortcutFiredEventArgs(_shortcuts[index]));
            }
        }
    }
}
