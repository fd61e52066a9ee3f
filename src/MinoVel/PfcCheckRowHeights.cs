using System;

namespace MinoVel
{
    /// <summary>
    /// Excessive row heights preflight check
    /// </summary>
    internal class PfcCheckRowHeights : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.RowHeights;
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
                return "row_heights";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_RowHeight;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The row height check is on unless turned off.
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
                // RowScope adds a default for which table rows are examined. A new instance is
                // built on every read.
                return new PfcCheckParamsRowHeights()
                {
                    DefaultAction = PfcHelpers.GetRowHeightsCheckDefaultAction(),
                    HighlightColor = PfcHelpers.GetRowHeightsCheckDefaultHighlightColor(),
                    RowScope = PfcHelpers.GetRowHeightsCheckDefaultRowScope(),
                    DefaultUncheckAll = PfcHelpers.GetRowHeightsCheckDefaultUncheckAll()
                };
            }
        }

    }
}
