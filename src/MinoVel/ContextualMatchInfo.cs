using System;
using JaldeNia.Common;
using JaldeNia.Strings;
using ATWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Helper class that bundles different texts which form a matched phrase,
    /// plus information about how the match should be displayed
    /// </summary>
    class ContextualMatchInfo
    {
        #region Properties

        public String MatchText { get; set; }
        public String ErrorText { get; set; }
        public String LeftContext { get; set; }
        public String RightContext { get; set; }
        /// <summary>
        /// Three-valued, so a match can be marked as mixed direction rather than only left-to-right
        /// or right-to-left.
        /// </summary>
        public MixedBoolean IsRTL { get; set; }
        public Boolean RegularTextDisplay { get; set; }
        /// <summary>
        /// Live Word range; whoever owns this object must release it.
        /// </summary>
        public ATWord.Range Range { get; set; }

        #endregion
    }
}
