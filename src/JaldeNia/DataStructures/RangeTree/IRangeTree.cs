/*
 * Contract for a store of items that each report their own RangeBounds, searched by one key or by
 * a range. Each search has a List form and a bool-only form, and Add and Remove take one item or a
 * sequence.
 */
using System;
using System.Collections.Generic;

namespace JaldeNia.DataStructures.RangeTree
{
    internal interface IRangeTree<TKey, T>
    where TKey: IComparable<TKey> 
    where T: IRangeProvider<TKey>
    {
        IEnumerable<T> Items { get; }

        int Count { get; }

        List<T> Query(TKey value);
        bool HasQueryResults(TKey value);

        List<T> Query(RangeBounds<TKey> rangeBounds);
        bool HasQueryResults(RangeBounds<TKey> rangeBounds);

        void Rebuild();

        void Add(T item);
        void Add(IEnumerable<T> items);

        void Remove(T item);
        void Remove(IEnumerable<T> items);

        void Clear();
    }
}
