/*
 * Marks found text that should become a fraction character chosen by the caller, so one class
 * serves every fraction sign. The caller's sign is passed to the simple text replacement base as
 * the replacement text.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolFractionSign : SymbolizerRuleMatchSimpleTextReplacement
    {
        /// <summary>
        /// Unlike the other symbol matches, the replacement is not fixed here but comes in as
        /// fractionSign.
        /// </summary>
        public SymbolizerRuleMatchSymbolFractionSign(Range workingRange, Range contextRange, string currentText, string fractionSign) : base(workingRange, contextRange, currentText, fractionSign) { }
        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsFractionSigns; }
        }

        public override string Description
        {
            // Builds the description in two steps: the fraction template takes the replacement
            // sign, and that result plus the found text fill the outer replacement template.
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_FractionSymbol_Tpl, this._replacementText), this._currentText); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Keep unchanged, then the default option for this particular fraction sign.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            // Because the replacement text is part of the query, each fraction sign asks the
            // library for its own option, and the prompt names that sign too.
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsFractionSigns, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, string.Format(Properties.Resources.Symbolizer_RuleOption_SymbolFractionSign_Tpl, this._replacementText))); }
        }
    }
}
