/*
 * Describes one rule for ISymbolizerRule: the GlobalSymbolsEllipsis type, a constant string id,
 * and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsEllipsis : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsEllipsis; } }
        public string Id { get { return "symbol_ellipsis"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsDotsToEllipsis; } }
    }
}
