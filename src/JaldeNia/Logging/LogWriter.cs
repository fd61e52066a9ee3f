/*
 * A single shared writer, reached through Instance, stamps each message with local time and level
 * and appends it to a file under the user's local application data folder unless LogFilePath is
 * changed.
 */
using System;
using System.Globalization;
using System.IO;

namespace JaldeNia.Logging
{
    /// <summary>
    /// Appends time-stamped lines to the add-in's log file. Logging never throws: a line that
    /// cannot be written is lost.
    /// </summary>
    internal sealed class LogWriter
    {
        private static readonly LogWriter _instance = new LogWriter();
        private readonly object _lock = new object();

        private LogWriter()
        {
            LogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "JaldeNia", "log.txt");
        }

        public static LogWriter Instance
        {
            get { return _instance; }
        }

        public string LogFilePath { get; set; }

        /// <summary>
        /// Writes "2024-05-01 13:45:10 [Error] message".
        /// </summary>
        public void WriteToLog(string message, LogLevel level)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}",
                DateTime.Now, level, message, Environment.NewLine);
            // Serializes appends from this process's threads so each line is written whole and in
            // turn.
            lock (_lock)
            {
                try
                {
                    // Recreated on every write, so a deleted folder or a newly set LogFilePath
                    // still works; an existing folder is left as it is.
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, line);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
