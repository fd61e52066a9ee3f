using System.Diagnostics;

namespace MinoVel
{
	/// <summary>
	/// Diagnostic messages of the tools, for the debug output only.
	/// </summary>
	internal static class Logger
	{
		[Conditional("DEBUG")]
		public static void Debug(string message)
		{
			System.Diagnostics.Debug.WriteLine(message);
		}
	}
}
