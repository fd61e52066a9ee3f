/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsTrademarkSign type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsTrademarkSign : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsTrademarkSign; } }
        public string Id { get { return "symbol_tm_sign"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsTrademark; } }
    }
}
