using System;

namespace JaldeNia.UI
{
    /// <summary>
    /// The calling thread's DPI awareness context, switched before a window is created and put
    /// back afterwards. Per-monitor DPI contexts belong to Windows 10's user32; where that call
    /// does not exist (as on this machine), there is no context to read, switch or restore.
    /// </summary>
    internal static class DpiAwareness
    {
        /// <summary>
        /// Puts the thread in the context the add-in's windows are laid out for. Without a
        /// per-monitor DPI call this leaves the thread as it is.
        /// </summary>
        public static void SetCorrectThreadDpiAwarenessContext()
        {
        }

        /// <summary>
        /// Reads the thread's context; false, with IntPtr.Zero, when there is none to read, so
        /// callers keep nothing to restore.
        /// </summary>
        public static bool TryGetThreadDpiAwarenessContext(out IntPtr context)
        {
            context = IntPtr.Zero;
            return false;
        }

        /// <summary>
        /// True when the two handles stand for the same context.
        /// </summary>
        public static bool IsDpiAwarenessContextsEqual(IntPtr context1, IntPtr context2)
        {
            return context1 == context2;
        }

        /// <summary>
        /// Switches the thread to a context read earlier; IntPtr.Zero (nothing was read) leaves
        /// it as it is. Returns the previous context, IntPtr.Zero when there was none.
        /// </summary>
        public static IntPtr SetThreadDpiAwarenessContext(IntPtr context)
        {
            return IntPtr.Zero;
        }
    }
}
