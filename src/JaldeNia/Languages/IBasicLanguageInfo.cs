/*
 * Minimal language record: a settable code and display name.
 */
namespace JaldeNia.Languages
{
    internal interface IBasicLanguageInfo
    {
        string Code { get; set; }

        string Name { get; set; }
    }
}
