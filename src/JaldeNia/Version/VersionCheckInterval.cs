namespace JaldeNia.Version
{
    /// <summary>
    /// How long the user chose not to be told about new versions; Never postpones nothing.
    /// </summary>
    internal enum VersionCheckInterval
    {
        Never = 0,
        Week,
        Month
    }
}
