using System;

namespace MinoVel
{
    /// <summary>
    /// False TOCs preflight check
    /// </summary>
    internal class PfcCheckFalseTOCs : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.FalseTocs;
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
                return "false_tocs";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_FalseTocs;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The false contents table check is on unless turned off.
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
                return new PfcCheckParamsFalseTocs()
                {
                    DefaultAction = PfcHelpers.GetFalseTocsCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetFalseTocsCheckDefaultHighlightColor(),
                    DefaultUncheckAll = PfcHelpers.GetFalseTocsCheckDefaultUncheckAll()
                };
            }
        }
    }
}
