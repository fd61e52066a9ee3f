/*
 * Three-state boolean stored in one byte; the zero default is Null, not False.
 */
namespace JaldeNia.Common
{
    internal enum MixedBoolean : byte
    {
        Null = 0,
        True = 1,
        False = 2
    }
}
