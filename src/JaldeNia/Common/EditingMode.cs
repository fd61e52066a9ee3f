/*
 * Three editing states, with None first so it is the default value.
 */
namespace JaldeNia.Common
{
    internal enum EditingMode {
        None, 
        Add, 
        Edit
    }
}
