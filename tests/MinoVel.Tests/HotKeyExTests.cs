/*
 * Checks HotKeyEx text persistence and how AppHelpers.ValidateHotKeyEx accepts or refuses key and
 * modifier combinations.
 */
using System.Windows.Forms;
using Xunit;

namespace MinoVel.Tests
{
	public class HotKeyExTests
	{
		[Fact]
		public void PersistedTextRoundTrips()
		{
			// From the assertions below, the second, third and fourth arguments are Ctrl, Alt and
			// Shift.
			var hotKey = new HotKeyEx(Keys.NumPad0, true, false, true, false);
			Assert.Equal("Ctrl+Shift+NumPad0", hotKey.ToPersistableString());
			// Parsing ignores case and modifier order, so this text gives back the key built
			// above.
			Assert.True(HotKeyEx.TryParse("shift+CTRL+numpad0", out var parsed));
			Assert.Equal(hotKey, parsed);
			// Digit keys are written as the bare digit, and "7" parses back to D7.
			Assert.Equal("Alt+7", new HotKeyEx(Keys.D7, false, true, false, false).ToPersistableString());
			Assert.True(HotKeyEx.TryParse("Alt+7", out parsed) && parsed.KeyCode == Keys.D7);
			// Empty text is a valid, empty hot key. An unknown modifier fails the parse.
			Assert.True(HotKeyEx.TryParse("", out parsed) && parsed.IsEmpty);
			Assert.False(HotKeyEx.TryParse("Ctrl+Hyper+F5", out parsed));
		}

		[Fact]
		public void ValidationRefusesCharacterKeysWithoutCtrl()
		{
			Assert.False(AppHelpers.ValidateHotKeyEx(null, false, true));
			Assert.False(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.F5, false, false, false, false), false, false));
			// F5 with no modifier is accepted only when the third argument is true.
			Assert.True(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.F5, false, false, false, false), false, true));
			// A letter key is refused without Ctrl, even with that flag and even with Alt or Shift
			// alone.
			Assert.False(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.K, false, false, false, false), false, true));
			Assert.False(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.K, false, true, false, false), false, false));
			Assert.False(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.K, false, false, true, false), false, false));
			Assert.True(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.K, true, false, false, false), false, false));
			// Escape is refused even with Ctrl.
			Assert.False(AppHelpers.ValidateHotKeyEx(new HotKeyEx(Keys.Escape, true, false, false, false), false, false));
		}
	}
}
