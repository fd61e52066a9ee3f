/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspsInsidePhrase type, a constant string id,
 * and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspInsidePhrase : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsInsidePhrase; } }
        public string Id { get { return "nbsp_inside_phrase"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsInsidePhrase; } }
    }
}
