using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolCopyrightSign : SymbolizerRuleMatchSimpleTextReplacement
    {
        public SymbolizerRuleMatchSymbolCopyrightSign(Range workingRange, Range contextRange, string currentText) : base(workingRange, contextRange, currentText, "©") { }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsCopyrightSign; }
        }

        public override string Description
        {
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, Properties.Resources.Symbolizer_Rule_MatchDescription_SymbolCopyrightSign, this._currentText); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Two entries: keep unchanged, then whatever DefaultModificationOption returns at the
            // moment the list is built.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsCopyrightSign, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, Properties.Resources.Symbolizer_RuleOption_SymbolCopyrightSign)); }
        }
    }
}
