/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspsAfterPreposition type, a constant string
 * id, and description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspAfterPreposition : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsAfterPreposition; } }
        public string Id { get { return "nbsp_after_preposition"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsAfterPreposition; } }
    }
}
