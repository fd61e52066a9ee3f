/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsFractionSigns type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsFractionSigns : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsFractionSigns; } }
        public string Id { get { return "symbol_fractions"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsFractions; } }
    }
}
