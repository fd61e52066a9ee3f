/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsDegreeSign type, a constant string id,
 * and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsDegreeSign : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsDegreeSign; } }
        public string Id { get { return "symbol_degree_sign"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsDegreeSign; } }
    }
}
