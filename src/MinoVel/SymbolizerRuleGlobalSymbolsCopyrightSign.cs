/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsCopyrightSign type, a constant string
 * id, and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsCopyrightSign : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsCopyrightSign; } }
        public string Id { get { return "symbol_c_sign"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsCopyright; } }
    }
}
