using System;
using System.ComponentModel;

namespace JaldeNia.UI
{
    /// <summary>
    /// Names the step of a step list that an event is about.
    /// </summary>
    internal class StepEventArgs : EventArgs
    {
        public StepEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// Raised before a step is removed; setting Cancel keeps the step.
    /// </summary>
    internal class StepRemoveEventArgs : CancelEventArgs
    {
        public StepRemoveEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
