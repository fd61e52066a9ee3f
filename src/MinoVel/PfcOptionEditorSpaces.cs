/*
 * Builds the option panel for the excessive-spaces preflight check and moves its values to and
 * from a PfcCheckSettings object. The constructor registers the controls under string keys, and
 * each typed property reads and writes the inherited Values collection through the same keys.
 * ReadFrom fills the panel from settings whose Parameters are PfcCheckParamsExcessiveSpaces.
 * WriteTo copies the panel back, installing the check's default parameters first when none of that
 * type are present.
 */
using System;
using System.ComponentModel;

using MinoVel.Properties;

namespace MinoVel
{
    internal class PfcOptionEditorSpaces : PfcOptionEditorBase
    {
        public PfcOptionEditorSpaces()
        {
            // The main checkbox key "spaces_check" is the one IsActivated reads and writes.
            this.AddMainCheckbox("spaces_check", Resources.PreflightChecker_Settings_Spaces_Check);
            // The positional arguments come in the same order as the named ones in the punctuation
            // checkboxes below: enable by default, indent level 4, right indent 26, and not always
            // editable.
            this.AddCheckbox(
                "spaces_indent",
                Resources.PreflightChecker_Settings_Spaces_Option_IndentFirstLine,
                PfcHelpers.GetSpacesCheckDefaultIndentFirstLine(), true, 4, 26, false);
            this.AddCheckbox(
                "spaces_removestartend",
                Resources.PreflightChecker_Settings_Spaces_Option_RemoveAtStartEnd,
                PfcHelpers.GetSpacesCheckDefaultRemoveAtStartEnd(), true, 4, 26, false);
            // The dependentControls entry names the textbox key registered on the next call, so
            // the two strings must stay identical.
            this.AddCheckbox(
                "spaces_removebeforepunct",
                Resources.PreflightChecker_Settings_Spaces_Option_RemoveBeforePunct,
                PfcHelpers.GetSpacesCheckDefaultRemoveBeforePunctuation(),
                enableByDefault: true,
                indentLevel: 4,
                rightIndent: 26,
                allowEditAlways: false,
                dependentControls: new string[] { "spaces_removebeforepunct_punct" });
            // Its initial text comes from the default before-punctuation character set, and the
            // key matches the dependentControls entry above.
            this.AddTextbox("spaces_removebeforepunct_punct", PfcHelpers.GetSpacesCheckDefaultRemoveBeforePunctuationChars(), 4, 52);

            // Same pattern as the before-punctuation pair: the checkbox names its textbox through
            // dependentControls.
            this.AddCheckbox(
                "spaces_removeafterpunct",
                Resources.PreflightChecker_Settings_Spaces_Option_RemoveAfterPunct,
                PfcHelpers.GetSpacesCheckDefaultRemoveAfterPunctuation(),
                enableByDefault: true,
                indentLevel: 4,
                rightIndent: 26,
                allowEditAlways: false,
                dependentControls: new string[] { "spaces_removeafterpunct_punct" });
            this.AddTextbox("spaces_removeafterpunct_punct", PfcHelpers.GetSpacesCheckDefaultRemoveAfterPunctuationChars(), 4, 52);


            // Uses indent level 2, shallower than the level 4 used by the per-rule options above.
            this.AddCheckbox("spaces_uncheckall", Resources.PreflightChecker_Settings_Common_UncheckAllDefault, PfcHelpers.GetSpacesCheckDefaultUncheckAll(), true, 2, 26, false);
        }

        /// <summary>
        /// These attributes hide the property from the designer's property grid and keep designer
        /// code from serializing it. The bool getters unbox the stored value, so a null or non-bool
        /// entry under the key throws instead of returning false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActivated { get { return (bool) Values["spaces_check"]; } set {Values["spaces_check"] = value;} }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IndentFirstLine { get { return (bool) Values["spaces_indent"]; } set {Values["spaces_indent"] = value;} }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveAtStartEnd { get { return (bool) Values["spaces_removestartend"]; } set {Values["spaces_removestartend"] = value;} }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveBeforePunctuation { get { return (bool) Values["spaces_removebeforepunct"]; } set {Values["spaces_removebeforepunct"] = value;} }
        /// <summary>
        /// The string getters use "as", so a missing or non-string value yields null instead of
        /// throwing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RemoveBeforePunctuationChars { get { return Values["spaces_removebeforepunct_punct"] as string; } set {Values["spaces_removebeforepunct_punct"] = value;} }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveAfterPunctuation { get { return (bool) Values["spaces_removeafterpunct"]; } set {Values["spaces_removeafterpunct"] = value;} }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RemoveAfterPunctuationChars { get { return Values["spaces_removeafterpunct_punct"] as string; } set {Values["spaces_removeafterpunct_punct"] = value;} }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultUncheckAll { get { return (bool) Values["spaces_uncheckall"]; } set {Values["spaces_uncheckall"] = value;} }


        /// <summary>
        /// Returns without touching the panel when the settings are null or their parameters are of
        /// another type, so the controls keep their current values.
        /// </summary>
        public override void ReadFrom(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            PfcCheckParamsExcessiveSpaces paramsObj = checkSettings.Parameters as PfcCheckParamsExcessiveSpaces;
            if (paramsObj == null)
                return;

            // The activation flag comes from the settings object itself; every other value comes
            // from the typed parameters.
            this.IsActivated = checkSettings.IsActive;
            this.IndentFirstLine = paramsObj.IndentFirstLine;
            this.RemoveAtStartEnd = paramsObj.RemoveAtStartEnd;
            this.RemoveBeforePunctuation = paramsObj.RemoveBeforePunctuation;
            this.RemoveBeforePunctuationChars = paramsObj.RemoveBeforePunctuationChars;
            this.RemoveAfterPunctuation = paramsObj.RemoveAfterPunctuation;
            this.RemoveAfterPunctuationChars = paramsObj.RemoveAfterPunctuationChars;
            this.DefaultUncheckAll = paramsObj.DefaultUncheckAll;
        }

        /// <summary>
        /// Returns silently on null settings, but fills in missing parameters rather than skipping
        /// them.
        /// </summary>
        public override void WriteTo(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            PfcCheckParamsExcessiveSpaces paramsObj = checkSettings.Parameters as PfcCheckParamsExcessiveSpaces;
            if (paramsObj == null)
            {
                // With no parameters of this type and no check object to supply defaults, there is
                // nothing to write into, so the call fails and names the check type.
                if (checkSettings.CheckObject == null)
                    throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", PfcCheckType.ExcessiveSpaces));
                // The defaults are stored back on the settings so later reads find them; the
                // direct cast throws if DefaultParameters is not PfcCheckParamsExcessiveSpaces.
                checkSettings.Parameters = paramsObj = (PfcCheckParamsExcessiveSpaces) checkSettings.CheckObject.DefaultParameters;
            }

            // As in ReadFrom, activation goes on the settings and the rest on the parameters.
            checkSettings.IsActive = this.IsActivated ;
            paramsObj.IndentFirstLine = this.IndentFirstLine;
            paramsObj.RemoveAtStartEnd = this.RemoveAtStartEnd;
            paramsObj.RemoveBeforePunctuation = this.RemoveBeforePunctuation;
            paramsObj.RemoveBeforePunctuationChars = this.RemoveBeforePunctuationChars;
            paramsObj.RemoveAfterPunctuation = this.RemoveAfterPunctuation;
            paramsObj.RemoveAfterPunctuationChars = this.RemoveAfterPunctuationChars;
            paramsObj.DefaultUncheckAll = this.DefaultUncheckAll;
        }
    }
}
