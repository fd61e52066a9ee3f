/*
 * Lets an item supply its own RangeBounds over a comparable key type T.
 */
using System;

namespace JaldeNia.DataStructures.RangeTree
{
    internal interface IRangeProvider<T> where T: IComparable<T>
    {
        RangeBounds<T> RangeBounds { get; }
    }
}
