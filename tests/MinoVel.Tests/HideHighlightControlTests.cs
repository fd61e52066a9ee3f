/*
 * Drives the list and item control of the highlighting pane and the hide/unhide settings panel
 * directly, checking their default values, selection events and the values their properties
 * return.
 */
using JaldeNia.IO;
using Xunit;

namespace MinoVel.Tests
{
	public class HideHighlightControlTests
	{
		[Fact]
		public void ListSelectionCanBeRefusedAndClearingListsKeepsTheNewList()
		{
			using (var ctl = new HighlightApplyCtl())
			{
				var saved = new ToolItemList { Type = ToolItemListType.ConfigurationList, Name = "names" };
				// The NewList entry is the one selected at first. The assertion after the refused
				// selection relies on this.
				ctl.SetLists(new[] { saved, new ToolItemList { Type = ToolItemListType.NewList } });
				Assert.Equal(2, ctl.Lists.Count);
				int after = 0;
				ctl.AfterListSelected += (s, e) => after++;
				// Cancelling in BeforeListSelected keeps the current selection and suppresses
				// AfterListSelected. The counter shows this, since only the second SelectList adds
				// to it.
				ctl.BeforeListSelected += (s, e) => e.Cancel = ctl.IsDirty;
				ctl.IsDirty = true;
				ctl.SelectList(saved);
				Assert.Equal(ToolItemListType.NewList, ctl.SelectedList.Type);
				ctl.IsDirty = false;
				ctl.SelectList(saved);
				Assert.Same(saved, ctl.SelectedList);
				Assert.Equal(1, after);
				// Disabled items are still added, in the given order. Only applying them skips
				// them.
				ctl.AddTextItems(new[] { new SimpleFormattableTextItem { FindText = "a" }, new SimpleFormattableTextItem { FindText = "b", Disabled = true } });
				Assert.Equal(new[] { "a", "b" }, ctl.TextItems.ConvertAll(i => i.FindText));
				// ClearLists keeps just a NewList and selects it without raising
				// AfterListSelected, so the count stays 1.
				ctl.ClearLists();
				Assert.Single(ctl.Lists);
				Assert.Equal(ToolItemListType.NewList, ctl.SelectedList.Type);
				Assert.Equal(1, after);
			}
		}

		[Fact]
		public void HideUnhidePanelGivesItsSettingsAsTheProcessorTakesThem()
		{
			using (var ctl = new HideUnhideCtl())
			{
				Assert.Equal(HideUnhideAction.HideText, ctl.SelectedAction);
				Assert.Equal(HideByContentType.Body, ctl.HideByContentType);
				// HideByContentType is a flags value, and a combination reads back unchanged.
				ctl.HideByContentType = HideByContentType.Footnotes | HideByContentType.Tables;
				Assert.Equal(HideByContentType.Footnotes | HideByContentType.Tables, ctl.HideByContentType);
				ctl.HiddenTextFormatting = HiddenTextFormatting.MarchingRedAntsFormatting;
				Assert.Equal(HiddenTextFormatting.MarchingRedAntsFormatting, ctl.HiddenTextFormatting);
				// Until a colour is set, the found-text highlight colour reads 0.
				Assert.Equal(0, ctl.FoundTextHighlightColor);
				ctl.HideByColorType = HideByColorType.FontColor;
				Assert.Equal(HideByColorType.FontColor, ctl.HideByColorType);
			}
		}
	}
}
