using System;

namespace MinoVel
{
    // Externally visible DTP_CommandControlInfo class.
    internal class DtpCommandControlInfo
    {
        // Data members
        private DtpCommandCtl _commandCtl;
        private int _sequenceNumber;
        private DtpToolsSelectionCommandBase _command;

        // Read/Write Properties
        public DtpToolsSelectionCommandBase Command
        {
            get
            {
                return _command;
            }
            set
            {
                // A null command is rejected, so Command is never set to null through this setter.
                if (value == null) throw new ArgumentNullException("value");
                // Unlike SequenceNumber, assigning the same command still notifies the parent.
                _command = value;
                // Any internal changes to _Command should be followed by
                // update notifications to the parent command control if the
                // command control instance is not a null reference.
                if (_commandCtl != null) _commandCtl.UpdateCommandInfo();
            }
        }
        public int SequenceNumber
        {
            get
            {
                return _sequenceNumber;
            }
            set
            {
                // Only positive sequence numbers are accepted; the default 0 exists only until the
                // first assignment.
                if (value <= 0) throw new ArgumentOutOfRangeException("value");
                // Skipping equal values avoids a needless refresh of the parent control.
                if (value == _sequenceNumber) return;  // detect no change
                // Any internal changes to _SequenceNumber should be followed by
                // update notifications to the parent command control if the
                // command control instance is not a null reference.
                _sequenceNumber = value;
                // The field is updated before notifying so the parent reads the new number.
                if (_commandCtl != null) _commandCtl.UpdateCommandInfo();
            }
        }

        // Internal method enabling a command control to hook itself up with
        // the DtpCommandControlInfo instance it holds.
        internal void SetParentCommandCtl(DtpCommandCtl commandCtl)
        {
            // Passing null detaches the info, after which changes send no notifications.
            _commandCtl = commandCtl;
        }
    }
}
