/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalInsertSpacesAroundSlash with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalInsertSpacesAroundSlash : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalInsertSpacesAroundSlash; } }
        public string Id { get { return "insert_spaces_around_slash"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_ConsistentSpacesAroundSlash; } }
    }
}
