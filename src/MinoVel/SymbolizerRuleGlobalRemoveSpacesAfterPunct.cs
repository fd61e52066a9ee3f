/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalRemoveSpacesAfterPunct with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalRemoveSpacesAfterPunct : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalRemoveSpacesAfterPunct; } }
        public string Id { get { return "remove_spaces_after_punct"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_ExcessiveSpacesRemoveAfterPunct; } }
    }
}
