/*
 * Checks that HotKey round-trips through its persisted text. It also covers how unreadable text is
 * refused and how keys become SendKeys codes.
 */
using System.Windows.Forms;
using JaldeNia.UI;
using Xunit;

namespace MinoVel.Tests
{
	public class HotKeyTests
	{
		[Fact]
		public void HotKeyRoundTripsThroughItsPersistedText()
		{
			var hotKey = new HotKey { Control = true, Shift = true, KeyCode = Keys.D1 };
			// Modifiers are written Ctrl then Shift, and D1 is written as "1". Equality compares
			// values, so the key rebuilt from the text equals the original.
			Assert.Equal("Ctrl+Shift+1", hotKey.ToPersistableString());
			Assert.Equal(hotKey, new HotKey(hotKey.ToPersistableString()));
			var numPad = new HotKey { Alt = true, KeyCode = Keys.NumPad0 };
			Assert.True(HotKey.TryLoadFromPersistableString(numPad.ToPersistableString(), out HotKey loaded));
			Assert.Equal(numPad, loaded);
		}

		[Fact]
		public void UnreadableTextIsRejectedAndGivesAnEmptyHotKey()
		{
			// TryLoad refuses an unknown modifier and a key given as a number.
			Assert.False(HotKey.TryLoadFromPersistableString("Ctrl+Hyper+K", out HotKey _));
			Assert.False(HotKey.TryLoadFromPersistableString("Ctrl+65", out HotKey _));
			// The string constructor does not throw on an unknown key. It yields an empty hot key.
			Assert.True(new HotKey("Ctrl+NoSuchKey").IsEmpty);
			Assert.Equal("", HotKey.Empty.ToPersistableString());
		}

		[Fact]
		public void SendKeysCodeUsesModifierPrefixesAndBracesForSpecialKeys()
		{
			// Prefixes go ^, % and + for Ctrl, Alt and Shift, and the letter is written in lower
			// case.
			Assert.Equal("^%+k", new HotKey { Control = true, Alt = true, Shift = true, KeyCode = Keys.K }.GetSendKeysCode());
			Assert.Equal("^{F5}", new HotKey { Control = true, KeyCode = Keys.F5 }.GetSendKeysCode());
			// Named and bracket keys are wrapped in braces. A key with no SendKeys form gives "".
			Assert.Equal("%{[}", new HotKey { Alt = true, KeyCode = Keys.OemOpenBrackets }.GetSendKeysCode());
			Assert.Equal("", new HotKey { Control = true, KeyCode = Keys.LaunchMail }.GetSendKeysCode());
		}
	}
}
