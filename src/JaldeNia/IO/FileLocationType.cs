namespace JaldeNia.IO
{
    /// <summary>
    /// Determines the type of file location (method of storage, connection and protocols to accessing).
    /// </summary>
    internal enum FileLocationType
    {
        /// <summary>
        /// File location in the local filesystem.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Microsoft OneDrive web file location (embedded in the uri pattern).
        /// </summary>
        OneDriveWeb,

        /// <summary>
        /// Other cloud storage web file location (embedded in the uri pattern).
        /// </summary>
        CloudStorageWebOther
    }
}
