/*
 * Compares chars either exactly or case-insensitively. The constructor is private, so the two
 * shared instances are the only ones.
 */
using System.Collections.Generic;

namespace JaldeNia.Strings
{
    /// <summary>
    /// Character equality, ordinal or ignoring case (by invariant upper case).
    /// </summary>
    internal sealed class CharComparer : IEqualityComparer<char>
    {
        public static readonly CharComparer Ordinal = new CharComparer(false);
        public static readonly CharComparer OrdinalIgnoreCase = new CharComparer(true);

        private readonly bool _ignoreCase;

        private CharComparer(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
        }

        public bool Equals(char x, char y)
        {
            return _ignoreCase ? char.ToUpperInvariant(x) == char.ToUpperInvariant(y) : x == y;
        }

        public int GetHashCode(char c)
        {
            // Hashes the same upper-cased char that Equals compares, so chars that are equal
            // always hash alike, as dictionaries require.
            return _ignoreCase ? char.ToUpperInvariant(c).GetHashCode() : c.GetHashCode();
        }
    }
}
