/*
 * Carries a DtpCommandCtl, which the constructor rejects if null, to event handlers, along with a
 * writable Cancel flag that starts as false.
 */
using System;

namespace MinoVel
{
	internal class CancellableDtpCommandCtlEventArgs : EventArgs
	{
		public CancellableDtpCommandCtlEventArgs(DtpCommandCtl commandCtl)
		{
			if (commandCtl == null)
				throw new ArgumentNullException(nameof(commandCtl));

			CommandControl = commandCtl;
			Cancel = false;
		}
		
		public DtpCommandCtl CommandControl
		{
			get;
			private set;
		}

		public bool Cancel
		{
			get;
			set;
		}
	}
}
