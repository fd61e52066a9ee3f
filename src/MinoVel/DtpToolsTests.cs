/*
 * Round-trips a Ctrl+NumPad0 hotkey through its persistable string form and back into a new HotKey
 * built from that string.
 */
using TenTec.Windows.iGridLib;
using JaldeNia;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    static class DtpToolsTests
    {
        public static void HotKeyTests()
        {
            var hk = new HotKey();
            hk.Alt = false;
            hk.Control = true;
            hk.Shift = false;
            hk.KeyCode = Keys.NumPad0;
            var sHk = hk.ToPersistableString();

            var hk2 = new HotKey(sHk);
        }
    }
}
