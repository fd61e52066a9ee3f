/*
 * Drives the DTP tools pane end to end. Each test starts an AddinModule on a fresh Word
 * application, opens the pane through its ribbon button, puts commands on the unsaved new list and
 * marks it dirty, then clicks a list button or changes the list combo box. A WinForms timer
 * answers the modal windows these actions open; its ticks run inside each dialog's own message
 * loop on the UI thread. Outcomes are checked against the control's state and against what
 * LoadListFromConfigFile reads back. Lists get GUID-based names, and their files are deleted in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using JaldeNia.IO;
using JaldeNia.UI;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel.Tests
{
	// The DTP pane's new list, saved as a list of the settings folder from the open pane.
	public class DtpToolsListTests
	{
		// Runs the pane with its commands on the new list, unsaved, opened from its ribbon button;
		// the lists it saves are deleted afterwards.
		static void WithPaneOnANewList(Word.Application app, DtpToolsSelectionCommandBase[] commands, Action<DtpSelectionToolsCtl> action, params string[] savedLists)
		{
			var module = new AddinModule();
			module.Startup(app);
			try
			{
				// First throws if no ribbon button has the DTP tools caption. The pane instance is
				// read on the next line only after this click.
				module.GetComponents<ADXRibbonButton>().First(b => b.Caption == Properties.Resources.Tool_DtpTools_Title).PerformClick();
				var ctl = ((DtpToolsTaskPane)module.GetComponents<ADXWordTaskPanesCollectionItem>()
					.First(i => i.TaskPaneClassName == typeof(DtpToolsTaskPane).FullName).CurrentTaskPaneInstance).SelectionToolsControl;
				// Precondition for every test here: the pane opens on the new list, so a Save has
				// to ask for a name.
				Assert.Equal(ToolItemListType.NewList, ctl.SelectedList.Type);
				ctl.AddCommands(commands);
				ctl.IsDirty = true; // as the manager marks an added command
				action(ctl);
			}
			finally
			{
				// Shutdown and the deletions also run when the action throws. File.Delete ignores
				// a missing file, so names a failed test never saved are harmless.
				module.Shutdown();
				foreach (string name in savedLists)
				{
					File.Delete(Path.Combine(DtpToolsSelectionItemListHelpers.GetListFolderPath(), name + ".xml"));
				}
			}
		}

		// Runs an action while a timer answers the windows it opens: the new list's name is given,
		// the unsaved-changes prompt answered Yes, any other message closed.
		static void Answering(string listName, Action action)
		{
			using (var timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					// ToList copies the forms first, because answering a form closes it and
					// changes OpenForms during the loop.
					foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					{
						var nameBox = form as InputBox;
						// The ampersand is stripped so a button captioned "&Yes" still matches.
						Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
						if (nameBox != null)
						{
							nameBox.Answer = listName;
							// Setting DialogResult on a modal form ends its ShowDialog with OK,
							// and the caller reads listName from Answer.
							nameBox.DialogResult = DialogResult.OK;
						}
						else if (yes != null)
							yes.PerformClick();
						else
							form.Close();
					}
				};
				timer.Start();
				// The action runs synchronously on this thread. Disposing the timer at the end of
				// the block stops it.
				action();
			}
		}

		static List<DtpToolsSelectionCommandBase> Saved(string listName)
		{
			var saved = new List<DtpToolsSelectionCommandBase>();
			// The callback appends each loaded batch of commands to saved.
			DtpToolsSelectionItemListHelpers.LoadListFromConfigFile(listName, c => { saved.AddRange(c); return true; }, null);
			return saved;
		}

		static ComboBox ListBox(DtpSelectionToolsCtl ctl)
		{
			// Find searches nested controls, and Single throws unless exactly one cboLists exists.
			return (ComboBox)ctl.Controls.Find("cboLists", true).Single();
		}

		[Fact]
		public void SaveOnANewListWithCommandsNamesAndSavesItAndTheListIsShownSelectedWithItsCommands()
		{
			// The "N" format gives 32 hex digits without dashes, so no other run or test saves
			// under this name.
			string name = "Saved " + Guid.NewGuid().ToString("N");
			var commands = new DtpToolsSelectionCommandBase[] { new DtpToolsSelectionCommandCustom("Heading", "", new HotKey()), new DtpToolsSelectionCommandBuiltin("toc-convert-to-text") };
			WithPaneOnANewList(Word.WordStandIn.CreateApplication(), commands, ctl =>
			{
				Answering(name, ((Button)ctl.Controls.Find("btnListSave", true).Single()).PerformClick);

				// One assertion checks all three values: after the save, the list is a
				// configuration list with the typed name and no unsaved changes.
				Assert.Equal(new object[] { ToolItemListType.ConfigurationList, name, false }, new object[] { ctl.SelectedList.Type, ctl.SelectedList.Name, ctl.IsDirty });
				Assert.Same(ctl.SelectedList, ListBox(ctl).SelectedItem);
				Assert.Equal(commands, ctl.Commands);
				// The file on disk must read back as the added commands, compared element by
				// element in order.
				Assert.Equal(commands, Saved(name));
			}, name);
		}

		[Fact]
		public void ChoosingAnotherListFromAnUnsavedNewListSavesItAndShowsTheChosenList()
		{
			Word.Application app = Word.WordStandIn.CreateApplication();
			string other = "Other " + Guid.NewGuid().ToString("N"), name = "Saved " + Guid.NewGuid().ToString("N");
			var otherCommand = new DtpToolsSelectionCommandCustom("Body", "", new HotKey());
			AppHelpers.WordApp = app;
			// The other list is written before the pane opens, so it appears in ctl.Lists. Its
			// name is passed to the helper so its file is cleaned up as well.
			DtpToolsSelectionItemListHelpers.SaveExistingList(new ToolItemList { Type = ToolItemListType.ConfigurationList, Name = other }, new List<DtpToolsSelectionCommandBase> { otherCommand });
			var commands = new DtpToolsSelectionCommandBase[] { new DtpToolsSelectionCommandCustom("Heading", "", new HotKey()) };
			WithPaneOnANewList(app, commands, ctl =>
			{
				ToolItemList otherList = ctl.Lists.Single(l => l.Name == other);
				// The same timer answers both windows: the name prompt for the dirty new list and
				// the Yes to saving it.
				Answering(name, () => ListBox(ctl).SelectedItem = otherList);

				Assert.Same(otherList, ctl.SelectedList);
				Assert.Same(otherList, ListBox(ctl).SelectedItem);
				Assert.Equal(new[] { otherCommand }, ctl.Commands);
				// The new list has been saved under the typed name and is listed next to the
				// chosen one.
				Assert.Contains(ctl.Lists, l => l.Name == name);
				Assert.Equal(commands, Saved(name));
			}, other, name);
		}

		[Fact]
		public void OpeningAFileThatIsNotAListKeepsTheSelectedListAndItsCommands()
		{
			// GetTempFileName creates the file, and the next line fills it with text that is not a
			// list.
			string name = "Saved " + Guid.NewGuid().ToString("N"), notAList = Path.GetTempFileName();
			File.WriteAllText(notAList, "not a list");
			var commands = new DtpToolsSelectionCommandBase[] { new DtpToolsSelectionCommandCustom("Heading", "", new HotKey()) };
			WithPaneOnANewList(Word.WordStandIn.CreateApplication(), commands, ctl =>
			{
				Answering(name, ((Button)ctl.Controls.Find("btnListSave", true).Single()).PerformClick);
				ToolItemList saved = ctl.SelectedList;
				bool inFolder = false;
				// The file dialogue is given the file; the error message is closed.
				using (var timer = new Timer { Interval = 50 })
				{
					timer.Tick += (sender, e) =>
					{
						foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
						{
							// A file dialog is recognised by its editable file-name combo box. The
							// error message has no such box, so it is closed.
							ComboBox fileName = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
							if (fileName == null)
								form.Close();
							else if (fileName.Text != notAList)
							{
								// the file's folder is opened first, as the dialogue may start in one that is gone
								fileName.Text = !inFolder ? Path.GetDirectoryName(notAList) : notAList;
								inFolder = true;
								// BeginInvoke runs the accept click after this tick handler
								// returns, outside the loop over OpenForms.
								form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
							}
						}
					};
					timer.Start();
					((Button)ctl.Controls.Find("btnListOpen", true).Single()).PerformClick();
				}
				File.Delete(notAList);

				// The failed open leaves the list saved earlier selected and clean.
				Assert.Equal(new object[] { saved, false }, new object[] { ctl.SelectedList, ctl.IsDirty });
				Assert.Equal(commands, ctl.Commands);
			}, name);
		}
	}
}
