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
			Assert.Equal("one two\nthree four", WordWrappedTooltip.WrapText("one two three four", 10));
			Assert.Equal("first\nsecond line", WordWrappedTooltip.WrapText("first\r\nsecond line", 20));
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

				var states = ControlEnabledStates.SaveContainerControlEnabledStates(form);
				ControlEnabledStates.DisableContainerControls(form, new[] { "progress" });
				Assert.False(busy.Enabled);
				Assert.True(progress.Enabled);

				ControlEnabledStates.RestoreContainerControlEnabledStates(form, states);
				Assert.True(busy.Enabled);
				Assert.False(off.Enabled);
			}
		}
	}
}
