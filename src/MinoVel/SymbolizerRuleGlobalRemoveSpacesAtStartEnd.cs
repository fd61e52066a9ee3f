/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalRemoveSpacesAtStartEnd with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalRemoveSpacesAtStartEnd : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd; } }
        public string Id { get { return "remove_spaces_at_line_start_or_end"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_ExcessiveSpacesRemoveStartEnd; } }
    }
}
