/*
 * Search-field flags; LocalizedName is 4, so All equals 1|2|4 = 7.
 */
using System;

namespace JaldeNia.Languages
{
    [Flags]
    internal enum ttExtendedLanguageSearchFields
    {
        None = 0,
        Code = 1,
        Name = 2,
        LocalizedName = 4,
     
        All = Code | Name | LocalizedName
    }
}
