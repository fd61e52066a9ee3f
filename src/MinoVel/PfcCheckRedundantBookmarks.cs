using System;

namespace MinoVel
{
    /// <summary>
    /// Excessive bookmarks preflight check
    /// </summary>
    internal class PfcCheckRedundantBookmarks : IPfcCheck
    {

        /// <summary>
        /// Type of the check
        /// </summary>
        public PfcCheckType Type
        {
            get
            {
                // Links this check to its PfcCheckType value, which other code switches on.
                return PfcCheckType.RedundantBookmarks;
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
                return "redundant_bookmarks";
            }
        }


        /// <summary>
        /// Description of the check
        /// </summary>
        public string Description
        {
            get
            {
                return MinoVel.Properties.Resources.PreflightChecker_CheckTitle_RedundantBookmarks;
            }
        }


        /// <summary>
        /// Is check enabled by default
        /// </summary>
        public bool DefaultActive
        {
            get
            {
                // The redundant bookmarks check is on unless turned off.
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
                // No highlight colour is set. BookmarkTypes gives the default bookmark types the
                // check considers. A new instance is built on every read.
                return new PfcCheckParamsRedundantBookmarks()
                {
                    DefaultAction = PfcHelpers.GetRedundantBookmarkCheckDefaultAction(),
                    DefaultUncheckAll = PfcHelpers.GetRedundantBookmarkCheckDefaultUncheckAll(),
                    BookmarkTypes = PfcHelpers.GetRedundantBookmarkCheckDefaultBookmarkTypes()
                };
            }
        }

    }
}
