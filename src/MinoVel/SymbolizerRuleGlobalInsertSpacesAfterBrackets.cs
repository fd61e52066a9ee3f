/*
 * Supplies fixed metadata for ISymbolizerRule, pairing GlobalInsertSpacesAfterBracket with a
 * constant id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalInsertSpacesAfterBrackets : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalInsertSpacesAfterBracket; } }
        public string Id { get { return "insert_spaces_after_brackets"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_MissingSpacesAfterClosingBracket; } }
    }
}
