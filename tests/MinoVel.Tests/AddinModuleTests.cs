using System.Linq;
using AddinExpress.MSO;
using AddinExpress.WD;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	public class AddinModuleTests
	{
		[Fact]
		public void RibbonButtonOpensItsToolPane()
		{
			// Word needs an open document here before Startup runs.
			Application app = WordStandIn.CreateApplication();
			app.Documents.Add();
			var module = new AddinModule();
			module.Startup(app);
			try
			{
				Assert.Same(app, AppHelpers.WordApp);
				// The button is found by its resource caption, so changing that resource text
				// breaks the lookup.
				module.GetComponents<ADXRibbonButton>().First(b => b.Caption == Properties.Resources.Tool_HideUnhide_Title).PerformClick();
				var item = module.GetComponents<ADXWordTaskPanesCollectionItem>()
					.First(i => i.TaskPaneClassName == typeof(HideUnhideWizardTaskPane).FullName);
				Assert.IsType<HideUnhideWizardTaskPane>(item.CurrentTaskPaneInstance);
				Assert.True(item.CurrentTaskPaneInstance.Visible);
			}
			finally
			{
				// In finally, so a failed assertion never leaves the module started.
				module.Shutdown();
			}
		}
	}
}
