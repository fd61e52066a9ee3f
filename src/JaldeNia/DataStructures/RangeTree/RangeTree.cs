using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.DataStructures.RangeTree
{
    /// <summary>
    /// Interval tree over items that provide their own range bounds. Adding or removing items
    /// marks the tree out of date; the next query (or an explicit Rebuild) rebuilds the nodes from
    /// the item list. After an item's bounds change, call Rebuild.
    /// </summary>
    internal class RangeTree<TKey, T> : IRangeTree<TKey, T>
        where TKey : IComparable<TKey>
        where T : IRangeProvider<TKey>
    {
        private readonly List<T> items = new List<T>();
        private readonly IComparer<T> rangeComparer;
        private RangeTreeNode<TKey, T> root;
        private bool isInSync = true;

        /// <summary>
        /// The comparer must order items by their Start ascending (the node queries rely on it).
        /// </summary>
        public RangeTree(IComparer<T> rangeComparer)
        {
            this.rangeComparer = rangeComparer;
            root = new RangeTreeNode<TKey, T>(rangeComparer);
        }

        public RangeTree(IEnumerable<T> items, IComparer<T> rangeComparer) : this(rangeComparer)
        {
            Add(items);
        }

        public IEnumerable<T> Items
        {
            get { return items; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public List<T> Query(TKey value)
        {
            EnsureInSync();
            return root.Query(value);
        }

        public bool HasQueryResults(TKey value)
        {
            EnsureInSync();
            return root.HasQueryResults(value);
        }

        public List<T> Query(RangeBounds<TKey> rangeBounds)
        {
            EnsureInSync();
            return root.Query(rangeBounds);
        }

        public bool HasQueryResults(RangeBounds<TKey> rangeBounds)
        {
            EnsureInSync();
            return root.HasQueryResults(rangeBounds);
        }

        public List<T> QueryExclusive(TKey value)
        {
            EnsureInSync();
            return root.QueryExclusive(value);
        }

        public bool HasQueryExclusiveResults(TKey value)
        {
            EnsureInSync();
            return root.HasQueryExclusiveResults(value);
        }

        public List<T> QueryExclusive(RangeBounds<TKey> rangeBounds)
        {
            EnsureInSync();
            return root.QueryExclusive(rangeBounds);
        }

        public bool HasQueryExclusiveResults(RangeBounds<TKey> rangeBounds)
        {
            EnsureInSync();
            return root.HasQueryExclusiveResults(rangeBounds);
        }

        /// <summary>
        /// Visits every item; the order is the nodes' order, not key order.
        /// </summary>
        public void Traverse(Action<T> action)
        {
            EnsureInSync();
            root.Traverse(action);
        }

        /// <summary>
        /// Rebuilds the nodes from the current items, reading their bounds anew.
        /// </summary>
        public void Rebuild()
        {
            root = new RangeTreeNode<TKey, T>(items, rangeComparer);
            isInSync = true;
        }

        public void Add(T item)
        {
            items.Add(item);
            isInSync = false;
        }

        public void Add(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            this.items.AddRange(items);
            isInSync = false;
        }

        public void Remove(T item)
        {
            items.Remove(item);
            isInSync = false;
        }

        public void Remove(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (T item in items.ToList())
            {
                this.items.Remove(item);
            }
            isInSync = false;
        }

        public void Clear()
        {
            items.Clear();
            root = new RangeTreeNode<TKey, T>(rangeComparer);
            isInSync = true;
        }

        private void EnsureInSync()
        {
            if (!isInSync)
            {
                Rebuild();
            }
        }
    }
}
