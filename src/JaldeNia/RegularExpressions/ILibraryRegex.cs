/*
 * Read-only regex library entry: id, name, case flag and value.
 */
namespace JaldeNia.RegularExpressions
{
    internal interface ILibraryRegex
    {
        string Id { get; }
        string Name { get; }
        bool CaseSensitive { get; }
        string Value { get; }
    }
}
