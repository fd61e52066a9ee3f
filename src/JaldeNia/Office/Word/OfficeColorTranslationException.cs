/*
 * Defines an exception whose three constructors pass their arguments unchanged to Exception,
 * adding no state or behavior of its own.
 */
using System;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Having no access modifier, the class is internal by default.
    /// </summary>
    class OfficeColorTranslationException : Exception
    {
        public OfficeColorTranslationException()
        {
        }

        public OfficeColorTranslationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so its original details stay available.
        /// </summary>
        public OfficeColorTranslationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
