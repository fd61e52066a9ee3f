/*
 * Counter toward Total: Value has no setter and changes through the Increment methods;
 * NotificationSize is set directly or as a percent, and helpers convert a value to its percent of
 * Total.
 */
using System;

namespace JaldeNia.Progress
{
    internal interface ISimpleProgress
    {
        int Value { get; }
        int Total { get; set; }
        int NotificationSize { get; set; }

        void SetNotificationSizePercent(double percent);

        int GetTotalPercentInt(int value);
        double GetTotalPercentDouble(int value);
        void Increment();
        void IncrementUpTo(int newValue);
        void IncrementToEnd();
        void IncrementBy(int incrementSize);
    }
}
