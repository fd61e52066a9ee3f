namespace MinoVel
{
    /// <summary>
    /// The batch tool's dialogue under the name DialogueOpener opens it by; BatchTool is the dialogue.
    /// </summary>
    internal class BatchToolDlg : BatchTool
    {
    }
}
