/*
 * Event data for removing selection commands: one class carries a list of commands and the other a
 * single command, each with a Cancel flag that starts false. The parameterless constructor gives
 * an empty list, and the list constructor rejects null. The list passed in is stored as the same
 * object, not copied.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
	internal class RemoveDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public RemoveDtpToolsSelCommandActionEventArgs()
		{
			Items = new List<DtpToolsSelectionCommandBase>();
			Cancel = false;
		}

		public RemoveDtpToolsSelCommandActionEventArgs(List<DtpToolsSelectionCommandBase> commands) : this()
		{
			if (commands == null) {
				throw new ArgumentNullException("commands");
			}
			Items = commands;
		}

		public List<DtpToolsSelectionCommandBase> Items { get; private set; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Single-command counterpart of the list class; the command must be non-null and Cancel starts
	/// false.
	/// </summary>
	internal class RemoveSingleDtpToolsSelCommandActionEventArgs : EventArgs
	{
		public RemoveSingleDtpToolsSelCommandActionEventArgs(DtpToolsSelectionCommandBase command)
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
