/*
 * Edits the settings of the check that shifts footnotes after punctuation. The constructor builds
 * the controls, and each control keeps its value under a string key in the inherited Values store.
 * The typed properties cast the value stored under their key, so the keys in the constructor and
 * in the properties must match. ReadFrom copies a PfcCheckSettings into the controls, and WriteTo
 * copies them back. When no parameters of the right type are present, WriteTo first takes them
 * from the check's defaults.
 */
using System.ComponentModel;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Option editor control for PfcCheckParamsFootnoteShiftAfter
    /// </summary>
    internal class PfcOptionEditorFootnotesShiftAfter : PfcOptionEditorBase
    {
        public PfcOptionEditorFootnotesShiftAfter() : base()
        {
            AddMainCheckbox("footnotes_check", Resources.PreflightChecker_Settings_Footnotes_ShiftAfter_Check);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_ShiftAfter_FinalPunct, 2, 24);
            // The textbox starts with the same punctuation set that ReadFrom and WriteTo fall back
            // to, so an unset value shows as these marks.
            AddTextbox("footnotes_punct", ";:,.!?…", 0, ExtraMarginLeft);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_ShiftAfter_DefaultActionLabel, 2, 24);
            // The combobox offers exactly three actions, Shift, Highlight and Ignore, each
            // labelled by the helper's description function. Its initial selection is the helper's
            // default action converted to int.
            var actionItems = GetComboBoxItemList(new[] {PfcDefaultFootnoteShiftAfterAction.Shift, PfcDefaultFootnoteShiftAfterAction.Highlight, PfcDefaultFootnoteShiftAfterAction.Ignore }, PfcHelpers.GetFootnoteShiftAfterCheckActionDescription);
            AddCombobox("footnotes_action", actionItems, (int)PfcHelpers.GetFootnoteShiftAfterCheckDefaultAction(), 0, ExtraMarginLeft, false, false, 0, true);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_HighlightColorLabel, 2, 24);
            AddHighlightColorSelector("footnotes_color", 0, ExtraMarginLeft, -1, false, false, false, false, 0, true);
            AddCheckbox("footnotes_uncheckall", Resources.PreflightChecker_Settings_Common_UncheckAllDefault, PfcHelpers.GetFootnoteShiftAfterCheckDefaultUncheckAll(), true, 2, ExtraMarginLeft, false);
        }


        //-- props

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActivated
        {
            get { return (bool)Values["footnotes_check"]; }
            set { Values["footnotes_check"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HighlightColor
        {
            get { return (int)Values["footnotes_color"]; }
            set { Values["footnotes_color"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PfcDefaultFootnoteShiftAfterAction DefaultAction
        {
            get { return (PfcDefaultFootnoteShiftAfterAction)Values["footnotes_action"]; }
            set { Values["footnotes_action"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PunctuationMarks
        {
            get { return (string)Values["footnotes_punct"]; }
            set { Values["footnotes_punct"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultUncheckAll
        {
            get { return (bool)Values["footnotes_uncheckall"]; }
            set { Values["footnotes_uncheckall"] = value; }
        }

        /// <summary>
        /// Returns without touching any control when the settings are null or hold parameters of
        /// another type, so the editor keeps what it showed before.
        /// </summary>
        public override void ReadFrom(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            PfcCheckParamsFootnoteShiftAfter checkPars = checkSettings.Parameters as PfcCheckParamsFootnoteShiftAfter;
            if (checkPars == null)
                return;

            IsActivated = checkSettings.IsActive;
            DefaultAction = checkPars.DefaultAction;
            HighlightColor = checkPars.HighlightColor;
            DefaultUncheckAll = checkPars.DefaultUncheckAll;
            // Only null or empty stored marks are replaced here. A string of spaces is shown as it
            // is, though WriteTo would then save the default set instead.
            PunctuationMarks = string.IsNullOrEmpty(checkPars.PunctuationMarks) ? ";:,.!?…" : checkPars.PunctuationMarks;
        }

        public override void WriteTo(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            // When the parameters are missing or of another type, the check's default parameters
            // are used before any value is copied.
            PfcCheckParamsFootnoteShiftAfter checkPars = checkSettings.Parameters as PfcCheckParamsFootnoteShiftAfter;
            if (checkPars == null)
            {
                // Without a check object there is nothing to take defaults from, so the call
                // throws instead of writing.
                if (checkSettings.CheckObject == null)
                    throw new System.InvalidOperationException(
                        string.Format("Invalid settings for check '{0}'.", PfcCheckType.FootnoteShiftAfterPunctuation));

                // The cast throws InvalidCastException if the default parameters are of another
                // type. Otherwise the returned object becomes the settings' parameters and is
                // filled in field by field below.
                checkSettings.Parameters = checkPars = (PfcCheckParamsFootnoteShiftAfter)checkSettings.CheckObject.DefaultParameters;
            }

            checkSettings.IsActive = IsActivated;
            checkPars.DefaultAction = DefaultAction;
            checkPars.HighlightColor = HighlightColor;
            checkPars.DefaultUncheckAll = DefaultUncheckAll;
            // A blank or whitespace-only textbox is saved as the default punctuation set, so the
            // stored marks are never empty after a write.
            checkPars.PunctuationMarks = string.IsNullOrWhiteSpace(PunctuationMarks) ? ";:,.!?…" : PunctuationMarks;
        }

    }
}
