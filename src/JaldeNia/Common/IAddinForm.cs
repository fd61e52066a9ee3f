/*
 * Contract for a form that holds a native IntPtr window handle of its parent application.
 */
using System;

namespace JaldeNia.Common
{
    internal interface IAddinForm
    {
        IntPtr ParentApplicationWindowHandle { get; set; }
    }
}
