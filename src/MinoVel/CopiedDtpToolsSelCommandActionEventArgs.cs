/*
 * Event data carrying one non-null selection command that was copied, plus a Cancel flag that
 * starts false and can be set by a handler.
 */
using System;

namespace MinoVel
{
	internal class CopiedDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public CopiedDtpToolsSelCommandActionEventArgs()
		{
		}

		public CopiedDtpToolsSelCommandActionEventArgs(DtpToolsSelectionCommandBase command) : this()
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
