/*
 * Seven string constants in GUID text form, each named for a kind of library regular expression,
 * held in a static class that cannot be instantiated.
 */
namespace JaldeNia.RegularExpressions
{
    internal static class RegexLibraryHelpers
    {
        /// <summary>
        /// Being const, each value is copied into the code that uses it at compile time.
        /// </summary>
        public const string RegexIdSpecialUnicodeCategories = "e61758ba-8b8d-484c-9be8-b689ed4f87fe";

        public const string RegexIdNoLetters = "0d619303-a1e0-4259-b61d-1015b3a50653";

        public const string RegexIdSingleNumberWithOrWithoutCurrency = "010c2ea4-d694-443e-b626-15bce436d2fe";

        public const string RegexIdSingleNumberWithoutCurrency = "4e56ac21-a0e3-4c9d-b330-98d2306b5ee2";

        public const string RegexIdCurrencyWithSymbolPrecededByOptionalSign = "3b55e438-e984-4959-8fc8-7c622a0dc733";

        public const string RegexIdCurrencyWithSymbolFollowedByMinusSign = "1818919e-3187-4db1-b1a2-42725d7424dc";

        public const string RegexIdCurrencyFollowedBySymbolPrecededByOptionalSign = "4b82d63b-0058-4544-a546-6ef99070eeda";
    }
}
