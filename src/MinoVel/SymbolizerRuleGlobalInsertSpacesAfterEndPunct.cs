/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalInsertSpacesAfterEndPunct with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalInsertSpacesAfterEndPunct : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct; } }
        public string Id { get { return "insert_spaces_after_end_punct"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_MissingSpacesEndPunct; } }
    }
}
