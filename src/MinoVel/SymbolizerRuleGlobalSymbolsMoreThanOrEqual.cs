/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsMoreThanOrEqual type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsMoreThanOrEqual : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual; } }
        public string Id { get { return "symbol_gte"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsMoreThanEqual; } }
    }
}
