/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalReplaceExcessiveSpaces with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalReplaceExcessiveSpaces : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalReplaceExcessiveSpaces; } }
        public string Id { get { return "replace_excessive_spaces_with_one_space"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_ReplaceExcessiveSpaces; } }
    }
}
