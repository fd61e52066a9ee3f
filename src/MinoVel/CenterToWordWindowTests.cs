/*
 * Positions a form centred over a Word window while keeping it inside the working area of the
 * monitor that holds that window. The window's screen rectangle comes from GetWindowRect through
 * the sequential RECT struct, and the monitor bounds come from Screen.FromHandle. The computed
 * point is then assigned to the form's Location. The GetWindowLong wrapper picks the 32-bit or
 * pointer-sized entry point by process bitness.
 */
using System;
using TenTec.Windows.iGridLib;
using JaldeNia;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using JaldeNia.Office.Word;
using System.Drawing;
using System.Windows.Forms;
    
namespace MinoVel
{
    static class CenterToWordWindowTests
    {
        // http://www.pinvoke.net/default.aspx/coredll.getwindowlong
        const Int32 GWL_HWNDPARENT = -8;
        const int PRIMARY_MONITOR = unchecked((int)0xBAADF00D);

        const int MONITOR_DEFAULTTONULL = 0;
        const int MONITOR_DEFAULTTOPRIMARY = 1;
        const int MONITOR_DEFAULTTONEAREST = 2;
        const int MONITORINFOF_PRIMARY = 1;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowLong32(HandleRef hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hwnd, ref RECT rectangle);



        /// <summary>
        /// IntPtr.Size is 4 in a 32-bit process, where user32 exports GetWindowLong; in a 64-bit
        /// process the GetWindowLongPtr entry point is used instead.
        /// </summary>
        static IntPtr GetWindowLong(HandleRef hWnd, Int32 nIndex)
        {
            if (IntPtr.Size == 4)
                return GetWindowLong32(hWnd, nIndex);

            return GetWindowLongPtr64(hWnd, nIndex);
        }

        public static void CenterFormToWordWindow(Form form, IntPtr wordWindowHandle)
        {
            Size szForm = form.Size;

            // WorkingArea excludes the taskbar and docked bars, so the clamping below keeps the
            // form clear of them.
            Rectangle szMbParent = Screen.FromHandle(wordWindowHandle).WorkingArea;

            RECT messageBoxRect = new RECT();
            GetWindowRect(wordWindowHandle, ref messageBoxRect);

            Point p = new Point();

            // The left edge is set so the form's midpoint matches the window's: with left 100,
            // right 900 and form width 300, X = (100 + 900 - 300) / 2 = 350. A result left of the
            // working area snaps to its left edge, and one overflowing the right edge is pulled
            // back by the overflow.
            p.X = (messageBoxRect.left + messageBoxRect.right - szForm.Width) / 2;
            if (p.X < szMbParent.X)
                p.X = szMbParent.X;
            else if (p.X + szForm.Width > szMbParent.X + szMbParent.Width)
                p.X = szMbParent.X + szMbParent.Width - szForm.Width;

            // The vertical position uses the same centring, clamped against the working area's top
            // and bottom.
            p.Y = (messageBoxRect.top + messageBoxRect.bottom - szForm.Height) / 2;
            if (p.Y < szMbParent.Y)
                p.Y = szMbParent.Y;
            else if (p.Y + szForm.Height > szMbParent.Y + szMbParent.Height)
                p.Y = szMbParent.Y + szMbParent.Height - szForm.Height;

            form.Location = p;
        }

        /// <summary>
        /// Sequential layout keeps the four ints in the order native RECT uses, since GetWindowRect
        /// fills the struct by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
