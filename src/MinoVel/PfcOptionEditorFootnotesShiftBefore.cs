/*
 * Edits the settings of the check that shifts footnotes before punctuation. It follows the same
 * key-based scheme as its counterpart: the constructor registers each control under a key in the
 * inherited Values store, and typed properties cast the stored values back. ReadFrom fills the
 * controls from a PfcCheckSettings, and WriteTo copies them back. When no parameters of this
 * check's type are present, WriteTo takes the check's defaults first.
 */
using System.ComponentModel;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Option editor control for PfcCheckParamsFootnoteShiftBefore
    /// </summary>
    internal class PfcOptionEditorFootnotesShiftBefore : PfcOptionEditorBase
    {
        public PfcOptionEditorFootnotesShiftBefore() : base()
        {
            AddMainCheckbox("footnotes_check", Resources.PreflightChecker_Settings_Footnotes_ShiftBefore_Check);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_ShiftBefore_FinalPunct, 2, 24);
            // The initial punctuation set matches the fallback used in ReadFrom and WriteTo, so
            // unset and empty values show the same marks.
            AddTextbox("footnotes_punct", ";:,.!?…", 0, ExtraMarginLeft);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_ShiftBefore_DefaultActionLabel, 2, 24);
            // Exactly three actions are listed, Shift, Highlight and Ignore, labelled by the
            // helper for this check. The helper's default action, cast to int, picks the starting
            // entry.
            var actionItems = GetComboBoxItemList(new[] { PfcDefaultFootnoteShiftBeforeAction.Shift, PfcDefaultFootnoteShiftBeforeAction.Highlight, PfcDefaultFootnoteShiftBeforeAction.Ignore }, PfcHelpers.GetFootnoteShiftBeforeCheckActionDescription);
            AddCombobox("footnotes_action", actionItems, (int)PfcHelpers.GetFootnoteShiftBeforeCheckDefaultAction(), 0, ExtraMarginLeft, false, false, 0, true);
            AddLabel("", Resources.PreflightChecker_Settings_Footnotes_HighlightColorLabel, 2, 24);
            AddHighlightColorSelector("footnotes_color", 0, ExtraMarginLeft, -1, false, false, false, false, 0, true);
            AddCheckbox("footnotes_uncheckall", Resources.PreflightChecker_Settings_Common_UncheckAllDefault, PfcHelpers.GetFootnoteShiftBeforeCheckDefaultUncheckAll(), true, 2, ExtraMarginLeft, false);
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
        public PfcDefaultFootnoteShiftBeforeAction DefaultAction
        {
            get { return (PfcDefaultFootnoteShiftBeforeAction)Values["footnotes_action"]; }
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
        /// Null settings, or parameters that are not PfcCheckParamsFootnoteShiftBefore, make this a
        /// no-op that leaves the controls as they were.
        /// </summary>
        public override void ReadFrom(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            PfcCheckParamsFootnoteShiftBefore checkPars = checkSettings.Parameters as PfcCheckParamsFootnoteShiftBefore;
            if (checkPars == null)
                return;

            IsActivated = checkSettings.IsActive;
            DefaultAction = checkPars.DefaultAction;
            HighlightColor = checkPars.HighlightColor;
            DefaultUncheckAll = checkPars.DefaultUncheckAll;
            // A null or empty stored value shows the default marks, but a whitespace-only value
            // passes through unchanged.
            PunctuationMarks = string.IsNullOrEmpty(checkPars.PunctuationMarks) ? ";:,.!?…" : checkPars.PunctuationMarks;
        }

        public override void WriteTo(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            // Parameters of another type, or none at all, are replaced by the check's defaults
            // before the controls are copied in.
            PfcCheckParamsFootnoteShiftBefore checkPars = checkSettings.Parameters as PfcCheckParamsFootnoteShiftBefore;
            if (checkPars == null)
            {
                // Throws when there is no check object, since no default parameters can be
                // obtained without it.
                if (checkSettings.CheckObject == null)
                    throw new System.InvalidOperationException(
                        string.Format("Invalid settings for check '{0}'.", PfcCheckType.FootnoteShiftBeforePunctuation));

                // The cast throws InvalidCastException when the default parameters are of another
                // type. Otherwise that object is stored in the settings and then overwritten
                // below.
                checkSettings.Parameters = checkPars = (PfcCheckParamsFootnoteShiftBefore)checkSettings.CheckObject.DefaultParameters;
            }

            checkSettings.IsActive = IsActivated;
            checkPars.DefaultAction = DefaultAction;
            checkPars.HighlightColor = HighlightColor;
            checkPars.DefaultUncheckAll = DefaultUncheckAll;
            // Whitespace or an empty textbox is saved as the default set, so a blank entry never
            // reaches the parameters.
            checkPars.PunctuationMarks = string.IsNullOrWhiteSpace(PunctuationMarks) ? ";:,.!?…" : PunctuationMarks;
        }
    }
}
