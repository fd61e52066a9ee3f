/*
 * Flags picking language fields to search; All is Code|Name, value 3.
 */
using System;

namespace JaldeNia.Languages
{
    [Flags]
    internal enum ttBasicLanguageSearchFields
    {
        None = 0,
        Code = 1,
        Name = 2,

        All = Code | Name
    }
}
