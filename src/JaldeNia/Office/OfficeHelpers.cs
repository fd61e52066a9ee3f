using System;
using System.Runtime.InteropServices;

namespace JaldeNia.Office
{
    internal static class OfficeHelpers
    {
        /// <summary>
        /// Releases an Office object when it is a COM object; does nothing for any other object
        /// (such as the plain .NET objects of an object model that is not hosted through COM).
        /// </summary>
        /// <returns>The new reference count of a COM object, or 0.</returns>
        public static int ReleaseComObject(object o)
        {
            return o != null && Marshal.IsComObject(o) ? Marshal.ReleaseComObject(o) : 0;
        }

        /// <summary>
        /// Gets the VBA error number (such as 5941) that an Office application reports through a COM
        /// error code of the form 0x800AXXXX; returns the code itself for any other code.
        /// </summary>
        public static int GetVbaErrorNumberFromComErrorCode(int errorCode)
        {
            const int FacilityControl = 0xA;
            return ((errorCode >> 16) & 0x1FFF) == FacilityControl ? errorCode & 0xFFFF : errorCode;
        }
    }
}
