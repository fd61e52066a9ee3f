using System;

namespace JaldeNia.DataStructures.RangeTree
{
    /// <summary>
    /// Closed range from Start to End. The inclusive tests count a shared end point as a hit, the
    /// exclusive tests do not, so ranges that only touch do not intersect exclusively. Ordered by
    /// Start, then End.
    /// </summary>
    internal class RangeBounds<T> : IComparable<RangeBounds<T>> where T : IComparable<T>
    {
        public RangeBounds(T start, T end)
        {
            Start = start;
            End = end;
        }

        public T Start { get; }

        public T End { get; }

        /// <summary>
        /// Start &lt;= value &lt;= End.
        /// </summary>
        public bool Contains(T value)
        {
            return Start.CompareTo(value) <= 0 && value.CompareTo(End) <= 0;
        }

        /// <summary>
        /// Start &lt; value &lt; End.
        /// </summary>
        public bool ContainsExclusive(T value)
        {
            return Start.CompareTo(value) < 0 && value.CompareTo(End) < 0;
        }

        /// <summary>
        /// The two ranges share at least one point, end points included.
        /// </summary>
        public bool Intersects(RangeBounds<T> other)
        {
            return other != null && other.Start.CompareTo(End) <= 0 && Start.CompareTo(other.End) <= 0;
        }

        /// <summary>
        /// The two ranges overlap by more than a shared end point.
        /// </summary>
        public bool IntersectsExclusive(RangeBounds<T> other)
        {
            return other != null && other.Start.CompareTo(End) < 0 && Start.CompareTo(other.End) < 0;
        }

        /// <summary>
        /// Orders by Start, then by End; a null range comes first.
        /// </summary>
        public int CompareTo(RangeBounds<T> other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = Start.CompareTo(other.Start);
            return result != 0 ? result : End.CompareTo(other.End);
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Start, End);
        }
    }
}
