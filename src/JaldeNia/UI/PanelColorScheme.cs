namespace JaldeNia.UI
{
    /// <summary>
    /// Colour schemes of the task panes that host the tools' controls.
    /// </summary>
    internal enum PanelColorScheme
    {
        Blue2003 = 0,
        Colorful = 1,
        DarkGray = 2,
        Black = 3,
        White = 4
    }
}
