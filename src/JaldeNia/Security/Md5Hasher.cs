using System;
using System.Reflection;

namespace JaldeNia.Security
{
    /// <summary>
    /// Produces MD5 digests, switching for good to the managed MD5 class after the framework hasher
    /// fails once.
    /// </summary>
    internal static class Md5Hasher
    {
        /// <summary>
        /// Not synchronized. Concurrent callers can each hit the failure and set the flag, which is
        /// harmless because they all write true.
        /// </summary>
        private static bool _isFipsEnabled;

        public static byte[] ComputeHash(byte[] buffer)
        {
            if (_isFipsEnabled)
            {
                return ComputeMd5Alternative(buffer);
            }
            try
            {
                // Use the main implementation, which is typically faster.
                return ComputeMd5Main(buffer);
            }
            catch (Exception ex) when (ex is TargetInvocationException || ex is InvalidOperationException)
            {
                // Failed to create an instance of MD5... FIPS is probably enabled.
                _isFipsEnabled = true;
                return ComputeMd5Alternative(buffer);
            }
        }

        /// <summary>
        /// Compute MD5 using a managed implementation.
        /// </summary>
        private static byte[] ComputeMd5Alternative(byte[] buffer)
        {
            return new MD5() { ValueAsByte = buffer }.FingerPrintAsByte;
        }

        /// <summary>
        /// Compute MD5 using System.Security.Cryptography.MD5.
        /// </summary>
        private static byte[] ComputeMd5Main(byte[] buffer)
        {
            using (System.Security.Cryptography.MD5 provider = System.Security.Cryptography.MD5.Create())
            {
                return provider.ComputeHash(buffer);
            }
        }
    }
}
