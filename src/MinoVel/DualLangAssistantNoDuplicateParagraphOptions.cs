/*
 * Holds how duplicate paragraphs are handled: a paragraph type plus an optional list of custom
 * regex conditions. Clone produces a copy with its own list.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    class DualLangAssistantNoDuplicateParagraphOptions : JaldeNia.ICloneable<DualLangAssistantNoDuplicateParagraphOptions>
    {
        #region IClonable<DualLangAssistantNoDuplicateParagraphOptions> Members

        /// <summary>
        /// A null CustomConditions means no custom list, and Clone keeps it null rather than
        /// producing an empty list.
        /// </summary>
        public DualLangAssistantNoDuplicateParagraphOptions()
        {
            this.Type = DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories;
            this.CustomConditions = null;
        }

        public DualLangAssistantNoDuplicateParagraphOptions(DualLangAssistantNoDuplicateParagraphType type, List<DualLangAssistantRegexCondition> customConditions = null)
        {
            this.Type = type;
            this.CustomConditions = customConditions;
        }

        public DualLangAssistantNoDuplicateParagraphType Type { get; set; }
        public List<DualLangAssistantRegexCondition> CustomConditions { get; set; }

        public DualLangAssistantNoDuplicateParagraphOptions Clone()
        {
            // A null source list stays null. Otherwise each non-null condition is cloned into a
            // fresh list, so null entries are dropped and the copy's list is separate from this
            // instance's.
            List<DualLangAssistantRegexCondition> conds = null;
            if (this.CustomConditions != null)
            {
                conds = new List<DualLangAssistantRegexCondition>();
                foreach (var cond in this.CustomConditions)
                {
                    if (cond != null)
                        conds.Add(cond.Clone());
                }
            }
            return new DualLangAssistantNoDuplicateParagraphOptions(this.Type, conds);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The non-generic interface member forwards to the typed Clone so both return the same
        /// kind of copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
