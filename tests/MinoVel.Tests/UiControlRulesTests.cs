/*
 * Tests for small WinForms helpers: tooltip word wrapping, saving, disabling and restoring the
 * Enabled state of a form's controls, converting between Word colour indexes, VBA colour values
 * and Color, and the file selector's duplicate handling.
 */
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.UI;
using Xunit;

namespace MinoVel.Tests
{
	public class UiControlRulesTests
	{
		[Fact]
		public void WrappedTooltipBreaksLinesAtSpacesWithinTheLimit()
		{
			// "one two" is 7 characters; adding " three" would make 13, more than 10, so the line
			// breaks there.
			Assert.Equal("one two\nthree four", WordWrappedTooltip.WrapText("one two three four", 10));
			// CRLF in the input becomes a single "\n".
			Assert.Equal("first\nsecond line", WordWrappedTooltip.WrapText("first\r\nsecond line", 20));
			// A word longer than the limit is kept whole on its own line, not cut.
			Assert.Equal("unbreakable\nword", WordWrappedTooltip.WrapText("unbreakable word", 5));
		}

		[Fact]
		public void ControlEnabledStatesComeBackAfterTheLongOperation()
		{
			using (var form = new Form())
			{
				var busy = new Button { Name = "busy" };
				var off = new Button { Name = "off", Enabled = false };
				var progress = new Label { Name = "progress" };
				form.Controls.AddRange(new Control[] { busy, off, progress });

				// States must be saved before the controls are disabled, or the restore would
				// bring back the disabled state.
				var states = ControlEnabledStates.SaveContainerControlEnabledStates(form);
				// Controls named in the list keep their state, so the progress label stays
				// enabled.
				ControlEnabledStates.DisableContainerControls(form, new[] { "progress" });
				Assert.False(busy.Enabled);
				Assert.True(progress.Enabled);

				// Each control gets back its saved state, so "off" stays disabled rather than
				// being switched on.
				ControlEnabledStates.RestoreContainerControlEnabledStates(form, states);
				Assert.True(busy.Enabled);
				Assert.False(off.Enabled);
			}
		}
	
		[Fact]
		public void ColourSelectionGivesWordValuesForHighlightAndFontColours()
		{
			Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), ColorSelector.WordColorIndexToColor(7).ToArgb());
			Assert.Equal(7, ColorSelector.ColorToWordColorIndex(Color.Yellow));
			Assert.Equal(-1, ColorSelector.ColorToWordColorIndex(Color.Orange));
			// VBA colour values hold red in the low byte: red is 0x0000FF, and 0x563412 gives R
			// 0x12, G 0x34, B 0x56.
			Assert.Equal(0x0000FF, ColorSelector.ColorToVbaColorValue(Color.Red));
			Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), ColorSelector.VbaColorValueToColor(0x563412).ToArgb());

			var yellow = new ColorSelector.SelectedColor(ColorSelectorColorType.NormalColor, Color.Yellow);
			// As a highlight the colour gives Word index 7; as a font colour it gives the VBA
			// value 0x00FFFF.
			Assert.Equal(7, yellow.GetVbaColorValue(true));
			Assert.Equal(0x00FFFF, yellow.GetVbaColorValue(false));
			Assert.Equal(0, new ColorSelector.SelectedColor(ColorSelectorColorType.DoNotHighlight, Color.Transparent).GetVbaColorValue(true));
			// -16777216 is 0xFF000000 read as a signed int.
			Assert.Equal(-16777216, new ColorSelector.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black).GetVbaColorValue(false));
			Assert.Equal(0, new ColorSelector.SelectedColor(ColorSelectorColorType.AnyColor, Color.Transparent).GetVbaColorValue(true)); // any highlight, as the highlight processors read it
			Assert.Equal(yellow, yellow.Clone());
		}

		[Fact]
		public void FileSelectorListsEachFileOnce()
		{
			using (var selector = new FileSelector())
			{
				// The third path differs only in case and is counted as a duplicate, so only 2
				// files are added.
				Assert.Equal(2, selector.AddFiles(new[] { "/tmp/a.docx", "/tmp/b.docx", "/TMP/A.DOCX" }));
				// A file already listed adds nothing and returns 0.
				Assert.Equal(0, selector.AddFiles(new[] { "/tmp/b.docx" }));
				Assert.Equal(new[] { "/tmp/a.docx", "/tmp/b.docx" }, selector.SelectedFiles);
			}
		}
	}
}
