using System;

namespace MinoVel
{
    /// <summary>
    /// Footnote shift before punctuation preflight check
    /// </summary>
    internal class PfcCheckFootnoteShiftBefore : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.FootnoteShiftBeforePunctuation;
            }
        }


        /// <summary>
        /// Identifier of the check
        /// </summary>
        public string Id
        {
            get
            {
                // Fixed string identifier returned exactly as written. Anything that matches on it
                // must use the same text.
                return "footnote_shift_before";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_Footnotes_ShiftBefore;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // Off unless the user turns it on.
                return false;
            }
        }


        /// <summary>
        /// Default setting for the check
        /// </summary>
        public object DefaultParameters
        {
            get
            {
                // The punctuation marks are a literal here rather than coming from PfcHelpers.
                // They must stay identical to the set in the shift-after check if both are meant
                // to use the same marks.
                return new PfcCheckParamsFootnoteShiftBefore()
                {
                    DefaultAction = PfcHelpers.GetFootnoteShiftBeforeCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetFootnoteShiftBeforeCheckDefaultHighlightColor(),
                    DefaultUncheckAll = PfcHelpers.GetFootnoteShiftBeforeCheckDefaultUncheckAll(),
                    PunctuationMarks = ";:,.!?…"
                };
            }
        }
    }
}
