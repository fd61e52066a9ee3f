/*
 * Looks up language records by code, lists them all, or searches with a query, a fuzzy flag and
 * flags choosing the matched fields; FindSingle returns one record, FindAll many.
 */
using System.Collections.Generic;

namespace JaldeNia.Languages
{
    internal interface IBasicLanguageInfoProvider
    {
        IBasicLanguageInfo GetInfo(string code);

        IEnumerable<IBasicLanguageInfo> GetAll();

        // Searching support.

        IBasicLanguageInfo FindSingle(string query, bool fuzzySearch, ttBasicLanguageSearchFields searchedFields);
        IEnumerable<IBasicLanguageInfo> FindAll(string query, bool fuzzySearch, ttBasicLanguageSearchFields searchedFields);
    }
}
