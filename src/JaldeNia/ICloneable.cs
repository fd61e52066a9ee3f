/*
 * Typed Clone that hides the untyped ICloneable.Clone, which implementers must still supply as
 * well.
 */
using System;

namespace JaldeNia
{
    internal interface ICloneable<T> : ICloneable
    {
        new T Clone();
    }
}
