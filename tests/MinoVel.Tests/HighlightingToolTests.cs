/*
 * Highlights with the default colour and with bright green through the pane's apply control. It
 * then checks the results character by character and uses the find and remove controls on those
 * colours. The helpers build the colour lists the controls take, and each test disposes the pane
 * that Highlight returns.
 */
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Office.Interop.Word;
using Xunit;
using static JaldeNia.UI.ColorSelector;

namespace MinoVel.Tests
{
	// The highlighting tool as its pane runs it on the active document of the Word stand-in.
	public class HighlightingToolTests
	{
		/// <summary>
		/// Joins the characters whose highlight index equals the colour, so two yellow "fox" give
		/// "foxfox".
		/// </summary>
		static string Highlighted(Application app, WdColorIndex color)
		{
			return HideUnhideToolTests.Chars(app, c => c.HighlightColorIndex == color);
		}

		/// <summary>
		/// With no arguments, returns one AnyColor entry (Transparent), which the find and remove
		/// controls take as any highlight. Otherwise each Word index becomes a NormalColor.
		/// </summary>
		static List<SelectedColor> Colors(params WdColorIndex[] colors)
		{
			return colors.Length == 0 ? new List<SelectedColor> { new SelectedColor(JaldeNia.UI.ColorSelectorColorType.AnyColor, Color.Transparent) }
				: new List<SelectedColor>(System.Array.ConvertAll(colors, c => new SelectedColor(JaldeNia.UI.ColorSelectorColorType.NormalColor, WordColorIndexToColor((int)c))));
		}

		/// <summary>
		/// The first item is applied in the pane's default colour, which the tests expect to be
		/// yellow. ClearTextItems is needed before the second item, or the first would be applied
		/// again in green.
		/// </summary>
		static HighlightingToolTaskPane Highlight(Application app, params string[] yellowThenGreen)
		{
			var pane = new HighlightingToolTaskPane();
			pane.ApplyControl.AddTextItems(new[] { new SimpleFormattableTextItem { FindText = yellowThenGreen[0] } });
			pane.ApplyHighlighting(app);
			pane.ApplyControl.ClearTextItems();
			pane.ApplyControl.AddTextItems(new[] { new SimpleFormattableTextItem { FindText = yellowThenGreen[1] } });
			pane.ApplyControl.HighlightColor = (int)WdColorIndex.wdBrightGreen;
			pane.ApplyHighlighting(app);
			return pane;
		}

		[Fact]
		public void PaneHighlightsItemsInTheirColoursThenFindsAndRemovesOneColour()
		{
			Application app = HideUnhideToolTests.NewApp("A fox and a frog, a fox.");
			using (var pane = Highlight(app, "fox", "frog"))
			{
				Assert.Equal("foxfox", Highlighted(app, WdColorIndex.wdYellow));
				Assert.Equal("frog", Highlighted(app, WdColorIndex.wdBrightGreen));

				pane.FindControl.SelectedColors = Colors(WdColorIndex.wdBrightGreen);
				pane.FindControl.StartFromBeginning = true;
				// StartFromBeginning makes the search ignore the current selection.
				Assert.Equal("frog", pane.FindHighlighting(app).Text);

				pane.RemoveControl.SelectedColors = Colors(WdColorIndex.wdYellow);
				Assert.Equal(JaldeNia.Common.DocumentProcessingStatus.Success, pane.RemoveHighlighting(app).Status);
				// Removing yellow leaves the green highlight untouched.
				Assert.Equal("", Highlighted(app, WdColorIndex.wdYellow));
				Assert.Equal("frog", Highlighted(app, WdColorIndex.wdBrightGreen));
			}
		}

		[Fact]
		public void RemovingAllButTheChosenColourOrAnyColour()
		{
			Application app = HideUnhideToolTests.NewApp("A fox and a frog.");
			using (var pane = Highlight(app, "fox", "frog"))
			{
				pane.RemoveControl.SelectedColors = Colors(WdColorIndex.wdBrightGreen);
				// ClearExceptSelectedColors inverts the selection, so every highlight except green
				// is removed.
				pane.RemoveControl.ClearExceptSelectedColors = true;
				pane.RemoveHighlighting(app);
				Assert.Equal("", Highlighted(app, WdColorIndex.wdYellow));
				Assert.Equal("frog", Highlighted(app, WdColorIndex.wdBrightGreen));

				pane.RemoveControl.ClearExceptSelectedColors = false;
				// The AnyColor entry with the flag off removes all remaining highlight.
				pane.RemoveControl.SelectedColors = Colors();
				pane.RemoveHighlighting(app);
				Assert.Equal("", Highlighted(app, WdColorIndex.wdBrightGreen));
			}
		}

		[Fact]
		public void FindingStartsAfterTheSelectionAndEndsWhenNothingIsLeft()
		{
			Application app = HideUnhideToolTests.NewApp("A fox and a frog, a fox.");
			using (var pane = Highlight(app, "fox", "frog"))
			{
				pane.FindControl.SelectedColors = Colors(WdColorIndex.wdYellow);
				// Collapsed at 0, the search finds the first yellow "fox" at 2 ("A " precedes it).
				app.Selection.SetRange(0, 0);
				Range first = pane.FindHighlighting(app);
				Assert.Equal(2, first.Start);
				first.Select();
				// With that match selected, the search starts after it and reaches the second
				// "fox" at offset 20.
				Assert.Equal(20, pane.FindHighlighting(app).Start);
				app.Selection.SetRange(23, 23);
				// From 23, just past the last "fox", nothing follows, and the search does not
				// wrap, so it returns null.
				Assert.Null(pane.FindHighlighting(app));
			}
		}

		[Fact]
		public void FindingAnyColourStopsAtTheEndOfTheFirstColour()
		{
			Application app = HideUnhideToolTests.NewApp("A foxfrogfox.");
			using (var pane = Highlight(app, "fox", "frog"))
			{
				pane.FindControl.SelectedColors = Colors();
				pane.FindControl.StartFromBeginning = true;
				Range found = pane.FindHighlighting(app);
				// In "foxfoxfrog", the yellow "fox" touches green "frog". An any-colour search
				// still stops where the first colour ends.
				Assert.Equal("fox", found.Text);
				Assert.Equal(2, found.Start);
			}
		}

		[Fact]
		public void ApplyingSkipsDisabledItemsAndHighlightsRegexMatches()
		{
			Application app = HideUnhideToolTests.NewApp("Call 555 or 777 now.");
			using (var pane = new HighlightingToolTaskPane())
			{
				pane.ApplyControl.AddTextItems(new[] { new SimpleFormattableTextItem { FindText = "now", Disabled = true } });
				// With only a disabled item there is nothing to apply, and the status is Failed.
				Assert.Equal(JaldeNia.Common.DocumentProcessingStatus.Failed, pane.ApplyHighlighting(app).Status);

				pane.ApplyControl.AddTextItems(new[] { new SimpleFormattableTextItem { FindText = @"5+", Type = SearchableTextItemType.RegularExpression } });
				// The disabled item is still in the list. Only the regex item counts, and "5+"
				// matches "555" but not "777".
				Assert.Equal(1, pane.ApplyHighlighting(app).AffectedCount);
				Assert.Equal("555", Highlighted(app, WdColorIndex.wdYellow));
			}
		}
	}
}
