using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Drives a tool's user control (in its task pane or as a batch tool step): the Word application
    /// it works on and the file dialogues it loads and saves its lists with.
    /// </summary>
    internal interface IToolControlUiManager
    {
        Microsoft.Office.Interop.Word.Application AppObject { get; set; }
        SaveFileDialog SaveFileDialog { get; set; }
        OpenFileDialog OpenFileDialog { get; set; }
        UserControl ManagedControl { get; }
    }
}
