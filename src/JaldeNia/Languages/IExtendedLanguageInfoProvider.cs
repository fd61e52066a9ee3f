/*
 * Extended counterpart of the basic provider with the same lookup and search members, but records
 * are IExtendedLanguageInfo and searches may also match LocalizedName.
 */
using System.Collections.Generic;

namespace JaldeNia.Languages
{
    internal interface IExtendedLanguageInfoProvider
    {
        IExtendedLanguageInfo GetInfo(string code);

        IEnumerable<IExtendedLanguageInfo> GetAll();

        // Searching support.

        IExtendedLanguageInfo FindSingle(string query, bool fuzzySearch, ttExtendedLanguageSearchFields searchedFields);
        IEnumerable<IExtendedLanguageInfo> FindAll(string query, bool fuzzySearch, ttExtendedLanguageSearchFields searchedFields);
    }
}
