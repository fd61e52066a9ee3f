/*
 * Answers point and overlap queries over a set of ranges with a centered interval tree built
 * recursively from the items. Each node takes a median endpoint as its center and keeps the ranges
 * that span it in a list sorted by rangeComparer. Ranges lying wholly below or wholly above the
 * center go to left and right child nodes built the same way. Each query scans the node's list,
 * stops once a range starts past the target, and then recurses only into the children the target
 * can reach. The Exclusive variants differ only in which RangeBounds test they call, and fields
 * are assigned only in the constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.DataStructures.RangeTree
{
    /// <summary>
    /// TKey only needs IComparable; the order of ranges inside a node comes from rangeComparer, not
    /// from TKey.
    /// </summary>
    internal class RangeTreeNode<TKey, T> where TKey : IComparable<TKey> where T : IRangeProvider<TKey>
    {
        /// <summary>
        /// Median of all start and end keys of the ranges given to this node; it keeps its default
        /// value when the node was built with no ranges.
        /// </summary>
        private TKey center;
        /// <summary>
        /// Child holding only ranges whose End is below center; null when there are none.
        /// </summary>
        private RangeTreeNode<TKey, T> leftNode;
        /// <summary>
        /// Child holding only ranges whose Start is above center; null when there are none.
        /// </summary>
        private RangeTreeNode<TKey, T> rightNode;
        /// <summary>
        /// Ranges that reach center from both sides, sorted by rangeComparer, or null rather than
        /// empty when no range spans center, which is what the null checks in the queries test.
        /// </summary>
        private List<T> items;
        /// <summary>
        /// Set only when a non-null comparer is passed, and handed to every child; when it is null,
        /// List.Sort falls back to Comparer&lt;T&gt;.Default, which throws
        /// InvalidOperationException if T is not comparable.
        /// </summary>
        private readonly IComparer<T> rangeComparer;

        /// <summary>
        /// Creates a node with no center, items or children, so queries on it find nothing.
        /// </summary>
        public RangeTreeNode(IComparer<T> rangeComparer = null)
        {
            if (rangeComparer != null)
            {
                this.rangeComparer = rangeComparer;
            }
            center = default;
            leftNode = rightNode = null;
            items = null;
        }

        /// <summary>
        /// The items sequence is enumerated twice, once to collect keys and once to partition, so
        /// it must yield the same ranges both times.
        /// </summary>
        public RangeTreeNode(IEnumerable<T> items, IComparer<T> rangeComparer = null)
        {
            if (rangeComparer != null)
            {
                this.rangeComparer = rangeComparer;
            }
            // Extract the center.
            List<TKey> keyList = new List<TKey>();
            foreach (T rangeItem in items)
            {
                RangeBounds<TKey> bounds = rangeItem.RangeBounds;
                keyList.Add(bounds.Start);
                keyList.Add(bounds.End);
            }

            // Sorting by TKey's own ordering puts the median endpoint at index Count / 2; for
            // ranges [1,3], [2,8] and [5,9] the keys are 1,2,3,5,8,9, and index 3 gives center 5.
            keyList.Sort();
            if (keyList.Count > 0)
            {
                center = keyList[keyList.Count / 2];
            }

            // Build sub-lists containing ranges above, below, and including the center.
            this.items = new List<T>();
            List<T> overlappingBelow = new List<T>();
            List<T> overlappingAbove = new List<T>();
            // Each range lands in exactly one of the three lists; in the example [1,3] ends below
            // 5 and goes left, while [2,8] and [5,9] both touch 5 and stay here, since a Start
            // equal to center is not above it.
            foreach (T item in items)
            {
                RangeBounds<TKey> bounds = item.RangeBounds;
                if (bounds.End.CompareTo(center) < 0)
                {
                    overlappingBelow.Add(item);
                }
                else if (bounds.Start.CompareTo(center) > 0)
                {
                    overlappingAbove.Add(item);
                }
                else
                {
                    this.items.Add(item);
                }
            }

            // Hold ranges including the center in a sorted list.
            if (this.items.Count > 0)
            {
                // The early break in every query assumes this order runs by ascending Start; with
                // any other order the scans can stop before reaching matching ranges.
                this.items.Sort(this.rangeComparer);
            }
            else
            {
                // Storing null instead of an empty list lets the queries skip the scan with one
                // null test.
                this.items = null;
            }

            // Continue dividing the lists above and below the center into smaller sub-trees.
            if (overlappingBelow.Count > 0)
            {
                // Center is itself an endpoint of some range, so that range stays in this node
                // whenever its Start is not after its End; each child therefore gets fewer ranges
                // and the recursion ends.
                leftNode = new RangeTreeNode<TKey, T>(overlappingBelow, this.rangeComparer);
            }

            if (overlappingAbove.Count > 0)
            {
                rightNode = new RangeTreeNode<TKey, T>(overlappingAbove, this.rangeComparer);
            }
        }

        /// <summary>
        /// Returns every range containing value: this node's spanning ranges are scanned in order,
        /// then at most one child is searched, because left ranges all end before center and right
        /// ranges all start after it.
        /// </summary>
        public List<T> Query(TKey value)
        {
            List<T> result = new List<T>();

            // Check the intervals including the center first.
            if (items != null)
            {
                foreach (T node in items)
                {
                    // Once a range starts after value, every later range in the sorted list does
                    // too, so none of them can contain it.
                    if (node.RangeBounds.Start.CompareTo(value) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.Contains(value))
                    {
                        result.Add(node);
                    }
                }
            }

            // Search the left sub-tree.
            if (value.CompareTo(center) < 0 && leftNode != null)
            {
                // When value equals center neither branch runs, since only ranges in items can
                // reach center; with center 5 and value 2, only the left child holding [1,3] is
                // searched.
                result.AddRange(leftNode.Query(value));
            }

            // Search the right sub-tree.
            else if (value.CompareTo(center) > 0 && rightNode != null)
            {
                result.AddRange(rightNode.Query(value));
            }

            return result;
        }

        /// <summary>
        /// Same walk as Query(TKey), but it returns true at the first containing range without
        /// building a list; a false from the chosen child is final because the other child cannot
        /// hold value.
        /// </summary>
        public bool HasQueryResults(TKey value)
        {
            // Look for a value in this node.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(value) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.Contains(value))
                    {
                        return true;
                    }
                }
            }

            // Search child nodes for the value.
            if (value.CompareTo(center) < 0 && leftNode != null)
            {
                if (leftNode.HasQueryResults(value))
                {
                    return true;
                }
            }
            else if (value.CompareTo(center) > 0 && rightNode != null && rightNode.HasQueryResults(value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the point query, both children may be searched because a query range can straddle
        /// center; results are this node's matches, then left matches, then right matches.
        /// </summary>
        public List<T> Query(RangeBounds<TKey> rangeBounds)
        {
            List<T> result = new List<T>();

            // Check the intervals including the center first.
            if (items != null)
            {
                foreach (T node in items)
                {
                    // The scan stops at the first range starting after the query's End; given the
                    // Start order, every later range starts after it too.
                    if (node.RangeBounds.Start.CompareTo(rangeBounds.End) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.Intersects(rangeBounds))
                    {
                        result.Add(node);
                    }
                }
            }

            // Search the left sub-tree.
            if (rangeBounds.Start.CompareTo(center) < 0 && leftNode != null)
            {
                // Left ranges all end before center, so they are visited only when the query
                // starts before center; a query [6,7] with center 5 skips the left child holding
                // [1,3].
                result.AddRange(leftNode.Query(rangeBounds));
            }

            // Search the right sub-tree.
            if (rangeBounds.End.CompareTo(center) > 0 && rightNode != null)
            {
                // Right ranges all start after center, so a query ending at or before center skips
                // them.
                result.AddRange(rightNode.Query(rangeBounds));
            }

            return result;
        }

        /// <summary>
        /// Short-circuit form of Query(RangeBounds): returns true at the first intersecting range,
        /// trying this node, then the left subtree, then the right.
        /// </summary>
        public bool HasQueryResults(RangeBounds<TKey> rangeBounds)
        {
            // Look for a value in this node.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(rangeBounds.End) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.Intersects(rangeBounds))
                    {
                        return true;
                    }
                }
            }

            // Search child nodes for the value.
            if (rangeBounds.Start.CompareTo(center) < 0 && leftNode != null && leftNode.HasQueryResults(rangeBounds))
            {
                return true;
            }
            if (rangeBounds.End.CompareTo(center) > 0 && rightNode != null && rightNode.HasQueryResults(rangeBounds))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same traversal as Query(TKey), with membership decided by ContainsExclusive instead of
        /// Contains; the Start break and the pruning by center are unchanged.
        /// </summary>
        public List<T> QueryExclusive(TKey value)
        {
            List<T> result = new List<T>();

            // Check the intervals including the center first.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(value) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.ContainsExclusive(value))
                    {
                        result.Add(node);
                    }
                }
            }

            // Search the left sub-tree.
            if (value.CompareTo(center) < 0 && leftNode != null)
            {
                result.AddRange(leftNode.QueryExclusive(value));
            }

            // Search the right sub-tree.
            else if (value.CompareTo(center) > 0 && rightNode != null)
            {
                result.AddRange(rightNode.QueryExclusive(value));
            }

            return result;
        }

        /// <summary>
        /// Short-circuit form of QueryExclusive(TKey), stopping at the first match.
        /// </summary>
        public bool HasQueryExclusiveResults(TKey value)
        {
            // Look for a value in this node.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(value) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.ContainsExclusive(value))
                    {
                        return true;
                    }
                }
            }

            // Search child nodes for the value.
            if (value.CompareTo(center) < 0 && leftNode != null)
            {
                if (leftNode.HasQueryExclusiveResults(value))
                {
                    return true;
                }
            }
            else if (value.CompareTo(center) > 0 && rightNode != null && rightNode.HasQueryExclusiveResults(value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same traversal as Query(RangeBounds), with IntersectsExclusive as the membership test.
        /// </summary>
        public List<T> QueryExclusive(RangeBounds<TKey> rangeBounds)
        {
            List<T> result = new List<T>();

            // Check the intervals including the center first.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(rangeBounds.End) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.IntersectsExclusive(rangeBounds))
                    {
                        result.Add(node);
                    }
                }
            }

            // Search the left sub-tree.
            if (rangeBounds.Start.CompareTo(center) < 0 && leftNode != null)
            {
                result.AddRange(leftNode.QueryExclusive(rangeBounds));
            }

            // Search the right sub-tree.
            if (rangeBounds.End.CompareTo(center) > 0 && rightNode != null)
            {
                result.AddRange(rightNode.QueryExclusive(rangeBounds));
            }

            return result;
        }

        /// <summary>
        /// Short-circuit form of QueryExclusive(RangeBounds), stopping at the first match.
        /// </summary>
        public bool HasQueryExclusiveResults(RangeBounds<TKey> rangeBounds)
        {
            // Look for a value in this node.
            if (items != null)
            {
                foreach (T node in items)
                {
                    if (node.RangeBounds.Start.CompareTo(rangeBounds.End) > 0)
                    {
                        break;
                    }
                    if (node.RangeBounds.IntersectsExclusive(rangeBounds))
                    {
                        return true;
                    }
                }
            }

            // Search child nodes for the value.
            if (rangeBounds.Start.CompareTo(center) < 0 && leftNode != null && leftNode.HasQueryExclusiveResults(rangeBounds))
            {
                return true;
            }
            if (rangeBounds.End.CompareTo(center) > 0 && rightNode != null && rightNode.HasQueryExclusiveResults(rangeBounds))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls action once for each stored range: this node's items first, then the whole left
        /// subtree, then the right, so the order is not sorted by key; a null action does nothing.
        /// </summary>
        public void Traverse(Action<T> action)
        {
            if (action == null)
            {
                return;
            }
            if (items != null)
            {
                foreach (T item in items)
                {
                    action.Invoke(item);
                }
            }
            if (leftNode != null)
            {
                leftNode.Traverse(action);
            }
            if (rightNode != null)
            {
                rightNode.Traverse(action);
            }
        }

        /// <summary>
        /// Counts stored ranges across the subtree; construction puts each input range in exactly
        /// one node, so the total equals the number of ranges built from, 3 in the example above.
        /// </summary>
        public int DebugTraverse()
        {
            int total = 0;
            if (items != null)
            {
                total += items.Count;
            }
            if (leftNode != null)
            {
                total += leftNode.DebugTraverse();
            }
            if (rightNode != null)
            {
                total += rightNode.DebugTraverse();
            }
            return total;
        }
    }
}
