using System;

namespace JaldeNia.Version
{
    /// <summary>
    /// Compares dotted version strings part by part as numbers, so "2.10" is newer than "2.9".
    /// </summary>
    internal static class VersionComparer
    {
        /// <summary>
        /// Returns a negative number when version1 is older than version2, zero when they are equal
        /// and a positive number when it is newer. Missing parts count as 0 ("2.1" equals "2.1.0"),
        /// a part is read up to its first non-digit ("3b" is 3), and null or empty is version 0.
        /// </summary>
        public static int CompareVersions(string version1, string version2)
        {
            string[] parts1 = (version1 ?? string.Empty).Trim().Split('.');
            string[] parts2 = (version2 ?? string.Empty).Trim().Split('.');
            for (int i = 0; i < System.Math.Max(parts1.Length, parts2.Length); i++)
            {
                int result = ReadPart(parts1, i).CompareTo(ReadPart(parts2, i));
                if (result != 0)
                    return result;
            }
            return 0;
        }

        private static long ReadPart(string[] parts, int index)
        {
            if (index >= parts.Length)
                return 0;
            long value = 0;
            foreach (char c in parts[index].Trim())
            {
                if (c < '0' || c > '9' || value > int.MaxValue)
                    break;
                value = value * 10 + (c - '0');
            }
            return value;
        }
    }
}
