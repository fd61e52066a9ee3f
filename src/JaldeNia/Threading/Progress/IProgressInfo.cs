/*
 * Settable progress value and total, with a read-only completion flag.
 */
using System;

namespace JaldeNia.Threading.Progress
{
    internal interface IProgressInfo
    {
        int Value { get; set; }
        int Total { get; set; }
        bool IsCompleted { get; }
    }
}
