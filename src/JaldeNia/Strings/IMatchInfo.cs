/*
 * Settable match record for a string: start, end, text and validity flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace JaldeNia.Strings
{
    internal interface IMatchInfo
    {
        int Start { get; set; }
        int End { get; set; }
        string Text { get; set; }
        bool IsValid { get; set; }
    }
}
