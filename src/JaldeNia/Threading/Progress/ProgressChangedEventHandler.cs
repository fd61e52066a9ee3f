/*
 * Generic event handler taking any argument type, marked Serializable.
 */
using System;

namespace JaldeNia.Threading.Progress
{
    [Serializable()]
    internal delegate void ProgressChangedEventHandler<TEventArgs>(object sender, TEventArgs e);
}
