/*
 * Applies options from an object with a bool result, and saves them back as an object.
 */
namespace JaldeNia.UI
{
    internal interface IOptionPersistence
    {
        bool ApplyOptions(object options);

        object SaveOptions();
    }
}
