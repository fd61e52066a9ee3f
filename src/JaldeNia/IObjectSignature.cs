/*
 * Lets an object produce a string signature of itself through GetSignature.
 */
namespace JaldeNia
{
    internal interface IObjectSignature
    {
        string GetSignature();
    }
}
