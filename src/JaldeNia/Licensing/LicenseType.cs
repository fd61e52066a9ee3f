/*
 * License kinds: none, full, a single tool, or a group of tools.
 */
namespace JaldeNia.Licensing
{
    internal enum LicenseType
    {
        None = 0,
        Full = 1,
        IndividualTool = 2,
        ToolGroup = 3
    }
}
