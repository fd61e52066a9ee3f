using System;
using System.Windows.Forms;

namespace MinoVel
{
    // Usage of the 'Cancel' property in event handlers:
    // Set to 'true' in an event handler zo cancel the current operation.
    // For example: if profile deletion is cancelled, profile will not be deleted.
    // Set to 'false' - some other event handler may cancel an event.
    class CancellableProfileActionEventArgs : EventArgs
    {
        /// <summary>
        /// <c>Cancel</c> value will be set to default one. 
        /// See <see cref="CancellableProfileActionEventArgs.Cancel"/>
        /// </summary>
        public CancellableProfileActionEventArgs(string profileName)
        {
            // Cancel is left at the bool default, false, so the action goes ahead unless a handler
            // sets it to true.
            this.ProfileName = profileName;
        }

        public CancellableProfileActionEventArgs(string profileName, bool cancel)
        {
            this.ProfileName = profileName;
            this.Cancel = cancel;
        }

        /// <summary>
        /// The name can be set only by a constructor, so every handler sees the same profile.
        /// </summary>
        public string ProfileName { get; private set; }

        /// <summary>
        /// Handlers share one instance, so a later handler can reset a value set by an earlier one.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
