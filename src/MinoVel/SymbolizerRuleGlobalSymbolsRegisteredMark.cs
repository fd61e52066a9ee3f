/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsRegisteredMark type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsRegisteredMark : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsRegisteredMark; } }
        public string Id { get { return "symbol_r_sign"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsRegisteredMark; } }
    }
}
