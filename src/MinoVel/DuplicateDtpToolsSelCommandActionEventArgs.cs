/*
 * Event data carrying one non-null selection command to duplicate, with a Cancel flag that starts
 * false and lets a handler stop the action.
 */
using System;

namespace MinoVel
{
	internal class DuplicateDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public DuplicateDtpToolsSelCommandActionEventArgs()
		{
		}

		public DuplicateDtpToolsSelCommandActionEventArgs(DtpToolsSelectionCommandBase command) : this()
		{
			if (command == null) {
				throw new ArgumentNullException("command");
			}
			Item = command;
			Cancel = false;
		}

		public DtpToolsSelectionCommandBase Item { get; private set; }

		public bool Cancel { get; set; }
	}
}
