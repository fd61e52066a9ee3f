/*
 * Carries a DtpCommandCtl to event handlers; the constructor rejects null, so CommandControl is
 * set once and is read-only outside the class.
 */
using System;

namespace MinoVel
{
	internal class DtpCommandCtlEventArgs : EventArgs
	{
		public DtpCommandCtlEventArgs(DtpCommandCtl commandCtl)
		{
			if (commandCtl == null)
				throw new ArgumentNullException(nameof(commandCtl));

			CommandControl = commandCtl;
		}
		
		public DtpCommandCtl CommandControl
		{
			get;
			private set;
		}
	}
}
