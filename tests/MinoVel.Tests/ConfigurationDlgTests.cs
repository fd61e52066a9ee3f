/*
 * Drives ConfigurationDlg over a BuiltInShortcutManager. A hot key entered in the dialog only
 * reaches the module after SaveShortcuts, and clearing it and saving unregisters it. The dialog's
 * set-shortcut buttons must be laid out inside its client area. Registry state touched by the
 * first test is restored afterwards, and Descendants is shared with other test classes to walk
 * control trees.
 */
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using Xunit;

namespace MinoVel.Tests
{
	public class ConfigurationDlgTests
	{
		[Fact]
		public void ChangedShortcutTakesEffectOnlyWhenSaved()
		{
			const string valueName = "BuiltInShortcutFocusActiveToolPanel";
			var saved = Registry.GetValue("HKEY_CURRENT_USER\\" + AppProperties.GeneralSettingsRegKeyPath, valueName, null);
			try
			{
				using (var module = new ADXAddinModule())
				{
					var slots = Enumerable.Range(0, 5).Select(i => new ADXKeyboardShortcut(module.GetContainer())).ToList();
					var manager = new BuiltInShortcutManager(module, slots);
					// Clears any hot key left in the registry, so the dialog starts with no
					// shortcut for this command.
					manager.SetShortcut(BuiltInShortcutCommand.FocusActiveToolPanel, default(HotKeyEx));
					var hotKey = new HotKeyEx(Keys.F8, false, true, true, false);
					using (var dlg = new ConfigurationDlg(manager))
					{
						dlg.SetHotKey(BuiltInShortcutCommand.FocusActiveToolPanel, hotKey);
						Assert.True(dlg.HasUnsavedChanges);
						// Flags false, true, true correspond to Alt+Shift here; until
						// SaveShortcuts runs, the module must not handle the key.
						Assert.False(module.PressShortcut("Alt+Shift+F8"));

						Assert.True(dlg.SaveShortcuts());
						Assert.False(dlg.HasUnsavedChanges);
						Assert.True(module.HandleShortcuts && module.PressShortcut("Alt+Shift+F8"));
						// Read back as AddinModule does when it starts.
						Assert.True(new BuiltInShortcutManager(module, slots).IsShortcutRegistered(hotKey));

						dlg.SetHotKey(BuiltInShortcutCommand.FocusActiveToolPanel, default(HotKeyEx));
						Assert.True(dlg.SaveShortcuts());
						Assert.False(module.PressShortcut("Alt+Shift+F8"));
						Assert.False(new BuiltInShortcutManager(module, slots).HasActiveShortcuts());
					}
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

		[Fact]
		public void SetShortcutButtonsLieInsideTheWindow()
		{
			using (var module = new ADXAddinModule())
			using (var dlg = new ConfigurationDlg(new BuiltInShortcutManager(module,
				Enumerable.Range(0, 5).Select(i => new ADXKeyboardShortcut(module.GetContainer())).ToList())))
			{
				// Showing the form and pumping messages lets layout run before any bounds are
				// measured.
				dlg.Show();
				Application.DoEvents();
				var buttons = Descendants(dlg).OfType<Button>().Where(b => b.Text == Properties.Resources.ConfigurationDlg_Button_ShortcutSet).ToList();
				Assert.NotEmpty(buttons);
				foreach (var button in buttons)
				{
					// Converts each button's bounds to the dialog's client coordinates, whatever
					// container it is nested in, so the containment check works at any depth.
					var bounds = dlg.RectangleToClient(button.RectangleToScreen(button.ClientRectangle));
					Assert.True(dlg.ClientRectangle.Contains(bounds), bounds + " outside " + dlg.ClientRectangle);
				}
			}
		}

		/// <summary>
		/// Pre-order walk: each child is yielded before its own descendants, recursively through
		/// all nested containers.
		/// </summary>
		internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
