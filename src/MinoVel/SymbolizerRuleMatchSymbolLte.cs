/*
 * Marks a literal "<=" in the text to be replaced with "≤". Both strings are fixed in the
 * constructor, so callers pass only the ranges.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolLte : SymbolizerRuleMatchSimpleTextReplacement
    {
        public SymbolizerRuleMatchSymbolLte(Range workingRange, Range contextRange) : base(workingRange, contextRange, "<=", "≤") { }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsLessThanOrEqual; }
        }

        public override string Description
        {
            // The description shows the symbol itself, followed by the "<=" that was found.
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, this._replacementText, this._currentText); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Keep unchanged, followed by the default option, which is fetched anew each time.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            // Queries the library with key 1, this rule type and "≤", using a prompt that shows
            // the symbol itself.
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsLessThanOrEqual, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, this._replacementText)); }
        }
    }
}
