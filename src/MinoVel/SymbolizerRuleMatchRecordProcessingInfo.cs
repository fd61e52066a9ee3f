/*
 * Pairs a rule match record with the integer modification option that the match processor passes
 * to its correction calls.
 */
namespace MinoVel
{
    internal class SymbolizerRuleMatchRecordProcessingInfo
    {
        public SymbolizerRuleMatchRecord MatchRecord { get; set; }

        public int ModificationOption { get; set; }
    }
}
