using System;

namespace JaldeNia.Progress
{
    /// <summary>
    /// Counter from 0 up to Total that only moves forward. ProgressChanged fires once at least
    /// NotificationSize units have passed since the last notification, and always when the
    /// counter reaches Total. Without a Total (0) the counter is not capped and its percent is 0.
    /// </summary>
    internal class SimpleProgress : ISimpleProgress
    {
        private int _lastNotifiedValue;
        private int _notificationSize = 1;

        public SimpleProgress()
        {
        }

        public SimpleProgress(int total)
        {
            Total = total;
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public int Value { get; private set; }

        public int Total { get; set; }

        /// <summary>
        /// Values below 1 are stored as 1.
        /// </summary>
        public int NotificationSize
        {
            get { return _notificationSize; }
            set { _notificationSize = System.Math.Max(1, value); }
        }

        /// <summary>
        /// Notifies every given percent of Total.
        /// </summary>
        public void SetNotificationSizePercent(double percent)
        {
            NotificationSize = (int)(Total * percent / 100.0);
        }

        public int GetTotalPercentInt(int value)
        {
            return (int)GetTotalPercentDouble(value);
        }

        /// <summary>
        /// The share of Total that value stands for, 0 to 100; 0 while Total is not positive.
        /// </summary>
        public virtual double GetTotalPercentDouble(int value)
        {
            return Total > 0 ? Clamp(value * 100.0 / Total) : 0;
        }

        public void Increment()
        {
            IncrementBy(1);
        }

        public void IncrementBy(int incrementSize)
        {
            IncrementUpTo(Value + incrementSize);
        }

        /// <summary>
        /// Moves the counter up to newValue (at most Total, when a Total is set); a lower value
        /// leaves it as it is.
        /// </summary>
        public void IncrementUpTo(int newValue)
        {
            if (Total > 0 && newValue > Total)
            {
                newValue = Total;
            }
            if (newValue <= Value)
            {
                return;
            }
            Value = newValue;
            if (Value - _lastNotifiedValue >= NotificationSize || (Total > 0 && Value == Total))
            {
                _lastNotifiedValue = Value;
                RaiseProgressChanged(Value);
            }
        }

        public void IncrementToEnd()
        {
            IncrementUpTo(Total);
        }

        /// <summary>
        /// Puts the counter back to 0 without notifying.
        /// </summary>
        public virtual void Reset()
        {
            Value = _lastNotifiedValue = 0;
        }

        protected virtual void RaiseProgressChanged(int value)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(value));
        }

        protected static double Clamp(double percent)
        {
            return System.Math.Min(100.0, System.Math.Max(0.0, percent));
        }
    }
}
