namespace MinoVel
{
    /// <summary>
    /// Which matches a processing run covers.
    /// </summary>
    internal enum WordMultipleReplaceMatchProcessorScope
    {
        /// <summary>Every match found.</summary>
        All = 0,

        /// <summary>Only the matches the user selected (or the current one).</summary>
        Selected = 1
    }
}
