/*
 * Sets a window's owner through user32's window-long call, choosing the entry point by process
 * bitness, and does nothing off Windows NT, for a zero handle, or when the library or entry point
 * is missing.
 */
using System;
using System.Runtime.InteropServices;

namespace JaldeNia
{
    internal static class WinApiHelpers
    {
        /// <summary>
        /// With SetWindowLong this index changes the owner window, not the child-window parent.
        /// </summary>
        private const int GWL_HWNDPARENT = -8;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Makes parent the owner window of window (so a dialogue stays above Word). Does nothing
        /// where user32 is not available.
        /// </summary>
        public static void SetParentWindow(IntPtr window, IntPtr parent)
        {
            if (window == IntPtr.Zero || Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            try
            {
                // A 64-bit process needs SetWindowLongPtr to pass a full-width handle; 32-bit
                // user32 exports only SetWindowLong, so there the handle is narrowed to int.
                if (IntPtr.Size == 8)
                {
                    SetWindowLongPtr64(window, GWL_HWNDPARENT, parent);
                }
                else
                {
                    SetWindowLong32(window, GWL_HWNDPARENT, parent.ToInt32());
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
