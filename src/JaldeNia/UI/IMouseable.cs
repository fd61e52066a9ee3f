/*
 * Contract for handling a mouse-wheel event passed to DoMouseWheel.
 */
using System.Windows.Forms;

namespace JaldeNia.UI
{
    internal interface IMouseable
    {
        void DoMouseWheel(MouseEventArgs e);
    }
}
