using System;

namespace MinoVel
{
    /// <summary>
    /// Excessive spaces preflight check
    /// </summary>
    internal class PfcCheckExcessiveSpaces : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.ExcessiveSpaces;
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
                return "excessive_spaces";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_ExcessiveSpaces;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The excessive spaces check is on unless turned off.
                return true;
            }
        }


        /// <summary>
        /// Default setting for the check
        /// </summary>
        public object DefaultParameters
        {
            get
            {
                // This check sets no DefaultAction or HighlightColor. Its defaults are per-rule
                // switches, and each punctuation rule is paired with its own character list. A new
                // instance is built on every read.
                return new PfcCheckParamsExcessiveSpaces()
                {
                    IndentFirstLine = PfcHelpers.GetSpacesCheckDefaultIndentFirstLine(),
                    RemoveAtStartEnd = PfcHelpers.GetSpacesCheckDefaultRemoveAtStartEnd(),
                    RemoveBeforePunctuation = PfcHelpers.GetSpacesCheckDefaultRemoveBeforePunctuation(),
                    RemoveBeforePunctuationChars = PfcHelpers.GetSpacesCheckDefaultRemoveBeforePunctuationChars(),
                    RemoveAfterPunctuation = PfcHelpers.GetSpacesCheckDefaultRemoveAfterPunctuation(),
                    RemoveAfterPunctuationChars = PfcHelpers.GetSpacesCheckDefaultRemoveAfterPunctuationChars(),
                    DefaultUncheckAll = PfcHelpers.GetSpacesCheckDefaultUncheckAll()
                };
            }
        }

    }
}
