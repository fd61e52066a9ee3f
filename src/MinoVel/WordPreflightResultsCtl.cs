using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// The scrolling area of the preflight pane that holds one results list (PfcResultsListCtlBase)
    /// per check; the lists save and restore their place through its AutoScrollPosition.
    /// </summary>
    internal class WordPreflightResultsCtl : UserControl
    {
        public WordPreflightResultsCtl()
        {
            this.AutoScroll = true;
            this.Name = "WordPreflightResultsCtl";
        }
    }
}
