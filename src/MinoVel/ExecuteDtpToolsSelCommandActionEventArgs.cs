/*
 * Event data carrying the single non-null selection command to execute; it has no cancel or result
 * flag.
 */
using System;

namespace MinoVel
{
	internal class ExecuteDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public ExecuteDtpToolsSelCommandActionEventArgs(DtpToolsSelectionCommandBase command)
		{
			if (command == null) {
				throw new ArgumentNullException("command");
			}
			Item = command;
		}

		public DtpToolsSelectionCommandBase Item { get; private set; }
	}
}
