using System;

namespace MinoVel
{
    /// <summary>
    /// Hidden text preflight check
    /// </summary>
    internal class PfcCheckHiddenText : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.HiddenText;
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
                return "hidden_text";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_HiddenText;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The hidden text check is on unless turned off.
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
                // This check uses a show-list default in place of the uncheck-all default used by
                // the tab and space checks. A new instance is built on every read.
                return new PfcCheckParamsHiddenText()
                {
                    DefaultAction = PfcHelpers.GetHiddenTextCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetHiddenTextCheckDefaultHighlightColor(),
                    DefaultShowList = PfcHelpers.GetHiddenTextCheckDefaultShowList()
                };
            }
        }
    }
}
