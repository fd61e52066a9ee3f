/*
 * One-method contract for releasing the COM objects an instance holds.
 */
namespace JaldeNia.Office
{
    internal interface IReleaseComObjects
    {
        void ReleaseComObjects();
    }
}
