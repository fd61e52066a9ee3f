/*
 * Orders search expression lists with nulls first, then NewList lists, then ConfigurationList
 * lists, then the rest; lists of the same type sort by display name, ignoring case.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace JaldeNia.IO
{
    internal class SearchExpressionListComparer : IComparer<SearchExpressionList>
    {
        public int Compare(SearchExpressionList obj1, SearchExpressionList obj2)
        {
            // A null list sorts before any non-null one, and two nulls compare equal.
            if (obj1 == null)
            {
                return obj2 == null ? 0 : -1;
            }
            if (obj2 == null)
            {
                return 1;
            }
            if (obj1.Type != obj2.Type)
            {
                if (obj1.Type == SearchExpressionListType.NewList)
                {
                    return -1;
                }
                if (obj2.Type == SearchExpressionListType.NewList)
                {
                    return +1;
                }
                if (obj1.Type == SearchExpressionListType.ConfigurationList)
                {
                    return -1;
                }
                return +1;
            }
            // Name stands in when DisplayName is null, so an unnamed-display list "b" sorts after
            // one displayed as "A".
            return string.Compare(obj1.DisplayName ?? obj1.Name, obj2.DisplayName ?? obj2.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
