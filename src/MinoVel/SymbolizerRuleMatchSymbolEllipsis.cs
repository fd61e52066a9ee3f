/*
 * Marks found text that should become the ellipsis character, handing that text and "…" to the
 * simple text replacement base. Rule type, description and options are the only parts it supplies.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolEllipsis : SymbolizerRuleMatchSimpleTextReplacement
    {
        public SymbolizerRuleMatchSymbolEllipsis(Range workingRange, Range contextRange, string currentText) : base(workingRange, contextRange, currentText, "…") { }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsEllipsis; }
        }

        public override string Description
        {
            // Fills the replacement template with the ellipsis resource name and the text that was
            // found.
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, Properties.Resources.Symbolizer_Rule_MatchDescription_SymbolEllipsis, this._currentText); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Keep unchanged comes first, followed by the current default option, which is fetched
            // again on every read.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            // The library is queried with key 1, the ellipsis rule type and the replacement text.
            // The prompt is the UseText template filled with the ellipsis resource name.
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsEllipsis, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, Properties.Resources.Symbolizer_RuleOption_SymbolEllipsis)); }
        }
    }
}
