using System;

namespace JaldeNia.Progress
{
    /// <summary>
    /// Carries the progress value at the time of the notification; what the value counts is up to
    /// the sender (see its GetTotalPercentInt).
    /// </summary>
    internal class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
