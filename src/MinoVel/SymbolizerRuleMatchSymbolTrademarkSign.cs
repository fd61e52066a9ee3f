/*
 * Marks found text that should become the trademark sign "™", passing that text and the symbol to
 * the simple text replacement base. Only the rule type, the description and the options are
 * overridden.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolTrademarkSign : SymbolizerRuleMatchSimpleTextReplacement
    {
        public SymbolizerRuleMatchSymbolTrademarkSign(Range workingRange, Range contextRange, string currentText) : base(workingRange, contextRange, currentText, "™") { }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsTrademarkSign; }
        }

        public override string Description
        {
            // Fills the replacement template with the trademark sign's resource name and the text
            // that was found.
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, Properties.Resources.Symbolizer_Rule_MatchDescription_SymbolTrademarkSign, this._currentText); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Two entries: keep unchanged, then the default option as returned when the list is
            // built.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            // Library query keyed by 1, this rule type and "™". The prompt is the UseText template
            // filled with the trademark sign's resource name.
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsTrademarkSign, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, Properties.Resources.Symbolizer_RuleOption_SymbolTrademarkSign)); }
        }
    }
}
