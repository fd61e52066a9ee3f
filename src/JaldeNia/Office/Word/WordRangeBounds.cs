/*
 * Holds the start and end character positions copied from a Word Range, compared by value, with -1
 * on both sides marking an unset pair.
 */
using Microsoft.Office.Interop.Word;
using System;

namespace JaldeNia.Office.Word {
    internal struct WordRangeBounds : IEquatable<WordRangeBounds> {
        /// <summary>
        /// IsValid rejects this pair because both positions are below zero.
        /// </summary>
        public static WordRangeBounds Invalid { get; } = new WordRangeBounds(-1, -1);

        public WordRangeBounds(int start, int end) {
            Start = start;
            End = end;
        }

        public WordRangeBounds(Range range) {
            if (range == null) {
                throw new ArgumentNullException(nameof(range));
            }

            // Only the two integers are stored; the struct keeps no field referring to the Range.
            Start = range.Start;
            End = range.End;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        /// <summary>
        /// A single negative position is enough to fail, so (5, -1) is invalid.
        /// </summary>
        public bool IsValid => Start >= 0 && End >= 0;

        public bool Equals(WordRangeBounds other)
            => Start == other.Start && End == other.End;

        public override bool Equals(object obj) {
            if (obj is WordRangeBounds) {
                var other = (WordRangeBounds)obj;

                return Equals(other);
            }

            return false;
        }

        public static bool operator ==(WordRangeBounds item1, WordRangeBounds item2)
            => item1.Equals(item2);

        public static bool operator !=(WordRangeBounds item1, WordRangeBounds item2)
            => !item1.Equals(item2);

        public override int GetHashCode()
            => Start * 397 ^ End;
    }
}
