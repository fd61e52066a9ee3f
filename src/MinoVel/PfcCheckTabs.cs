using System;

namespace MinoVel
{
    /// <summary>
    /// Tabs preflight check
    /// </summary>
    internal class PfcCheckTabs : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.TabCharacters;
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
                return "tabs";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_Tabs;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The tabs check is on unless turned off.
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
                // A fresh parameter object is built on every read, so a caller that edits it never
                // changes the defaults handed to other callers.
                return new PfcCheckParamsTabs()
                {
                    DefaultAction = PfcHelpers.GetTabsCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetTabsCheckDefaultHighlightColor(),
                    DefaultUncheckAll = PfcHelpers.GetTabsCheckDefaultUncheckAll()
                };
            }
        }

    }
}
