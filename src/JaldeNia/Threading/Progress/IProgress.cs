/*
 * Contravariant in T, so an IProgress<object> can stand in for IProgress<string>.
 */
using System;

namespace JaldeNia.Threading.Progress
{
    internal interface IProgress<in T>
    {
        void Report(T value);
    }
}
