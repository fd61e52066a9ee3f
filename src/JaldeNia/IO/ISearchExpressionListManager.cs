/*
 * Declares a contract for deleting and renaming search expression lists, exposing their folder
 * path and loading configuration lists, plus an enum of list kinds.
 */
using System.Collections.Generic;

namespace JaldeNia.IO
{
    internal interface ISearchExpressionListManager
    {
        bool DeleteList(SearchExpressionList list);
        bool RenameList(SearchExpressionList list, string newName);
        string ListPath { get; }
        List<SearchExpressionList> LoadConfigurationLists();
    }

    public enum SearchExpressionListType
    {
        None,

        NewList,
        
        ConfigurationList,
        
        ExternalFile
    }

}
