namespace JaldeNia.Logging
{
    /// <summary>
    /// Message verbosity level.
    /// </summary>
    internal enum LogLevel
    {
        /// <summary>
        /// Starts at 1, so a zero value is not a defined level.
        /// </summary>
        Notification = 1,
        Warning,
        Error
    }
}
