/*
 * Event data for editing one non-null selection command; IsUpdated starts false and a handler can
 * set it to report that the command was changed.
 */
using System;

namespace MinoVel
{
	internal class EditDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public EditDtpToolsSelCommandActionEventArgs() : base()
		{
			IsUpdated = false;
		}

		public EditDtpToolsSelCommandActionEventArgs(DtpToolsSelectionCommandBase command) : this()
		{
			if (command == null) {
				throw new ArgumentNullException("command");
			}
			Item = command;
		}

		public DtpToolsSelectionCommandBase Item { get; private set; }

		public bool IsUpdated { get; set; }
	}
}
