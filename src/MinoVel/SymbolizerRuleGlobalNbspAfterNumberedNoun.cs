/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspsAfterNumberedNoun type, a constant string
 * id, and description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspAfterNumberedNoun : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsAfterNumberedNoun; } }
        public string Id { get { return "nbsp_after_numbered_noun"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsAfterNumberedNoun; } }
    }
}
