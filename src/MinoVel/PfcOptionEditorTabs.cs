/*
 * Builds the settings panel for the tab-character check from a main enable checkbox, a
 * default-action combo box, a highlight colour selector and an uncheck-all checkbox. Each
 * control's value lives in the inherited Values collection under a string key. The typed
 * properties read and write those entries by key. ReadFrom and WriteTo copy them to and from a
 * PfcCheckSettings whose Parameters are PfcCheckParamsTabs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace MinoVel {
	class PfcOptionEditorTabs : PfcOptionEditorBase {

		public PfcOptionEditorTabs() {
			AddMainCheckbox("tabs_check", Properties.Resources.PreflightChecker_Settings_Tabs_Check);

			AddLabel("", Properties.Resources.PreflightChecker_Settings_Tabs_DefaultActionLabel, 2, 24);
			// The combo offers exactly these three actions in this order, each labelled through
			// PfcHelpers.GetTabCheckActionDescription.
			var comboItems = GetComboBoxItemList<PfcDefaultTabAction>(new PfcDefaultTabAction[] {
				PfcDefaultTabAction.ReplaceOrRemove,
				PfcDefaultTabAction.Highlight,
				PfcDefaultTabAction.Ignore
			}, PfcHelpers.GetTabCheckActionDescription);

			AddCombobox("tabs_action", comboItems, (int)PfcHelpers.GetTabsCheckDefaultAction(), 0, 26, false, false, 0, true);

			AddLabel("", Properties.Resources.PreflightChecker_Settings_Tabs_HighlightColorLabel, 2, 24);
			AddHighlightColorSelector("tabs_color", 0, 26, -1, false, false, false, false, 0, true);

			AddCheckbox("tabs_uncheckall", Properties.Resources.PreflightChecker_Settings_Common_UncheckAllDefault, PfcHelpers.GetTabsCheckDefaultUncheckAll(), true, 2, 26, false, null, null, false, false, 0, false);
		}

		/// <summary>
		/// Each key here must match the key given to the matching Add call in the constructor. The
		/// attributes keep these properties out of the designer's property grid and its generated
		/// code.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsActivated { get { return (bool)Values["tabs_check"]; } set { Values["tabs_check"] = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighlightColor { get { return (int)Values["tabs_color"]; } set { Values["tabs_color"] = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PfcDefaultTabAction DefaultAction { get { return (PfcDefaultTabAction)Values["tabs_action"]; } set { Values["tabs_action"] = value; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DefaultUncheckAll { get { return (bool)Values["tabs_uncheckall"]; } set { Values["tabs_uncheckall"] = value; } }


		public override void ReadFrom(PfcCheckSettings checkSettings) {
			if (checkSettings == null) {
				return;
			}

			// If Parameters is null or of another type, the method returns and every control keeps
			// its current value.
			var parameters = checkSettings.Parameters as PfcCheckParamsTabs;
			if (parameters == null) {
				return;
			}

			this.IsActivated = checkSettings.IsActive;
			this.DefaultAction = parameters.DefaultAction;
			this.HighlightColor = parameters.HighlightColor;
			this.DefaultUncheckAll = parameters.DefaultUncheckAll;
		}


		public override void WriteTo(PfcCheckSettings checkSettings) {
			if (checkSettings == null) {
				return;
			}

			var parameters = checkSettings.Parameters as PfcCheckParamsTabs;
			// Missing or mismatched parameters are replaced by the check object's defaults before
			// the values are written. Without a check object the method throws, naming the
			// TabCharacters check.
			if (parameters == null) {
				if (checkSettings.CheckObject == null) {
					throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", PfcCheckType.TabCharacters));
				}
				checkSettings.Parameters = parameters = (PfcCheckParamsTabs)checkSettings.CheckObject.DefaultParameters;
			}

			checkSettings.IsActive = this.IsActivated;
			parameters.DefaultAction = this.DefaultAction;
			parameters.HighlightColor = this.HighlightColor;
			parameters.DefaultUncheckAll = this.DefaultUncheckAll;
		}
	}
}
