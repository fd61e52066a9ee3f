using System;
using JaldeNia;

namespace MinoVel
{
    /// <summary>
    /// A regex condition is either a library entry, identified by RegexLibraryId, or a pattern
    /// typed in by the user.
    /// </summary>
    internal class DualLangAssistantRegexCondition : ICloneable<DualLangAssistantRegexCondition>, ICloneable
    {
        #region Public properties ------------------------------------------------------------------

        public string RegexLibraryId  { get; set; }

        public string RegexPattern    { get; set; }

        public bool   IsCaseSensitive { get; set; }

        public string Description     { get; set; }

        public bool   IsActive        { get; set; }

        /// <summary>
        /// True whenever a library id is set, whether or not RegexPattern also holds text.
        /// </summary>
        public bool   IsLibraryRegex
        {
            get { return (!String.IsNullOrEmpty(RegexLibraryId)); }
        }

        /// <summary>
        /// Duplicates the dual language Assistant regex condition.
        /// </summary>
        /// <returns>
        /// a new instance of this dual language Assistant regex condition.
        /// </returns>
        public DualLangAssistantRegexCondition Clone()
        {
            // A shallow copy is enough because every field is a string or a bool.
            return (DualLangAssistantRegexCondition) MemberwiseClone();
        }

        /// <summary>
        /// Duplicates the dual language Assistant regex condition.
        /// </summary>
        /// <returns>
        /// 	a new instance of this dual language Assistant regex condition.
        /// </returns>
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion Public properties

    }
}
