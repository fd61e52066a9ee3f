/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalSymbolsMultiplicationSign with a
 * constant id and a description looked up from project resources on each read.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalSymbolsMultiplicationSign : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalSymbolsMultiplicationSign; } }
        public string Id { get { return "symbol_multiplication_sign"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_SymbolsMultiplicationSign; } }
    }
}
