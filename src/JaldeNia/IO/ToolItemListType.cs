namespace JaldeNia.IO
{
    /// <summary>
    /// The various types of lists for the items of a tool.
    /// </summary>
    internal enum ToolItemListType
    {
        /// <summary>
        /// Item list type is undefined.
        /// </summary>
        None = 0,
        NotInitialized = None, Separator = -1, // no list chosen yet; a divider row of a list dropdown

        /// <summary>
        /// New list.
        /// </summary>
        NewList = 1,
        Default = 4, // a tool's built-in list: saved only as a new list

        /// <summary>
        /// Predefined list.
        /// </summary>
        ConfigurationList = 2,

        /// <summary>
        /// Item list is in a file external to the configuration file.
        /// </summary>
        ExternalFile = 3
    }
}
