/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsLessThanOrEqual type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsLessThanOrEqual : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsLessThanOrEqual; } }
        public string Id { get { return "symbol_lte"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsLessThanEqual; } }
    }
}
