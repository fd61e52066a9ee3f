/*
 * Records a match as a start and a length, and compares both fields. IsEmpty is therefore true
 * only for exactly (-1, 0). A zero-length entry at a real index does not count as empty.
 */
using System;

namespace JaldeNia.Strings
{
    /// <summary>
    /// Where a needle was found in a text: its start index and length. Empty (-1, 0) stands for
    /// "not found".
    /// </summary>
    internal struct NeedleInfo : IEquatable<NeedleInfo>
    {
        public static readonly NeedleInfo Empty = new NeedleInfo(-1, 0);

        public NeedleInfo(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; }

        public int Length { get; }

        public bool IsEmpty
        {
            get { return Equals(Empty); }
        }

        public bool Equals(NeedleInfo other)
        {
            return Start == other.Start && Length == other.Length;
        }

        public override bool Equals(object obj)
        {
            return obj is NeedleInfo && Equals((NeedleInfo)obj);
        }

        public override int GetHashCode()
        {
            // Start is multiplied by 397 before the XOR, so swapped pairs hash differently. For
            // example, (1, 2) gives 397 ^ 2 = 399, while (2, 1) gives 794 ^ 1 = 795.
            return Start * 397 ^ Length;
        }

        public static bool operator ==(NeedleInfo left, NeedleInfo right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(NeedleInfo left, NeedleInfo right)
        {
            return !left.Equals(right);
        }
    }
}
