namespace JaldeNia.DataStructures.RangeTree
{
    /// <summary>
    /// Node of range tree (<c>Range</c> object is cloned for each instance of this node) needs to inform upper nodes
    /// that their range bounds are not accurate anymore. This should be done by calling
    /// the <c>InvalidateRangeBounds()</c> method of the node.
    /// </summary>
    internal interface IRangeBoundsInvalidate
    {
        /// <summary>
        /// Called when a child's range changes so ancestors recompute their bounds.
        /// </summary>
        void InvalidateRangeBounds();
    }

}
