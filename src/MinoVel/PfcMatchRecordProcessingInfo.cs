/*
 * Pairs a match record with an integer modification option.
 */
namespace MinoVel
{
    internal class PfcMatchRecordProcessingInfo
    {
        public PfcMatchRecord MatchRecord { get; set; }
        public int ModificationOption { get; set; }
    }
}
