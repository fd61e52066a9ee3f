using System;

namespace MinoVel
{
    /// <summary>
    /// ZWNJ preflight check
    /// </summary>
    internal class PfcCheckZwnj : IPfcCheck
    {
        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.ZeroWidthNonJoiners;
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
                return "zero_width_non_joiners";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_Zwnj;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The zero-width non-joiner check is on unless turned off.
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
                // A new instance is built on every read, so editing the returned settings does not
                // affect later defaults.
                return new PfcCheckParamsZwnj()
                {
                    DefaultAction = PfcHelpers.GetZwnjCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetZwnjCheckDefaultHighlightColor(),
                    DefaultUncheckAll = PfcHelpers.GetZwnjCheckDefaultUncheckAll() 
                };
            }
        }

    }
}
