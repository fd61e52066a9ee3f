using System;

namespace MinoVel
{
    /// <summary>
    /// Highlighted text preflight check
    /// </summary>
    internal class PfcCheckHighlightedText : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.HighlightedText;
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
                return "highlighted_text";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_HighlightedText;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The highlighted text check is on unless turned off.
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
                // No highlight colour is set here, unlike most other checks. A new instance is
                // built on every read.
                return new PfcCheckParamsHighlightedText()
                {
                    DefaultAction = PfcHelpers.GetHighlightedTextCheckDefaultAction(),
                    DefaultShowList = PfcHelpers.GetHighlightedTextCheckDefaultShowList()
                };
            }
        }
    }
}
