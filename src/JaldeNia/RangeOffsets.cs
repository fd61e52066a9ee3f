namespace JaldeNia
{
    /// <summary>
    /// Offsets added to a range's start and end, e.g. to widen a match for sorting only
    /// (StartOffset -1 moves the start one character back).
    /// </summary>
    internal struct RangeOffsets
    {
        public RangeOffsets(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }
    }
}
