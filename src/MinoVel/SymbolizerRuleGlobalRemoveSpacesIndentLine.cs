/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalRemoveSpacesIndentLine with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalRemoveSpacesIndentLine : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalRemoveSpacesIndentLine; } }
        public string Id { get { return "remove_spaces_and_indent_first_line"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_ExcessiveSpacesIndentFirst; } }
    }
}
