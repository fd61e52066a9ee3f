using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.Collections
{
    internal static class CollectionHelpers
    {
        /// <summary>
        /// Whether two sequences hold the same items the same number of times, in any order. Two
        /// nulls are equal; null and a sequence are not.
        /// </summary>
        public static bool ScrambledEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }
            var counts = new Dictionary<T, int>();
            int nulls = 0;
            foreach (T item in first)
            {
                if (item == null)
                {
                    nulls++;
                    continue;
                }
                int count;
                counts.TryGetValue(item, out count);
                counts[item] = count + 1;
            }
            foreach (T item in second)
            {
                if (item == null)
                {
                    nulls--;
                    continue;
                }
                int count;
                if (!counts.TryGetValue(item, out count) || count == 0)
                {
                    return false;
                }
                counts[item] = count - 1;
            }
            return nulls == 0 && counts.Values.All(c => c == 0);
        }
    }
}
