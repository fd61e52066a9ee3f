/*
 * Lets the pane edit the selected preflight profile's per-check options in a modal dialog built in
 * code, then saves the profile, and shows the report of the last correction. EditProfileOptions
 * asks CreateOptionEditor for one editor per check, fills each through
 * IPfcCheckSettingsReaderWriter.ReadFrom, and on OK writes each back with WriteTo before
 * SaveProfile writes the profile file. The editor list and the combo box items are filled in the
 * same loop, so a combo index is also an editor index.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MinoVel
{
	partial class WordPreflightCheckerCtlUiManager
	{
		/// <summary>
		/// The option editor of a check, or null for a check without one.
		/// </summary>
		internal static Control CreateOptionEditor(PfcCheckType checkType)
		{
			switch (checkType)
			{
				case PfcCheckType.TabCharacters: return new PfcOptionEditorTabs();
				case PfcCheckType.ExcessiveSpaces: return new PfcOptionEditorSpaces();
				case PfcCheckType.RedundantBookmarks: return new PfcOptionEditorRedundantBookmarks();
				case PfcCheckType.RowHeights: return new PfcOptionEditorRowHeight();
				case PfcCheckType.FootnoteShiftBeforePunctuation: return new PfcOptionEditorFootnotesShiftBefore();
				case PfcCheckType.FootnoteShiftAfterPunctuation: return new PfcOptionEditorFootnotesShiftAfter();
				default: return null;
			}
		}

		/// <summary>
		/// Opens the selected profile's check options: one editor per check that has one, picked
		/// from a list. On OK the editors write into the profile's check settings and the profile
		/// is saved; a built-in or read-only profile is shown without editing.
		/// </summary>
		public void EditProfileOptions()
		{
			PfcProfile profile = _ctl.SelectedProfile;
			if (profile == null)
			{
				MessageBox.Show(Properties.Resources.PreflightChecker_Message_NoProfileSelected, Properties.Resources.PreflightChecker_Caption);
				return;
			}
			bool editable = !(profile.IsBuiltIn || profile.Readonly);

			var editors = new List<KeyValuePair<PfcCheckType, Control>>();
			using (var dlg = new Form { Text = PfcHelpers.GetProfileUiDescription(profile), Width = 460, Height = 420,
				StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
			{
				var host = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Enabled = editable };
				var checks = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Visible = editable };
				buttons.Controls.Add(cancel);
				buttons.Controls.Add(ok);
				// With no OK button, Enter closes through Cancel, so a built-in or read-only
				// profile can never come back as OK from the keyboard.
				dlg.AcceptButton = editable ? ok : cancel;
				dlg.CancelButton = cancel;

				foreach (PfcCheckType checkType in (profile.ChecksOrder.Count > 0) ? profile.ChecksOrder : PfcHelpers.GetAvailableChecks())
				{
					PfcCheckSettings settings = profile.GetCheckSettings(checkType);
					// A check with no settings in the profile gets no editor even when one exists,
					// because there would be nothing to read from or write to.
					Control editor = (settings == null) ? null : CreateOptionEditor(checkType);
					if (editor == null)
						continue;
					((IPfcCheckSettingsReaderWriter)editor).ReadFrom(settings);
					editor.Dock = DockStyle.Top;
					editor.Visible = false;
					host.Controls.Add(editor);
					editors.Add(new KeyValuePair<PfcCheckType, Control>(checkType, editor));
					checks.Items.Add(PfcHelpers.GetCheckTypeDescription(checkType));
				}
				checks.SelectedIndexChanged += (sender, e) =>
				{
					// Only the editor at the picked index is shown; index i matches because both
					// lists skipped the same checks.
					for (int i = 0; i < editors.Count; i++)
						editors[i].Value.Visible = (i == checks.SelectedIndex);
				};
				dlg.Controls.Add(host);
				dlg.Controls.Add(checks);
				dlg.Controls.Add(buttons);
				// With no check that has an editor, the combo stays empty and the dialog shows a
				// blank panel.
				if (checks.Items.Count > 0)
					checks.SelectedIndex = 0;

				// Cancel, closing the window, or a non-editable profile all leave the settings
				// unchanged and skip the save; the dialog is disposed on the way out.
				if (dlg.ShowDialog(_ctl) != DialogResult.OK || !editable)
					return;
				foreach (KeyValuePair<PfcCheckType, Control> pair in editors)
					((IPfcCheckSettingsReaderWriter)pair.Value).WriteTo(profile.GetCheckSettings(pair.Key));
			}
			// Reached only after OK on an editable profile, when the editors' values are already
			// copied into the profile.
			SaveProfile(profile);
		}

		private static void SaveProfile(PfcProfile profile)
		{
			string folder = PfcHelpers.GetProfileFolderPath();
			// CreateDirectory does nothing when the folder exists, so a first save does not fail
			// on a missing folder.
			Directory.CreateDirectory(folder);
			new PfcProfileReaderWriter { FilePath = Path.Combine(folder, PfcHelpers.GetProfileFileName(profile)) }.Write(profile);
		}

		private void ShowLastProcessingReport()
		{
			if (!string.IsNullOrEmpty(LastProcessingReport))
				MessageBox.Show(LastProcessingReport, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
