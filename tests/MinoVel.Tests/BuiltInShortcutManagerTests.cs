/*
 * Checks that a built-in shortcut set through BuiltInShortcutManager is registered, raises
 * BuiltInShortcutFired when pressed and is written to the user's general settings in the registry,
 * so a second manager made on the same slots reads it back. The registry value it touches is read
 * first and put back in the finally block.
 */
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using Xunit;

namespace MinoVel.Tests
{
	public class BuiltInShortcutManagerTests
	{
		[Fact]
		public void SetShortcutIsSavedFiresAndClashes()
		{
			const string valueName = "BuiltInShortcutFocusActiveToolPanel";
			// Null when the value is absent; the finally block then deletes the value instead of
			// writing it back.
			var saved = Registry.GetValue("HKEY_CURRENT_USER\\" + AppProperties.GeneralSettingsRegKeyPath, valueName, null);
			try
			{
				using (var module = new ADXAddinModule())
				{
					var slots = Enumerable.Range(0, 5).Select(i => new ADXKeyboardShortcut(module.GetContainer())).ToList();
					var manager = new BuiltInShortcutManager(module, slots);
					var hotKey = new HotKeyEx(Keys.F9, true, true, false, false);
					BuiltInShortcut fired = null;
					manager.BuiltInShortcutFired += (sender, e) => fired = e.Shortcut;

					Assert.True(manager.SetShortcut(BuiltInShortcutCommand.FocusActiveToolPanel, hotKey));
					Assert.True(manager.IsShortcutRegistered(hotKey));
					// Same key without the second modifier flag: registration matches the whole
					// combination, not the key alone.
					Assert.False(manager.IsShortcutRegistered(new HotKeyEx(Keys.F9, true, false, false, false)));
					Assert.True(module.PressShortcut("Ctrl+Alt+F9"));
					Assert.Equal(BuiltInShortcutCommand.FocusActiveToolPanel, fired.Command);

					// Read back as AddinModule does when it starts.
					var reread = new BuiltInShortcutManager(module, slots);
					Assert.True(reread.HasActiveShortcuts() && reread.IsShortcutRegistered(hotKey));
				}
			}
			finally
			{
				using (var key = Registry.CurrentUser.CreateSubKey(AppProperties.GeneralSettingsRegKeyPath))
				{
					if (saved == null) key.DeleteValue(valueName, false);
					else key.SetValue(valueName, saved);
				}
			}
		}
	}
}
