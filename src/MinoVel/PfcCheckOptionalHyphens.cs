using System;

namespace MinoVel
{
    /// <summary>
    /// Optional hyphens check
    /// </summary>
    internal class PfcCheckOptionalHyphens : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.OptionalHyphens;
            }
        }


        /// <summary>
        /// Identifier of the check
        /// </summary>
        public string Id
        {
            get
            {
                // The identifier differs from the class name. It is returned exactly as written,
                // so anything that matches on it must use this text.
                return "manual_hyphens";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_OptionalHyphens;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // One of the checks that is off unless the user turns it on.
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
                // Only an action and a show-list default are set, with no highlight colour. A new
                // instance is built on every read.
                return new PfcCheckParamsOptionalHyphens()
                {
                    DefaultAction = PfcHelpers.GetOptionalHyphensCheckDefaultAction(),
                    DefaultShowList = PfcHelpers.GetOptionalHyphensCheckDefaultShowList()
                };
            }
        }

    }
}
