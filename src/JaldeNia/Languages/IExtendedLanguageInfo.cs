/*
 * Full language record: code and names, a generic-language flag, four ISO code slots, thousand and
 * decimal separators as strings, two outer and inner quote-style pairs, numeric language and
 * version ints, and GetCustomProperty for named extras returned as object. Every property has a
 * setter, so a provider can fill a record field by field.
 */
using System.Diagnostics.CodeAnalysis;

namespace JaldeNia.Languages
{
    internal interface IExtendedLanguageInfo
    {
        string Code { get; set; }
        string Name { get; set; }
        string LocalizedName { get; set; }

        bool IsGeneric { get; set; }

        string IsoCode1 { get; set; }
        string IsoCode21 { get; set; }
        string IsoCode22 { get; set; }
        string IsoCode3 { get; set; }

        string ThousandSeparator { get; set; }
        string AlternativeThousandSeparator { get; set; }
        string DecimalSeparator { get; set; }

        ttQuoteStyle QuoteStyleOuter1 { get; set; }
        ttQuoteStyle QuoteStyleInner1 { get; set; }

        ttQuoteStyle QuoteStyleOuter2 { get; set; }
        ttQuoteStyle QuoteStyleInner2 { get; set; }

        int MicrosoftLangId { get; set; }

        int MsoMinVersion { get; set; }
        int MsoMaxVersion { get; set; }

        object GetCustomProperty(string name);
    }
}
