using System.Windows.Forms;
using JaldeNia.Office;

namespace MinoVel
{
    /// <summary>
    /// Shows a batch step's settings in its tool's control (created once, by GetUserControl) and
    /// makes, from those settings, the processor that the batch tool runs on each document.
    /// </summary>
    internal interface IBatchOperationManager
    {
        bool IsUserControlCreated { get; }

        Control UserControl { get; }

        Control GetUserControl(string name);

        IDocumentProcessor GetProcessor();

        ToolTip ToolTipControl { get; set; }

        SaveFileDialog SaveFileDialog { get; set; }

        OpenFileDialog OpenFileDialog { get; set; }

        object AppObject { get; set; }
    }
}
