/*
 * One-method contract for objects told to invalidate their range bounds.
 */
namespace JaldeNia.DataStructures 
{
    internal interface IRangeBoundsInvalidate
    {
        void InvalidateRangeBounds();
    }
}
